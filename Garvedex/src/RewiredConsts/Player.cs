/*
 * The four numbered players use zero-based IDs 0 to 3, so Player1 is 0. System sits far above them
 * at 9999999 and cannot collide with a numbered player.
 */
namespace RewiredConsts
{
    public static class Player
    {
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName="System")]
        public const int System = 9999999;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player1")]
        public const int Player1 = 0;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player2")]
        public const int Player2 = 1;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player2")]
        public const int Player3 = 2;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName="Player2")]
        public const int Player4 = 3;
    }
}
