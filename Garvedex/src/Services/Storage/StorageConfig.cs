/*
 * Inspector settings for the save system: on/off switches, plus an AutoSave config and separate
 * Switch and PS5 variants.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Garvedex.Services.Storage
{
    [System.Serializable]
    public struct StorageConfig
    {
        public bool DisableSaveSystem;
        public bool DontSaveSettings;
        public bool DontSaveGame;
        public AutoSaveConfig AutoSave;
        public AutoSaveConfig AutoSaveSwitch;
        public AutoSaveConfig AutoSavePS5;
    }
}
