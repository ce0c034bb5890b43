namespace Garvedex.Platforms
{
    public static class PlatformExtensions
    {
        /// <summary>
        /// True only when the platform has every feature named.
        /// </summary>
        public static bool HasFeatures(this IPlatform platform, PlatformFeatures features) => (platform.Features & features) == features;
    }
}
