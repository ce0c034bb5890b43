/*
 * AppState is the one mutable object that saves are read into and written from. App's calls also
 * read it to know whether the menu or a level is loaded. ContentDatabase groups the databases
 * built at start.
 */
using System.Collections.Generic;
using Garvedex.Achievements;
using Garvedex.Core.Application.State;
using Garvedex.Entities;
using Garvedex.SerialisableGuid;
using UnityEngine.Rendering.Universal;

namespace Garvedex.Core.Application
{
    /// <summary>
    /// The state of the running game: settings, stats, the game state and what is loaded.
    /// </summary>
    public class AppState
    {
        public SettingsState Settings;
        /// <summary>
        /// Stats start with empty sets, while Settings is a struct with default fields until a
        /// settings save loads.
        /// </summary>
        public StatsState Stats = new();
        public GameState Game;
        public bool InMainMenu;
        public LoadedLevelInfo LoadedLevelInfo;

        /// <summary>
        /// Unloading sets LoadedLevelInfo back to default, so an empty LevelID means no level is
        /// loaded.
        /// </summary>
        public bool IsInLevel => LoadedLevelInfo.LevelID != GUID.Empty;

        public struct SettingsState
        {
            public GeneralState General;
            public GraphicsState Graphics;
        }

        public struct GeneralState
        {
            public string Locale;
        }

        public struct GraphicsState
        {
            public AntialiasingMode AntialiasingMode;
            public AntialiasingQuality SMAAQuality;
            public TemporalAAQuality TAAQuality;
        }

        public class StatsState
        {
            public bool DidCompletePlaythrough;
            /// <summary>
            /// HashSets ignore a repeated discovery or unlock.
            /// </summary>
            public HashSet<EntityType> DexDiscoveries = new();
            public HashSet<AchievementType> UnlockedAchievements = new();
        }
    }

    public class ContentDatabase
    {
        public AchievementDatabase AchievementDatabase;
        public LevelDatabase LevelDatabase;
        public Entities.EntityPrefabDatabase EntityPrefabDatabase;
    }
}
