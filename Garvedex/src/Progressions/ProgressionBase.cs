/*
 * Drives one progression step as a Unity component: Activate and Deactivate flip IsActive and call
 * their hook only on a real change, so repeated calls do nothing. Skip runs OnSkip and then
 * Complete, which only deactivates, so a skipped step gets OnSkip followed by OnDeactivate. Update
 * forwards to OnUpdate only while active. OnDisable deactivates, so disabling an active component
 * also fires OnDeactivate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// One step of a level's progression. While active it gets OnUpdate each frame; skipping or
    /// completing ends it, and ending or disabling deactivates it.
    /// </summary>
    public abstract class ProgressionBase : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        /// <summary>
        /// Returns a new empty list on each call by default, so a caller may change it without
        /// affecting later calls.
        /// </summary>
        public virtual List<GameObject> GetObjectsWhichWillBeActivated()
        {
            return new List<GameObject>();
        }

        public void Activate()
        {
            if (IsActive)
            {
                return;
            }

            IsActive = true;
            OnActivate();
        }

        public void Deactivate()
        {
            if (!IsActive)
            {
                return;
            }

            IsActive = false;
            OnDeactivate();
        }

        public void Skip()
        {
            if (!IsActive)
            {
                return;
            }

            OnSkip();
            Complete();
        }

        public void Complete()
        {
            if (!IsActive)
            {
                return;
            }

            Deactivate();
        }

        private void Update()
        {
            if (IsActive)
            {
                OnUpdate();
            }
        }

        private void OnDisable()
        {
            Deactivate();
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected virtual void OnSkip()
        {
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
