/*
 * Pairs a single-character school grade with a Unity Color, editable in the inspector.
 */
using System;
using UnityEngine;

namespace Garvedex.Progressions.School
{
    [Serializable]
    public struct GradeConfig
    {
        public char Grade;
        public Color Color;
    }
}
