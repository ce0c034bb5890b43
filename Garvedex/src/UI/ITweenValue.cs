/*
 * An internal contract for a value driven by a tween percentage, with duration and time-scale
 * settings.
 */
namespace Garvedex.UI
{
    interface ITweenValue
    {
        public void TweenValue(float floatPercentage);
        public bool ignoreTimeScale { get; }
        public float duration { get; }
        public bool ValidTarget();
    }
}
