/*
 * Drives the in-game console the way a player would: each test creates a Game, runs command text
 * through game.Run and checks the returned output, stepping the engine where a command acts over
 * frames. The tests cover remote sending, the speed multiplier, editing transforms by object name,
 * and suggestions asked for with a trailing question mark.
 */
using System.Linq;
using Garvedex.Core.Application;
using UnityEngine;
using Xunit;

namespace Garvedex.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void RemoteSendRunsTheCommandHereAndTheGameReceivesIt()
        {
            using var game = new Game();

            Assert.Equal("", game.Run("remote.SetIP 127.0.0.1"));
            Assert.Equal("127.0.0.1", game.Run("remote.GetIP"));
            // Send runs the command here at once and returns its output; the copy sent over the
            // network is logged later.
            string output = game.Run("remote.Send \"SetMoveSpeedMultiplier 3\"");
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Splitting on the phrase gives one more piece than there are matches, so fewer than 3
            // pieces means the received copy is not logged yet; the loop keeps stepping the engine
            // for up to 5 s while it waits.
            while (QFSW.QC.QuantumConsole.Instance.Output.ToString().Split("Move speed multiplier = 3").Length < 3 && clock.ElapsedMilliseconds < 5000)
            {
                Engine.Step();
                System.Threading.Thread.Sleep(1);
            }

            Assert.StartsWith("Move speed multiplier = 3", output);
            // Exactly two matches, one local and one received, so a missing or a duplicated
            // delivery fails.
            Assert.Equal(2, QFSW.QC.QuantumConsole.Instance.Output.ToString().Split("Move speed multiplier = 3").Length - 1);
        }

        [Fact]
        public void MoveSpeedMultiplierScalesMovement()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");
            Player player = App.Players.GetPlayerObjects().Single();
            var body = new GameObject("Car");
            body.SetActive(false);
            var controllable = body.AddComponent<Controllable>();
            var movement = body.AddComponent<Movement>();
            Game.Set(movement, "_controllable", controllable);
            Game.Set(movement, "_rigidbody", body.AddComponent<Rigidbody>());
            movement._speed = 2f;
            body.SetActive(true);
            player.GetComponent<Possessor>().Possess(controllable);
            player.Input.RewiredPlayer.SetAxis(RewiredConsts.Action.MovementVertical, 1f);

            // A _speed of 2 times 1.5 gives a forward z velocity of 3 after one step with the axis
            // at 1.
            Assert.Equal("Move speed multiplier = 1.5", game.Run("SetMoveSpeedMultiplier 1.5"));
            Engine.Step();

            Assert.Equal(new Vector3(0f, 0f, 3f), body.GetComponent<Rigidbody>().velocity);
            game.Run("SetMoveSpeedMultiplier 1");
        }

        [Fact]
        public void TransformCommandsFindTheObjectByName()
        {
            using var game = new Game();
            var parent = new GameObject("Parent");
            parent.transform.position = new Vector3(10f, 0f, 0f);
            new GameObject("Box").transform.SetParent(parent.transform);

            // Local (1,2,3) under the parent at x 10 is world (11,2,3); moving Box to the world
            // origin then leaves its local x at -10.
            Assert.Equal("{ x: 1.000000, y: 2.000000, z: 3.000000 }", game.Run("transform.SetLocalPosition Box (1,2,3)"));
            Assert.Equal("{ x: 11.000000, y: 2.000000, z: 3.000000 }", game.Run("transform.GetPosition Box"));
            game.Run("transform.SetPosition Box (0, 0, 0)");
            Assert.Equal("{ x: -10.000000, y: 0.000000, z: 0.000000 }", game.Run("transform.GetLocalPosition Box"));
            // The setter echoes -90, but the getter reports 270, so angles come back in the 0 to
            // 360 range.
            Assert.Equal("{ x: 0.000000, y: -90.000000, z: 0.000000 }", game.Run("transform.SetRotation Box (0,-90,0)"));
            Assert.Equal("{ x: 0.000000, y: 270.000000, z: 0.000000 }", game.Run("transform.GetRotation Box"));
            game.Run("transform.SetLocalRotation Box (30,0,0)");
            Assert.Equal("{ x: 30.000000, y: 0.000000, z: 0.000000 }", game.Run("transform.GetLocalRotation Box"));
            game.Run("transform.SetLocalScale Box (2,2,2)");
            Assert.Equal("{ x: 2.000000, y: 2.000000, z: 2.000000 }", game.Run("transform.GetLocalScale Box"));
        }

        [Fact]
        public void SuggestionsComeFromTagsAndCommandNames()
        {
            using var game = new Game();

            // A trailing ? lists candidates one per line instead of running the command, and text
            // before it filters them by prefix, even after an unclosed quote.
            Assert.Equal("192.168.0.120\n192.168.0.130", game.Run("remote.SetIP ?"));
            Assert.Equal("FoundDucky", game.Run("achievement.Unlock Found?"));
            Assert.Contains("remote.SetIP", game.Run("remote.S?").Split('\n'));
            Assert.Contains("Lobby", game.Run("LoadLevel \"Lob?").Split('\n'));
        }
    }
}
