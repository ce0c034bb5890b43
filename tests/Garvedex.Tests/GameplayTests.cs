/*
 * Checks gameplay scripts by assembling their objects by hand: Build makes an inactive root, With
 * fills private serialized fields through Game.Set, and activating the root wakes the scripts with
 * those fields already in place. Time then moves through Engine.Step and Engine.Run, input goes
 * through Press on the Lobby player's Action1 button, and sounds are checked by finding FMOD
 * instances with Game.Instances by event path. Most tests hold a Game in a using block for their
 * whole run; the PID test needs none.
 */
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using Garvedex.Common;
using Garvedex.Core.Application;
using UnityEngine;
using Xunit;

namespace Garvedex.Tests
{
    /// <summary>
    /// Engine scripts run by the engine loop; the test builds their objects as a scene would and
    /// plays the physics engine and the player's hands.
    /// </summary>
    public class GameplayTests
    {
        /// <summary>
        /// A new root starts inactive, so its fields are set before it wakes, as in a scene.
        /// </summary>
        private static GameObject Build(string name, Transform parent = null)
        {
            // Only a root is deactivated; a child keeps its own active flag, so it wakes together
            // with its root when the root is activated.
            var go = new GameObject(name);
            if (parent == null)
                go.SetActive(false);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// Writes each named field through Game.Set in the given order and returns the same
        /// component, so creating and configuring it fit in one expression; with no pairs the
        /// component is returned untouched.
        /// </summary>
        private static T With<T>(T component, params (string Field, object Value)[] fields)
        {
            foreach (var (field, value) in fields)
                Game.Set(component, field, value);
            return component;
        }

        /// <summary>
        /// Tests later find the instances started for this path through Game.Instances with the
        /// same string.
        /// </summary>
        private static SoundPathVariable Sound(string path)
        {
            var sound = ScriptableObject.CreateInstance<SoundPathVariable>();
            sound.Event = new EventReference { Path = path };
            return sound;
        }

        /// <summary>
        /// Reads the state through FMOD's out-parameter call; the result code it returns is
        /// ignored.
        /// </summary>
        private static PLAYBACK_STATE State(EventInstance instance)
        {
            instance.getPlaybackState(out PLAYBACK_STATE state);
            return state;
        }

        /// <summary>
        /// Single throws unless loading Lobby leaves exactly one player, which the tests that press
        /// its buttons rely on.
        /// </summary>
        private static Player LevelPlayer(Game game)
        {
            game.Run("LoadLevel Lobby");
            return App.Players.GetPlayerObjects().Single();
        }

        /// <summary>
        /// Sets the button and steps one frame so scripts reading input see it; the tests release
        /// before pressing again so that the next press counts as new.
        /// </summary>
        private static void Press(Player player, bool held)
        {
            player.Input.RewiredPlayer.SetButton(RewiredConsts.Action.Action1, held);
            Engine.Step();
        }

        [Fact]
        public void ConsumableBitesRefillsAfterThreeSecondsAndIsConsumed()
        {
            using var game = new Game();
            GameObject food = Build("Food");
            // Three bites empty this food, and OnBeforeConsumed counts how often it is actually
            // consumed.
            var consumable = With(food.AddComponent<AbilityConsumable>(), ("_consumeSteps", 3));
            food.SetActive(true);
            int consumed = 0;
            consumable.OnBeforeConsumed += () => consumed++;

            Assert.True(consumable.TryToConsume());
            Engine.Run(2f);
            consumable.TryToConsume();
            Assert.Equal(1, consumable.ConsumeStepsLeft);
            // Two seconds after the second bite nothing has refilled, so the three-second wait
            // counts from the latest bite, not the first.
            Engine.Run(2f);
            Assert.Equal(1, consumable.ConsumeStepsLeft);
            // At 3.1 s after the latest bite the steps jump back to the full 3 in one go.
            Engine.Run(1.1f);
            Assert.Equal(3, consumable.ConsumeStepsLeft);

            // Three quick bites use up every step; 4 s later the food is still at 0 and the event
            // has fired once, so a consumed food does not refill.
            consumable.TryToConsume();
            consumable.TryToConsume();
            consumable.TryToConsume();
            Engine.Run(4f);
            Assert.Equal((1, 0), (consumed, consumable.ConsumeStepsLeft));
        }

        [Fact]
        public void ConsumeProgressRingFollowsTheBites()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            GameObject food = Build("Food");
            // Two steps, so one bite halves the ring.
            var consumable = With(food.AddComponent<AbilityConsumable>(), ("_consumeSteps", 2));
            GameObject ringObject = Build("Ring", food.transform);
            var ringSprite = Build("RingSprite", ringObject.transform).AddComponent<ProceduralSprite>();
            var prompt = Build("Prompt", ringObject.transform).AddComponent<ProceduralSprite>();
            var glyph = Build("Glyph", ringObject.transform).AddComponent<InputGlyphBase>();
            var ring = With(ringObject.AddComponent<ConsumeProgressUI>(),
                ("_progressRingSprite", ringSprite), ("_buttonPromptSpriteRenderer", prompt), ("_glyph", glyph));
            food.SetActive(true);

            // Setup ties the ring to player 0: the glyph moves to that player's overlay camera
            // layer and reads that player's input, and the ring starts full with its sprite
            // invisible and the prompt opaque.
            ring.Setup(consumable, player, false);
            Assert.Equal(PlayerCamera.GetPlayerOverlayCameraLayerIndex(0), glyph.gameObject.layer);
            Assert.Same(player.Input.RewiredPlayer, glyph.RewiredPlayer);
            Assert.Equal((1f, 0f, 1f), (ringSprite.Fill, ringSprite.Color.a, prompt.Color.a));

            consumable.TryToConsume();
            Engine.Run(0.125f);
            // An eighth of a second after the bite the fill is still easing from 1 towards 0.5,
            // and the ring is scaled above 1.05.
            Assert.InRange(ringSprite.Fill, 0.5f, 0.9f);
            Assert.True(ringSprite.transform.localScale.x > 1.05f);
            Engine.Run(2f);
            // Once settled, the fill equals steps left over total steps, 1 / 2 = 0.5, the sprite
            // is fully shown and the scale is back to 1.
            Assert.Equal(0.5f, ringSprite.Fill, 2);
            Assert.Equal(1f, ringSprite.Color.a);
            Assert.Equal(1f, ringSprite.transform.localScale.x, 3);

            // Switching button prompts to screen space deactivates this ring's object; enabling
            // all UI shows it again.
            game.Run("ui.SetButtonPromptsEnabled ScreenSpace");
            Assert.False(ringObject.activeSelf);
            game.Run("ui.EnableAll");
            Assert.True(ringObject.activeSelf);
        }

