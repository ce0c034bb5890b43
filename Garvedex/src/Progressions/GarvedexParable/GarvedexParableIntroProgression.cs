using UnityEngine;
using System.Collections;

namespace Garvedex.Progressions.GarvedexParable
{
    public class GarvedexParableIntroProgression : ProgressionBase
    {
        [SerializeField]
        private GameObject _vCam = null;
        /// <summary>
        /// How long it takes to fade in from black at the start of the intro
        /// </summary>
        [SerializeField]
        private float _fadeInDuration = 3f;

        protected override void OnActivate()
        {
            // Snap the screen to black at once so the fade-in always starts from black.
            FadeInOut.Instance.FadeOut(0f);
            StartIntro();
        }

        protected override void OnDeactivate()
        {
            StopAllCoroutines();

            // If the gameObject is a part of a scene that's unloading, all further code will sometimes error
            if (gameObject.scene.isLoaded)
            {
                GameplayUtils.DisableCutsceneCamera(_vCam, 0f);
            }

            // Restore the screen instantly so an interrupted or skipped intro never leaves it
            // black.
            FadeInOut.Instance.FadeIn(0f);
        }

        private void StartIntro()
        {
            StartCoroutine(IntroCoroutine());
        }

        private IEnumerator IntroCoroutine()
        {
            _vCam.SetActive(true);
            FadeInOut.Instance.FadeIn(_fadeInDuration);

            // The cutscene camera is released only after the fade-in has fully finished.
            yield return FadeInOut.WaitFadedIn();
            GameplayUtils.DisableCutsceneCamera(_vCam);

            Complete();
        }
    }
}
