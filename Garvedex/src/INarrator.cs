/*
 * Controls and reports narration playback: state, length, elapsed time and progress, with stop,
 * pause and unpause actions. Events separate start, stop, completion and abort.
 */
using System;

namespace Garvedex
{
    public interface INarrator
    {
        bool IsNarrating { get; }
        bool IsPaused { get; }
        float CurrentNarrationLength { get; }
        float CurrentNarrationTime { get; }
        float CurrentNarrationProgress { get; }
        
        event Action OnNarrationStarted;
        event Action OnNarrationStopped;
        event Action OnNarrationCompleted;
        event Action OnNarrationAborted;

        void Stop();
        void Pause();
        void UnPause();
    }
}
