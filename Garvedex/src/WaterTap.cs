/*
 * Shows an object while an angle trigger's threshold is reached and hides it once the threshold is
 * left, as with a tap turned past a set angle.
 */
using UnityEngine;

namespace Garvedex
{
    public class WaterTap : MonoBehaviour
    {
        [Header("References")]
        [SerializeField]
        private AngleRangeThresholdTrigger _angleTrigger;

        [SerializeField]
        private GameObject _onOffToggledObject;

        /// <summary>
        /// The handlers are attached only while the component is enabled. On disable the object
        /// keeps whatever state it had.
        /// </summary>
        private void OnEnable()
        {
            _angleTrigger.ThresholdReached += OnThresholdReached;
            _angleTrigger.ThresholdLeft += OnThresholdLeft;
        }

        private void OnDisable()
        {
            _angleTrigger.ThresholdReached -= OnThresholdReached;
            _angleTrigger.ThresholdLeft -= OnThresholdLeft;
        }

        /// <summary>
        /// The angle and normalised arguments are not used. Only the crossing itself matters.
        /// </summary>
        private void OnThresholdReached(float angle, bool normalised)
        {
            _onOffToggledObject.SetActive(true);
        }

        private void OnThresholdLeft(float angle, bool normalised)
        {
            _onOffToggledObject.SetActive(false);
        }
    }
}
