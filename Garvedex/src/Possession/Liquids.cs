/*
 * LiquidContainer adds up its portions to get the current amount and reports it as a fill fraction
 * of its capacity, clamped to 0 to 1. Removing liquid scales every portion by the same factor, so
 * the mix stays in the same proportions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex
{
    public class LiquidData : ScriptableObject
    {
    }

    /// <summary>
    /// Holds portions of liquids against its capacity; what is removed comes evenly from each.
    /// </summary>
    public class LiquidContainer : MonoBehaviour
    {
        [SerializeField]
        [Min(0.0001f)]
        private float _capacity = 1f;

        [SerializeField]
        private List<LiquidPortion> _portions = new();

        private float Amount
        {
            get
            {
                float amount = 0f;
                foreach (LiquidPortion portion in _portions)
                {
                    amount += portion.Amount;
                }
                return amount;
            }
        }

        /// <summary>
        /// Example: 1.5 units in a container of capacity 1 reports 1.
        /// </summary>
        public float FillFraction => Mathf.Clamp01(Amount / _capacity);

        public void RemoveLiquid(float amount)
        {
            float total = Amount;
            if (total <= 0f)
            {
                return;
            }

            // Example: portions 0.2 and 0.6 total 0.8; removing 0.4 gives keep 0.5, leaving 0.1
            // and 0.3, and removing 0.8 or more empties every portion.
            float keep = Mathf.Max(0f, total - amount) / total;
            for (int i = 0; i < _portions.Count; i++)
            {
                // Each portion is rebuilt as a new value that keeps its liquid and scales its
                // amount.
                _portions[i] = new LiquidPortion { Liquid = _portions[i].Liquid, Amount = _portions[i].Amount * keep };
            }
        }
    }
}
