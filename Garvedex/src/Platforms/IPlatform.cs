/*
 * Declares what each platform backend must provide. It inherits logging and save-storage
 * contracts, with storage typed to AppState. It adds configuration, lifecycle hooks, game start
 * and completion, achievement calls and a default-language lookup. Long-running calls return
 * UniTask, and most of them take a CancellationToken.
 */
using Cysharp.Threading.Tasks;
using Garvedex.Achievements;
using Garvedex.Core.Application;
using Garvedex.Services.Logging;
using System.Threading;

namespace Garvedex.Platforms
{
    public interface IPlatform : ILogger, IPlatformStorageAPI<AppState>, IPlatformStorageAPI
    {
        // ------------------------
        // Access
        // ------------------------

        public PlatformConfig Config { get; }
        /// <summary>
        /// Flags that name the optional calls this platform supports. A caller can test, for
        /// example, Features.HasFlag(PlatformFeatures.ResetAchievements) before calling
        /// ResetAchievement.
        /// </summary>
        public PlatformFeatures Features { get; }

        // ------------------------
        // Config
        // ------------------------

        public void ApplyConfig(PlatformConfig config);

        // ------------------------
        // Lifecycle API
        // ------------------------

        public UniTask Init(CancellationToken ct);
        /// <summary>
        /// Unlike Init, Shutdown takes no token, so a caller cannot cancel it.
        /// </summary>
        public UniTask Shutdown();
        public void Update();
        public void FocusChanged(bool hasFocus);

        // ------------------------
        // Game API
        // ------------------------

        public UniTask<bool> GameStartNew(CancellationToken ct);
        public UniTask<bool> GameComplete(CancellationToken ct);

        // ------------------------
        // Achievement & Stats API
        // ------------------------

        public UniTask<bool> UnlockAchievement(Achievement achievement, CancellationToken ct);
        public UniTask<bool> ResetAchievement(Achievement achievement, CancellationToken ct);
        /// <summary>
        /// Corresponds to the PlatformFeatures.ResetAllStatsAndAchievements flag.
        /// </summary>
        public UniTask<bool> ResetAllStatsAndAchievements(CancellationToken ct);

        // ------------------------
        // Localization API
        // ------------------------

        public bool TryGetDefaultLanguageCode(out string defaultLanguageCode);
    }
}
