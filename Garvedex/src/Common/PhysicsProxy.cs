/*
 * Routes Unity trigger and collision callbacks through six events, one per Enter, Stay and Exit
 * kind, each backed by a CollisionProxyConfig that the event accessors subscribe to and
 * unsubscribe from. Subscribing can report that a component was added. When that happens while
 * this component is active and enabled, a flag is raised and the next LateUpdate switches the
 * Rigidbody's kinematic state, or every Collider on this GameObject, off and back on, then clears
 * the flag. In the editor, Reset and OnValidate push setup to all six configs, and Validate offers
 * to reference a Rigidbody found on the same GameObject.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Garvedex.Common
{
    [DisallowMultipleComponent]
    public class PhysicsProxy : MonoBehaviour, ISelfValidator
    {
        [SerializeField]
        [RequiredOptionalValue]
        private OptionalValue<Rigidbody> _rigidbody = new(false);

        /// <summary>
        /// Forwarded unchanged to the config's Subscribe call each time a handler is added through
        /// one of the events.
        /// </summary>
        [SerializeField]
        private bool _addIndividualProxiesAtRuntime = true;

        [Header("Trigger Callbacks")]
        [SerializeField]
        private CollisionProxyConfig<TriggerEnterProxy, Collider> _triggerEnterProxy = new();
        [SerializeField]
        private CollisionProxyConfig<TriggerStayProxy, Collider> _triggerStayProxy = new();
        [SerializeField]
        private CollisionProxyConfig<TriggerExitProxy, Collider> _triggerExitProxy = new();

        [Header("Collision Callbacks")]
        [SerializeField]
        private CollisionProxyConfig<CollisionEnterProxy, Collision> _collisionEnterProxy = new();
        [SerializeField]
        private CollisionProxyConfig<CollisionStayProxy, Collision> _collisionStayProxy = new();
        [SerializeField]
        private CollisionProxyConfig<CollisionExitProxy, Collision> _collisionExitProxy = new();

        [Header("Debug")]
        [SerializeField]
        private bool _hideIndividualProxies = true;

        public Rigidbody Rigidbody => _rigidbody;

        private Transform _transform;
        /// <summary>
        /// Resolved on first access and then cached: the referenced Rigidbody's Transform if the
        /// optional value tests true, otherwise this GameObject's Transform; later changes to the
        /// reference do not alter the cached value.
        /// </summary>
        public Transform Transform => _transform != null ? _transform : (_transform = _rigidbody ? _rigidbody.Value.GetComponent<Transform>() : GetComponent<Transform>());

        /// <summary>
        /// Raised by SubscribeToProxy and consumed, then reset, by the next LateUpdate.
        /// </summary>
        private bool _needToRefreshRigidbody;

        // Flow control ----------------------------------------------

        private void Reset()
        {
            // Auto-assign fields if needed.
            if (!_rigidbody.Enabled || _rigidbody.Value == null)
            {
                // Reached only when no Rigidbody is referenced; picks the one on this GameObject,
                // if any, and enables the optional value, while an existing enabled reference is
                // kept.
                Rigidbody found = GetComponent<Rigidbody>();
                if (found != null)
                {
                    _rigidbody.Enabled = true;
                    _rigidbody.Value = found;
                }
            }

            // Each config then resets against this proxy, in the order given by
            // GetProxyConfigsEnumerator.
            foreach (CollisionProxyConfig config in GetProxyConfigsEnumerator())
            {
                config.OnReset(this);
            }
        }

        private void OnValidate()
        {
            foreach (CollisionProxyConfig config in GetProxyConfigsEnumerator())
            {
                config.HideProxyComponent = this._hideIndividualProxies;
            }
        }

        private void LateUpdate()
        {
            // Forces the physics engine to reset any caches used for physics calculations:
            // https://forum.unity.com/threads/check-if-rigidbody-has-been-added-at-runtime.484923/#post-3198850
            
            // When the rigidbody is added for the first time, there could be cases when
            // forces are applied before the flush. Adding and subtracting forces seems to prevent this.

            // While we're at it let's keep the state of the rigidbody as well.
            // This might actually not be necessary.

            if (_needToRefreshRigidbody)
            {
                if (_rigidbody)
                {
                    Rigidbody rb = _rigidbody;

                    // Velocities and accumulated force and torque are read before the toggle so
                    // they can be put back after it.
                    Vector3 linearVelocity = rb.velocity;
                    Vector3 accForce = rb.GetAccumulatedForce();

                    Vector3 angVelocity = rb.angularVelocity;
                    Vector3 acctorque = rb.GetAccumulatedTorque();

                    rb.isKinematic = !rb.isKinematic;
                    rb.isKinematic = !rb.isKinematic;

                    // Two inversions leave isKinematic at its original value; restoring velocities
                    // and re-adding the saved force and torque happens only for a non-kinematic
                    // body.
                    if (!rb.isKinematic)
                    {
                        rb.velocity = linearVelocity;
                        rb.angularVelocity = angVelocity;
                        rb.AddForce(accForce);
                        rb.AddTorque(acctorque);
                    }
                }
                else
                {
                    // Without a Rigidbody, every Collider here is flipped in one pass and flipped
                    // back in a second, ending in its original enabled state.
                    var colliders = GetComponents<Collider>();
                    foreach (Collider c in colliders)
                    {
                        c.enabled = !c.enabled;
                    }
                    foreach (Collider c in colliders)
                    {
                        c.enabled = !c.enabled;
                    }
                }

                // One refresh per raised flag, however many subscriptions raised it during the
                // frame.
                _needToRefreshRigidbody = false;
            }
        }

        /// <summary>
        /// Shared by Reset and OnValidate so both visit the same six configs in the same order.
        /// </summary>
        private System.Collections.Generic.IEnumerable<CollisionProxyConfig> GetProxyConfigsEnumerator()
        {
            yield return _triggerEnterProxy;
            yield return _triggerStayProxy;
            yield return _triggerExitProxy;
            yield return _collisionEnterProxy;
            yield return _collisionStayProxy;
            yield return _collisionExitProxy;
        }

        // Callbacks --------------------------------------------------

        // ---------- Collision

        private void SubscribeToProxy<T, C>(CollisionProxyConfig<T, C> proxyConfig, System.Action<C> eventDelegate)
            where T : CollisionProxy<C>
        {
            // A refresh is scheduled only if the config added a component and this proxy is active
            // and enabled, since LateUpdate runs only then.
            proxyConfig.Subscribe(eventDelegate, this, _addIndividualProxiesAtRuntime, out bool addedComponent);
            if (addedComponent && this.isActiveAndEnabled)
            {
                _needToRefreshRigidbody = true;
            }
        }

        public event System.Action<Collision> CollisionEnter
        {
            // Adding a handler goes through SubscribeToProxy so a refresh can be scheduled;
            // removing one calls the config directly and schedules nothing.
            add => this.SubscribeToProxy(_collisionEnterProxy, value);
            remove => _collisionEnterProxy.UnSubscribe(value);
        }

        public event System.Action<Collision> CollisionStay
        {
            add => this.SubscribeToProxy(_collisionStayProxy, value);
            remove => _collisionStayProxy.UnSubscribe(value);
        }

        public event System.Action<Collision> CollisionExit
        {
            add => this.SubscribeToProxy(_collisionExitProxy, value);
            remove => _collisionExitProxy.UnSubscribe(value);
        }

        // ---------- Trigger

        public event System.Action<Collider> TriggerEnter
        {
            // Trigger events follow the same pattern, with Collider arguments instead of
            // Collision.
            add => this.SubscribeToProxy(_triggerEnterProxy, value);
            remove => _triggerEnterProxy.UnSubscribe(value);
        }

        public event System.Action<Collider> TriggerStay
        {
            add => this.SubscribeToProxy(_triggerStayProxy, value);
            remove => _triggerStayProxy.UnSubscribe(value);
        }

        public event System.Action<Collider> TriggerExit
        {
            add => this.SubscribeToProxy(_triggerExitProxy, value);
            remove => _triggerExitProxy.UnSubscribe(value);
        }

        // Inspector ---------------------------------------------------

        public void Validate(SelfValidationResult result)
        {
            // Warn when a Rigidbody is present but not referenced, and offer to assign it.
            if (!_rigidbody)
            {
                // The warning appears only while no Rigidbody is referenced and one exists on this
                // GameObject.
                Rigidbody found = GetComponent<Rigidbody>();
                if (found != null)
                {
                    result.AddWarning("PhysicsProxy has Rigidbody. You should reference it.")
                    .WithFix(() =>
                    {
                        // The fix always enables the optional value but assigns the found
                        // Rigidbody only when none is stored, so a stored but disabled reference
                        // is re-enabled as it was.
                        _rigidbody.Enabled = true;
                        if (_rigidbody.Value == null)
                        {
                            _rigidbody.Value = found;
                        }
                    });
                }
            }
        }
    }
}
