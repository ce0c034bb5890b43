/*
 * Describes an object that can start and stop burning, reports IsBurning, and raises events that
 * carry a silent flag defaulting to false.
 */
namespace Garvedex
{
    public interface IBurnable
    {
        bool IsBurning { get; }

        delegate void BurnHandler(bool silent = false);

        event BurnHandler OnBurningStarted;
        event BurnHandler OnBurningStopped;

        void StartBurning();
        void StopBurning();
    }
}
