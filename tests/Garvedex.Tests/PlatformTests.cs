/*
 * Checks platform services through console commands and direct App calls: achievements and stats
 * saved to disk, log level and echo to the Unity console, and blocked saves. It also covers
 * listing, loading and deleting settings, stats and game saves, restoring entities from a game
 * save, auto-save with reload, and the save-file metadata header. Saved files are read back later
 * in the same test, so each test depends on the order of its commands.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvedex.Achievements;
using Garvedex.Core.Application;
using Garvedex.Entities;
using Garvedex.Platforms.Desktop;
using Garvedex.Platforms.Generic;
using Garvedex.Services.Logging;
using Garvedex.Services.Serialization.Utils;
using UnityEngine;
using Xunit;

namespace Garvedex.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void AchievementsUnlockAndResetInTheSavedStats()
        {
            using var game = new Game();

            // An empty reply means success. An unknown achievement name gets a failure message
            // instead.
            Assert.Equal("", game.Run("achievement.Unlock FoundDucky"));
            Assert.Equal("Failed to unlock achievement!", game.Run("achievement.Unlock Nothing"));
            // In-memory stats are wiped before Stats_Load, so the unlocked achievement can only
            // come back from the stats file the unlock wrote.
            App.State.Stats = new AppState.StatsState();
            game.Run("Stats_Load");
            Assert.Contains(AchievementType.FoundDucky, App.State.Stats.UnlockedAchievements);

            Assert.Equal("", game.Run("achievement.Reset FoundDucky"));
            Assert.Empty(App.State.Stats.UnlockedAchievements);
            game.Run("achievement.Unlock BookWorm");
            App.State.Stats.DidCompletePlaythrough = true;
            // The full reset also clears non-achievement stats such as the completed playthrough.
            Assert.Equal("", game.Run("achievement.ResetAllStatsAndAchievements"));
            Assert.Empty(App.State.Stats.UnlockedAchievements);
            Assert.False(App.State.Stats.DidCompletePlaythrough);
        }

        [Fact]
        public void LogLevelAndEchoChangeWhatTheLogShows()
        {
            using var game = new Game();
            var echoed = new List<string>();
            // Every line sent to the Unity console is collected here, which shows what the
            // duplicate setting passes on.
            UnityEngine.Application.logMessageReceived += (line, _, _) => echoed.Add(line);

            Assert.Equal("INFO", game.Run("logging.GetLogLevel"));
            Assert.Equal("Log-level set to: WARN", game.Run("logging.SetLogLevel WARN"));
            Assert.Equal("Duplicating messages to Unity Console: True", game.Run("logging.SetDuplicateToUnityConsole true"));
            Assert.Equal("Duplicating messages to Unity Console: True", game.Run("logging.GetDuplicateToUnityConsole"));
            // INFO is below the WARN level set above, so it is left out of both the console and
            // the log file.
            App.Platform.Log(LogLevel.INFO, "Test", "dropped");
            // NoTimestamp keeps the echoed line exactly "[ERROR] [Test] kept".
            App.Platform.Log(LogLevel.ERROR, "Test", "kept", LogFormatFlags.NoTimestamp);

            Assert.Equal(new[] { "[ERROR] [Test] kept" }, echoed);
            string log = File.ReadAllText(DesktopPlatform.LogFilePath);
            Assert.Contains("[ERROR] [Test] kept" + System.Environment.NewLine, log);
            Assert.DoesNotContain("dropped", log);
        }

        [Fact]
        public void CompletingThePlaythroughIsSavedUnlessSavingIsBlocked()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");

            game.Run("stats.SetDidCompletePlaythrough true");
            SaveBlocker.Block();
            // This change reaches memory but is not saved, so reloading the stats file below
            // brings back true.
            game.Run("stats.SetDidCompletePlaythrough false");
            SaveBlocker.Unblock();
            Assert.False(App.State.Stats.DidCompletePlaythrough);

            game.Run("Stats_Load");
            Assert.True(App.State.Stats.DidCompletePlaythrough);
        }

        [Fact]
        public void SavesAreListedLoadedBackAndDeleted()
        {
            using var game = new Game();
            // A new game starts with no settings saves. The language saved as "mine" returns after
            // it is changed to fr.
            Assert.Equal("No settings found!", game.Run("Settings_List"));
            game.Run("SetLanguage de");
            Assert.Equal("Saving settings...", game.Run("Settings_Save mine"));
            game.Run("SetLanguage fr");
            game.Run("Settings_Load mine");
            Assert.Equal("de", game.Run("GetLanguage"));

            game.Run("LoadLevel Lobby");
            EntityObject hat = App.SpawnEntityObjectInLoadedLevel(EntityType.PartyHat2, new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
            // Position, rotation and velocity are all set so the loaded copy can be compared field
            // by field.
            hat.Rigidbody.velocity = new Vector3(0, -1, 0);
            Assert.Equal("Saved game...", game.Run("GameSave_Save g1"));
            Assert.Contains("g1", game.Run("GameSave_List").Split('\n'));
            // The achievement is unlocked after the game save was made, yet it is still there
            // after loading, so loading a game save does not replace the stats.
            game.Run("achievement.Unlock FoundDucky");
            game.Run("LoadMainMenu");
            Assert.Equal("Loading g1...", game.Run("GameSave_Load g1"));
            Assert.Contains(AchievementType.FoundDucky, App.State.Stats.UnlockedAchievements);

            // Only the saved hat is in the scene after the load, and it keeps the ID it was saved
            // with.
            EntityObject loaded = Object.FindObjectsOfType<EntityObject>().Single();
            Assert.Equal(hat.ID, loaded.ID);
            Assert.Equal(new Vector3(1, 2, 3), loaded.transform.position);
            Assert.Equal(90f, loaded.transform.rotation.eulerAngles.y, 3);
            Assert.Equal(new Vector3(0, -1, 0), loaded.Rigidbody.velocity);
            Assert.Equal(Levels.LevelEnum.Lobby, App.State.LoadedLevelInfo.LevelEnum);

            game.Run("Stats_Save s1");
            // "default" is the stats file written by the earlier achievement unlock. "s1" is the
            // one saved just above.
            Assert.Equal("default\ns1", game.Run("Stats_List"));
            Assert.Equal("Deleting ...", game.Run("DeleteAllSaveData"));
            // DeleteAllSaveData removes game saves and stats alike, so both lists report that
            // nothing was found.
            Assert.Equal("No game saves found!\nNo stats found!", game.Run("GameSave_List") + "\n" + game.Run("Stats_List"));
        }

        [Fact]
        public void AGameSaveLoadedInItsLevelPutsTheEntitiesBack()
        {
            using var game = new Game();
            game.Run("LoadLevel Lobby");
            EntityObject kept = App.SpawnEntityObjectInLoadedLevel(EntityType.PartyHat1, Vector3.zero, Quaternion.identity);
            App.SaveGame("here");
            kept.transform.position = Vector3.one;
            EntityObject later = App.SpawnEntityObjectInLoadedLevel(EntityType.PartyHat2, Vector3.zero, Quaternion.identity);

            // The true argument loads into the level that is already loaded. The moved hat goes
            // back to where it was saved, and the hat spawned after the save is destroyed.
            game.Run("GameSave_Load here true");

            Assert.Equal(Vector3.zero, kept.transform.position);
            // Unity's == on a destroyed object compares equal to null, which shows the later hat
            // was removed.
            Assert.True(later == null);
        }

        [Fact]
        public void SaveDebugUIAndAutoSaveReload()
        {
            using var game = new Game();
            game.Run("SetSaveDebugUIVisible true");
            Assert.True(Object.FindObjectsOfType<Transform>(true).Single(t => t.name == "SaveDebugUI").gameObject.activeSelf);

            game.Run("LoadLevel Lobby");
            game.Run("EnableAutoSaveAndReload true");
            // No save happens in the first 9 seconds but one does by 11, so the auto-save period
            // falls between those times.
            Engine.Run(9f);
            Assert.DoesNotContain("GameSave", File.ReadAllText(DesktopPlatform.LogFilePath));
            Engine.Run(2f);

            string log = File.ReadAllText(DesktopPlatform.LogFilePath);
            Assert.Contains("Saved GameSave 'default'", log);
            Assert.Contains("Loaded GameSave 'default'", log);
            game.Run("EnableAutoSaveAndReload false");
        }

        [Fact]
        public void MetadataBlockChecksItsMagicAndVersion()
        {
            using var game = new Game();
            var writer = new MemoryBinaryWriter();
            SaveFileMetadata.Serializer.WriteBlock(writer, new SaveFileMetadata { AppVersion = "2.1", IsDemo = true, Platform = SerializedPlatform.Linux });
            byte[] bytes = writer.ToArray();

            SaveFileMetadata read = SaveFileMetadata.Serializer.ReadBlock(new BinaryReader(new MemoryStream(bytes)));
            Assert.Equal(("2.1", true, SerializedPlatform.Linux), (read.AppVersion, read.IsDemo, read.Platform));
            // The block opens with the 8 ASCII bytes "SVFLMETA" as its magic.
            Assert.Equal("SVFLMETA", System.Text.Encoding.ASCII.GetString(bytes, 0, 8));
            // Generate reports Linux on the platform these tests run on, the same value written
            // above.
            Assert.Equal(SerializedPlatform.Linux, SaveFileMetadata.Generate().Platform);

            byte[] newer = (byte[])bytes.Clone();
            // Setting byte 8, the first byte after the magic, to 1 makes the block read as a newer
            // version and it is refused.
            newer[8] = 1;
            Assert.Throws<InvalidDataException>(() => SaveFileMetadata.Serializer.ReadBlock(new BinaryReader(new MemoryStream(newer))));
            // Corrupting the magic also makes the read fail with InvalidDataException.
            bytes[0] = (byte)'X';
            Assert.Throws<InvalidDataException>(() => SaveFileMetadata.Serializer.ReadBlock(new BinaryReader(new MemoryStream(bytes))));
        }
    }
}
