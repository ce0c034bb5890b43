/*
 * Console command that sets the local co-op player count, accepting 1 to 4 and rejecting anything
 * else with a message.
 */
using Garvedex.Core.Application;
using QFSW.QC;

namespace Garvedex.DeveloperConsole.Commands
{
    public static class CoopCommands
    {
        [Command]
        public static string SetPlayerCount(int count)
        {
            if (count is < 1 or > 4) return $"Player count must be between 1 and {4}!";

            App.Players.SetPlayerCount(count);
            return $"Set player count to {count}.";
        }
    }    
}
