using Garvedex.Platforms;
using Garvedex.Services.Logging;
using QFSW.QC;
using QFSW.QC.Pooling;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    /// <summary>
    /// QC commands for interacting with narration systems.
    /// </summary>
    [CommandPrefix("narrator.")]
    public static class NarratorCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        /// <summary>
        /// Retrieves whether the text-to-speech narrator's GameObject is active.
        /// </summary>
        [Command]
        public static string GetTTSEnabled()
        {
            var builder = _BuilderPool.GetStringBuilder();
            // Requires Narrator.Instance and its TTS child; activeSelf ignores parent activity.
            builder.AppendFormat("{0}", Narrator.Instance.NarratorTextToSpeech.gameObject.activeSelf);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Sets whether the text-to-speech narrator's GameObject is active.
        /// </summary>
        /// <param name="enabled">True to enable the GameObject; false to disable it.</param>
        /// <returns>Empty string (no output).</returns>
        [Command]
        public static string SetTTSEnabled(bool enabled)
        {
            // Only the TTS narrator object is toggled; the FMOD narrator keeps its state.
            Narrator.Instance.NarratorTextToSpeech.gameObject.SetActive(enabled);
            return string.Empty;
        }

        /// <summary>
        /// Retrieves whether the FMOD narrator's GameObject is active.
        /// </summary>
        [Command]
        public static string GetFMODEnabled()
        {
            var builder = _BuilderPool.GetStringBuilder();
            // Requires Narrator.Instance and its FMOD child; activeSelf ignores parent activity.
            builder.AppendFormat("{0}", Narrator.Instance.NarratorFmod.gameObject.activeSelf);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Sets whether the FMOD narrator's GameObject is active.
        /// </summary>
        /// <param name="enabled">True to enable the GameObject; false to disable it.</param>
        /// <returns>Empty string (no output).</returns>
        [Command]
        public static string SetFMODEnabled(bool enabled)
        {
            // Only the FMOD narrator object is toggled; the TTS narrator keeps its state.
            Narrator.Instance.NarratorFmod.gameObject.SetActive(enabled);
            return string.Empty;
        }
    }
}
