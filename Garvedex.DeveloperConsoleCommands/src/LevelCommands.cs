using System.Threading.Tasks;
using Garvedex.Core;
using Garvedex.Core.Application;
using static Garvedex.Core.LevelDatabase;
using QFSW.QC;
using QFSW.QC.Pooling;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// Provides console commands related to level and main-menu navigation.
    /// </summary>
    public static class LevelCommands
    {
        /// <summary>
        /// One pool per command class; every builder taken from it must go back through
        /// ReleaseAndToString.
        /// </summary>
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();
         /// <summary>
         /// Console command that returns to the main menu, reloading it when already there. With
         /// neither a menu nor a level loaded it only returns the status line.
         /// </summary>
         [Command]
         public static async Task<string> LoadMainMenu()
        {
            var builder = _BuilderPool.GetStringBuilder();

            builder.AppendLine("Loading main menu ...");

            // if we're in the main menu, then reload it
            if (App.State.InMainMenu)
            {
                // Unload comes before load so the menu scene is never present twice.
                await App.Internal.UnloadMainMenuScene(App.GlobalCt);
                await App.Internal.LoadMainMenuScene(App.GlobalCt);
                // fade the new scene in
                FadeInOut.Instance.FadeIn(-1f);
            }
            // if a level is loaded, then quit to main menu
            else if (App.State.LoadedLevelInfo.LevelID != global::Garvedex.SerialisableGuid.GUID.Empty)
            {
                // With a loaded level this goes through the normal quit path rather than loading
                // the menu scene directly.
                await App.QuitToMainMenuAsync();
            }

            // Returns the text and releases the builder in one call; the builder must not be used
            // afterwards.
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Console command that loads a level scene.
        /// </summary>
        /// <param name="level">Editor entry whose ID will be loaded.</param>
        /// <returns>Human-readable status message describing the result.</returns>
        [Command]
        public static async Task<string> LoadLevel([GameLevelAttribute]EditorEntry level)
        {
            var builder = _BuilderPool.GetStringBuilder();

            if (level.IsValid)
            {
                builder.AppendFormat("Loading level \"{0}\" ({1}) ...\n", level.Name, level.ID);

                // if we're in the main menu, start the level from scratch
                // NOTE: Default to 1 player for main menu console start
                if (App.State.InMainMenu)
                {
                    // Starting from the menu has no prior session, so the player count is fixed at
                    // 1.
                    await App.Internal.DebugStartLevelAsync(level.ID, playerCount: 1);
                }
                // if a level is loaded, we must unload - and then load the new one
                else if (App.State.LoadedLevelInfo.LevelID != global::Garvedex.SerialisableGuid.GUID.Empty)
                {
                    // Read the player count before unloading, since the level controller belongs
                    // to the scene being unloaded.
                    int playerCount = App.State.LoadedLevelInfo.LevelController.PlayerCount;
                    // The old level must be fully unloaded before the new one loads.
                    await App.Internal.UnloadCurrentlyLoadedLevelScene(App.GlobalCt, default, false);
                    await App.Internal.LoadLevelSceneByLevelID(level.ID, playerCount, App.GlobalCt, false,false);
                }
                else
                {
                    // Neither the menu nor a level is loaded, so there is nothing to switch from.
                    builder.AppendLine("Cannot load a level right now.");
                }
            }
            else
            {
                // Name may be null for an invalid entry; it falls back to an empty string.
                builder.AppendFormat("Failed to load invalid level \"{0}\" ({1}).\n", level.Name ?? "", level.ID);
            }            
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Console command that restarts the current level; it returns nothing, so the console
        /// shows no output.
        /// </summary>
        [Command]
        public static void RestartLevel()
        {
            App.RestartCurrentLevel();
        }
    }
}
