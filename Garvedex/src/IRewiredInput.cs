/*
 * Wraps one Rewired action: Init binds a Rewired Player and action id, and the overloads take
 * optional silent or release-event flags.
 */
using Rewired;

namespace Garvedex
{
    public interface IRewiredInput
    {
        void Update();
        void Update(bool silent);
        void Reset();
        void Reset(bool invokeReleaseEvent);
        void Init(Player rewiredPlayer, int actionId);
        void ClearRewiredPlayers();
        void AddRewiredPlayer(Player systemPlayer);
    }
}
