using static Garvedex.Core.LevelDatabase;
using QFSW.QC;
using QFSW.QC.Pooling;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("renderer.")]
    public static class RendererCommands
    {
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new();

        /// <summary>
        /// Reads isActive from the feature picked by the renderer feature parser.
        /// </summary>
        [Command]
        public static string GetActive([RendererFeature] ScriptableRendererFeature feature)
        {
            var builder = _BuilderPool.GetStringBuilder();

            builder.AppendFormat("RendererFeature \"{0}\" isActive: {1}", feature.name, feature.isActive);

            return _BuilderPool.ReleaseAndToString(builder);
        }

        /// <summary>
        /// Console command - Sets the active state of a scriptable renderer feature.
        /// </summary>
        /// <param name="feature">Which renderer feature.</param>
        /// <param name="active">Whether to activate (or deactivate) the renderer feature.</param>
        [Command]
        public static string SetActive([RendererFeature]ScriptableRendererFeature feature, bool active)
        {
            var builder = _BuilderPool.GetStringBuilder();
            
            // Changes the feature on the shared renderer asset, so every camera using renderer 0
            // is affected.
            feature.SetActive(active);
            // Reports the requested value, not a re-read of isActive.
            builder.AppendFormat("RendererFeature \"{0}\" isActive: {1}", feature.name, active);

            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
