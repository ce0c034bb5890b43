/*
 * Console commands under the "dex." prefix change which entity types the dex marks as discovered,
 * and one selects an entry in dex screens. Each discovery change goes through DexManager.Instance.
 * It is then followed by TrySaveAfterDexChange, which persists the result unless saving is
 * blocked.
 */
using Garvedex.Entities;
using Garvedex.Dex;
using Garvedex.SaveLoad;
using QFSW.QC;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("dex.")]
    public static class DexCommands
    {
        /// <summary>
        /// Registered under the name ResetDex instead of the method name.
        /// </summary>
        [Command(aliasOverride: "ResetDex")]
        public static void ClearDexDiscoveries()
        {
            DexManager.Instance.ClearDiscoveries();
            TrySaveAfterDexChange();
        }

        [Command]
        public static void DiscoverAll()
        {
            DexManager.Instance.DiscoverAll();
            TrySaveAfterDexChange();
        }

        [Command]
        public static void Discover(EntityType entityType)
        {
            DexManager.Instance.DiscoverEntityType(entityType);
            TrySaveAfterDexChange();
        }

        [Command]
        public static void UnDiscover(EntityType entityType)
        {
            DexManager.Instance.ClearDiscovery(entityType);
            TrySaveAfterDexChange();
        }

        [Command]
        public static void Select(EntityType entityType)
        {
            // A type with no dex entry returns silently, without touching any screen.
            if (!DexManager.Instance.TryGetDexEntryFromEntityType(entityType, out IDexEntry entry)) return;
            // Passing true includes inactive objects, so hidden dex screens also change their
            // selection.
            var uis = UnityEngine.Object.FindObjectsOfType<DexUI>(true);
            foreach (var ui in uis)
            {
                ui.Select(entry);
            }
        }

        private static void TrySaveAfterDexChange()
        {
            // Don't save when blocked
            if (SaveBlocker.Active) return;

            // Inside a level the whole game is saved; outside one only stats are written.
            if (Core.Application.App.State.IsInLevel)
            {
                Core.Application.App.SaveGame();
            }
            else
            {
                Core.Application.App.SaveStats();
            }
        }
    }
}
