using Garvedex.Platforms;
using Garvedex.Services.Logging;
using QFSW.QC;
using QFSW.QC.Pooling;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// QC commands for interacting with music systems.
    /// </summary>
    [CommandPrefix("music.")]
    public static class MusicCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        /// <summary>
        /// Retrieves whether the MusicController's GameObject is active.
        /// </summary>
        [Command]
        public static string GetMusicEnabled()
        {
            var builder = _BuilderPool.GetStringBuilder();
            
            // activeSelf reports this object's own flag, so it can read true while a parent is
            // inactive.
            builder.AppendFormat("{0}", MusicController.Instance.gameObject.activeSelf);
            
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Sets whether the MusicController's GameObject is active.
        /// </summary>
        /// <param name="enabled">True to enable the GameObject; false to disable it.</param>
        /// <returns>Empty string (no output).</returns>
        [Command]
        public static string SetMusicEnabled(bool enabled)
        {
            // Nothing is appended, so the command returns an empty string.
            var builder = _BuilderPool.GetStringBuilder();
            
            // Requires MusicController.Instance to exist; toggling the GameObject stops or resumes
            // the whole controller.
            MusicController.Instance.gameObject.SetActive(enabled);
            
            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
