/*
 * Severities ordered by value, DEBUG < INFO < WARN < ERROR, so levels compare numerically.
 */
namespace Garvedex.Services.Logging
{
    public enum LogLevel
    {
        DEBUG = -200,
        INFO = -100,
        WARN = 0,
        ERROR = 100,
    }
}
