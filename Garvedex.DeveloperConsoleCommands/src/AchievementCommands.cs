/*
 * Console commands under the "achievement." prefix unlock or reset one achievement, or reset all
 * stats and achievements, through the active platform. Each command first checks that the platform
 * reports the matching feature flag, then awaits the platform call with the app-wide cancellation
 * token. The reply is built in a pooled string builder. It holds nothing on success and holds an
 * error message when the feature is missing or the platform call returns false.
 */
using System.Threading.Tasks;
using Garvedex.Achievements;
using Garvedex.Core.Application;
using Garvedex.Platforms;
using QFSW.QC;
using QFSW.QC.Pooling;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("achievement.")]
    public class AchievementCommands
    {
        /// <summary>
        /// One pool serves all three commands, and each command hands its builder back through
        /// ReleaseAndToString to produce its reply.
        /// </summary>
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        /// <summary>
        /// The [Achievement] tag lets AchievementSuggestor offer achievement names for this
        /// argument, and AchievementParser turns the typed name into the Achievement it receives.
        /// </summary>
        [Command]
        public static async Task<string> Unlock([Achievement] Achievement achievement)
        {
            var builder = _BuilderPool.GetStringBuilder();
            if (App.Platform.HasFeatures(PlatformFeatures.Achievements))
            {
                // A false result from the platform, not an exception, is what produces the failure
                // text.
                if (!await App.Platform.UnlockAchievement(achievement, App.GlobalCt))
                {
                    builder.Append("Failed to unlock achievement!");
                }
            }
            else
            {
                builder.Append("Achievements not supported on current platform!");
            }

            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static async Task<string> Reset([Achievement] Achievement achievement)
        {
            var builder = _BuilderPool.GetStringBuilder();
            // Resetting checks the ResetAchievements flag, not Achievements, so a platform can
            // allow unlocking while refusing resets.
            if (App.Platform.HasFeatures(PlatformFeatures.ResetAchievements))
            {
                if (!await App.Platform.ResetAchievement(achievement, App.GlobalCt))
                {
                    builder.Append("Failed to reset achievement!");
                }
            }
            else
            {
                builder.Append("Resetting achievements not supported on current platform!");
            }

            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static async Task<string> ResetAllStatsAndAchievements()
        {
            var builder = _BuilderPool.GetStringBuilder();
            // This command has its own feature flag, separate from both single-achievement flags.
            if (App.Platform.HasFeatures(PlatformFeatures.ResetAllStatsAndAchievements))
            {
                if (!await App.Platform.ResetAllStatsAndAchievements(App.GlobalCt))
                {
                    builder.Append("Failed to reset all stats and achievement!");
                }
            }
            else
            {
                builder.Append("Resetting all stats and achievements not supported on current platform!");
            }

            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
