/*
 * Turns a typed name into one of the renderer features of renderer 0 in the current quality
 * level's pipeline asset. It reads the non-public rendererFeatures list of ScriptableRenderer by
 * reflection. That list is fetched again only when the active pipeline asset changes.
 */
using System.Collections.Generic;
using System.Reflection;
using static Garvedex.Core.LevelDatabase;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    public class RendererFeatureParser : BasicCachedQcParser<ScriptableRendererFeature>
    {
        private List<ScriptableRendererFeature> _features;
        private UnityEngine.Rendering.RenderPipelineAsset _featuresAsset;
        
        public override ScriptableRendererFeature Parse(string value)
        {
            // The list is cached until the quality level's pipeline asset changes.
            if (_features == null || _featuresAsset != QualitySettings.renderPipeline)
            {
                // The explicit cast throws if the active pipeline asset is not a Universal one.
                var urpAsset = (UniversalRenderPipelineAsset)QualitySettings.renderPipeline;
                _featuresAsset = urpAsset;
                var renderer = urpAsset.GetRenderer(0);
                var propInfo = typeof(ScriptableRenderer).GetProperty(
                    "rendererFeatures",
                    BindingFlags.NonPublic | BindingFlags.Instance);

                _features = propInfo.GetValue(renderer) as List<ScriptableRendererFeature>;
            }

            // Strips quotes from both ends, so "Decal" typed with quotes matches a feature named
            // Decal.
            value = value.TrimEnd('"').TrimStart('"');
            
            if (_features != null)
            {
                foreach (var feature in _features)
                {
                    if (string.Equals(feature.name, value))
                    {
                        return feature;
                    }
                }
            }
            // Reached when no name matches exactly, case included, or when the reflected list is
            // null.
            throw new System.ArgumentException($"No renderer feature is named \"{value}\".");
        }
    }
}