        /// <summary>
        /// The parts of a built washing machine that tests act on or assert on.
        /// </summary>
        private sealed class Laundry
        {
            public WashingMachine Machine;
            public RigidbodiesInTriggerCheck Drum;
            public Animator Animator;
            public GameObject Light;
        }

        private static Laundry BuildWashingMachine()
        {
            // One second of washing; the Drum child is both the part that rotates and the trigger
            // that tracks the bodies inside.
            GameObject machine = Build("WashingMachine");
            var drum = Build("Drum", machine.transform);
            var laundry = new Laundry
            {
                Drum = drum.AddComponent<RigidbodiesInTriggerCheck>(),
                Animator = machine.AddComponent<Animator>(),
                Light = Build("Light", machine.transform)
            };
            laundry.Machine = With(machine.AddComponent<WashingMachine>(), ("_washingDuration", 1f), ("_rotatingInside", drum.transform),
                ("_light", laundry.Light), ("_ac", laundry.Animator), ("_rbInTrigger", laundry.Drum),
                ("_openSound", Sound("event:/Open")), ("_closeSound", Sound("event:/Close")), ("_washing", Sound("event:/Washing")),
                ("_washing_ping", Sound("event:/Ping")));
            machine.SetActive(true);
            return laundry;
        }

        private static Rigidbody Item(string name, RigidbodiesInTriggerCheck drum, Rigidbody washedResult = null, int amount = 0)
        {
            // Gives the item a body and a collider, and, when a result is given, a WashableBase
            // that turns into amount copies of it; OnTriggerEnter is then sent to the drum
            // directly, as physics would, so the drum counts the item as inside.
            GameObject go = Build(name);
            var rb = go.AddComponent<Rigidbody>();
            var collider = go.AddComponent<Collider>();
            if (washedResult != null)
                With(go.AddComponent<WashableBase>(), ("_washedResult", washedResult), ("_washedObjectsAmount", amount));
            go.SetActive(true);
            drum.SendMessage("OnTriggerEnter", collider);
            return rb;
        }

