/*
 * Holds height, record and target floats, each paired with its own Active flag; Space attributes
 * separate the groups in the inspector.
 */
using System;
using UnityEngine;

namespace Garvedex.Stacking
{
    [Serializable]
    public struct StackingUIData
    {
        public bool HeightActive;
        public float Height;

        [Space]
        public bool RecordActive;
        public float Record;

        [Space]
        public bool TargetActive;
        public float Target;
    }
}
