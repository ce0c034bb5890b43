/*
 * Sets the completed-playthrough stat from the console and saves it unless saving is blocked.
 */
using Garvedex.Core.Application;
using QFSW.QC;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("stats.")]
    public static class StatsCommands
    {
        [Command]
        public static void SetDidCompletePlaythrough(bool did)
        {
            App.State.Stats.DidCompletePlaythrough = did;
            // While blocked, the flag stays changed in memory but nothing is written.
            if (SaveBlocker.Active)
            {
                return;
            }
            // Inside a level the full game is saved; otherwise only the stats are.
            if (App.State.IsInLevel)
            {
                App.SaveGame();
            }
            else
            {
                App.SaveStats();
            }
        }
    }
}