        [Fact]
        public void WashingMachineWashesWhileClosedAndEjectsOnOpening()
        {
            using var game = new Game();
            Laundry laundry = BuildWashingMachine();
            Rigidbody sock = Item("Sock", laundry.Drum);
            var result = new GameObject("CleanShirt");
            result.AddComponent<Rigidbody>();
            result.AddComponent<Collider>();
            Rigidbody ball = Item("LaundryBall", laundry.Drum, result.GetComponent<Rigidbody>(), 3);
            int ejects = 0;
            laundry.Machine.OnBeforeEjectLaundry += () => ejects++;

            // The first toggle opens the door; the second closes it, which lights the lamp and
            // starts the washing sound.
            laundry.Machine.ToggleDoor();
            Assert.False(laundry.Animator.GetBool("Closed"));
            laundry.Machine.ToggleDoor();
            Assert.True(laundry.Animator.GetBool("Closed") && laundry.Light.activeSelf);
            Assert.Equal(PLAYBACK_STATE.STARTING, State(Game.Instances("event:/Washing").Single()));
            Engine.Step();
            Assert.NotEqual(0f, laundry.Machine.DrumCenterTransform.localRotation.eulerAngles.z);
            // At 1.1 s, past the 1 s duration, the lamp goes out and a single ping plays.
            Engine.Run(1.1f);
            Assert.False(laundry.Light.activeSelf);
            Assert.Single(Game.Instances("event:/Ping"));

            // Opening ejects once; the washable ball is destroyed, so it compares equal to null,
            // and 3 clean shirts take its place.
            laundry.Machine.ToggleDoor();
            Assert.Equal(1, ejects);
            Assert.True(ball == null);
            // Passing true also returns inactive objects, and filtering on the clone name leaves
            // out the CleanShirt template.
            Rigidbody[] shirts = Object.FindObjectsOfType<Rigidbody>(true).Where(r => r.name == "CleanShirt(Clone)").ToArray();
            Assert.Equal(3, shirts.Length);
            // The shirts are reported inside the drum, as physics would report them, so they are
            // ejected as well.
            foreach (Rigidbody shirt in shirts)
                laundry.Drum.SendMessage("OnTriggerEnter", shirt.GetComponent<Collider>());

            // Items leave one by one: the sock gets 0.2 along z between 0.45 and 0.55 s after
            // opening, while the shirts are still at rest.
            Engine.Run(0.45f);
            Assert.Equal(Vector3.zero, sock.velocity);
            Engine.Run(0.1f);
            Assert.Equal(0.2f, sock.velocity.z, 3);
            Assert.All(shirts, s => Assert.Equal(Vector3.zero, s.velocity));
            // One shirt is moving by 1.05 s and all three by 1.55 s.
            Engine.Run(0.5f);
            Assert.Equal(new[] { 0f, 0f, 0.2f }, shirts.Select(s => s.velocity.z));
            Engine.Run(0.5f);
            Assert.Equal(new[] { 0.2f, 0.2f, 0.2f }, shirts.Select(s => s.velocity.z));
        }

