/*
 * Provides the desktop platform's services: a log file, one save file for each kind and name in
 * persistent data, and achievements kept in the app's stats state. Saving writes a metadata block
 * and then a magic-tagged, versioned block through the shared Serialize helper, using the writer
 * for that kind. Loading reads the file, discards the metadata, and reads the same kind's block
 * back with the matching reader. Each writer and reader pair must therefore keep the same field
 * order. Log reads Config, which ApplyConfig sets, so ApplyConfig is expected to run before any
 * logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Garvedex.Achievements;
using Garvedex.Core.Application;
using Garvedex.Core.Application.State;
using Garvedex.Entities;
using Garvedex.Platforms.Generic;
using Garvedex.SerialisableGuid;
using Garvedex.Services.Logging;
using Garvedex.Services.Serialization;
using Garvedex.Services.Serialization.Types;
using Garvedex.Services.Serialization.Utils;
using Garvedex.Services.Storage;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Application = UnityEngine.Application;

namespace Garvedex.Platforms.Desktop
{
    /// <summary>
    /// The desktop platform: a log file and one file a save in persistent data, and achievements
    /// kept in the stats.
    /// </summary>
    public class DesktopPlatform : IPlatform
    {
        /// <summary>
        /// Every save file name ends with this extension, and both List and DeleteAllSaveData find
        /// files by it.
        /// </summary>
        private const string SaveExtension = ".sav";
        /// <summary>
        /// Passed both when writing and when reading each content block.
        /// </summary>
        private const uint ContentVersion = 0;
        /// <summary>
        /// One eight-character tag for each save kind; reading is given the same tag that writing
        /// used for that kind.
        /// </summary>
        private static readonly Magic SettingsMagic = Magic.From8CharString("SETTINGS");
        private static readonly Magic StatsMagic = Magic.From8CharString("STATSDAT");
        private static readonly Magic GameMagic = Magic.From8CharString("GAMESAVE");

        /// <summary>
        /// Null while file logging is off or after Shutdown, in which case Log writes only to the
        /// Unity console, and only if that is configured.
        /// </summary>
        private StreamWriter _logFile;

        public PlatformConfig Config { get; private set; }

        public PlatformFeatures Features =>
            PlatformFeatures.Achievements | PlatformFeatures.ResetAchievements | PlatformFeatures.ResetAllStatsAndAchievements;

        /// <summary>
        /// Lives beside the saves but has no .sav extension, so DeleteAllSaveData leaves it alone.
        /// </summary>
        public static string LogFilePath => Path.Combine(Application.persistentDataPath, "Player.log");

        private static StorageConfig Storage => App.AppConfig.Storage;

        // ------------------------
        // Config and logging
        // ------------------------

        public void ApplyConfig(PlatformConfig config)
        {
            // A repeat call with DisableLogFile false keeps the open writer through ??= instead of
            // reopening the file, while true closes it.
            Config = config;
            if (config.DisableLogFile)
            {
                _logFile?.Dispose();
                _logFile = null;
            }
            else
            {
                // Opened in append mode so logs build up across sessions; AutoFlush puts each
                // write on disk at once.
                _logFile ??= new StreamWriter(LogFilePath, true) { AutoFlush = true };
            }
        }

        public void Log(LogLevel level, string scope, string message, LogFormatFlags format = LogFormatFlags.Default)
        {
            // Levels compare by enum order, and lines below the minimum are dropped before any
            // formatting.
            if (level < Config.MinLogLevel)
            {
                return;
            }

            string line = "";
            if (!format.HasFlag(LogFormatFlags.NoTimestamp))
            {
                // The invariant culture keeps this timestamp format the same whatever the player's
                // locale.
                line += $"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)}] ";
            }
            if (!format.HasFlag(LogFormatFlags.NoLogLevel))
            {
                line += $"[{level}] ";
            }
            // A null or empty scope adds no brackets at all, so a default line reads "[time]
            // [INFO] message".
            if (!format.HasFlag(LogFormatFlags.NoScope) && !string.IsNullOrEmpty(scope))
            {
                line += $"[{scope}] ";
            }
            line += message;

            // With NoNewline the file line stays open for the next call to continue; the console
            // always receives the line without a newline.
            _logFile?.Write(format.HasFlag(LogFormatFlags.NoNewline) ? line : line + Environment.NewLine);
            if (Config.DuplicateLogsToUnityConsole)
            {
                Debug.Log(line);
            }
        }

        // ------------------------
        // Lifecycle
        // ------------------------

        public UniTask Init(CancellationToken ct)
        {
            Log(LogLevel.INFO, "Platform", $"Desktop platform started, version {Application.version}.");
            return UniTask.CompletedTask;
        }

        public UniTask Shutdown()
        {
            Log(LogLevel.INFO, "Platform", "Desktop platform shut down.");
            // Disposed after the last Log so the shutdown message still reaches the file.
            _logFile?.Dispose();
            _logFile = null;
            return UniTask.CompletedTask;
        }

        public void Update()
        {
        }

        public void FocusChanged(bool hasFocus)
        {
            Log(LogLevel.DEBUG, "Platform", hasFocus ? "Focus gained." : "Focus lost.");
        }

        public UniTask<bool> GameStartNew(CancellationToken ct)
        {
            Log(LogLevel.INFO, "Platform", "New game started.");
            return UniTask.FromResult(true);
        }

        public UniTask<bool> GameComplete(CancellationToken ct)
        {
            Log(LogLevel.INFO, "Platform", "Game completed.");
            return UniTask.FromResult(true);
        }

        public bool TryGetDefaultLanguageCode(out string defaultLanguageCode)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            // The invariant culture has no language, so it yields null and false and leaves the
            // choice to the caller.
            defaultLanguageCode = culture.Equals(CultureInfo.InvariantCulture) ? null : culture.TwoLetterISOLanguageName;
            return defaultLanguageCode != null;
        }

        // ------------------------
        // Achievements
        // ------------------------

        public UniTask<bool> UnlockAchievement(Achievement achievement, CancellationToken ct) =>
            ChangeAchievement(achievement, unlocked => unlocked.Add(achievement.Type));

        public UniTask<bool> ResetAchievement(Achievement achievement, CancellationToken ct) =>
            ChangeAchievement(achievement, unlocked => unlocked.Remove(achievement.Type));

        public UniTask<bool> ResetAllStatsAndAchievements(CancellationToken ct)
        {
            // Replaces the whole stats state, dex discoveries and the playthrough flag included,
            // then saves it.
            App.State.Stats = new AppState.StatsState();
            App.SaveStats();
            return UniTask.FromResult(true);
        }

        private UniTask<bool> ChangeAchievement(Achievement achievement, Action<HashSet<AchievementType>> change)
        {
            // Only achievements listed in the content database are accepted; null or unknown ones
            // return false without saving.
            if (achievement == null || !App.ContentDatabase.AchievementDatabase.Achievements.Contains(achievement))
            {
                return UniTask.FromResult(false);
            }

            change(App.State.Stats.UnlockedAchievements);
            App.SaveStats();
            return UniTask.FromResult(true);
        }

        // ------------------------
        // Storage
        // ------------------------

        private static string SavePath(IPlatformStorageAPI.SaveFile file, string saveName) =>
            Path.Combine(Application.persistentDataPath, $"{file}_{saveName ?? IPlatformStorageAPI.GetDefaultSaveName()}{SaveExtension}");

        /// <summary>
        /// Save paths are "&lt;kind&gt;_&lt;name&gt;.sav", with GetDefaultSaveName used for a null
        /// name; for GameSave, "GameSave_slot1.sav" lists as "slot1"; names are appended, sorted,
        /// to the caller's list without clearing it.
        /// </summary>
        public void List(IPlatformStorageAPI.SaveFile file, List<string> names)
        {
            string prefix = file + "_";
            names.AddRange(Directory.GetFiles(Application.persistentDataPath, prefix + "*" + SaveExtension)
                .Select(path => Path.GetFileNameWithoutExtension(path).Substring(prefix.Length))
                .OrderBy(name => name));
        }

        public static void DeleteAllSaveData()
        {
            // Removes every .sav of every kind and name in persistent data.
            foreach (string path in Directory.GetFiles(Application.persistentDataPath, "*" + SaveExtension))
            {
                File.Delete(path);
            }
        }

        public void Serialize(IPlatformStorageAPI.SaveFile file, MemoryBinaryWriter writer, AppState data)
        {
            // Every file starts with the metadata block, which Deserialize reads and throws away
            // before the content block.
            SaveFileMetadata.Serializer.WriteBlock(writer, SaveFileMetadata.Generate());
            switch (file)
            {
                case IPlatformStorageAPI.SaveFile.SettingsSave:
                    // A kind not listed here gets only the metadata block.
                    Services.Serialization.Serialize.Block(writer, SettingsMagic, ContentVersion, data.Settings, WriteSettings);
                    break;
                case IPlatformStorageAPI.SaveFile.Stats:
                    Services.Serialization.Serialize.Block(writer, StatsMagic, ContentVersion, data.Stats, WriteStats);
                    break;
                case IPlatformStorageAPI.SaveFile.GameSave:
                    Services.Serialization.Serialize.Block(writer, GameMagic, ContentVersion, data.Game, WriteGame);
                    break;
            }
        }

        public void Deserialize(IPlatformStorageAPI.SaveFile file, AppState data, byte[] bytes)
        {
            // The using declaration disposes the reader, and the memory stream with it, when the
            // method ends.
            using var reader = new BinaryReader(new MemoryStream(bytes));
            SaveFileMetadata.Serializer.ReadBlock(reader);
            switch (file)
            {
                case IPlatformStorageAPI.SaveFile.SettingsSave:
                    // Each case uses the same magic and version as Serialize and the reader that
                    // mirrors its writer; the field is assigned only after the whole block is
                    // read.
                    data.Settings = Services.Serialization.Serialize.Block(reader, SettingsMagic, ContentVersion, null, ReadSettings);
                    break;
                case IPlatformStorageAPI.SaveFile.Stats:
                    data.Stats = Services.Serialization.Serialize.Block(reader, StatsMagic, ContentVersion, null, ReadStats);
                    break;
                case IPlatformStorageAPI.SaveFile.GameSave:
                    data.Game = Services.Serialization.Serialize.Block(reader, GameMagic, ContentVersion, null, ReadGame);
                    break;
            }
        }

        /// <summary>
        /// False when the save system is off, or the save is missing or unreadable; the data is
        /// then left as it was.
        /// </summary>
        public bool Load(IPlatformStorageAPI.SaveFile file, AppState data, string saveName = null)
        {
            // With the save system off this gives null without touching the disk, so it takes the
            // same path as a missing file.
            byte[] bytes = Storage.DisableSaveSystem ? null : Read(file, saveName);
            if (bytes == null)
            {
                return false;
            }

            // A file cut short ends in EndOfStreamException, which is an IOException and is caught
            // here; any other exception type escapes.
            try
            {
                Deserialize(file, data, bytes);
                Log(LogLevel.INFO, "Storage", $"Loaded {file} '{saveName ?? IPlatformStorageAPI.GetDefaultSaveName()}'.");
                return true;
            }
            catch (Exception ex) when (ex is IOException or InvalidDataException or ArgumentException)
            {
                Log(LogLevel.ERROR, "Storage", $"Could not read {file} '{saveName}': {ex.Message}");
                return false;
            }
        }

        public void Save(IPlatformStorageAPI.SaveFile file, AppState data, string saveName = null, CancellationToken ct = default)
        {
            // DontSaveSettings and DontSaveGame skip only their own kind, so Stats is written
            // unless the whole save system is off.
            if (Storage.DisableSaveSystem
                || (file == IPlatformStorageAPI.SaveFile.SettingsSave && Storage.DontSaveSettings)
                || (file == IPlatformStorageAPI.SaveFile.GameSave && Storage.DontSaveGame))
            {
                return;
            }

            // Write finishes synchronously, so the bytes are on disk before the writer is disposed
            // at the end of Save; Forget only discards the completed task.
            using var writer = new MemoryBinaryWriter();
            Serialize(file, writer, data);
            Write(file, writer, saveName, ct).Forget();
            Log(LogLevel.INFO, "Storage", $"Saved {file} '{saveName ?? IPlatformStorageAPI.GetDefaultSaveName()}'.");
        }

        public byte[] Read(IPlatformStorageAPI.SaveFile file, string saveName = null)
        {
            string path = SavePath(file, saveName);
            // A missing file gives null, which Load reads as no save.
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public UniTask Write(IPlatformStorageAPI.SaveFile file, MemoryBinaryWriter writer, string saveName = null, CancellationToken ct = default)
        {
            // Flushed first so ToArray contains everything written.
            writer.Flush();
            // WriteAllBytes replaces the whole file and creates it if needed.
            File.WriteAllBytes(SavePath(file, saveName), writer.ToArray());
            return UniTask.CompletedTask;
        }

        // ------------------------
        // What each kind holds
        // ------------------------

        private static void WriteSettings(BinaryWriter writer, AppState.SettingsState settings)
        {
            // A null locale is stored as an empty string and reads back as "", not null; the enums
            // are stored as their int values.
            writer.Write(settings.General.Locale ?? "");
            writer.Write((int)settings.Graphics.AntialiasingMode);
            writer.Write((int)settings.Graphics.SMAAQuality);
            writer.Write((int)settings.Graphics.TAAQuality);
        }

        private static AppState.SettingsState ReadSettings(BinaryReader reader)
        {
            AppState.SettingsState settings = default;
            // Reads back in WriteSettings' order: locale, antialiasing mode, SMAA quality, then
            // TAA quality.
            settings.General.Locale = reader.ReadString();
            settings.Graphics.AntialiasingMode = (AntialiasingMode)reader.ReadInt32();
            settings.Graphics.SMAAQuality = (AntialiasingQuality)reader.ReadInt32();
            settings.Graphics.TAAQuality = (TemporalAAQuality)reader.ReadInt32();
            return settings;
        }

        private static void WriteStats(BinaryWriter writer, AppState.StatsState stats)
        {
            // Layout: the playthrough flag, then the dex discoveries and the unlocked
            // achievements, each as a count followed by its values.
            writer.Write(stats.DidCompletePlaythrough);
            WriteValues(writer, stats.DexDiscoveries.Select(t => (uint)t).ToList());
            WriteValues(writer, stats.UnlockedAchievements.Select(t => (uint)t).ToList());
        }

        /// <summary>
        /// Reads in the same order as WriteStats; ToHashSet collapses any repeated value.
        /// </summary>
        private static AppState.StatsState ReadStats(BinaryReader reader) => new()
        {
            DidCompletePlaythrough = reader.ReadBoolean(),
            DexDiscoveries = ReadValues(reader).Select(v => (EntityType)v).ToHashSet(),
            UnlockedAchievements = ReadValues(reader).Select(v => (AchievementType)v).ToHashSet()
        };

        private static void WriteValues(BinaryWriter writer, List<uint> values)
        {
            // A 4-byte count and then 4 bytes for each value; for example, [3, 7] writes 2, 3, 7
            // as 12 bytes.
            writer.Write(values.Count);
            foreach (uint value in values)
            {
                writer.Write(value);
            }
        }

        private static List<uint> ReadValues(BinaryReader reader)
        {
            // A negative count from a corrupt file makes the List constructor throw
            // ArgumentOutOfRangeException, an ArgumentException that Load catches.
            int count = reader.ReadInt32();
            var values = new List<uint>(count);
            for (int i = 0; i < count; i++)
            {
                values.Add(reader.ReadUInt32());
            }
            return values;
        }

        private static void WriteGame(BinaryWriter writer, GameState game)
        {
            // ReadGame reads back exactly 16 bytes for each GUID, so each span written here has to
            // be 16 bytes long.
            writer.Write(game.LevelID.AsSpan());
            // A null entity list is saved as zero entities.
            List<EntityState> entities = game.Level.Entities ?? new List<EntityState>();
            writer.Write(entities.Count);
            foreach (EntityState entity in entities)
            {
                // Each entity is written as type, 16-byte id, active flag, position, rotation,
                // parent flag, velocity and angular velocity: 70 bytes in all.
                writer.Write((uint)entity.Type);
                writer.Write(entity.ID.AsSpan());
                writer.Write(entity.IsActive);
                WriteVector(writer, entity.Position);
                WriteVector(writer, entity.Rotation);
                writer.Write(entity.HasParent);
                WriteVector(writer, entity.Velocity);
                WriteVector(writer, entity.AngularVelocity);
            }
        }

        private static GameState ReadGame(BinaryReader reader)
        {
            var game = new GameState { LevelID = new GUID(reader.ReadBytes(16)) };
            int count = reader.ReadInt32();
            // The capacity comes from the file, so a negative count throws in the same way as in
            // ReadValues.
            game.Level.Entities = new List<EntityState>(count);
            for (int i = 0; i < count; i++)
            {
                game.Level.Entities.Add(new EntityState
                {
                    Type = (EntityType)reader.ReadUInt32(),
                    ID = new GUID(reader.ReadBytes(16)),
                    IsActive = reader.ReadBoolean(),
                    Position = ReadVector(reader),
                    Rotation = ReadVector(reader),
                    HasParent = reader.ReadBoolean(),
                    Velocity = ReadVector(reader),
                    AngularVelocity = ReadVector(reader)
                });
            }
            return game;
        }

        private static void WriteVector(BinaryWriter writer, Vector3 vector)
        {
            // Three 4-byte floats, 12 bytes in all; rotation is stored in this same form.
            writer.Write(vector.x);
            writer.Write(vector.y);
            writer.Write(vector.z);
        }

        private static Vector3 ReadVector(BinaryReader reader) => new(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
