using UnityEngine;

namespace Garvedex.Core.Application
{
    /// <summary>
    /// Debug aids for saving: the save debug UI and reloading every auto-save at once.
    /// </summary>
    public class SavingDebugManager : SingletonBehaviour<SavingDebugManager>
    {
        [SerializeField]
        private GameObject _saveDebugUI;

        public static bool AutoSaveAndReload { get; private set; }

        public static void SetSaveDebugUIVisible(bool visible)
        {
            Instance._saveDebugUI.SetActive(visible);
        }

        public static void EnableAutoSaveAndReloadDebug(bool enable)
        {
            AutoSaveAndReload = enable;
        }
    }
}
