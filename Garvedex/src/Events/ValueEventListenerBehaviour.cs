/*
 * Works like a plain listener but is also an event filter: while enabled it is subscribed to
 * TData, and the queue calls ShouldAcceptEvent before each OnEvent, skipping events it rejects.
 */
using UnityEngine;

namespace Garvedex.Events
{
    public abstract class ValueEventListenerBehaviour<TData> : MonoBehaviour, IEventReceiver<TData>, IEventFilter<TData> where TData : struct
    {
        public abstract bool ShouldAcceptEvent(TData data);
        public abstract void OnEvent(TData data);

        protected virtual bool ReplayLastEventOnRegister { get { return false; } }

        protected virtual void OnEnable()
        {
            EventQueue.Subscribe<TData>(this, ReplayLastEventOnRegister);
        }

        protected virtual void OnDisable()
        {
            EventQueue.Unsubscribe<TData>(this);
        }
    }
}
