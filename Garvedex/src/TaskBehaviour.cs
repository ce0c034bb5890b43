/*
 * Holds a task's enabled and completed flags, together with the Time.time at which it started and
 * completed. It raises events when the task completes, is skipped or is reset. Completion does not
 * depend on Enabled, so a task can complete without ever being enabled.
 */
using System;
using UnityEngine;
using UnityEngine.Localization;

namespace Garvedex
{
    public class TaskBehaviour : MonoBehaviour, ITask
    {
        [SerializeField]
        private LocalizedString _text;

        [SerializeField]
        private string _fallbackText;

        public event ITask.CompletedEvent OnCompleted;
        public event Action OnReset;
        public event Action OnFallbackTextChanged;
        public event Action OnSkipped;

        public LocalizedString TextLocalized => _text;
        public bool Enabled { get; private set; }
        public bool IsCompleted { get; private set; }
        public float StartedTime { get; private set; }
        public float CompletedTime { get; private set; }
        public int SortingIndex { get; set; }

        public string FallbackText => _fallbackText;

        public void Enable(bool silent = false)
        {
            if (Enabled)
            {
                return;
            }

            Enabled = true;
            // Set only on the change from disabled to enabled. A second Enable while enabled keeps
            // the first start time, but Disable followed by Enable records a new one.
            StartedTime = Time.time;
        }

        public void Disable(bool silent = false)
        {
            Enabled = false;
        }

        public void Complete(bool silent = false)
        {
            if (IsCompleted)
            {
                return;
            }

            IsCompleted = true;
            CompletedTime = Time.time;
            OnCompleted?.Invoke(silent);
        }

        /// <summary>
        /// Skipping completes the task silently.
        /// </summary>
        public void Skip()
        {
            if (IsCompleted)
            {
                return;
            }

            // OnSkipped is raised before completion, so its handlers still see IsCompleted as
            // false; OnCompleted follows with silent set to true.
            OnSkipped?.Invoke();
            Complete(true);
        }

        public void ResetTask()
        {
            IsCompleted = false;
            Enabled = false;
            StartedTime = CompletedTime = 0f;
            OnReset?.Invoke();
        }
    }
}
