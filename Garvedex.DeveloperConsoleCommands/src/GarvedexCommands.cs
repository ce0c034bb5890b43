/*
 * Console commands under the "garvedex." prefix set a player's age, put on a wearable, or set skin
 * tone. Each command loops over all player objects and acts on the one whose Index equals
 * playerIndex. Leaving playerIndex at -1 acts on every player, and an index matching no player
 * changes nothing.
 */
using Garvedex.Core.Application;
using QFSW.QC;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("garvedex.")]
    public static class GarvedexCommands
    {
        [Command]
        public static void SetGarvedexAge(GarvedexAge age, int playerIndex = -1)
        {
            foreach (Player player in App.Players.GetPlayerObjects())
            {
                if (playerIndex == -1 || player.Index == playerIndex)
                {
                    player.GarvedexAgeing.SetAge(age);
                }
            }
        }

        [Command]
        public static void WearWearable(WearableType wearable, int playerIndex = -1, bool dropCurrentlyWorn = false)
        {
            foreach (Player player in App.Players.GetPlayerObjects())
            {
                if (playerIndex == -1 || player.Index == playerIndex)
                {
                    // The worn-item choice is left to PutOnWearable through default and
                    // WearableSpot.None; dropCurrentlyWorn is forwarded as given.
                    player.WearablesController.PutOnWearable(wearable, default, WearableSpot.None, dropCurrentlyWorn);
                }
            }
        }

        [Command]
        public static void SetSkinTone(int skinToneIndex, int playerIndex = -1)
        {
            foreach (Player player in App.Players.GetPlayerObjects())
            {
                if (playerIndex == -1 || player.Index == playerIndex)
                {
                    // skinToneIndex is passed on without any range check here.
                    player.GarvedexSkinTone.SetSkinTone(skinToneIndex);
                }
            }
        }
    }
}
