/*
 * Console commands under the "painting." prefix that pass a quality level or an on/off choice
 * straight to the static PaintableQuality settings.
 */
using Garvedex.Painting;

namespace Garvedex.DeveloperConsole.Commands
{
    [QFSW.QC.CommandPrefix("painting.")]
    public static class PaintingCommands
    {
        public enum BoolValue
        {
            on,
            off
        }

        [QFSW.QC.Command]
        public static void SetQuality(PaintableQuality.QualityLevel quality)
        {
            PaintableQuality.UpdateQualitySettings(quality);
        }

        //Bicubic_Sampling
        [QFSW.QC.Command]
        public static void SetBicubicSampling(BoolValue Value)
        {
            // Only on maps to true; off passes false.
            PaintableQuality.SetBicubicSampling(Value == BoolValue.on);
        }
    }
}
