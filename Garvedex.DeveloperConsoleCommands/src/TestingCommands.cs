/*
 * Console command that sets the gameplay move-speed multiplier and replies with the value read
 * back.
 */
namespace Garvedex.DeveloperConsole.Commands
{
    public class TestingCommands
    {
        [QFSW.QC.Command]
        public static string SetMoveSpeedMultiplier(float speed)
        {
            GameplayUtils.MoveSpeedMultiplier = speed;
            return "Move speed multiplier = " + GameplayUtils.MoveSpeedMultiplier;
        }
    }
}
