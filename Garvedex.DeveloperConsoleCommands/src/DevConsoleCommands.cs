/*
 * Console commands console.Open and console.Close, each borrowing a builder from the shared pool
 * and returning it through ReleaseAndToString as the reply text.
 */
using QFSW.QC;
using QFSW.QC.Pooling;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("console.")]
    public static class DevConsoleCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        [Command]
        public static string Open()
        {
            var builder = _BuilderPool.GetStringBuilder();


            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string Close()
        {
            var builder = _BuilderPool.GetStringBuilder();


            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
