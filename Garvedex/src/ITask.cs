/*
 * Describes a task that has localized and fallback text, enabled and completed state, timing and a
 * settable sort index. It offers events and methods to enable, disable, complete, skip or reset
 * it.
 */
using UnityEngine.Localization;

namespace Garvedex
{
    public interface ITask
    {
        /// <summary>
        /// Completion handlers receive the same silent flag passed to Complete.
        /// </summary>
        delegate void CompletedEvent(bool silent);

        event CompletedEvent OnCompleted;
        event System.Action OnReset;
        event System.Action OnFallbackTextChanged;
        event System.Action OnSkipped;

        LocalizedString TextLocalized { get; }
        string FallbackText { get; }
        bool Enabled { get; }
        bool IsCompleted { get; }
        float StartedTime { get; }
        float CompletedTime { get; }
        int SortingIndex { get; set; }

        void Enable(bool silent = false);
        void Disable(bool silent = false);
        void Complete(bool silent = false);
        void Skip();
        void ResetTask();
    }
}
