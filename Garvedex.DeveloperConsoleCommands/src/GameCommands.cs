/*
 * Console command that spawns an entity of the given type in front of the first player and plays
 * the spawn effect on it. The spawn point is 0.75 units along the camera's flattened view
 * direction, raised 0.5 units.
 */
using System.Linq;
using FMOD;
using Garvedex.Core.Application;
using Garvedex.Entities;
using QFSW.QC;
using UnityEngine;

namespace Garvedex.DeveloperConsole.Commands
{
    public static class GameCommands
    {
        [Command]
        public static EntityObject Spawn(EntityType item)
        {
            // First() throws when there are no player objects.
            Player player = Core.Application.App.Players.GetPlayerObjects().First();
            var forward = player.Cam.transform.forward;
            // Dropping y keeps the distance fixed when looking down: forward (0,-0.7,0.7) becomes
            // (0,0,1) after normalizing.
            forward.y = 0f;
            forward.Normalize();

            var playerHeightRange = Vector3.up * 0.5f;
            var spawnPosition = player.transform.position + forward * 0.75f + playerHeightRange;
            var entityObj = Core.Application.App.SpawnEntityObjectInLoadedLevel(item, spawnPosition, Quaternion.identity, default, null);
            // Objects without a rigidbody, or with a kinematic one, are lowered back so they do
            // not hang in the air.
            if (!entityObj.TryGetComponent<Rigidbody>(out var rb) || rb.isKinematic)
            {
                entityObj.transform.position -= playerHeightRange;
            }

            SingletonBehaviour<SpawnEffectManager>.Instance.PlaySpawnEffect(entityObj.gameObject, default(GUID), true, 1, false);

            return entityObj;
        }
    }
}
