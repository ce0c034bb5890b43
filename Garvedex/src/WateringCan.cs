/*
 * Drives a possessable watering can. While the action is held and liquid remains, a stream force
 * ramps toward its maximum, and otherwise back toward its minimum. Crossing the minimum starts or
 * stops the particle jet and raises the matching event. While watering, the jet speed follows the
 * force and liquid drains. Whenever the fill fraction changes, movement speed and rigidbody mass
 * are recomputed, so a fuller can is slower and heavier.
 */
using System;
using Garvedex.Common;
using UnityEngine;

namespace Garvedex
{
    public class WateringCan : ControllableBehaviour
    {
        [SerializeField]
        [Min(0)]
        private float _waterDrainSpeed = 0.5f;

        [Header("Water-Jet Forces")]
        [SerializeField]
        private float _streamForceMin = 1.0f;
        [SerializeField]
        private float _streamForceMax = 2.0f;
        [SerializeField]
        private float _streamForceIncreaseSpeed = 1.0f;
        [SerializeField]
        private float _streamForceDecreaseSpeed = 1.0f;

        [SerializeField]
        private ParticleSystem _waterJetParticleSystem;

        [SerializeField]
        private LiquidContainer _liquidContainer;

        [SerializeField]
        private Rigidbody _rg;

        [SerializeField]
        private Movement _movement;

        /// <summary>
        /// Last fill fraction seen, so speed and mass are recomputed only when it changes.
        /// </summary>
        private float _fillFractionPrev;

        private float _streamForce;
        /// <summary>
        /// Unity's MainModule is a view onto the particle system, so setting startSpeed through
        /// this cached copy changes the system itself.
        /// </summary>
        private ParticleSystem.MainModule _waterJetParticleSysteMainModule;

        public bool IsWatering { get; private set; }

        public event Action OnWaterStarted;
        public event Action OnWaterStopped;

        private void Awake()
        {
            _waterJetParticleSysteMainModule = _waterJetParticleSystem.main;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Applied at once so the can's speed and mass match its current fill as soon as it is
            // enabled.
            UpdateSpeed();
            UpdateMass();
            _fillFractionPrev = _liquidContainer.FillFraction;
        }

        void Update()
        {
            float streamForcePrev = _streamForce;

            if (_controllable.IsPossessed && Input.Action1.Value && _liquidContainer.FillFraction > 0.0f)
            {
                _streamForce = Mathf.MoveTowards(_streamForce, _streamForceMax, _streamForceIncreaseSpeed * Time.deltaTime);
            }
            else
            {
                _streamForce = Mathf.MoveTowards(_streamForce, _streamForceMin, _streamForceDecreaseSpeed * Time.deltaTime);
            }

            // An empty can drops the force below the minimum, so watering stops this frame.
            if (_liquidContainer.FillFraction <= 0.0f)
                _streamForce = 0.0f;

            // Starts or stops only when the force crosses _streamForceMin between frames. With
            // defaults (min 1, max 2, speed 1), the force starts at 0 and takes one second of
            // holding to pass 1 and start the jet. When the action is not held, it settles at 1
            // and the jet stays off.
            if (_streamForce > _streamForceMin && streamForcePrev <= _streamForceMin)
            {
                StartWater();
            }
            else if (_streamForce <= _streamForceMin && streamForcePrev > _streamForceMin)
            {
                StopWater();
            }

            if (IsWatering)
            {
                _waterJetParticleSysteMainModule.startSpeed = _streamForce;
                _liquidContainer.RemoveLiquid(_waterDrainSpeed * Time.deltaTime);
            }

            // The fill may also change from outside this class, so the check runs every frame and
            // not only while watering.
            if (_liquidContainer.FillFraction != _fillFractionPrev)
            {
                _fillFractionPrev = _liquidContainer.FillFraction;
                UpdateSpeed();
                UpdateMass();
            }
        }

        private void StartWater()
        {
            if (IsWatering)
                return;

            // startSpeed is set as the system starts, so the first particles already use the
            // current force.
            if (!_waterJetParticleSystem.isEmitting)
            {
                _waterJetParticleSystem.Play();
                _waterJetParticleSysteMainModule.startSpeed = _streamForce;
            }

            IsWatering = true;
            OnWaterStarted?.Invoke();
        }

        private void StopWater()
        {
            if (!IsWatering)
                return;

            _waterJetParticleSystem.Stop();
            IsWatering = false;
            OnWaterStopped?.Invoke();
        }

        private void UpdateSpeed()
        {
            // A full can (1) gives speed 0.6, an empty can gives 1.25, and a half-full can gives
            // 0.925.
            _movement._speed = Mathf.Lerp(1.25f, 0.6f, _liquidContainer.FillFraction);
        }

        private void UpdateMass()
        {
            // Mass runs from 1 when empty to 1.55 when full, so a half-full can weighs 1.275.
            _rg.mass = Mathf.Lerp(1, 1.55f, _liquidContainer.FillFraction);
        }
    }
}
