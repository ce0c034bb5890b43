/*
 * Console commands that read or set a Transform's world position, local position, world and local
 * rotation, and local scale. Each command replies with the three components in the same "{ x: ...,
 * y: ..., z: ... }" text, six decimals each, built in a shared pooled StringBuilder. Getters
 * report the Transform's current values, while setters echo the argument they were given rather
 * than reading the Transform back. Rotations are passed in and out as Euler angles in degrees.
 */
using QFSW.QC;
using QFSW.QC.Pooling;
using UnityEngine;

namespace Garvedex.DeveloperConsole.Commands
{
    [CommandPrefix("transform.")]
    public static class TransformCommands
    {
        /// <summary>
        /// Shared by every command in the class. Each call takes one builder and returns it through
        /// ReleaseAndToString along with the reply.
        /// </summary>
        private static readonly ConcurrentStringBuilderPool _BuilderPool =
            new();

        [Command]
        public static string GetPosition(Transform trs)
        {
            var pos = trs.position;
            var builder = _BuilderPool.GetStringBuilder();
            // Doubled braces produce literal braces, and 0.000000 pads to six decimals, so (1.5,
            // 0, -2) prints as { x: 1.500000, y: 0.000000, z: -2.000000 }. AppendFormat uses the
            // current culture, so the decimal separator can be a comma.
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                pos.x,
                pos.y,
                pos.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetPosition(Transform trs, Vector3 position)
        {
            // This writes the world position, so the local position changes to suit the parent
            // while the reply repeats the world value passed in.
            trs.position = position;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                position.x,
                position.y,
                position.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string GetLocalPosition(Transform trs)
        {
            // This is relative to the parent; for a root Transform it equals the world position.
            var pos = trs.localPosition;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                pos.x,
                pos.y,
                pos.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetLocalPosition(
            Transform trs,
            Vector3 position
        )
        {
            trs.localPosition = position;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                position.x,
                position.y,
                position.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string GetRotation(Transform trs)
        {
            // eulerAngles reports each angle between 0 and 360, so a rotation set with y = -90
            // reads back here as 270.
            var rot = trs.rotation.eulerAngles;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                rot.x,
                rot.y,
                rot.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetRotation(
            Transform trs,
            Vector3 rotation
        )
        {
            // The angles go through Quaternion.Euler, and the reply echoes the input. Values
            // outside 0 to 360 therefore appear here as given, but GetRotation reports them
            // normalized.
            trs.rotation = Quaternion.Euler(rotation);
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                rotation.x,
                rotation.y,
                rotation.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string GetLocalRotation(Transform trs)
        {
            var rot = trs.localRotation.eulerAngles;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                rot.x,
                rot.y,
                rot.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetLocalRotation(
            Transform trs,
            Vector3 rotation
        )
        {
            // Works the same way as SetRotation, but relative to the parent.
            trs.localRotation = Quaternion.Euler(rotation);
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                rotation.x,
                rotation.y,
                rotation.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string GetLocalScale(Transform trs)
        {
            // Local scale is relative to the parent, so a child of a scaled parent appears larger
            // or smaller in the world than this value alone suggests.
            var scale = trs.localScale;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                scale.x,
                scale.y,
                scale.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetLocalScale(
            Transform trs,
            Vector3 scale
        )
        {
            // The argument is stored as given, including zero or negative components, and echoed
            // back.
            trs.localScale = scale;
            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat(
                "{{ x: {0:0.000000}, y: {1:0.000000}, z: {2:0.000000} }}",
                scale.x,
                scale.y,
                scale.z
            );
            return _BuilderPool.ReleaseAndToString(builder);
        }
    }
}