        [Fact]
        public void WashingMakesAtMostFiveItemsAcrossWashables()
        {
            using var game = new Game();
            Laundry laundry = BuildWashingMachine();
            var result = new GameObject("CleanShirt");
            result.AddComponent<Rigidbody>();
            Item("BallA", laundry.Drum, result.GetComponent<Rigidbody>(), 3);
            Item("BallB", laundry.Drum, result.GetComponent<Rigidbody>(), 4);

            laundry.Machine.ToggleDoor();
            laundry.Machine.ToggleDoor();
            Engine.Run(1.1f);
            laundry.Machine.ToggleDoor();

            // The two balls ask for 3 + 4 = 7 shirts, yet only 5 appear, so the limit holds for
            // the whole load and not per washable.
            Assert.Equal(5, Object.FindObjectsOfType<Rigidbody>(true).Count(r => r.name == "CleanShirt(Clone)"));
        }

        [Fact]
        public void WashingMachineAbilityTogglesTheDoorOnActionOneWhilePossessed()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            game.Run("SetPlayerCount 2");
            Possessor second = App.Players.GetPlayerObjects()[1].GetComponent<Possessor>();
            Laundry laundry = BuildWashingMachine();
            // The door is a child of the machine, and its ability is sent Reset before it wakes.
            GameObject door = Build("Door");
            door.transform.SetParent(laundry.Machine.transform);
            var controllable = door.AddComponent<Controllable>();
            door.AddComponent<WashingMachineAbility>().SendMessage("Reset");
            door.SetActive(true);

            // A press while nobody possesses the door opens nothing.
            Press(player, true);
            Assert.Empty(Game.Instances("event:/Open"));
            player.GetComponent<Possessor>().Possess(controllable);
            // The button is released first so the next press counts as new, and that press starts
            // exactly one open sound.
            Press(player, false);
            Press(player, true);
            Assert.Single(Game.Instances("event:/Open"));
            // The second player takes the door and leaves, then the first leaves too, so the press
            // afterwards toggles nothing and no close sound plays.
            second.Possess(controllable);
            second.Leave();
            player.GetComponent<Possessor>().Leave();
            Press(player, false);
            Press(player, true);
            Assert.Empty(Game.Instances("event:/Close"));
        }

        [Fact]
        public void WateringCanJetDrainsAndLightens()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            GameObject can = Build("WateringCan");
            var controllable = can.AddComponent<Controllable>();
            var rb = can.AddComponent<Rigidbody>();
            var jet = can.AddComponent<ParticleSystem>();
            var water = ScriptableObject.CreateInstance<LiquidData>();
            var container = With(can.AddComponent<LiquidContainer>(), ("_portions", new List<LiquidPortion> { new() { Liquid = water, Amount = 1f } }));
            var movement = With(can.AddComponent<Movement>(), ("_controllable", controllable), ("_rigidbody", rb));
            var wateringCan = With(can.AddComponent<WateringCan>(), ("_controllable", controllable), ("_waterJetParticleSystem", jet),
                ("_liquidContainer", container), ("_rg", rb), ("_movement", movement));
            With(can.AddComponent<WateringCanSound>(), ("_wateringCan", wateringCan), ("_wateringSound", Sound("event:/Watering")));
            can.SetActive(true);
            player.GetComponent<Possessor>().Possess(controllable);

