/*
 * Pairs an integer index with a Player reference.
 */
namespace Garvedex.Services.Players
{
    public struct PlayerSlot
    {
        public int Index;
        public Player PlayerObject;
    }
}
