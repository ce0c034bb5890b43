using QFSW.QC;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{    
    /// <summary>
    /// Attribute to mark a parameter (or field) as a renderer feature, enabling suggestor and parser support.
    /// </summary>
    public sealed class RendererFeatureAttribute : SuggestorTagAttribute
    {
        /// <summary>
        /// One shared tag array; the suggestor only checks for the tag type.
        /// </summary>
        private readonly IQcSuggestorTag[] _tags = { new RendererFeatureTag() };
        
        public override IQcSuggestorTag[] GetSuggestorTags() => _tags;
    }
}
