using System.Collections.Generic;
using Garvedex.Entities;
using Garvedex.SerialisableGuid;
using UnityEngine;

namespace Garvedex.Core.Application.State
{
    /// <summary>
    /// What a game save holds: the level that was loaded and its state.
    /// </summary>
    public struct GameState
    {
        public GUID LevelID;
        public LevelState Level;
    }

    public struct LevelState
    {
        public List<EntityState> Entities;
    }

    /// <summary>
    /// The saved state of one EntityObject; angles are Euler angles in degrees.
    /// </summary>
    public struct EntityState
    {
        public EntityType Type;
        public GUID ID;
        public bool IsActive;
        public Vector3 Position;
        public Vector3 Rotation;
        public bool HasParent;
        public Vector3 Velocity;
        public Vector3 AngularVelocity;
    }
}
