/*
 * Places each story progression as a component in the loaded Childhood level, wires its serialized
 * fields by name, and drives it. The drivers are Activate, Deactivate and Skip, trigger messages
 * from players, key presses and engine time. The checks cover which objects it turns on and off,
 * when narration and spawn sounds play, and how it behaves when run again or when its scene
 * unloads. Helpers build hidden objects and a Damoki bundle so each test can check what the
 * progression switched on.
 */
using System.Linq;
using Garvedex.Core.Application;
using Garvedex.Progressions.Childhood;
using Garvedex.Progressions.GarvedexParable;
using UnityEngine;
using Xunit;

namespace Garvedex.Tests
{
    /// <summary>
    /// Each progression is placed in the loaded level and activated as the level would.
    /// </summary>
    public class ProgressionTests
    {
        /// <summary>
        /// The GameObject stays inactive while the fields are set, which holds back Unity's Awake
        /// and OnEnable until every reference is in place.
        /// </summary>
        private static T Place<T>(string name, params (string Field, object Value)[] fields) where T : ProgressionBase
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var progression = go.AddComponent<T>();
            foreach (var (field, value) in fields)
                Game.Set(progression, field, value);
            go.SetActive(true);
            return progression;
        }

        /// <summary>
        /// The object starts inactive, so any activeSelf true seen later was set by the
        /// progression.
        /// </summary>
        private static GameObject Hidden(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A Collider is added to the chosen player and OnTriggerEnter is sent straight to the
        /// trigger, so no physics contact is needed. Index 0 is the first player.
        /// </summary>
        private static Collider EnterWithPlayer(PlayersInTriggerCheck trigger, int index = 0)
        {
            var collider = App.Players.GetPlayerObjects()[index].gameObject.AddComponent<Collider>();
            trigger.SendMessage("OnTriggerEnter", collider);
            return collider;
        }

        /// <summary>
        /// Each spawn effect starts one instance of this sound event, so the count equals the
        /// number of spawn effects played.
        /// </summary>
        private static int SpawnSounds() => Game.Instances("event:/SFX/SpawnEffect").Length;

        /// <summary>
        /// Keeps the Damoki progression together with the objects wired into it, so tests can check
        /// each one.
        /// </summary>
        private sealed class Damoki
        {
            public ControlDamokiProgression Progression;
            public PlayersInTriggerCheck Trigger;
            public CutsceneCamera Camera;
            public GameObject Room;
            public TaskBehaviour Task;
        }

        /// <summary>
        /// Builds the trigger, camera and room hidden, and the task enabled, then activates the
        /// progression so the trigger is armed.
        /// </summary>
        private static Damoki PlaceDamoki(string narration)
        {
            var damoki = new Damoki
            {
                Trigger = Hidden("Trigger").AddComponent<PlayersInTriggerCheck>(),
                Camera = Hidden("IntroCamera").AddComponent<CutsceneCamera>(),
                Room = Hidden("BirthdayRoom"),
                Task = new GameObject("Task").AddComponent<TaskBehaviour>()
            };
            // The names must match the progression's serialized field names, because Game.Set
            // assigns them by name.
            damoki.Progression = Place<ControlDamokiProgression>("ControlDamoki", ("_playerTrigger", damoki.Trigger), ("_introCamera", damoki.Camera),
                ("_narration", narration), ("_room", damoki.Room), ("_task", damoki.Task));
            damoki.Progression.Activate();
            return damoki;
        }

        [Fact]
        public void ControlDamokiIntroRunsOnceWhenAPlayerComesClose()
        {
            using var game = new Game();
            game.Run("LoadLevel Childhood");
            game.Run("SetPlayerCount 2");
            // The narration is 100 characters long, so it is still playing during the timing
            // checks below.
            Damoki damoki = PlaceDamoki(new string('a', 100));
            Assert.True(damoki.Trigger.gameObject.activeSelf && damoki.Task.Enabled);
            Assert.Equal(new[] { damoki.Room }, damoki.Progression.GetObjectsWhichWillBeActivated());

            Engine.Run(1f);
            // The room stays hidden until a player enters, even after a second has passed.
            Assert.False(damoki.Room.activeSelf);
            EnterWithPlayer(damoki.Trigger);
            Engine.Step();
            Assert.True(damoki.Task.IsCompleted && damoki.Room.activeSelf && damoki.Camera.gameObject.activeSelf);
            // One player entering completes the task, shows the room and the intro camera, and
            // plays one spawn effect.
            Assert.Equal(1, SpawnSounds());
            // A second player entering later does not start the intro again: the spawn count below
            // is still 1.
            EnterWithPlayer(damoki.Trigger, 1);
            // Narration begins between 0.45 and 0.55 seconds after the entry.
            Engine.Run(0.45f);
            Assert.False(Narrator.IsNarrating);
            Engine.Run(0.1f);
            Assert.True(Narrator.IsNarrating);
            // The intro camera is released between about 3.45 and 3.55 seconds after the entry,
            // while the progression is still active.
            Engine.Run(2.9f);
            Assert.True(damoki.Camera.gameObject.activeSelf);
            Engine.Run(0.1f);
            Assert.False(damoki.Camera.gameObject.activeSelf);
            Assert.True(damoki.Progression.IsActive);

            // Within three more seconds the progression ends and turns its trigger off.
            Engine.Run(3f);
            Assert.False(damoki.Progression.IsActive);
            Assert.False(damoki.Trigger.gameObject.activeSelf);
            Assert.Equal(1, SpawnSounds());

            // A new activation shows no camera, because nobody has entered the trigger again.
            damoki.Progression.Activate();
            Engine.Step();
            Assert.False(damoki.Camera.gameObject.activeSelf);
        }

        [Fact]
        public void ControlDamokiIsSkippedWithOAndStartsAgainOnTheNextActivation()
        {
            using var game = new Game();
            game.Run("LoadLevel Childhood");
            Damoki damoki = PlaceDamoki("Hello");

            // Pressing O skips the whole intro: the task is completed and the trigger is disarmed.
            Input.PressKey(KeyCode.O);
            Engine.Step();
            Assert.True(damoki.Task.IsCompleted && !damoki.Progression.IsActive);
            Assert.False(damoki.Trigger.gameObject.activeSelf);

            // After a skip, the next activation arms the trigger again and the intro runs in full.
            damoki.Progression.Activate();
            EnterWithPlayer(damoki.Trigger);
            Engine.Step();
            Assert.True(damoki.Camera.gameObject.activeSelf);
        }

        [Fact]
        public void AProgressionDeactivatedByItsSceneUnloadingLeavesOtherScenesAlone()
        {
            using var game = new Game();
            // This camera is moved to the scene Unity keeps across loads, so unloading the level
            // does not destroy it.
            var camera = new GameObject("CoreCamera").AddComponent<CutsceneCamera>();
            Object.DontDestroyOnLoad(camera);
            game.Run("LoadLevel Childhood");
            Damoki damoki = PlaceDamoki("Hello");
            Game.Set(damoki.Progression, "_introCamera", camera);
            EnterWithPlayer(damoki.Trigger);
            Engine.Step();

            // Unloading Childhood destroys the progression, but the camera it turned on in the
            // other scene stays active.
            game.Run("LoadMainMenu");

            Assert.True(damoki.Progression == null);
            Assert.True(camera.gameObject.activeSelf);
        }

        [Fact]
        public void ParableIntroFadesInFromBlackThenReleasesTheCamera()
        {
            using var game = new Game();
            game.Run("LoadLevel Childhood");
            GameObject vCam = Hidden("IntroVCam");
            // The fade-in takes 2 seconds.
            var intro = Place<GarvedexParableIntroProgression>("ParableIntro", ("_vCam", vCam), ("_fadeInDuration", 2f));

            intro.Activate();
            // Activating starts fully black with the intro camera on.
            Assert.Equal(1f, FadeInOut.Instance.Alpha);
            Assert.True(vCam.activeSelf);
            Engine.Run(1f);
            // After 1 of 2 seconds the fade is about halfway.
            Assert.Equal(0.5f, FadeInOut.Instance.Alpha, 1);
            Assert.True(vCam.activeSelf);
            // Once the 2-second fade ends, the camera is released and the progression finishes by
            // itself.
            Engine.Run(1.1f);
            Assert.False(vCam.activeSelf);
            Assert.False(intro.IsActive);

            intro.Activate();
            Engine.Run(0.5f);
            // Deactivating partway through clears the fade right away and turns the camera off.
            intro.Deactivate();
            Assert.Equal(0f, FadeInOut.Instance.Alpha);
            Assert.False(vCam.activeSelf);
        }

        [Fact]
        public void TwoDoorsNarratesOnceAndOpensTheRoomsOfTheDoorsPastAFifth()
        {
            using var game = new Game();
            game.Run("LoadLevel Childhood");
            var trigger = Hidden("Trigger").AddComponent<PlayersInTriggerCheck>();
            trigger.gameObject.SetActive(true);
            var left = new GameObject("LeftDoor").AddComponent<AngleRangeMovement>();
            var right = new GameObject("RightDoor").AddComponent<AngleRangeMovement>();
            GameObject leftRoom = Hidden("LeftRoom"), rightRoom = Hidden("RightRoom");
            var doors = Place<GarvedexParableTwoDoorsProgression>("TwoDoors", ("_playerTrigger", trigger), ("_enteredRoomNarration", "event:/Narration/TwoDoors"),
                ("_leftDoorMovement", left), ("_rightDoorMovement", right), ("_leftDoorRoom", leftRoom), ("_rightDoorRoom", rightRoom));
            doors.Activate();

            // The room narration plays once, within half a second of a player entering.
            EnterWithPlayer(trigger);
            Engine.Run(0.5f);
            Assert.Single(Game.Instances("event:/Narration/TwoDoors"));
            Assert.True(Narrator.IsNarrating);

            // A door at 19° counts as open and one at 17° does not, so its room stays hidden.
            left.transform.localRotation = Quaternion.Euler(0, 19, 0);
            right.transform.localRotation = Quaternion.Euler(0, 17, 0);
            Engine.Step();
            Assert.True(leftRoom.activeSelf && !rightRoom.activeSelf);
            // Once one room has opened, the other door opening wider does not open its room during
            // this activation.
            right.transform.localRotation = Quaternion.Euler(0, 40, 0);
            Engine.Step();
            Assert.False(rightRoom.activeSelf);

            // Skip stops the narration that is playing.
            doors.Skip();
            Assert.False(Narrator.IsNarrating);

            // On the next activation the right door is already at 40°, so its room opens on the
            // first frame.
            doors.Activate();
            Engine.Step();
            Assert.True(rightRoom.activeSelf);
        }

        [Fact]
        public void BothDoorsOpeningInOneFrameOpenBothRooms()
        {
            using var game = new Game();
            game.Run("LoadLevel Childhood");
            var left = new GameObject("LeftDoor").AddComponent<AngleRangeMovement>();
            var right = new GameObject("RightDoor").AddComponent<AngleRangeMovement>();
            GameObject leftRoom = Hidden("LeftRoom"), rightRoom = Hidden("RightRoom");
            // No narration field is set here; only the doors and rooms are checked.
            var doors = Place<GarvedexParableTwoDoorsProgression>("TwoDoors", ("_playerTrigger", new GameObject("Trigger").AddComponent<PlayersInTriggerCheck>()),
                ("_leftDoorMovement", left), ("_rightDoorMovement", right), ("_leftDoorRoom", leftRoom), ("_rightDoorRoom", rightRoom));
            doors.Activate();

            left.transform.localRotation = Quaternion.Euler(0, 30, 0);
            right.transform.localRotation = Quaternion.Euler(0, 30, 0);
            // Both doors cross the threshold in the same frame, so both rooms open, unlike the
            // one-room case above.
            Engine.Step();

            Assert.True(leftRoom.activeSelf && rightRoom.activeSelf);
            // The list of objects to activate gives the left room first, then the right.
            Assert.Equal(new[] { leftRoom, rightRoom }, doors.GetObjectsWhichWillBeActivated());
        }
    }
}
