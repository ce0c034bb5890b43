/*
 * Plays the assigned confetti particle system when the first action input is pressed, unless the
 * effect is still playing.
 */
using UnityEngine;

namespace Garvedex
{
    public class ConfettiAbility : ControllableBehaviour
    {
        [SerializeField] private ParticleSystem _confettiParticle;

        private void Start()
        {
        }

        void Update()
        {
            if (Input.Action1.Pressed && !_confettiParticle.isPlaying)
            {
                _confettiParticle.Play();
            }
        }
    }
}
