/*
 * Plays a looping FMOD event while the object is possessed through Controllable, has any nonzero
 * Rigidbody velocity and is not grounded according to GroundCheck. Awake creates the 3D instance
 * and caches the speed parameter's ID once. Each Update compares the desired state with the
 * instance's playback state and only starts or stops it on a mismatch, so it never restarts a
 * running loop. While playing, Update feeds the Rigidbody's speed into that parameter. OnDisable
 * cuts the sound at once, and OnDestroy releases the instance.
 */
#nullable enable
using FMOD;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// Plays a looping flying sound when the attached object is controlled by a player
    /// and not grounded, and it's moving.
    /// 
    /// To be added to a child GameObject of the parent containing Rigidbody.
    /// </summary>
    public class FlyingSound : MonoBehaviour
    {
        [SerializeField] private Rigidbody _rigidbody = null!;
        [SerializeField] private Controllable _controllable = null!;
        [SerializeField] private GroundCheck _groundCheck = null!;
        [SerializeField] private SoundPathVariable _sound = null!;

        [SerializeField]
        [FmodParameter(nameof(_sound))]
        private string _speedParameter = null!;

        [SerializeField] private bool _drawSpeedGizmo;

        /// <summary>
        /// Looked up only in Awake, so later changes to _sound or _speedParameter are not picked
        /// up.
        /// </summary>
        private PARAMETER_ID _speedParameterId;
        private EventInstance _soundInstance;


        /// <summary>
        /// Editor-time wiring that fills only empty references; GroundCheck is searched in the
        /// Controllable's children, so it stays unset when no Controllable is found in the parents.
        /// </summary>
        private void Reset()
        {
            if (_rigidbody == null) _rigidbody = GetComponentInParent<Rigidbody>();
            if (_controllable == null) _controllable = GetComponentInParent<Controllable>();
            if (_groundCheck == null && _controllable != null)
                _groundCheck = _controllable.GetComponentInChildren<GroundCheck>();
        }


        private void Awake()
        {
            _soundInstance = FmodHelpers.CreateInstance3D(_sound, transform);

            UpdateSpeedParameterId();
        }

        private void OnDestroy()
        {
            _soundInstance.release();
        }

        private void OnDisable()
        {
            // After re-enabling, the next Update sees a stopped instance and starts it again if
            // the conditions still hold.
            _soundInstance.stop(STOP_MODE.IMMEDIATE);
        }


        private void Update()
        {
            // Any velocity above zero counts as moving; there is no threshold.
            bool shouldBePlaying = _controllable.IsPossessed && _rigidbody.velocity.sqrMagnitude > 0 &&
                                   !_groundCheck.IsGrounded;

            _soundInstance.getPlaybackState(out PLAYBACK_STATE playbackState);
            // STARTING counts as playing so that a start issued on the previous frame is not
            // issued again.
            bool isActuallyPlaying = playbackState is PLAYBACK_STATE.PLAYING or PLAYBACK_STATE.STARTING;

            if (shouldBePlaying && !isActuallyPlaying)
            {
                FmodHelpers.StartAttached(_soundInstance, gameObject, _rigidbody);
            }
            else if (!shouldBePlaying && isActuallyPlaying)
            {
                _soundInstance.stop(STOP_MODE.ALLOWFADEOUT);
            }

            // This uses the state read before the start or stop above, so the speed is first set
            // one frame after starting and is still set on the frame a fade-out begins.
            if (isActuallyPlaying)
            {
                _soundInstance.setParameterByID(_speedParameterId, _rigidbody.velocity.magnitude);
            }
        }


        private void UpdateSpeedParameterId()
        {
            var eventDescription = RuntimeManager.GetEventDescription(_sound);
            eventDescription.getParameterDescriptionByName(_speedParameter, out var speedParameter);
            _speedParameterId = speedParameter.id;
        }
    }
}