            // With one unit of water the can is full: speed 0.6 and mass 1.55, the heavy end of
            // both ranges.
            Assert.Equal((0.6f, 1.55f), (movement._speed, rb.mass));
            Press(player, true);
            // Holding the button does not water at once: at 0.9 s nothing flows, and by 1.1 s the
            // jet and its sound are running.
            Engine.Run(0.9f);
            Assert.False(wateringCan.IsWatering);
            Engine.Run(0.2f);
            Assert.True(wateringCan.IsWatering && jet.isPlaying);
            Assert.NotEqual(PLAYBACK_STATE.STOPPED, State(Game.Instances("event:/Watering").Single()));
            Engine.Run(0.3f);
            Assert.InRange(container.FillFraction, 0.7f, 0.99f);
            // Speed and mass follow the fill linearly, from 1.25 and 1 when empty to 0.6 and 1.55
            // when full; at a fill of 0.8, speed is 1.25 + (0.6 - 1.25) × 0.8 = 0.73 and mass is 1
            // + 0.55 × 0.8 = 1.44.
            Assert.Equal(Mathf.Lerp(1.25f, 0.6f, container.FillFraction), movement._speed, 4);
            Assert.Equal(Mathf.Lerp(1f, 1.55f, container.FillFraction), rb.mass, 4);
            Assert.True(jet.main.startSpeed.constant > 1f);

