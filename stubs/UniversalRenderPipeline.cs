// Stand-in for Unity's Universal Render Pipeline (UnityEngine.Rendering.Universal): the pipeline
// asset with its renderers, renderer features and shadow switches, the camera data that holds
// the antialiasing settings, and their enums. Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.Universal
{
    public enum AntialiasingMode
    {
        None,
        FastApproximateAntialiasing,
        SubpixelMorphologicalAntiAliasing,
        TemporalAntiAliasing
    }

    public enum AntialiasingQuality
    {
        Low,
        Medium,
        High
    }

    public enum TemporalAAQuality
    {
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh
    }

    public enum SoftShadowQuality
    {
        UsePipelineSettings,
        Low,
        Medium,
        High
    }

    public class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField] private bool m_Active = true;

        public bool isActive => m_Active;

        public void SetActive(bool active) => m_Active = active;
    }

    [Serializable]
    public class ScriptableRendererData
    {
        [SerializeField] internal List<ScriptableRendererFeature> m_RendererFeatures = new();
    }

    public class ScriptableRenderer
    {
        /// <summary>
        /// Unlike URP, which builds its own feature list from the data, skipping null entries and
        /// calling Create on each, this stub hands over the data's own list unchanged.
        /// </summary>
        internal ScriptableRenderer(ScriptableRendererData data) => rendererFeatures = data.m_RendererFeatures;

        protected List<ScriptableRendererFeature> rendererFeatures { get; }
    }

    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        [SerializeField] private ScriptableRendererData[] m_RendererDataList = Array.Empty<ScriptableRendererData>();
        [SerializeField] private bool m_MainLightShadowsSupported = true;
        [SerializeField] private bool m_SoftShadowsSupported = true;
        [SerializeField] private SoftShadowQuality m_SoftShadowQuality = SoftShadowQuality.Medium;
        private ScriptableRenderer[] _renderers;

        public bool supportsMainLightShadows
        {
            get => m_MainLightShadowsSupported;
            internal set => m_MainLightShadowsSupported = value;
        }

        public bool supportsSoftShadows
        {
            get => m_SoftShadowsSupported;
            internal set => m_SoftShadowsSupported = value;
        }

        internal SoftShadowQuality softShadowQuality
        {
            get => m_SoftShadowQuality;
            set => m_SoftShadowQuality = value;
        }

        public ScriptableRenderer GetRenderer(int index)
        {
            _renderers ??= Array.ConvertAll(m_RendererDataList, d => new ScriptableRenderer(d));
            // An index out of range throws here, while URP logs an error and returns null, and
            // also treats -1 as the default renderer.
            return _renderers[index];
        }
    }

    public static class UniversalRenderPipeline
    {
        public static UniversalRenderPipelineAsset asset => QualitySettings.renderPipeline as UniversalRenderPipelineAsset;
    }

    [Serializable]
    public struct TemporalAASettings
    {
        public TemporalAAQuality quality;
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public AntialiasingMode antialiasing;
        public AntialiasingQuality antialiasingQuality;
        public TemporalAASettings taaSettings;
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera) =>
            camera.GetComponent<UniversalAdditionalCameraData>() ?? camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
    }
}
