using System;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// Something that turns about a local axis within a range, such as a door or a tap handle.
    /// </summary>
    public class AngleRangeMovement : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _axis = Vector3.up;

        [SerializeField]
        private float _minAngle;

        [SerializeField]
        private float _maxAngle = 90f;

        /// <summary>
        /// The local rotation about the axis, in degrees from -180 to 180.
        /// </summary>
        public float Angle
        {
            get
            {
                Quaternion q = transform.localRotation;
                float twist = Vector3.Dot(new Vector3(q.x, q.y, q.z), _axis.normalized);
                float angle = 2f * Mathf.Rad2Deg * MathF.Atan2(twist, q.w);
                return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
            }
        }

        /// <summary>
        /// Zero at the minimum angle and one at the maximum.
        /// </summary>
        public float NormalisedAngle => Mathf.InverseLerp(_minAngle, _maxAngle, Angle);
    }

    /// <summary>
    /// Raises ThresholdReached when the watched angle enters its range and ThresholdLeft when it
    /// leaves, with the angle and whether it is the normalised one.
    /// </summary>
    public class AngleRangeThresholdTrigger : MonoBehaviour
    {
        [SerializeField]
        private AngleRangeMovement _movement;

        [SerializeField]
        private bool _normalised = true;

        [SerializeField]
        private float _min = 0.5f;

        [SerializeField]
        private float _max = 1f;

        private bool _inRange;

        public event Action<float, bool> ThresholdReached;
        public event Action<float, bool> ThresholdLeft;

        private void Update()
        {
            float angle = _normalised ? _movement.NormalisedAngle : _movement.Angle;
            bool inRange = angle >= _min && angle <= _max;
            if (inRange == _inRange)
            {
                return;
            }

            _inRange = inRange;
            (inRange ? ThresholdReached : ThresholdLeft)?.Invoke(angle, _normalised);
        }
    }
}
