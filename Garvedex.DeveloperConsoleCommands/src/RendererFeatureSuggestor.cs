/*
 * Offers the feature names of renderer 0 in the active Universal pipeline asset as completions for
 * parameters marked with RendererFeatureAttribute. These are the exact names that
 * RendererFeatureParser compares against.
 */
using System.Collections.Generic;
using System.Reflection;
using static Garvedex.Core.LevelDatabase;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    public class RendererFeatureSuggestor : BasicCachedQcSuggestor<ScriptableRendererFeature>
    {
        protected override bool CanProvideSuggestions(SuggestionContext context, SuggestorOptions options)
        {
            // Only parameters carrying RendererFeatureTag get these suggestions.
            return context.HasTag<RendererFeatureTag>();
        }

        protected override IQcSuggestion ItemToSuggestion(ScriptableRendererFeature feature)
        {
            return new RawSuggestion(feature.name);
        }

        protected override IEnumerable<ScriptableRendererFeature> GetItems(SuggestionContext context, SuggestorOptions options)
        {
            // Grab the feature list of the first renderer of the active pipeline asset
            var urpAsset = (UniversalRenderPipelineAsset)QualitySettings.renderPipeline;
            var renderer = urpAsset.GetRenderer(0);
            var propInfo = typeof(ScriptableRenderer).GetProperty(
                "rendererFeatures",
                BindingFlags.NonPublic | BindingFlags.Instance);

            // Unlike the parser, this method keeps no cache of its own and does not check whether
            // the asset has changed. It returns null if the property value is not a List.
            return propInfo.GetValue(renderer) as List<ScriptableRendererFeature>;
        }
    }
}
