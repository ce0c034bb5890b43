/*
 * Holds application-wide settings edited in the Unity inspector: core scene references, platform
 * and storage config, start level GUIDs, Steam and demo switches, timing, save-clearing mode,
 * debugging and release flags. Being a serializable struct, it is copied by value whenever it is
 * assigned or passed.
 */
using System;
using Eflatun.SceneReference;
using Garvedex.Core.Levels;
using Garvedex.Platforms;
using Garvedex.SerialisableGuid;
using Garvedex.Services.Storage;
using UnityEngine;
using UnityEngine.Serialization;

namespace Garvedex.Core.Application
{
    [Serializable]
    public struct AppConfig
    {
        [Header("Core Scenes")]
        public SceneReference SceneCore;
        public SceneReference SceneGameplaySystems;
        public SceneReference SceneMainMenu;
        public SceneReference SceneCredits;
        public SceneReference ForceExcludeInDemoAddressableGroupLoaded;
        
        [Header("Platform")]
        [FormerlySerializedAs("Logging")]
        public PlatformConfig Platform;
        
        [Header("Storage")]
        public StorageConfig Storage;

        /// <summary>
        /// Two level GUIDs marked with the LevelID attribute, one for the lobby level and one for
        /// the first level.
        /// </summary>
        [Header("Start")]
        [LevelID]
        public GUID LobbyLevelId;
        [LevelID]
        public GUID FirstLevelId;
        
        [Header("Steam Playtest")]
        [Tooltip("Overrides the Steam App ID to run on the Steam Playtest app.")]
        public bool IsSteamPlaytest;

        [Header("Demo")]
        public bool IsExhibitionBuild;
        public bool IsDemo;
        public bool IsSteamDemo;
        public float DemoTimer;
        public string[] ExcludeLanguages;

        [Header("Misc Settings")]
        public float LoadingScreenDuration;
        /// <summary>
        /// Selects one of three modes: keep the save, clear only the level save, or clear the full
        /// game save.
        /// </summary>
        public ClearDataOnLevelStartMode ClearSaveOnLevelSelection;
        
        [Header("Debugging")]
        public bool RemoteCommandSupport;

        [Header("Release")]
        public bool IsReleaseBuild;
    }
}
