/*
 * Internal loads and unloads the main-menu and level scenes additively. It keeps State.InMainMenu
 * and State.LoadedLevelInfo in step with them, and reads the settings, stats and game saves into
 * State. A level load blocks saving while it builds the scene, LevelController, players and
 * restored entities, so the auto-save in Runner never catches a half-built level. Players owns the
 * list of player objects and builds them in code. It stores the wanted count even outside a level
 * and applies it when one loads. GeneralSettings chooses the locale from the Locales text
 * resource, and Graphics copies the graphics settings onto each player camera.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Garvedex.Core.Application.State;
using Garvedex.Entities;
using Garvedex.Levels;
using Garvedex.Platforms;
using Garvedex.SerialisableGuid;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace Garvedex.Core.Application
{
    public static partial class App
    {
        /// <summary>
        /// Scene loading and save loading, for the game's own flow and the debug tools.
        /// </summary>
        public static class Internal
        {
            public static async UniTask LoadMainMenuScene(CancellationToken ct)
            {
                // Nothing is awaited, so the task is complete on return; SceneManager.LoadScene
                // finishes the load on the next frame, while InMainMenu is true at once.
                SceneManager.LoadScene(AppConfig.SceneMainMenu.Name, LoadSceneMode.Additive);
                State.InMainMenu = true;
            }

            public static async UniTask UnloadMainMenuScene(CancellationToken ct)
            {
                // The unload is not awaited; InMainMenu turns false as soon as it starts.
                SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName(AppConfig.SceneMainMenu.Name));
                State.InMainMenu = false;
            }

            public static async UniTask DebugStartLevelAsync(GUID levelId, int playerCount)
            {
                // The level is loaded without restoring the save and with a fade-in.
                await UnloadMainMenuScene(GlobalCt);
                await LoadLevelSceneByLevelID(levelId, playerCount, GlobalCt, false, true);
            }

            /// <summary>
            /// Loads the level's scene with its players; with restoreLevelSave the entities of the
            /// game state come back when it is this level's.
            /// </summary>
            public static async UniTask LoadLevelSceneByLevelID(GUID levelId, int playerCount, CancellationToken ct, bool restoreLevelSave, bool fadeIn)
            {
                LevelDatabase.EditorEntry level = ContentDatabase.LevelDatabase.GetLevel(levelId);
                // An unknown ID throws before saving is blocked or any scene is touched.
                if (!level.IsValid)
                {
                    throw new ArgumentException($"There is no level with the ID {levelId}.");
                }

                // The finally block unblocks saving even when setup throws, so a failed load never
                // leaves auto-save stuck off.
                SaveBlocker.Block();
                try
                {
                    Scene scene = SceneManager.LoadScene(level.Scene.Name, LoadSceneMode.Additive);
                    // New GameObjects go into the active scene, so making the level active puts
                    // the LevelController and the players made below inside it.
                    SceneManager.SetActiveScene(scene);
                    // A non-empty LevelID makes State.IsInLevel true, which SetPlayerCount and
                    // RestoreEntities need, so this must come before them.
                    State.LoadedLevelInfo = new LoadedLevelInfo
                    {
                        LevelID = levelId,
                        LevelEnum = level.LevelEnum,
                        SceneReference = level.Scene,
                        SceneInstance = new SceneInstance(scene),
                        LevelController = new GameObject("LevelController").AddComponent<LevelController>()
                    };
                    // Adds or removes player objects to reach playerCount and records the count on
                    // the new LevelController.
                    Players.SetPlayerCount(playerCount);
                    // Entities come back only when the held game state is for this level; loading
                    // level B while the save is for level A leaves B as its scene built it.
                    if (restoreLevelSave && State.Game.LevelID == levelId)
                    {
                        RestoreEntities(State.Game);
                    }
                }
                finally
                {
                    SaveBlocker.Unblock();
                }

                // The fade-in starts only after saving is unblocked and the level is fully set up.
                if (fadeIn)
                {
                    FadeInOut.Instance.FadeIn(-1f);
                }
            }

            /// <summary>
            /// A fade-out duration other than zero fades to black first; a negative one takes the
            /// default duration.
            /// </summary>
            public static async UniTask UnloadCurrentlyLoadedLevelScene(CancellationToken ct, float fadeOutDuration, bool saveBeforeUnload)
            {
                // With no level loaded there is no save, no fade and no unload.
                if (!State.IsInLevel)
                {
                    return;
                }

                if (saveBeforeUnload)
                {
                    // Saving must happen before LoadedLevelInfo is cleared, since SaveGame reads
                    // the level ID and its entities through it.
                    SaveGame();
                }

                // Zero skips the fade. Cancelling the wait throws before the unload, so the level
                // stays loaded.
                if (fadeOutDuration != 0f)
                {
                    FadeInOut.Instance.FadeOut(fadeOutDuration);
                    await UniTask.WaitUntil(() => FadeInOut.Instance.Alpha >= 1f, ct);
                }

                // The scene is read first because setting LoadedLevelInfo to default empties
                // LevelID, and that turns IsInLevel false.
                Scene scene = State.LoadedLevelInfo.SceneInstance.Scene;
                State.LoadedLevelInfo = default;
                // The unload is not awaited; the level no longer counts as loaded from the line
                // above.
                SceneManager.UnloadSceneAsync(scene);
            }

            /// <summary>
            /// Without a readable settings save the locale falls back as for an unknown one.
            /// </summary>
            public static void LoadSettingsSave(string saveName)
            {
                Platform.Load(IPlatformStorageAPI.SaveFile.SettingsSave, State, saveName);
                // The locale is checked against the locales on offer every time, so a saved code
                // that is no longer offered is replaced.
                GeneralSettings.SetLocaleOrFallbackByCode(State.Settings.General.Locale);
                // Pushes the loaded graphics settings onto whatever player cameras exist; players
                // made later get them when SetPlayerCount calls Apply.
                Graphics.Apply();
            }

            public static void LoadStats(string saveName)
            {
                // The stats save is read into State the same way; a failed load is not reported
                // here.
                Platform.Load(IPlatformStorageAPI.SaveFile.Stats, State, saveName);
            }

            /// <summary>
            /// Loads a game save and its level. With keepLevel, when the save's level is the one
            /// loaded, only its entities are put back as they were saved.
            /// </summary>
            public static async UniTask DebugLoadGameAsync(string saveName, bool keepLevel)
            {
                // Only the game save turns an unreadable file into an exception; the settings and
                // stats loads go on without it.
                if (!Platform.Load(IPlatformStorageAPI.SaveFile.GameSave, State, saveName))
                {
                    throw new FileNotFoundException($"There is no readable game save '{saveName}'.");
                }

                GameState game = State.Game;
                // SaveGame records the loaded level's ID, so a save made outside a level has an
                // empty one: State.Game is replaced but no scene changes.
                if (game.LevelID.IsEmpty)
                {
                    return;
                }

                // The same level is not reloaded; its entities are reset in place.
                if (keepLevel && State.LoadedLevelInfo.LevelID == game.LevelID)
                {
                    RestoreEntities(game);
                    return;
                }

                // The player count is read before the unload clears LoadedLevelInfo; outside a
                // level Players.Count is used.
                int playerCount = State.IsInLevel ? State.LoadedLevelInfo.LevelController.PlayerCount : Players.Count;
                if (State.InMainMenu)
                {
                    await UnloadMainMenuScene(GlobalCt);
                }
                // The unload skips saving, because SaveGame would replace State.Game and lose the
                // save just loaded.
                await UnloadCurrentlyLoadedLevelScene(GlobalCt, 0f, false);
                // restoreLevelSave is true, so the new scene's entities are set from the loaded
                // save.
                await LoadLevelSceneByLevelID(game.LevelID, playerCount, GlobalCt, true, true);
            }

            /// <summary>
            /// Entities of the save are loaded into the ones with their IDs, or spawned; entities
            /// that the save doesn't know are removed.
            /// </summary>
            private static void RestoreEntities(GameState game)
            {
                // ToDictionary throws on two live entities with one ID. LevelEntities leaves out
                // those already flagged BeingDestroyed.
                Dictionary<GUID, EntityObject> existing = LevelEntities().ToDictionary(e => e.ID);
                // A save with no entity list counts as empty, so every existing entity is removed.
                List<EntityState> entities = game.Level.Entities ?? new List<EntityState>();
                foreach (EntityObject stale in existing.Values.Where(e => entities.All(s => s.ID != e.ID)))
                {
                    // Destroy takes effect at the end of the frame, so the flag keeps
                    // LevelEntities from saving or matching these objects in the meantime.
                    stale.BeingDestroyed = true;
                    UnityEngine.Object.Destroy(stale.gameObject);
                }

                foreach (EntityState entity in entities)
                {
                    // An ID the scene lacks spawns a fresh object with that ID, using the saved
                    // position and the saved rotation as Euler angles.
                    EntityObject target = existing.TryGetValue(entity.ID, out EntityObject found)
                        ? found
                        : SpawnEntityObjectInLoadedLevel(entity.Type, entity.Position, Quaternion.Euler(entity.Rotation), entity.ID);
                    // Found and spawned entities alike take their saved state.
                    target.Load(game.LevelID, entity);
                }
            }
        }

        public static class Players
        {
            /// <summary>
            /// Destroyed players compare equal to null through Unity's equality, so they are pruned
            /// before the list is used.
            /// </summary>
            private static readonly List<Player> s_players = new();

            /// <summary>
            /// The players that a level is given when it loads.
            /// </summary>
            public static int Count { get; private set; } = 1;

            public static List<Player> GetPlayerObjects()
            {
                s_players.RemoveAll(p => p == null);
                // Returns a copy, so callers can loop over it while players are added or removed.
                return s_players.ToList();
            }

            /// <summary>
            /// In a level, players are added or removed until there are that many.
            /// </summary>
            public static void SetPlayerCount(int count)
            {
                // Outside a level only the count is stored; LoadLevelSceneByLevelID applies it
                // later.
                Count = count;
                if (!State.IsInLevel)
                {
                    return;
                }

                s_players.RemoveAll(p => p == null);
                // Removal starts at the end, so going from three players to one destroys Player3,
                // then Player2.
                while (s_players.Count > count)
                {
                    UnityEngine.Object.Destroy(s_players[^1].gameObject);
                    s_players.RemoveAt(s_players.Count - 1);
                }
                while (s_players.Count < count)
                {
                    // The new index is the current count, so going from one player to three makes
                    // Player2 at x 1.5 and Player3 at x 3.
                    s_players.Add(CreatePlayer(s_players.Count));
                }

                // RestartCurrentLevelAsync and DebugLoadGameAsync read the count back from here.
                State.LoadedLevelInfo.LevelController.PlayerCount = count;
                // Newly made cameras get the graphics settings straight away.
                Graphics.Apply();
            }

            /// <summary>
            /// A blank player: its camera, its parts and four placeholder skin tones.
            /// </summary>
            private static Player CreatePlayer(int index)
            {
                var go = new GameObject($"Player{index + 1}");
                go.transform.position = new Vector3(index * 1.5f, 0f, 0f);
                GameObject camera = CreateChild(go, $"Player{index + 1}Camera");
                camera.transform.localPosition = new Vector3(0f, 1.6f, 0f);
                // Adds the player's overlay layer to the culling mask as the bit at that layer
                // index, so each camera also renders its own player's overlay layer.
                camera.AddComponent<UnityEngine.Camera>().cullingMask |= 1 << PlayerCamera.GetPlayerOverlayCameraLayerIndex(index);

                go.AddComponent<Rigidbody>();
                var player = go.AddComponent<Player>();
                player.Setup(index);
                go.AddComponent<Possessor>();
                go.AddComponent<GarvedexAgeing>();
                go.AddComponent<WearablesController>();
                var skinTone = go.AddComponent<GarvedexSkinTone>();
                skinTone.SkinRenderer = CreateChild(go, "Skin").AddComponent<MeshRenderer>();
                skinTone.EyeBagsRenderer = CreateChild(go, "EyeBags").AddComponent<MeshRenderer>();
                skinTone.HairRenderer = CreateChild(go, "Hair").AddComponent<MeshRenderer>();
                // Tones 0 to 3 each get three fresh materials named by index; SetSkinTone(0)
                // selects the first.
                skinTone.SkinTones = Enumerable.Range(0, 4).Select(i => new SkinTone
                {
                    SkinMaterial = new Material($"Skin{i}"),
                    EyeBagsMaterial = new Material($"EyeBags{i}"),
                    HairMaterial = new Material($"Hair{i}")
                }).ToArray();
                skinTone.SetSkinTone(0);
                return player;
            }
        }

        public static class Camera
        {
            /// <summary>
            /// Stops every player camera from turning back behind its player on its own.
            /// </summary>
            public static bool DisableRecentering;
        }

        public static class GeneralSettings
        {
            /// <summary>
            /// The locales on offer: the settings data's, less the ones AppConfig excludes.
            /// </summary>
            public static string[] AvailableLocales => Resources.Load<TextAsset>("Locales").text
                .Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Except(AppConfig.ExcludeLanguages ?? Array.Empty<string>())
                .ToArray();

            /// <summary>
            /// A code that is not on offer falls back to the platform's default language, or to
            /// the first locale on offer.
            /// </summary>
            public static void SetLocaleOrFallbackByCode(string languageCode)
            {
                // Reading the list once avoids parsing the resource again for each check.
                string[] available = AvailableLocales;
                if (!available.Contains(languageCode))
                {
                    // A null or unknown code falls back. If the platform default is "fr" and that
                    // is offered, it is used; otherwise the first line is used. An empty list
                    // makes available[0] throw.
                    languageCode = Platform.TryGetDefaultLanguageCode(out string defaultCode) && available.Contains(defaultCode) ? defaultCode : available[0];
                }

                State.Settings.General.Locale = languageCode;
            }
        }

        public static class Graphics
        {
            public static void SetAntialiasingMode(AntialiasingMode mode)
            {
                // Each setter stores the value and applies it at once; nothing is saved here.
                State.Settings.Graphics.AntialiasingMode = mode;
                Apply();
            }

            public static void SetSMAAQuality(AntialiasingQuality quality)
            {
                State.Settings.Graphics.SMAAQuality = quality;
                Apply();
            }

            public static void SetTAAQuality(TemporalAAQuality quality)
            {
                State.Settings.Graphics.TAAQuality = quality;
                Apply();
            }

            /// <summary>
            /// Puts the graphics settings on every player camera.
            /// </summary>
            internal static void Apply()
            {
                // GraphicsState is a struct, so this is one copy taken before the loop.
                AppState.GraphicsState settings = State.Settings.Graphics;
                foreach (Player player in Players.GetPlayerObjects())
                {
                    UniversalAdditionalCameraData data = player.Cam.GetUniversalAdditionalCameraData();
                    data.antialiasing = settings.AntialiasingMode;
                    data.antialiasingQuality = settings.SMAAQuality;
                    data.taaSettings.quality = settings.TAAQuality;
                }
            }
        }
    }
}
