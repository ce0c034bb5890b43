/*
 * Copies an entity's active flag, position, rotation and Rigidbody velocities into an EntityState
 * and back. Each group is gated by its own Persist flag, so Save and Load touch the same fields.
 * Type and ID are always saved, and Load also records the level ID.
 */
using Garvedex.SerialisableGuid;
using Garvedex.Core.Application.State;
using UnityEngine;

namespace Garvedex.Entities
{
    public class EntityObject : IdBehaviour
    {
        public EntityType Type;

        public bool PersistActiveState = true;
        public bool PersistTransform = true;
        public bool PersistVelocities = true;

        /// <summary>
        /// Save and Load must see the same setting for a state to round-trip, since it switches
        /// both between world and parent-relative position and rotation.
        /// </summary>
        public bool UseWorldSpacePosition;

        public new Rigidbody Rigidbody;

        public GUID LevelID { get; set; }

        public bool BeingDestroyed { get; set; }

        private Transform _transform;
        public new Transform Transform => _transform != null ? _transform : (_transform = GetComponent<Transform>());

        public void Load(GUID levelId, EntityState state)
        {
            LevelID = levelId;

            if (PersistActiveState)
            {
                gameObject.SetActive(state.IsActive);
            }

            if (PersistTransform)
            {
                // A state saved without a parent detaches the object; a state with a parent leaves
                // the current parent unchanged.
                if (!state.HasParent)
                {
                    Transform.SetParent(null);
                }
                
                if (UseWorldSpacePosition)
                {
                    Transform.position = state.Position;
                    // Rotation is stored as Euler angles and rebuilt with Quaternion.Euler; for
                    // example (0, 90, 0) restores a quarter turn about Y.
                    Transform.rotation = Quaternion.Euler(state.Rotation);
                }
                else
                {
                    Transform.localPosition = state.Position;
                    Transform.localRotation = Quaternion.Euler(state.Rotation);
                }
            }

            // Velocities are skipped on kinematic bodies even when persisted.
            if (PersistVelocities && !Rigidbody.isKinematic)
            {
                Rigidbody.velocity = state.Velocity;
                Rigidbody.angularVelocity = state.AngularVelocity;
            }
        }

        public EntityState Save()
        {
            EntityState state = new()
            {
                Type = this.Type,
                ID = this.ID
            };

            if (PersistActiveState)
            {
                // activeSelf records this object's own flag rather than whether its parents are
                // active, matching what SetActive restores in Load.
                state.IsActive = gameObject.activeSelf;
            }

            if (PersistTransform)
            {
                Transform transform = base.transform;
                state.Position = UseWorldSpacePosition ? transform.position : transform.localPosition;
                state.Rotation = UseWorldSpacePosition ? transform.rotation.eulerAngles : transform.localRotation.eulerAngles;
                state.HasParent = transform.parent != null;
            }

            if (PersistVelocities)
            {
                state.Velocity = Rigidbody.velocity;
                state.AngularVelocity = Rigidbody.angularVelocity;
            }

            return state;
        }
    }
}
