using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// A rigidbody in a trigger and the GameObject that brought it in; two pairs are equal when
    /// their rigidbodies are.
    /// </summary>
    public struct RbGoPair : IEquatable<RbGoPair>
    {
        public Rigidbody Rb;
        public GameObject Go;

        public bool Equals(RbGoPair other) => Rb == other.Rb;
        public override bool Equals(object obj) => obj is RbGoPair other && Equals(other);
        public override int GetHashCode() => Rb != null ? Rb.GetHashCode() : 0;
    }

    /// <summary>
    /// Keeps the rigidbodies whose colliders are in its trigger.
    /// </summary>
    public class RigidbodiesInTriggerCheck : MonoBehaviour
    {
        private readonly List<RbGoPair> _rigidbodiesInTrigger = new();

        public List<RbGoPair> RigidbodiesInTrigger => _rigidbodiesInTrigger;

        public event Action<Rigidbody> OnRigidbodyExited;

        private void OnTriggerEnter(Collider other)
        {
            Rigidbody rb = other.attachedRigidbody;
            var pair = new RbGoPair { Rb = rb, Go = rb != null ? rb.gameObject : null };
            if (rb != null && !_rigidbodiesInTrigger.Contains(pair))
            {
                _rigidbodiesInTrigger.Add(pair);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            Rigidbody rb = other.attachedRigidbody;
            if (rb != null && _rigidbodiesInTrigger.Remove(new RbGoPair { Rb = rb }))
            {
                OnRigidbodyExited?.Invoke(rb);
            }
        }
    }

    /// <summary>
    /// Laundry that a wash turns into its washed result: up to WashedObejctsAmount copies, within
    /// the space the machine has left, appear in the drum to be ejected, and the laundry itself is
    /// gone.
    /// </summary>
    public class WashableBase : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody _washedResult;

        [SerializeField]
        [Min(0)]
        private int _washedObjectsAmount = 1;

        public int WashedObejctsAmount => _washedObjectsAmount;

        public virtual void Wash(WashingMachine washingMachine, List<Rigidbody> washedItems, List<Rigidbody> hiddenItemsToEject, int availableSpace)
        {
            int amount = Mathf.Min(_washedObjectsAmount, availableSpace);
            Transform drum = washingMachine.DrumCenterTransform;
            for (int i = 0; i < amount; i++)
            {
                hiddenItemsToEject.Add(Instantiate(_washedResult, drum.position, drum.rotation));
            }

            Destroy(gameObject);
        }
    }
}
