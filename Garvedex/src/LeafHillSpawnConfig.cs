/*
 * Pairs a leaf-hill object with a progress threshold between 0 and 1, set in the inspector.
 */
using System;
using UnityEngine;

namespace Garvedex
{
    [Serializable]
    public struct LeafHillSpawnConfig
    {
        public GameObject LeafHill;
        [Range(0f, 1f)]
        public float LeafLossProgressThreshold;
    }
}
