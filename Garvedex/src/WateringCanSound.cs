/*
 * Plays a 3D watering sound attached to this object while the linked watering can is watering,
 * starting and stopping it from the can's events.
 */
using UnityEngine;

namespace Garvedex
{
    public class WateringCanSound : MonoBehaviour
    {
        [SerializeField]
        private WateringCan _wateringCan;

        [SerializeField]
        private SoundPathVariable _wateringSound;
        /// <summary>
        /// Created once in Awake, reused for every watering and released in OnDestroy.
        /// </summary>
        private FMOD.Studio.EventInstance _wateringSoundInstance;

        private void Awake()
        {
            _wateringSoundInstance = FmodHelpers.CreateInstance3D(_wateringSound, Vector3.zero);
        }

        private void OnDestroy()
        {
            _wateringSoundInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            _wateringSoundInstance.release();
        }

        private void OnEnable()
        {
            _wateringCan.OnWaterStarted += OnWaterStarted;
            _wateringCan.OnWaterStopped += OnWaterStopped;
            // Subscribing alone would miss a watering already in progress when this component is
            // enabled, so the sound is started directly.
            if (_wateringCan.IsWatering)
                OnWaterStarted();
        }

        private void OnDisable()
        {
            _wateringCan.OnWaterStarted -= OnWaterStarted;
            _wateringCan.OnWaterStopped -= OnWaterStopped;
            // Stopped on disable because no handler remains afterward to stop it once watering
            // ends.
            OnWaterStopped();
        }

        private void OnWaterStarted()
        {
            FmodHelpers.StartAttached(_wateringSoundInstance, gameObject);
        }

        private void OnWaterStopped()
        {
            // Fade-out stop. The instance is kept so the next watering can start it again.
            _wateringSoundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }
}
