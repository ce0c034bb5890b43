namespace Garvedex.Services.Logging
{
    public interface ILogger
    {
        /// <summary>
        /// Scope names the part of the game that logs, such as "Storage"; it may be null.
        /// </summary>
        void Log(LogLevel level, string scope, string message, LogFormatFlags format = LogFormatFlags.Default);
    }
}
