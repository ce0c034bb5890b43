/*
 * Pairs a liquid with an amount that the inspector keeps at zero or above.
 */
using System;
using UnityEngine;

namespace Garvedex
{
    [Serializable]
    public struct LiquidPortion
    {
        public LiquidData Liquid;
        [Min(0f)]
        public float Amount;
    }
}
