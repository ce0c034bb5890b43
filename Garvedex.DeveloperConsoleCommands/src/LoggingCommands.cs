using Garvedex.Core.Application;
using Garvedex.Platforms;
using Garvedex.Services.Logging;
using QFSW.QC;
using QFSW.QC.Pooling;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// QC commands for inspecting and altering the logging configuration.
    /// </summary>
    [CommandPrefix("logging.")]
    public static class LoggingCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        /// <summary>
        /// Retrieves the current minimum logging level.
        /// </summary>
        /// <returns>The log level string.</returns>
        [Command]
        public static string GetLogLevel()
        {
            var builder = _BuilderPool.GetStringBuilder();

            // Reads the value only; nothing is changed or persisted here.
            var level = App.Platform.Config.MinLogLevel;
            builder.Append($"{level.ToString()}");
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Persists a new minimum logging level and applies it.
        /// </summary>
        /// <param name="level">Desired log level.</param>
        /// <returns>Status message indicating the change.</returns>
        [Command]
        public static string SetLogLevel(LogLevel level)
        {
            var builder = _BuilderPool.GetStringBuilder();

            // The config is read, edited and handed back to ApplyConfig; assigning the field alone
            // is not assumed to take effect.
            var config = App.Platform.Config;
            config.MinLogLevel = level;
            App.Platform.ApplyConfig(config);

            builder.AppendFormat("Log-level set to: {0}", level.ToString());
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Enables or disables duplicating logs to the Unity console.
        /// </summary>
        /// <param name="enable">True to duplicate logs; false to disable.</param>
        /// <returns>Status message indicating the change.</returns>
        [Command]
        public static string SetDuplicateToUnityConsole(bool enable)
        {
            var builder = _BuilderPool.GetStringBuilder();

            // Same read-modify-apply sequence as SetLogLevel, so the change goes through
            // ApplyConfig.
            var config = App.Platform.Config;
            config.DuplicateLogsToUnityConsole = enable;
            App.Platform.ApplyConfig(config);

            builder.AppendFormat("Duplicating messages to Unity Console: {0}", enable);

            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Reports the current duplication flag in the same wording SetDuplicateToUnityConsole
        /// uses.
        /// </summary>
        [Command]
        public static string GetDuplicateToUnityConsole()
        {
            var builder = _BuilderPool.GetStringBuilder();

            var enabled = App.Platform.Config.DuplicateLogsToUnityConsole;

            builder.AppendFormat("Duplicating messages to Unity Console: {0}", enabled);

            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
