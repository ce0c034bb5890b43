using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;

namespace Garvedex
{
    public static class GameplayUtils
    {
        public const float DefaultCutsceneBlendTime = 1f;

        /// <summary>
        /// Scales every movement speed; 1 is normal.
        /// </summary>
        public static float MoveSpeedMultiplier = 1f;

        /// <summary>
        /// The cameras blend back over blendTime; no camera is drawn, so only the switch is kept.
        /// </summary>
        public static void DisableCutsceneCamera(GameObject virtualCamera, float blendTime = DefaultCutsceneBlendTime)
        {
            virtualCamera.SetActive(false);
        }
    }

    /// <summary>
    /// A cutscene camera that takes over the view while its object is active.
    /// </summary>
    public class CutsceneCamera : MonoBehaviour
    {
        [SerializeField]
        private float _blendTime = GameplayUtils.DefaultCutsceneBlendTime;

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            GameplayUtils.DisableCutsceneCamera(gameObject, _blendTime);
        }
    }

    /// <summary>
    /// Fades the screen to black and back. Alpha 1 is black; a negative duration means the
    /// default one.
    /// </summary>
    public class FadeInOut : SingletonBehaviour<FadeInOut>
    {
        [SerializeField]
        private float _defaultDuration = 0.5f;

        private float _target;
        private float _speed;

        public float Alpha { get; private set; }
        public bool IsFadedIn => Alpha <= 0f;

        public void FadeOut(float duration)
        {
            FadeTo(1f, duration);
        }

        public void FadeIn(float duration)
        {
            FadeTo(0f, duration);
        }

        public static IEnumerator WaitFadedIn()
        {
            return new WaitUntil(() => Instance.IsFadedIn);
        }

        private void FadeTo(float target, float duration)
        {
            if (duration < 0f)
            {
                duration = _defaultDuration;
            }

            _target = target;
            _speed = duration > 0f ? 1f / duration : float.PositiveInfinity;
            if (duration == 0f)
            {
                Alpha = target;
            }
        }

        private void Update()
        {
            Alpha = Mathf.MoveTowards(Alpha, _target, _speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Counts the players whose colliders are in its trigger.
    /// </summary>
    public class PlayersInTriggerCheck : MonoBehaviour
    {
        private readonly List<Player> _players = new();

        public int AmountOfPlayersInTrigger
        {
            get
            {
                _players.RemoveAll(p => p == null);
                return _players.Count;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            Player player = other.GetComponentInParent<Player>();
            if (player != null && !_players.Contains(player))
            {
                _players.Add(player);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            _players.Remove(other.GetComponentInParent<Player>());
        }

        /// <summary>
        /// No trigger exit comes for the players inside while it is off.
        /// </summary>
        private void OnDisable()
        {
            _players.Clear();
        }
    }

    /// <summary>
    /// Plays the effect that shows something appearing, with its sound.
    /// </summary>
    public class SpawnEffectManager : SingletonBehaviour<SpawnEffectManager>
    {
        [SerializeField]
        private ParticleSystem _effect;

        [SerializeField]
        private SoundPathVariable _defaultSound;

        /// <summary>
        /// The effect appears at the target, scaled; an empty sound guid plays the default sound.
        /// With parentToTarget the effect follows the target.
        /// </summary>
        public void PlaySpawnEffect(GameObject target, FMOD.GUID sound, bool playSound = true, float scale = 1f, bool parentToTarget = false)
        {
            Transform effect = _effect.transform;
            effect.SetParent(parentToTarget ? target.transform : transform);
            effect.position = target.transform.position;
            effect.localScale = Vector3.one * scale;
            _effect.Play();

            if (playSound)
            {
                EventReference soundEvent = sound.IsNull ? _defaultSound : new EventReference { Guid = sound };
                RuntimeManager.PlayOneShot(soundEvent, target.transform.position);
            }
        }
    }

    /// <summary>
    /// The game's music: it plays while its object is active.
    /// </summary>
    public class MusicController : SingletonBehaviour<MusicController>
    {
        [SerializeField]
        private SoundPathVariable _music;

        private FMOD.Studio.EventInstance _instance;

        private void OnEnable()
        {
            _instance = RuntimeManager.CreateInstance(_music);
            _instance.start();
        }

        private void OnDisable()
        {
            _instance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            _instance.release();
        }
    }
}
