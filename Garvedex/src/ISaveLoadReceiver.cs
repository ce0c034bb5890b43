/*
 * Lets a component write level state into the game state on save, rebuild from it on load, and
 * initialise fresh state.
 */
using Garvedex.Core.Application.State;

namespace Garvedex
{
    public interface ISaveLoadReceiver
    {
        /// <summary>
        /// Passed by ref so the implementer can write directly into the caller's GameState
        /// variable.
        /// </summary>
        void OnLevelSave(ref GameState gameState);
        void OnLevelLoad(GameState gameState, LevelState levelState, int targetPlayerCount);
        void InitState();
    }
}
