/*
 * Provides console commands for managing save data of three kinds (settings, game save and stats),
 * plus argument suggestions that list existing save names. Putting SaveFileAttribute on a command
 * parameter attaches a SaveFileTag naming the save kind. SaveFileSuggestor answers only for
 * parameters carrying that tag and lists saves of that kind from the desktop platform. The list
 * commands and the suggestor cast App.Platform to DesktopPlatform, so they throw
 * InvalidCastException on any other platform; save and load go through the platform interface or
 * App.Internal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using Garvedex.Core.Application;
using Garvedex.Platforms;
using QFSW.QC;
using QFSW.QC.Pooling;
using UnityEngine;
using DesktopPlatform = Garvedex.Platforms.Desktop.DesktopPlatform;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// Suggestor tag that carries which kind of save a parameter refers to. The constructor
    /// defaults to settings saves.
    /// </summary>
    public struct SaveFileTag : IQcSuggestorTag
    {
        public IPlatformStorageAPI.SaveFile File;

        public SaveFileTag(
            IPlatformStorageAPI.SaveFile file = IPlatformStorageAPI.SaveFile.SettingsSave
        )
        {
            this.File = file;
        }
    }

    public sealed class SaveFileAttribute : SuggestorTagAttribute
    {
        /// <summary>
        /// Built once per attribute instance; every GetSuggestorTags call returns this same array.
        /// </summary>
        private readonly IQcSuggestorTag[] _tags;

        public SaveFileAttribute(
            IPlatformStorageAPI.SaveFile file = IPlatformStorageAPI.SaveFile.SettingsSave
        )
        {
            _tags = new IQcSuggestorTag[] { new SaveFileTag(file), };
        }

        public override IQcSuggestorTag[] GetSuggestorTags()
        {
            return _tags;
        }
    }

    public class SaveFileSuggestor : BasicCachedQcSuggestor<string>
    {
        protected override bool CanProvideSuggestions(
            SuggestionContext context,
            SuggestorOptions options
        )
        {
            // Declines any parameter without a SaveFileTag, so untagged string arguments get no
            // save-name suggestions from this class.
            return context.HasTag<SaveFileTag>();
        }

        protected override IQcSuggestion ItemToSuggestion(string saveName)
        {
            return new RawSuggestion(saveName, true);
        }

        protected override IEnumerable<string> GetItems(
            SuggestionContext context,
            SuggestorOptions options
        )
        {
            // The tag's File chooses which kind of save to list. For example, a parameter marked
            // SaveFile(GameSave) is offered game-save names.
            var tag = context.GetTag<SaveFileTag>();
            var list = new List<string>();
            var platform = (DesktopPlatform)App.Platform;
            platform.List(tag.File, list);
            return list;
        }
    }

    public static class StorageCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool =
            new();

        [Command]
        public static string DeleteAllSaveData()
        {
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Deleting ...");
            var api = App.Platform;
            if (api is DesktopPlatform)
            {
                // On success the reply is only the "Deleting ..." line that was appended before
                // this call.
                DesktopPlatform.DeleteAllSaveData();
            }
            else
            {
                // The builder goes back to the pool before the exception is thrown, so an
                // unsupported platform does not keep it checked out. The text it returns is
                // discarded.
                _BuilderPool.ReleaseAndToString(builder);
                throw new ArgumentOutOfRangeException(
                    nameof(api),
                    api,
                    "Platform does not support deleting all!"
                );
            }

            return _BuilderPool.ReleaseAndToString(builder);
        }
        
        [Command]
        public static string Settings_List()
        {
            var builder = _BuilderPool.GetStringBuilder();
            List<string> names = new();
            var desktop = (DesktopPlatform)App.Platform;
            desktop.List(
                IPlatformStorageAPI.SaveFile.SettingsSave,
                names
            );
            // An empty list produces a single placeholder line instead of an empty reply.
            if (names.Count > 0) foreach (var name in names) builder.AppendLine(name);
            else builder.AppendLine("No settings found!");

            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string Settings_Save(
            [SaveFile(IPlatformStorageAPI.SaveFile.SettingsSave)]
            string saveName = null
        )
        {
            // A null or omitted name falls back to the parameterless GetDefaultSaveName, so
            // Settings_Save and Settings_Load called without arguments both target that default
            // name.
            saveName ??= IPlatformStorageAPI.GetDefaultSaveName();
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Saving settings...");
            var api = App.Platform;
            // The whole App.State is passed along with the SettingsSave kind; which parts get
            // written is up to the platform's Save.
            api.Save(IPlatformStorageAPI.SaveFile.SettingsSave, App.State, saveName);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string Settings_Load(
            [SaveFile(IPlatformStorageAPI.SaveFile.SettingsSave)]
            string saveName = null
        )
        {
            saveName ??= IPlatformStorageAPI.GetDefaultSaveName();
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Loading settings " + saveName + "...");
            // Loading goes through App.Internal rather than the platform object. The reply is only
            // the announcement line, which is built before the load runs.
            App.Internal.LoadSettingsSave(saveName);
            return _BuilderPool.ReleaseAndToString(builder);
        }
        
        [Command]
        public static string GameSave_List()
        {
            var builder = _BuilderPool.GetStringBuilder();
            List<string> names = new();
            var desktop = (DesktopPlatform)App.Platform;
            desktop.List(
                IPlatformStorageAPI.SaveFile.GameSave,
                names
            );
            if (names.Count > 0) foreach (var name in names) builder.AppendLine(name);
            else builder.AppendLine("No game saves found!");

            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Unlike the settings and stats commands, saveName has no default, so a name must be
        /// given. keepLevel is passed through unchanged, and the reply comes back only once
        /// DebugLoadGameAsync has finished.
        /// </summary>
        [Command]
        public static async Task<string> GameSave_Load(
            [SaveFile(IPlatformStorageAPI.SaveFile.GameSave)]
            string saveName,
            bool keepLevel = false
        )
        {
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Loading " + saveName + "...");
            await App.Internal.DebugLoadGameAsync(saveName, keepLevel);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string GameSave_Save(
            [SaveFile(IPlatformStorageAPI.SaveFile.GameSave)]
            string saveName
        )
        {
            var builder = _BuilderPool.GetStringBuilder();
            App.SaveGame(saveName);
            // The confirmation is appended after SaveGame returns, so it appears only if the save
            // call completes without throwing.
            builder.AppendLine("Saved game...");
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Both debug toggles forward straight to SavingDebugManager and return nothing.
        /// </summary>
        [Command]
        public static void SetSaveDebugUIVisible(bool visible)
        {
            SavingDebugManager.SetSaveDebugUIVisible(visible);
        }

        [Command]
        public static void EnableAutoSaveAndReload(bool enable)
        {
            SavingDebugManager.EnableAutoSaveAndReloadDebug(enable);
        }

        [Command]
        public static string Stats_List()
        {
            var builder = _BuilderPool.GetStringBuilder();
            List<string> names = new();
            var desktop = (DesktopPlatform)App.Platform;
            desktop.List(
                IPlatformStorageAPI.SaveFile.Stats,
                names
            );
            if (names.Count > 0) foreach (var name in names) builder.AppendLine(name);
            else builder.AppendLine("No stats found!");

            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string Stats_Save(
            [SaveFile(IPlatformStorageAPI.SaveFile.Stats)]
            string saveName = null
        )
        {
            saveName ??= IPlatformStorageAPI.GetDefaultSaveName();
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Saving stats...");
            var api = App.Platform;
            // Mirrors Settings_Save but with the Stats kind, and uses the same parameterless
            // GetDefaultSaveName when no name is given.
            api.Save(IPlatformStorageAPI.SaveFile.Stats, App.State, saveName);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string Stats_Load(
            [SaveFile(IPlatformStorageAPI.SaveFile.Stats)]
            string saveName = null
        )
        {
            saveName ??= IPlatformStorageAPI.GetDefaultSaveName();
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendLine("Loading stats " + saveName + "...");
            // Stats are loaded through App.Internal.LoadStats, so Stats_Save and Stats_Load reach
            // storage by different routes.
            App.Internal.LoadStats(saveName);
            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