            // Releasing the button stops the jet, the watering flag and the sound within a second.
            Press(player, false);
            Engine.Run(1f);
            Assert.False(wateringCan.IsWatering || jet.isPlaying);
            Assert.Equal(PLAYBACK_STATE.STOPPED, State(Game.Instances("event:/Watering").Single()));
        }

        [Fact]
        public void WateringCanStartsAndStopsOnlyWhenTheForceCrossesTheMinimum()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            GameObject can = Build("WateringCan");
            var controllable = can.AddComponent<Controllable>();
            var rb = can.AddComponent<Rigidbody>();
            // Only 0.05 of a liquid with no data, so the can empties quickly.
            var container = With(can.AddComponent<LiquidContainer>(), ("_portions", new List<LiquidPortion> { new() { Amount = 0.05f } }));
            var wateringCan = With(can.AddComponent<WateringCan>(), ("_controllable", controllable), ("_waterJetParticleSystem", can.AddComponent<ParticleSystem>()),
                ("_liquidContainer", container), ("_rg", rb), ("_movement", With(can.AddComponent<Movement>(), ("_controllable", controllable), ("_rigidbody", rb))),
                ("_streamForceIncreaseSpeed", 10f));
            can.SetActive(true);
            player.GetComponent<Possessor>().Possess(controllable);
            var events = new List<string>();
            wateringCan.OnWaterStarted += () => events.Add("start");
            wateringCan.OnWaterStopped += () => events.Add("stop");

            Press(player, true);
            Engine.Run(0.5f);

            // Half a second of holding gives exactly one start and one stop, in that order, and
            // the can ends empty.
            Assert.Equal(new[] { "start", "stop" }, events);
            Assert.Equal(0f, container.FillFraction);
        }

        [Fact]
        public void WaterTapRunsWhileTheHandleIsInRange()
        {
            using var game = new Game();
            GameObject tap = Build("Tap");
            GameObject water = Build("Water", tap.transform);
            var handle = Build("Handle", tap.transform).AddComponent<AngleRangeMovement>();
            var trigger = With(tap.AddComponent<AngleRangeThresholdTrigger>(), ("_movement", handle));
            With(tap.AddComponent<WaterTap>(), ("_angleTrigger", trigger), ("_onOffToggledObject", water));
            tap.SetActive(true);

            // Turning the handle to 60° about y turns the water on and 10° turns it off, so the
            // trigger's threshold lies between those angles.
            handle.transform.localRotation = Quaternion.Euler(0, 60, 0);
            Engine.Step();
            Assert.True(water.activeSelf);
            handle.transform.localRotation = Quaternion.Euler(0, 10, 0);
            Engine.Step();
            Assert.False(water.activeSelf);
        }

        [Fact]
        public void ConfettiPlaysOnActionOne()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            GameObject cannon = Build("Cannon");
            var controllable = cannon.AddComponent<Controllable>();
            var confetti = cannon.AddComponent<ParticleSystem>();
            With(cannon.AddComponent<ConfettiAbility>(), ("_controllable", controllable), ("_confettiParticle", confetti));
            cannon.SetActive(true);

            // Without possession the press does nothing; after possessing, a release and then a
            // press start the confetti.
            Press(player, true);
            Assert.False(confetti.isPlaying);
            player.GetComponent<Possessor>().Possess(controllable);
            Press(player, false);
            Press(player, true);
            Assert.True(confetti.isPlaying);
        }

        [Fact]
        public void FlyingSoundPlaysWhilePossessedAirborneAndMoving()
        {
            using var game = new Game();
            Player player = LevelPlayer(game);
            GameObject body = Build("Plane");
            var rb = body.AddComponent<Rigidbody>();
            var controllable = body.AddComponent<Controllable>();
            var ground = Build("Ground", body.transform).AddComponent<GroundCheck>();
            var sound = With(Build("Sound", body.transform).AddComponent<FlyingSound>(), ("_sound", Sound("event:/Flying")), ("_speedParameter", "Speed"));
            body.SetActive(true);
            // After Reset exactly one Flying instance exists, and the test fetches it next.
            sound.SendMessage("Reset");
            EventInstance instance = Game.Instances("event:/Flying").Single();
            // The Speed parameter's id is looked up once so that the local Speed function can read
            // the instance's current value.
            RuntimeManager.GetEventDescription(new EventReference { Path = "event:/Flying" }).getParameterDescriptionByName("Speed", out PARAMETER_DESCRIPTION speed);
            float Speed()
            {
                instance.getParameterByID(speed.id, out float value);
                return value;
            }

            // (3,4,0) has a length of 5, but while the plane is not possessed the sound stays
            // stopped.
            rb.velocity = new Vector3(3, 4, 0);
            Engine.Step();
            Assert.Equal(PLAYBACK_STATE.STOPPED, State(instance));
            player.GetComponent<Possessor>().Possess(controllable);
            Engine.Step();
            // Possessing starts the sound on the next step with Speed still 0; one step later it
            // plays with Speed 5, the body's speed.
            Assert.Equal((PLAYBACK_STATE.STARTING, 0f), (State(instance), Speed()));
            Engine.Step();
            Assert.Equal((PLAYBACK_STATE.PLAYING, 5f), (State(instance), Speed()));

            // Entering the ground trigger grounds the body; with its speed now 1 the sound starts
            // stopping and is stopped one step later.
            ground.SendMessage("OnTriggerEnter", body.AddComponent<Collider>());
            rb.velocity = new Vector3(0, 0, 1);
            Engine.Step();
            Assert.Equal((PLAYBACK_STATE.STOPPING, 1f), (State(instance), Speed()));
            Engine.Step();
            Assert.Equal(PLAYBACK_STATE.STOPPED, State(instance));
        }

        [Fact]
        public void MaterialChangesWhenSomethingEntersTheTrigger()
        {
            using var game = new Game();
            var target = new GameObject("Wall").AddComponent<MeshRenderer>();
            target.sharedMaterial = new Material("Plain");
            var changer = new GameObject("Trigger").AddComponent<MaterialChangeOnTrigger>();
            changer.targetRenderers.Add(target);
            changer.newMaterial = new Material("Painted");

            // Any collider entering the trigger puts the new material on every listed renderer,
            // assigning that exact instance.
            changer.SendMessage("OnTriggerEnter", new GameObject("Ball").AddComponent<Collider>());

            Assert.Same(changer.newMaterial, target.sharedMaterial);
        }

        [Fact]
        public void PhysicsProxyAddsForwardsAndRefreshesKeepingTheBody()
        {
            using var game = new Game();
            GameObject go = Build("Crate");
            var rb = go.AddComponent<Rigidbody>();
            var proxy = go.AddComponent<PhysicsProxy>();
            // Reset and OnValidate are sent by hand before waking, and after them the proxy
            // references the Rigidbody on the same object.
            proxy.SendMessage("Reset");
            proxy.SendMessage("OnValidate");
            go.SetActive(true);
            Assert.Same(rb, proxy.Rigidbody);
            var entered = new List<Collider>();

            rb.velocity = Vector3.up;
            rb.AddForce(Vector3.right);
            // Subscribing to TriggerEnter adds a TriggerEnterProxy component that is hidden in the
            // inspector.
            proxy.TriggerEnter += entered.Add;
            var added = go.GetComponent<TriggerEnterProxy>();
            Assert.Equal(HideFlags.HideInInspector, added.hideFlags);
            // The velocity and force set before the step are still there, so adding the proxy
            // neither replaced nor reset the body.
            Engine.Step();
            Assert.Equal((Vector3.up, Vector3.right), (rb.velocity, rb.GetAccumulatedForce()));

            var other = new GameObject("Ball").AddComponent<Collider>();
            // OnTriggerEnter on the object reaches the handler; after unsubscribing, the second
            // call is not recorded.
            go.SendMessage("OnTriggerEnter", other);
            proxy.TriggerEnter -= entered.Add;
            go.SendMessage("OnTriggerEnter", other);
            Assert.Equal(new[] { other }, entered);
        }

        [Fact]
        public void PhysicsProxyAddsNothingWhenNotAllowedAndValidatesItsRigidbody()
        {
            using var game = new Game();
            GameObject go = Build("Crate");
            // With runtime proxies disallowed, subscribing to CollisionEnter adds no
            // CollisionEnterProxy.
            var proxy = With(go.AddComponent<PhysicsProxy>(), ("_addIndividualProxiesAtRuntime", false));
            go.SetActive(true);
            proxy.CollisionEnter += _ => { };
            Assert.Null(go.GetComponent<CollisionEnterProxy>());

            // Without a Rigidbody, validation reports nothing; once one is present but not
            // referenced, one message appears and its Fix assigns it. The same result object is
            // reused, so the first call has to leave it empty for Single to pass.
            var result = new Sirenix.OdinInspector.SelfValidationResult();
            proxy.Validate(result);
            Assert.Empty(result.Items);
            var rb = go.AddComponent<Rigidbody>();
            proxy.Validate(result);
            Assert.Equal("PhysicsProxy has Rigidbody. You should reference it.", result.Items.Single().Message);
            result.Items.Single().Fix();
            Assert.Same(rb, proxy.Rigidbody);
        }

        /// <summary>
        /// Records every possess event it receives; Replay switches on replay of the latest event
        /// when the listener registers.
        /// </summary>
        private sealed class PossessLog : Events.EventListenerBehaviour<PossessorPossessEvent>
        {
            public readonly List<Controllable> Received = new();
            public bool Replay;

            protected override bool ReplayLastEventOnRegister => Replay;

            public override void OnEvent(PossessorPossessEvent data) => Received.Add(data.Controllable);
        }

        /// <summary>
        /// Records unpossess events, accepting only those for Only.
        /// </summary>
        private sealed class UnpossessOf : Events.ValueEventListenerBehaviour<PossessorUnpossessEvent>
        {
            public readonly List<Controllable> Received = new();
            public Controllable Only;

            public override bool ShouldAcceptEvent(PossessorUnpossessEvent data) => data.Controllable == Only;

            public override void OnEvent(PossessorUnpossessEvent data) => Received.Add(data.Controllable);
        }

        [Fact]
        public void EventQueueReplaysTheLatestAndKeepsCustomQueuesOutOfTheGlobalFlush()
        {
            using var game = new Game();
            var a = new GameObject("A").AddComponent<Controllable>();
            var b = new GameObject("B").AddComponent<Controllable>();
            Events.EventQueue.Enqueue(new PossessorPossessEvent { Controllable = a });
            Events.EventQueue.Enqueue(new PossessorPossessEvent { Controllable = b });
            // The step flushes a and then b before any listener exists.
            Engine.Step();

            GameObject late = Build("Late");
            // A listener that replays on register gets only the latest event, b, while one without
            // replay gets nothing from the earlier flush.
            late.AddComponent<PossessLog>().Replay = true;
            late.SetActive(true);
            var plain = new GameObject("Plain").AddComponent<PossessLog>();
            Engine.Step();
            Assert.Equal(new[] { b }, late.GetComponent<PossessLog>().Received);
            Assert.Empty(plain.Received);

            Events.EventQueue.Enqueue(new PossessorPossessEvent { Controllable = a });
            Events.EventQueue.Enqueue(new PossessorPossessEvent { Controllable = b });
            // Trimming the queue to its last possess event means the plain listener receives b
            // alone.
            Events.EventQueueUtils.RemoveAllButLastEvent<PossessorPossessEvent>();
            Engine.Step();
            Assert.Equal(new[] { b }, plain.Received);

            var unpossess = new GameObject("Unpossess").AddComponent<UnpossessOf>();
            unpossess.Only = a;
            Events.EventQueue.Enqueue(new PossessorUnpossessEvent { Controllable = a });
            // The listener created just before this explicit Flush has still received nothing
            // after it.
            Events.EventQueue.Flush();
            Assert.Empty(unpossess.Received);
            // Drops any queue kept for Echoed, so Echo's Enqueue during the step finds none; the
            // step still delivers a to the unpossess listener.
            Events.EventQueue.EventQueues.Remove(typeof(Echoed));
            Events.EventQueue.Subscribe(new Echo());
            Events.EventQueue.Enqueue(new PossessorPossessEvent { Controllable = a });
            Engine.Step();
            Assert.Equal(new[] { a }, unpossess.Received);
        }

        /// <summary>
        /// Empty payload type that only Echo enqueues.
        /// </summary>
        private struct Echoed
        {
        }

        /// <summary>
        /// Enqueues the first event of a type during the global flush.
        /// </summary>
        private sealed class Echo : Events.IEventReceiver<PossessorPossessEvent>
        {
            public void OnEvent(PossessorPossessEvent data) => Events.EventQueue.Enqueue(new Echoed());
        }

        [Fact]
        public void PIDSaturatesItsIntegralClampsItsOutputAndRejectsAZeroStep()
        {
            // All gains are 1, the output is clamped to ±10 and the integral term is capped at
            // 0.5.
            var config = new Dynamics.PID.Config { ProportionalGain = 1f, IntegralGain = 1f, DerivativeGain = 1f, OutputMin = -10f, OutputMax = 10f, IntegralSaturation = 0.5f };
            var state = new Dynamics.PID.State { ValueTarget = 2f, ValueCurrent = 0f };

            // An error of 2 over 1 s: P gives 2, the integral of 2 is capped to 0.5 and the
            // derivative adds nothing, so 2.5 in all.
            Assert.Equal(2f + 0.5f, Dynamics.PID.Update(config, ref state, 1f));
            state.ValueCurrent = 1f;
            // The measured value rises from 0 to 1 in 0.5 s: P gives 1, the integral stays at its
            // 0.5 cap, and the measurement-based derivative is -(1 / 0.5) = -2, so the total is
            // -0.5.
            Assert.Equal(1f + 0.5f - 2f, Dynamics.PID.Update(config, ref state, 0.5f));

            config.Mode = Dynamics.PID.DerivativeMeasurementMode.ErrorRateOfChange;
            state.ValueCurrent = 1.5f;
            // With the error-based derivative, the error falls from 1 to 0.5 in 0.5 s, which gives
            // -1, so 0.5 + 0.5 - 1 = 0.
            Assert.Equal(0.5f + 0.5f - 1f, Dynamics.PID.Update(config, ref state, 0.5f));
            state.ValueTarget = 100f;
            // A target of 100 drives the sum far past the maximum, so the output is clamped to 10,
            // and a time step of 0 throws ArgumentOutOfRangeException.
            Assert.Equal(10f, Dynamics.PID.Update(config, ref state, 1f));
            Assert.Throws<System.ArgumentOutOfRangeException>(() => Dynamics.PID.Update(config, ref state, 0f));
        }
    }
}
