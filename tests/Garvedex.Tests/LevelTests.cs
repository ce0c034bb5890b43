/*
 * Drives a running game through its console commands and checks the results in App state, in scene
 * objects and on disk. It covers player count, dex discoveries and their saves, spawning,
 * per-player customisation, and loading and restarting levels. It also covers the entity prefab
 * database and the check on prefab references. Each test gets its own Game, and the using disposes
 * it at the end of the test. App.State and the scenes change step by step, so the commands inside
 * a test must run in the order shown.
 */
using System;
using System.IO;
using System.Linq;
using Garvedex.Core.Application;
using Garvedex.Dex;
using Garvedex.Entities;
using Garvedex.Levels;
using Garvedex.SaveLoad;
using UnityEngine;
using Xunit;

namespace Garvedex.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Player names come back in the order of the player list, so index 0 is Player1.
        /// </summary>
        private static string[] PlayerNames() => App.Players.GetPlayerObjects().Select(p => p.name).ToArray();

        [Fact]
        public void SetPlayerCountChangesThePlayersOfTheLevel()
        {
            using var game = new Game();
            // Player count is a property of the loaded level, so a level is loaded first.
            game.Run("LoadLevel Lobby");

            Assert.Equal("Set player count to 3.", game.Run("SetPlayerCount 3"));
            Assert.Equal(new[] { "Player1", "Player2", "Player3" }, PlayerNames());
            Assert.Equal(3, App.State.LoadedLevelInfo.LevelController.PlayerCount);
            // Valid counts are 1 to 4. When 5 is refused, the three players from before stay in
            // place.
            Assert.Equal("Player count must be between 1 and 4!", game.Run("SetPlayerCount 5"));
            game.Run("SetPlayerCount 1");
            Assert.Equal(new[] { "Player1" }, PlayerNames());
        }

        [Fact]
        public void DexCommandsChangeTheDiscoveriesAndSelectTheEntry()
        {
            using var game = new Game();
            // Every EntityType value except one placeholder counts as discoverable, so the full
            // count is the number of values minus one.
            int types = Enum.GetValues<EntityType>().Length - 1;

            game.Run("dex.DiscoverAll");
            Assert.Equal(types, App.State.Stats.DexDiscoveries.Count);
            game.Run("dex.UnDiscover PartyHat2");
            Assert.DoesNotContain(EntityType.PartyHat2, App.State.Stats.DexDiscoveries);
            game.Run("dex.ClearDexDiscoveries");
            game.Run("dex.Discover WorkTrolley");
            Assert.Equal(new[] { EntityType.WorkTrolley }, App.State.Stats.DexDiscoveries);
            game.Run("dex.Select WorkTrolley");
            Assert.Equal(EntityType.WorkTrolley, UnityEngine.Object.FindObjectOfType<DexUI>(true).SelectedEntry.Type);
        }

        [Fact]
        public void ADexChangeSavesTheStatsOrTheGameUnlessSavingIsBlocked()
        {
            using var game = new Game();
            // The names are sorted so the comma-joined list reads the same on every run. An empty
            // folder joins to "".
            string Saves() => string.Join(",", Directory.GetFiles(UnityEngine.Application.persistentDataPath, "*.sav").Select(Path.GetFileName).OrderBy(n => n));

            // While saving is blocked, the discovery is still made but nothing is written. The
            // second Discover below is what produces the first file.
            SaveBlocker.Block();
            game.Run("dex.Discover WorkTrolley");
            SaveBlocker.Unblock();
            Assert.Equal("", Saves());
            game.Run("dex.Discover WorkTrolley");
            // With no level loaded, a dex change saves only the stats file.
            Assert.Equal("Stats_default.sav", Saves());
            game.Run("LoadLevel Lobby");
            game.Run("dex.UnDiscover WorkTrolley");
            // Once a level is loaded, a dex change also writes the game save next to the stats.
            Assert.Equal("GameSave_default.sav,Stats_default.sav", Saves());
        }

        [Fact]
        public void SpawnPutsTheEntityInFrontOfPlayerOneWithTheSpawnEffect()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");

            Assert.Equal("PartyHat2(Clone) (EntityObject)", game.Run("Spawn PartyHat2"));
            // The spawn lands 0.75 in front of Player1 along z and 0.5 up.
            Assert.Equal("{ x: 0.000000, y: 0.500000, z: 0.750000 }", game.Run("transform.GetPosition PartyHat2(Clone)"));
            Assert.True(SpawnEffectManager.Instance.GetComponentInChildren<ParticleSystem>().isPlaying);
            Assert.Single(Game.Instances("event:/SFX/SpawnEffect"));
        }

        [Fact]
        public void ASpawnWithoutAFallingBodyIsLoweredToThePlayer()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");
            // Turning Player1 by 90° about y moves "in front" from +z to +x.
            game.Run("transform.SetRotation Player1 (0,90,0)");
            ((GameObject)App.ContentDatabase.EntityPrefabDatabase[EntityType.WorkTrolley].Reference.editorAsset).GetComponent<Rigidbody>().isKinematic = true;

            game.Run("Spawn WorkTrolley");
            // Without a falling body the spawn does not keep the 0.5 lift and is set at the
            // player's height: x 0.75, y 0.
            Assert.Equal("{ x: 0.750000, y: 0.000000, z: 0.000000 }", game.Run("transform.GetPosition WorkTrolley(Clone)"));
        }

        [Fact]
        public void GarvedexCommandsChangeOneOrAllPlayers()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");
            game.Run("SetPlayerCount 2");
            Player[] players = App.Players.GetPlayerObjects().ToArray();

            // With no index the age goes to every player. Index 1 picks the second player, and
            // index 3 does not exist with two players, so that command changes nothing.
            game.Run("garvedex.SetGarvedexAge Senior");
            game.Run("garvedex.SetGarvedexAge Baby 1");
            game.Run("garvedex.SetGarvedexAge Adult 3");
            Assert.Equal(new[] { GarvedexAge.Senior, GarvedexAge.Baby }, players.Select(p => p.GarvedexAgeing.Age));

            // The two numbers are skin then hair, applied to all players. A skin tone of 9 is out
            // of range and returns an error message.
            game.Run("garvedex.SetSkinTone 2 0");
            Assert.Equal("Skin2", players[0].GarvedexSkinTone.SkinRenderer.sharedMaterial.name);
            Assert.Equal("Hair0", players[1].GarvedexSkinTone.HairRenderer.sharedMaterial.name);
            Assert.StartsWith("Error:", game.Run("garvedex.SetSkinTone 9"));

            // A wearable that replaces another one normally leaves nothing in the scene, so no
            // EntityObject exists yet.
            game.Run("garvedex.WearWearable PartyHat1");
            game.Run("garvedex.WearWearable PartyHat2 0");
            game.Run("garvedex.WearWearable Sunglasses80s 1");
            Assert.Equal(WearableType.PartyHat2, players[0].WearablesController.GetWorn(WearableSpot.Head));
            Assert.Equal(WearableType.Sunglasses80s, players[1].WearablesController.GetWorn(WearableSpot.Eyes));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<EntityObject>());
            // The trailing true makes the replaced PartyHat1 on the second player fall out as a
            // world entity, which is why exactly one entity exists afterwards.
            game.Run("garvedex.WearWearable PropellerHat 1 true");
            Assert.Equal(EntityType.PartyHat1, UnityEngine.Object.FindObjectsOfType<EntityObject>().Single().Type);
        }

        [Fact]
        public void LevelsLoadRestartAndQuitToTheMainMenu()
        {
            using var game = new Game();

            // The success message includes the level ID in "D" format, looked up by its exact name
            // in the level database.
            Assert.Equal("Loading level \"Lobby\" (" + App.ContentDatabase.LevelDatabase.Levels.Single(l => l.Name == "Lobby").ID.ToString("D", null) + ") ...", game.Run("LoadLevel Lobby"));
            Assert.Equal(LevelEnum.Lobby, App.State.LoadedLevelInfo.LevelEnum);
            Assert.False(App.State.InMainMenu);
            game.Run("SetPlayerCount 2");
            game.Run("Spawn PartyHat1");
            // A quoted name loads the same way. Changing level keeps the player count of 2.
            game.Run("LoadLevel \"Childhood\"");
            Assert.Equal(LevelEnum.Childhood, App.State.LoadedLevelInfo.LevelEnum);
            Assert.Equal(2, App.Players.GetPlayerObjects().Count);

            game.Run("Spawn PartyHat1");
            game.Run("RestartLevel");
            // RestartLevel does not finish at once, so the engine runs until the level is loaded
            // again. The restarted level has none of the spawned hats and still has 2 players.
            Engine.RunUntil(() => App.State.IsInLevel);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<EntityObject>());
            Assert.Equal(2, App.State.LoadedLevelInfo.LevelController.PlayerCount);

            Assert.Equal("Loading main menu ...", game.Run("LoadMainMenu"));
            Assert.True(App.State.InMainMenu && !App.State.IsInLevel);
            // Asking for the main menu while already in it returns the same reply and keeps the
            // menu.
            Assert.Equal("Loading main menu ...", game.Run("LoadMainMenu"));
            Assert.True(App.State.InMainMenu);
            Engine.Run(1f);
            // One second after the menu loads, the screen fade has cleared to fully transparent.
            Assert.Equal(0f, FadeInOut.Instance.Alpha, 3);
        }

        [Fact]
        public void AnUnknownLevelIsInvalidAndTheDemoSuggestsOnlyItsLevels()
        {
            using var game = new Game();

            // Level names are matched with their exact case, so "lobby" finds nothing and the game
            // stays in the main menu.
            Assert.Equal("Failed to load invalid level \"\" (00000000-0000-0000-0000-000000000000).", game.Run("LoadLevel lobby"));
            Assert.True(App.State.InMainMenu);
            // "?" lists the level names one per line. In the full build this includes Senior.
            Assert.Contains("Senior", game.Run("LoadLevel ?").Split('\n'));
            AppConfig demo = App.AppConfig;
            demo.IsDemo = true;
            // The changed config is written back through reflection on the static App.AppConfig
            // property, which makes the game behave as the demo.
            typeof(App).GetProperty(nameof(App.AppConfig)).SetValue(null, demo);
            Assert.Equal("DemoTutorial\nDemoApartmentLevel", game.Run("LoadLevel ?"));
        }

        [Fact]
        public void EntityPrefabDatabaseLooksUpRebuildsAndGeneratesTheEnum()
        {
            using var game = new Game();
            EntityPrefabDatabase database = App.ContentDatabase.EntityPrefabDatabase;
            Assert.Equal(EntityType.WorkTrolley, database[EntityType.WorkTrolley].Type);
            // A type with no prefab gives back an entry whose Reference is null; the lookup does
            // not throw.
            Assert.Null(database[(EntityType)5].Reference);

            EntityPrefabDatabase.EditorEntry entry = EntityPrefabDatabase.GetNewEditorEntry();
            entry.Type = "Teapot";
            // A new editor entry already has a non-zero value before it is added to the database.
            Assert.NotEqual(0u, entry.Value);
            database.Prefabs = database.Prefabs.Take(2).Append(entry).ToArray();
            // The prefab array was swapped out, so the type-to-index map is rebuilt before any
            // lookup by the new value.
            database.RebuildEntityTypeToIndexMap();
            Assert.Equal(3, database.GetAllEntityTypes().Length);
            var loaded = ScriptableObject.CreateInstance<EntityPrefabDatabase>();
            loaded.Prefabs = database.Prefabs;
            // A fresh database given only the same Prefabs array reports the same types without an
            // explicit rebuild.
            Assert.Equal(database.GetAllEntityTypes(), loaded.GetAllEntityTypes());
            Assert.Equal((EntityType)entry.Value, database[(EntityType)entry.Value].Type);

            // The generated enum file is written under this game's data path.
            database.GeneratedFileLocation = Path.Combine(game.DataPath, "Generated");
            database.GenerateEntityTypeFile();
            string code = File.ReadAllText(Path.Combine(database.GeneratedFileLocation, "EntityType.cs"));
            Assert.StartsWith($"// GENERATED FILE - DO NOT CHANGE MANUALLY!\n// Generated by EntityPrefabDatabase at \"{database.GeneratedFileLocation}\"\n\nnamespace Garvedex.Entities\n", code);
            // The generated enum opens with Unknown = 0, then lists each prefab as Type = Value in
            // array order.
            Assert.Contains($"\t\tUnknown = 0,\n\t\t{database.Prefabs[0].Type} = {database.Prefabs[0].Value},\n", code);
            // The appended Teapot entry is the last member before the enum and namespace close.
            Assert.EndsWith($"\t\tTeapot = {entry.Value},\n\t}}\n}}\n", code);
        }

        [Fact]
        public void EntityPrefabReferenceTakesOnlyEntities()
        {
            var reference = new EntityPrefabReference("guid");
            var plain = new GameObject("Plain");
            var entity = new GameObject("Entity");
            entity.AddComponent<EntityObject>();

            // A GameObject is accepted only when it has an EntityObject component.
            Assert.False(reference.SetEditorAsset(plain));
            Assert.True(reference.SetEditorAsset(entity));
            // A path to a prefab asset is not accepted by ValidateAsset.
            Assert.False(reference.ValidateAsset("Assets/Prefabs/Entity.prefab"));
            // No Game was created here, so the engine is reset by hand to clear the GameObjects
            // made above.
            Engine.Reset();
        }
    }
}
