/*
 * Subscribes to the static EventQueue for TData only while enabled, so OnEvent runs during flushes
 * of that type; subclasses can opt into replay of the last flushed event.
 */
using UnityEngine;

namespace Garvedex.Events
{
    public abstract class EventListenerBehaviour<TData> : MonoBehaviour, IEventReceiver<TData> where TData : struct
    {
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
