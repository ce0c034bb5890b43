/*
 * App is the static entry point. Unity runs Start on load, and it builds the platform, state,
 * content databases and core objects in code before loading the main menu. GlobalCt comes from
 * s_cts, is shared by the async work and is cancelled on quit or on the next Start. Saving
 * snapshots every live entity of the loaded level scene into State.Game and hands State to the
 * platform. Spawning instantiates entity prefabs into the level scene. An optional UDP listener
 * feeds received text to the dev console, and the Runner component drives the platform update,
 * focus and timed auto-saves.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Cysharp.Threading.Tasks;
using FMODUnity;
using Garvedex.Achievements;
using Garvedex.Core.Application.State;
using Garvedex.Dex;
using Garvedex.Entities;
using Garvedex.Events;
using Garvedex.Platforms;
using Garvedex.Platforms.Desktop;
using Garvedex.SaveLoad;
using Garvedex.SerialisableGuid;
using Garvedex.Services.Logging;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

namespace Garvedex.Core.Application
{
    /// <summary>
    /// The game: its start, its platform, state and content, and the calls that load, save and
    /// spawn.
    /// </summary>
    public static partial class App
    {
        /// <summary>
        /// The UDP port ReceiveRemoteCommands binds when AppConfig.RemoteCommandSupport is on.
        /// </summary>
        public const int RemoteCommandPort = 12345;

        /// <summary>
        /// Replaced on every Start; tokens taken from an earlier source stay cancelled.
        /// </summary>
        private static CancellationTokenSource s_cts = new();
        /// <summary>
        /// Kept so a later Start can dispose the earlier listener, ending its receive loop.
        /// </summary>
        private static UdpClient s_remoteCommands;

        public static IPlatform Platform { get; private set; }
        public static CancellationToken GlobalCt => s_cts.Token;
        public static AppConfig AppConfig { get; private set; }
        public static AppState State { get; private set; }
        public static ContentDatabase ContentDatabase { get; private set; }
        public static QuantumConsole DevConsole { get; private set; }

        /// <summary>
        /// The game's start: settings and saves, the content, what the core scenes hold, then the
        /// main menu.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void Start()
        {
            // Cancels the previous run's async work before the new source is made; on the first
            // run nothing holds the old token yet.
            s_cts.Cancel();
            s_remoteCommands?.Dispose();
            s_cts = new CancellationTokenSource();

            AppConfig = LoadSettingsAsset<AppConfig>("AppConfig");
            Platform = new DesktopPlatform();
            Platform.ApplyConfig(AppConfig.Platform);
            Platform.Init(GlobalCt).Forget();
            UnityEngine.Application.quitting += Quit;

            // State must exist before the saves below are loaded into it.
            State = new AppState();
            ContentDatabase = CreateContentDatabase();
            QualitySettings.renderPipeline = LoadSettingsAsset<UniversalRenderPipelineAsset>("RenderPipeline");
            // Settings load before stats, and both before any scene, so the locale and graphics
            // are set from the start.
            Internal.LoadSettingsSave(IPlatformStorageAPI.GetDefaultSaveName());
            Internal.LoadStats(IPlatformStorageAPI.GetDefaultSaveName());

            // CreateCoreObjects then builds the objects the core scene holds.
            SceneManager.SetActiveScene(SceneManager.LoadScene(AppConfig.SceneCore.Name, LoadSceneMode.Additive));
            CreateCoreObjects();
            // Start does not wait for the menu; it goes on to the remote listener.
            Internal.LoadMainMenuScene(GlobalCt).Forget();

            if (AppConfig.RemoteCommandSupport)
            {
                // The listener runs in the background until GlobalCt is cancelled or the client is
                // disposed.
                ReceiveRemoteCommands().Forget();
            }
        }

        private static void Quit()
        {
            s_cts.Cancel();
            // Shutdown is started but not awaited.
            Platform.Shutdown().Forget();
        }

        /// <summary>
        /// Settings assets are JSON text in Resources; a missing asset makes Resources.Load return
        /// null, and reading .text then throws.
        /// </summary>
        private static T LoadSettingsAsset<T>(string name) => JsonUtility.FromJson<T>(Resources.Load<TextAsset>(name).text);

        // ------------------------
        // Saving
        // ------------------------

        public static void SaveGame()
        {
            SaveGame(null);
        }

        /// <summary>
        /// Saves the loaded level with every entity in it, and the stats in their own save.
        /// </summary>
        public static void SaveGame(string saveName)
        {
            // Replaces State.Game outright. Outside a level the LevelID is empty and the entity
            // list is empty, since LevelEntities returns nothing.
            State.Game = new GameState
            {
                LevelID = State.LoadedLevelInfo.LevelID,
                Level = new LevelState { Entities = LevelEntities().Select(e => e.Save()).ToList() }
            };
            Platform.Save(IPlatformStorageAPI.SaveFile.GameSave, State, saveName);
            // Stats are written with every game save.
            SaveStats();
        }

        public static void SaveStats()
        {
            Platform.Save(IPlatformStorageAPI.SaveFile.Stats, State);
        }

        private static EntityObject[] LevelEntities()
        {
            if (!State.IsInLevel)
            {
                return Array.Empty<EntityObject>();
            }

            Scene level = State.LoadedLevelInfo.SceneInstance.Scene;
            // Inactive entities are included, then only those in the loaded level scene and not
            // being destroyed are kept. This leaves out the prefab templates under the
            // DontDestroyOnLoad root.
            return UnityEngine.Object.FindObjectsOfType<EntityObject>(true)
                .Where(e => e.gameObject.scene == level && !e.BeingDestroyed)
                .ToArray();
        }

        // ------------------------
        // Levels and entities
        // ------------------------

        public static async UniTask QuitToMainMenuAsync()
        {
            // Saves on the way out only when saving isn't blocked, with the default fade.
            await Internal.UnloadCurrentlyLoadedLevelScene(GlobalCt, -1f, !SaveBlocker.Active);
            await Internal.LoadMainMenuScene(GlobalCt);
            FadeInOut.Instance.FadeIn(-1f);
        }

        public static void RestartCurrentLevel()
        {
            RestartCurrentLevelAsync().Forget();
        }

        private static async UniTask RestartCurrentLevelAsync()
        {
            if (!State.IsInLevel)
            {
                return;
            }

            LoadedLevelInfo level = State.LoadedLevelInfo;
            // The level info is copied and the count read before the unload clears
            // LoadedLevelInfo.
            int playerCount = level.LevelController.PlayerCount;
            await Internal.UnloadCurrentlyLoadedLevelScene(GlobalCt, 0f, false);
            // Restore is false, so the level restarts as its scene builds it rather than from the
            // save.
            await Internal.LoadLevelSceneByLevelID(level.LevelID, playerCount, GlobalCt, false, true);
        }

        /// <summary>
        /// Creates an entity of the type in the loaded level; an empty id gives it a new one.
        /// </summary>
        public static EntityObject SpawnEntityObjectInLoadedLevel(EntityType type, Vector3 position, Quaternion rotation, GUID id = default, Transform parent = null)
        {
            if (!State.IsInLevel)
            {
                throw new InvalidOperationException("No level is loaded.");
            }

            // A type whose entry has no reference throws before the active scene changes.
            EntityPrefabReference reference = ContentDatabase.EntityPrefabDatabase[type].Reference
                ?? throw new ArgumentException($"There is no prefab for entity type {type}.");

            Scene active = SceneManager.GetActiveScene();
            // The level scene is made active just for the instantiation, so an instance with no
            // parent lands in it, and the previous active scene is put back after.
            SceneManager.SetActiveScene(State.LoadedLevelInfo.SceneInstance.Scene);
            // WaitForCompletion blocks until the instance exists, so the method returns it
            // synchronously.
            GameObject instance = reference.InstantiateAsync(position, rotation, parent).WaitForCompletion();
            SceneManager.SetActiveScene(active);

            var entity = instance.GetComponent<EntityObject>();
            // The ID and LevelID are set before SetActive, so they are in place when the object is
            // activated.
            if (!id.IsEmpty)
            {
                entity.ID = id;
            }
            entity.LevelID = State.LoadedLevelInfo.LevelID;
            instance.SetActive(true);
            return entity;
        }

        // ------------------------
        // Content and the core scene
        // ------------------------

        private static ContentDatabase CreateContentDatabase()
        {
            var achievements = ScriptableObject.CreateInstance<AchievementDatabase>();
            // Gives one achievement for each enum value but Invalid, named after the value.
            achievements.Achievements = Enum.GetValues<AchievementType>()
                .Where(t => t != AchievementType.Invalid)
                .Select(t => new Achievement { Name = t.ToString(), Type = t })
                .ToList();

            return new ContentDatabase
            {
                AchievementDatabase = achievements,
                LevelDatabase = LoadSettingsAsset<LevelDatabase>("LevelDatabase"),
                EntityPrefabDatabase = CreateEntityPrefabDatabase()
            };
        }

        /// <summary>
        /// An entry for each entity type, each with a blank prefab holding only its EntityObject
        /// and Rigidbody. The prefabs sit under an inactive root, so they never run.
        /// </summary>
        private static EntityPrefabDatabase CreateEntityPrefabDatabase()
        {
            var root = new GameObject("EntityPrefabs");
            root.SetActive(false);
            // The root is inactive and kept across scene loads, so the templates under it stay
            // inactive in the hierarchy and none of their components run.
            UnityEngine.Object.DontDestroyOnLoad(root);

            var database = ScriptableObject.CreateInstance<EntityPrefabDatabase>();
            database.Prefabs = Enum.GetValues<EntityType>()
                .Where(t => t != EntityType.Unknown)
                .Select(type =>
                {
                    var prefab = new GameObject(type.ToString());
                    prefab.transform.SetParent(root.transform);
                    var entity = prefab.AddComponent<EntityObject>();
                    entity.Type = type;
                    entity.Rigidbody = prefab.AddComponent<Rigidbody>();

                    EntityPrefabDatabase.EditorEntry entry = EntityPrefabDatabase.GetNewEditorEntry();
                    entry.Type = type.ToString();
                    // The entry stores the enum's numeric value next to its name.
                    entry.Value = (uint)type;
                    entry.Reference = new EntityPrefabReference(type.ToString());
                    entry.Reference.SetEditorAsset(prefab);
                    return entry;
                })
                .ToArray();
            // Called once the Prefabs array is complete.
            database.RebuildEntityTypeToIndexMap();
            return database;
        }

        /// <summary>
        /// What the core scenes would hold, with their references set as a scene sets them.
        /// </summary>
        private static void CreateCoreObjects()
        {
            // The Runner here drives the platform update, focus changes and auto-save.
            new GameObject("App").AddComponent<Runner>();
            new GameObject("EventManagerSystem").AddComponent<EventManagerSystem>();
            new GameObject("FadeInOut").AddComponent<FadeInOut>();
            DevConsole = new GameObject("DevConsole").AddComponent<QuantumConsole>();

            var narrator = new GameObject("Narrator");
            narrator.AddComponent<Narrator>();
            CreateChild(narrator, "NarratorTextToSpeech").AddComponent<NarratorTextToSpeech>();
            CreateChild(narrator, "NarratorFmod").AddComponent<NarratorFmod>();
            CreateChild(narrator, "Subtitles").AddComponent<Subtitles>();

            var music = new GameObject("MusicController");
            // MusicController is added while its object is inactive, so _music is set before it
            // wakes; activating it then runs Awake and OnEnable.
            music.SetActive(false);
            SetSerialized(music.AddComponent<MusicController>(), "_music", Sound("event:/Music/Main"));
            music.SetActive(true);

            var spawnEffect = new GameObject("SpawnEffectManager").AddComponent<SpawnEffectManager>();
            // SpawnEffectManager's object is active, so its Awake and OnEnable run before these
            // fields are set.
            SetSerialized(spawnEffect, "_effect", CreateChild(spawnEffect.gameObject, "SpawnEffect").AddComponent<ParticleSystem>());
            SetSerialized(spawnEffect, "_defaultSound", Sound("event:/SFX/SpawnEffect"));

            new GameObject("DexManager").AddComponent<DexManager>();
            var dexUI = new GameObject("DexUI");
            dexUI.AddComponent<DexUI>();
            // DexUI is added while its object is active, then hidden.
            dexUI.SetActive(false);

            var taskUI = new GameObject("TaskUIRoot");
            taskUI.AddComponent<TaskUIRoot>();
            CreateChild(taskUI, "TaskList");
            var selectMode = new GameObject("SelectModeUI");
            selectMode.AddComponent<SelectModeUI>();
            selectMode.AddComponent<SelectModeSounds>();

            var savingDebug = new GameObject("SavingDebugManager").AddComponent<SavingDebugManager>();
            GameObject saveDebugUI = CreateChild(savingDebug.gameObject, "SaveDebugUI");
            // The save debug UI starts hidden and is handed to SavingDebugManager through its
            // private field.
            saveDebugUI.SetActive(false);
            SetSerialized(savingDebug, "_saveDebugUI", saveDebugUI);
        }

        private static GameObject CreateChild(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // worldPositionStays is false, so the child keeps a zero local position under its
            // parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static SoundPathVariable Sound(string path)
        {
            // Builds a sound asset at runtime that carries only an FMOD event path.
            var sound = ScriptableObject.CreateInstance<SoundPathVariable>();
            sound.Event = new EventReference { Path = path };
            return sound;
        }

        private static void SetSerialized(object component, string field, object value)
        {
            // Finds a private instance field by name on the component's own runtime type; a wrong
            // name makes GetField return null, and SetValue then throws.
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }

        // ------------------------
        // Remote commands
        // ------------------------

        /// <summary>
        /// Runs each UTF-8 datagram that arrives on the remote command port as a console command,
        /// on the main loop.
        /// </summary>
        private static async UniTask ReceiveRemoteCommands()
        {
            CancellationToken ct = GlobalCt;
            UdpClient client = null;
            try
            {
                // Binding the port can throw a SocketException, for example when the port is
                // taken; the catch below logs it and the loop never starts.
                client = s_remoteCommands = new UdpClient(RemoteCommandPort);
                while (true)
                {
                    UdpReceiveResult received = await client.ReceiveAsync(ct);
                    // Each datagram is one command, decoded whole as UTF-8.
                    string command = Encoding.UTF8.GetString(received.Buffer);
                    Platform.Log(LogLevel.INFO, "Remote", $"Received command \"{command}\" from {received.RemoteEndPoint}.");
                    DevConsole.InvokeCommand(command);
                }
            }
            catch (Exception ex) when (ex is OperationCanceledException or ObjectDisposedException)
            {
            }
            catch (SocketException ex)
            {
                Platform.Log(LogLevel.WARN, "Remote", $"Remote commands are off: {ex.Message}");
            }
            finally
            {
                // The client is disposed on every way out of the loop.
                client?.Dispose();
            }
        }

        /// <summary>
        /// The platform's update, focus and the auto-save.
        /// </summary>
        private sealed class Runner : MonoBehaviour
        {
            /// <summary>
            /// Time.time, in seconds, at which the next auto-save is due.
            /// </summary>
            private float _nextAutoSave;

            private void OnEnable()
            {
                SaveBlocker.OnUnblocked += OnSaveUnblocked;
            }

            private void OnDisable()
            {
                SaveBlocker.OnUnblocked -= OnSaveUnblocked;
            }

            private void OnApplicationFocus(bool hasFocus)
            {
                Platform.FocusChanged(hasFocus);
            }

            private void OnSaveUnblocked()
            {
                // After saving is unblocked, the next auto-save is IntervalAfterSaveUnblock
                // seconds away instead of the usual interval.
                _nextAutoSave = Time.time + AppConfig.Storage.AutoSave.IntervalAfterSaveUnblock;
            }

            /// <summary>
            /// Outside a level the next auto-save stays a whole interval away.
            /// </summary>
            private void Update()
            {
                Platform.Update();

                AutoSaveConfig autoSave = AppConfig.Storage.AutoSave;
                if (!State.IsInLevel)
                {
                    _nextAutoSave = Time.time + autoSave.Interval;
                }
                // An interval of zero or less turns auto-save off. With Interval 60 and a save at
                // t=100, the next one is due at t=160.
                if (SaveBlocker.Active || autoSave.Interval <= 0f || Time.time < _nextAutoSave)
                {
                    return;
                }

                _nextAutoSave = Time.time + autoSave.Interval;
                SaveGame();
                if (SavingDebugManager.AutoSaveAndReload)
                {
                    // In this debug mode the save just written is loaded straight back into the
                    // same level, putting every entity back from it.
                    Internal.DebugLoadGameAsync(null, true).Forget();
                }
            }
        }
    }
}
