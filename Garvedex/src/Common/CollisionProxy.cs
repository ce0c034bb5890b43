/*
 * Each proxy component turns one Unity physics message on its GameObject into a C# event: trigger
 * or collision, and enter, stay or exit. Code elsewhere can then react without living on that
 * object. CollisionProxyConfig<T, C> keeps the reference to one proxy type for a PhysicsProxy
 * owner. OnReset looks the proxy up on the owner. Subscribe finds it, or adds it when allowed, and
 * then attaches the handler, and UnSubscribe detaches it. HideProxyComponent decides whether the
 * proxy shows in the Inspector.
 */
using System;
using UnityEngine;

namespace Garvedex.Common
{
    /// <summary>
    /// Forwards one physics message of its GameObject to the subscribers of Event.
    /// </summary>
    public abstract class CollisionProxy<C> : MonoBehaviour
    {
        public event Action<C> Event;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing, so messages that arrive
        /// before anyone subscribes are dropped.
        /// </summary>
        protected void Raise(C data) => Event?.Invoke(data);
    }

    public class TriggerEnterProxy : CollisionProxy<Collider>
    {
        private void OnTriggerEnter(Collider other) => Raise(other);
    }

    public class TriggerStayProxy : CollisionProxy<Collider>
    {
        private void OnTriggerStay(Collider other) => Raise(other);
    }

    public class TriggerExitProxy : CollisionProxy<Collider>
    {
        private void OnTriggerExit(Collider other) => Raise(other);
    }

    public class CollisionEnterProxy : CollisionProxy<Collision>
    {
        private void OnCollisionEnter(Collision collision) => Raise(collision);
    }

    public class CollisionStayProxy : CollisionProxy<Collision>
    {
        private void OnCollisionStay(Collision collision) => Raise(collision);
    }

    public class CollisionExitProxy : CollisionProxy<Collision>
    {
        private void OnCollisionExit(Collision collision) => Raise(collision);
    }

    [Serializable]
    public abstract class CollisionProxyConfig
    {
        [SerializeField] private bool _hideProxyComponent = true;

        public bool HideProxyComponent
        {
            get => _hideProxyComponent;
            set
            {
                // The flag is stored first because ApplyHideFlags reads it back through the
                // property; with no proxy yet, the value waits until Subscribe adds one.
                _hideProxyComponent = value;
                ApplyHideFlags();
            }
        }

        public abstract void OnReset(PhysicsProxy owner);

        protected abstract void ApplyHideFlags();
    }

    /// <summary>
    /// One proxy component of a PhysicsProxy: referenced when it is already there, added when a
    /// subscriber needs it and that is allowed.
    /// </summary>
    [Serializable]
    public class CollisionProxyConfig<T, C> : CollisionProxyConfig where T : CollisionProxy<C>
    {
        [SerializeField] private T _proxy;

        public override void OnReset(PhysicsProxy owner)
        {
            // Leaves _proxy null when the owner has no T, and Subscribe then looks again.
            _proxy = owner.GetComponent<T>();
        }

        protected override void ApplyHideFlags()
        {
            if (_proxy != null)
            {
                _proxy.hideFlags = HideProxyComponent ? HideFlags.HideInInspector : HideFlags.None;
            }
        }

        public void Subscribe(Action<C> handler, PhysicsProxy owner, bool addAtRuntime, out bool addedComponent)
        {
            addedComponent = false;
            // The serialized reference can be empty if OnReset never ran or found nothing, so the
            // owner is searched before anything is added.
            if (_proxy == null)
            {
                _proxy = owner.GetComponent<T>();
            }
            if (_proxy == null)
            {
                if (!addAtRuntime)
                {
                    // Returns without subscribing, so the handler is never called and
                    // addedComponent stays false.
                    Debug.LogWarning($"{owner.name} has no {typeof(T).Name} and may not add one at runtime.", owner);
                    return;
                }
                _proxy = owner.gameObject.AddComponent<T>();
                // A component added here missed any earlier HideProxyComponent set, so the flags
                // are put on it now.
                ApplyHideFlags();
                addedComponent = true;
            }
            // Subscribing the same handler twice adds it twice, so it runs twice per message until
            // it is removed twice.
            _proxy.Event += handler;
        }

        public void UnSubscribe(Action<C> handler)
        {
            if (_proxy != null)
            {
                // With no proxy there is nothing to detach; removing a handler that was never
                // added leaves the event unchanged.
                _proxy.Event -= handler;
            }
        }
    }
}
