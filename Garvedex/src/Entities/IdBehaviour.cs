/*
 * Keeps each component's GUID non-empty: OnValidate in the editor assigns one and logs it, and
 * Awake assigns one silently at runtime if none was serialized. The serialization callbacks are
 * empty virtual hooks.
 */
using Garvedex.SerialisableGuid;
using UnityEngine;

namespace Garvedex.Entities
{
    public class IdBehaviour : MonoBehaviour, ISerializationCallbackReceiver
    {
        public GUID ID;

        protected virtual void Awake()
        {
            if (ID == GUID.Empty)
            {
                ID = GUID.NewGUID();
            }
        }

        protected virtual void OnValidate()
        {
            if (ID == GUID.Empty)
            {
                AssignNewGuid();
            }
        }

        public virtual void OnBeforeSerialize()
        {
            
        }

        public virtual void OnAfterDeserialize()
        {
            
        }

        private void AssignNewGuid()
        {
            ID = GUID.NewGUID();
            Debug.Log($"Assigned new Guid to {gameObject.name}. In scene {gameObject.scene.name}", this);
        }
    }
}
