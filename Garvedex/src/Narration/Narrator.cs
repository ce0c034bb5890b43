/*
 * Routes each narration request to one of two child narrators and keeps the subtitle in step. A
 * Narrate call first stops both children, then puts the string on Subtitles, then passes it on
 * only if the chosen child is active and enabled. The text-to-speech child times its narration
 * from the length of the text in Update. The FMOD child plays an event and reports narrating until
 * that event's playback state is stopped. The static IsNarrating and WaitNarrationStop let callers
 * wait until neither child is narrating.
 */
using System;
using System.Collections;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// Plays narrations: text through text-to-speech, narration guids through FMOD, each with its
    /// subtitle.
    /// </summary>
    public class Narrator : SingletonBehaviour<Narrator>
    {
        /// <summary>
        /// Looked up again on every access, and the true argument includes inactive children, so a
        /// switched-off narrator is still found, stopped and checked.
        /// </summary>
        public NarratorTextToSpeech NarratorTextToSpeech => GetComponentInChildren<NarratorTextToSpeech>(true);
        public NarratorFmod NarratorFmod => GetComponentInChildren<NarratorFmod>(true);
        public Subtitles Subtitles => GetComponentInChildren<Subtitles>(true);

        /// <summary>
        /// Builds a new array on each call; StopAndShow stops the narrators in this order,
        /// text-to-speech first and then FMOD.
        /// </summary>
        private INarrator[] Narrators => new INarrator[] { NarratorTextToSpeech, NarratorFmod };

        /// <summary>
        /// Static so callers need no reference; it gives false when there is no Instance instead of
        /// reading through a missing one.
        /// </summary>
        public static bool IsNarrating => Instance != null && Array.Exists(Instance.Narrators, n => n.IsNarrating);

        /// <summary>
        /// A narrator whose object is switched off stays silent; the subtitle shows all the same.
        /// </summary>
        public static void NarrateText(string text)
        {
            // StopAndShow returns this same Narrator so the chain reaches the child, and the
            // subtitle is already set before the enabled check runs.
            NarratorTextToSpeech tts = Instance.StopAndShow(text).NarratorTextToSpeech;
            if (tts.isActiveAndEnabled)
            {
                tts.Speak(text);
            }
        }

        public static void NarrateGuid(string narrationGuid)
        {
            // The subtitle is given the guid string itself, because StopAndShow receives
            // narrationGuid.
            NarratorFmod fmod = Instance.StopAndShow(narrationGuid).NarratorFmod;
            if (fmod.isActiveAndEnabled)
            {
                fmod.Play(narrationGuid);
            }
        }

        public static void StopNarrationGuid(string narrationGuid)
        {
            NarratorFmod fmod = Instance.NarratorFmod;
            // Stops only when the given guid is the one FMOD holds, so a later narration that
            // replaced it keeps playing.
            if (fmod.CurrentGuid == narrationGuid)
            {
                fmod.Stop();
            }
        }

        public static IEnumerator WaitNarrationStop()
        {
            // WaitWhile re-checks the static IsNarrating every frame, so the wait also ends once
            // Instance is gone.
            return new WaitWhile(() => IsNarrating);
        }

        /// <summary>
        /// Stopping both narrators before showing keeps at most one narration running; each Stop
        /// raises its aborted and stopped events only if that narrator was narrating.
        /// </summary>
        private Narrator StopAndShow(string narration)
        {
            foreach (INarrator narrator in Narrators)
            {
                narrator.Stop();
            }
            Subtitles.Show(narration);
            return this;
        }
    }

    /// <summary>
    /// Speaks text; a narration lasts as long as the text takes to say.
    /// </summary>
    public class NarratorTextToSpeech : MonoBehaviour, INarrator
    {
        /// <summary>
        /// Example: a 50-character text lasts 50 × 0.06 = 3 seconds, while any text under 17
        /// characters is raised to MinimumLength, 1 second.
        /// </summary>
        private const float SecondsPerCharacter = 0.06f;
        private const float MinimumLength = 1f;

        public bool IsNarrating { get; private set; }
        public bool IsPaused { get; private set; }
        public float CurrentNarrationLength { get; private set; }
        public float CurrentNarrationTime { get; private set; }
        /// <summary>
        /// Runs from 0 to 1; the zero check covers the state before the first Speak, because Speak
        /// never sets a length below 1.
        /// </summary>
        public float CurrentNarrationProgress => CurrentNarrationLength > 0f ? CurrentNarrationTime / CurrentNarrationLength : 0f;

        public event Action OnNarrationStarted;
        public event Action OnNarrationStopped;
        public event Action OnNarrationCompleted;
        public event Action OnNarrationAborted;

        public void Speak(string text)
        {
            // A null text counts as empty, so it narrates for the minimum of 1 second.
            CurrentNarrationLength = Mathf.Max(MinimumLength, (text ?? "").Length * SecondsPerCharacter);
            CurrentNarrationTime = 0f;
            IsPaused = false;
            IsNarrating = true;
            // Speak does not stop a running narration, so calling it mid-speech restarts the clock
            // without any aborted or stopped events; Narrator avoids this by stopping first.
            OnNarrationStarted?.Invoke();
        }

        private void Update()
        {
            if (!IsNarrating || IsPaused)
            {
                return;
            }

            // Clamped so the time never passes the length, which lets the progress reach exactly 1
            // on the completing frame.
            CurrentNarrationTime = Mathf.Min(CurrentNarrationLength, CurrentNarrationTime + Time.deltaTime);
            if (CurrentNarrationTime >= CurrentNarrationLength)
            {
                // A natural end raises Completed then Stopped, where Stop raises Aborted then
                // Stopped, so Stopped listeners hear both kinds of ending.
                IsNarrating = false;
                OnNarrationCompleted?.Invoke();
                OnNarrationStopped?.Invoke();
            }
        }

        /// <summary>
        /// Disabling the object mid-narration counts as an abort and raises the aborted and stopped
        /// events.
        /// </summary>
        private void OnDisable()
        {
            Stop();
        }

        public void Stop()
        {
            // The guard makes a repeated Stop do nothing, so the events fire once per narration.
            if (!IsNarrating)
            {
                return;
            }

            IsNarrating = false;
            OnNarrationAborted?.Invoke();
            OnNarrationStopped?.Invoke();
        }

        public void Pause()
        {
            // Pausing while idle leaves IsPaused false; while paused, Update stops advancing the
            // clock.
            IsPaused = IsNarrating;
        }

        public void UnPause()
        {
            IsPaused = false;
        }
    }

    /// <summary>
    /// Plays a narration guid as the FMOD event of that path; it narrates until the event stops.
    /// </summary>
    public class NarratorFmod : MonoBehaviour, INarrator
    {
        /// <summary>
        /// Holds the instance from the latest Play; it is released right after starting, but its
        /// handle is still queried for the playback state.
        /// </summary>
        private EventInstance _instance;
        private float _startTime;

        public string CurrentGuid { get; private set; }

        public bool IsNarrating
        {
            get
            {
                _instance.getPlaybackState(out PLAYBACK_STATE state);
                // Every state other than STOPPED counts as narrating, including starting and
                // stopping.
                return state != PLAYBACK_STATE.STOPPED;
            }
        }

        public bool IsPaused { get; private set; }
        /// <summary>
        /// The event's length is never queried, so length and progress are always 0; the time is
        /// game time since Play and keeps running while IsPaused is set.
        /// </summary>
        public float CurrentNarrationLength => 0f;
        public float CurrentNarrationTime => IsNarrating ? Time.time - _startTime : 0f;
        public float CurrentNarrationProgress => 0f;

        public event Action OnNarrationStarted;
        public event Action OnNarrationStopped;
        public event Action OnNarrationCompleted;
        public event Action OnNarrationAborted;

        public void Play(string narrationGuid)
        {
            CurrentGuid = narrationGuid;
            // The narration guid is used as the event path of the reference.
            _instance = RuntimeManager.CreateInstance(new EventReference { Path = narrationGuid });
            _instance.start();
            // Releasing straight after start lets FMOD free the instance once it has stopped on
            // its own.
            _instance.release();
            _startTime = Time.time;
            IsPaused = false;
            OnNarrationStarted?.Invoke();
        }

        private void OnDisable()
        {
            Stop();
        }

        public void Stop()
        {
            if (!IsNarrating)
            {
                return;
            }

            // IMMEDIATE cuts the sound without a fade; CurrentGuid is cleared only here, so an
            // event that ended by itself keeps its guid.
            _instance.stop(STOP_MODE.IMMEDIATE);
            CurrentGuid = null;
            OnNarrationAborted?.Invoke();
            OnNarrationStopped?.Invoke();
        }

        public void Pause()
        {
            // Only the flag changes; the FMOD instance itself keeps playing.
            IsPaused = IsNarrating;
        }

        public void UnPause()
        {
            IsPaused = false;
        }
    }

    public class Subtitles : MonoBehaviour
    {
        /// <summary>
        /// Holds only the last string passed to Show; Narrator sets it on every narration, even
        /// when no narrator then speaks.
        /// </summary>
        public string CurrentText { get; private set; }

        public void Show(string text)
        {
            CurrentText = text;
        }
    }

    /// <summary>
    /// Marks a string field that holds a narration guid, edited in the window of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NarrationAttribute : Attribute
    {
        public enum NarrationWindowType
        {
            Text,
            DialogueWindow,
            HoloStorm
        }

        public NarrationAttribute(NarrationWindowType windowType)
        {
            WindowType = windowType;
        }

        /// <summary>
        /// Set once by the constructor and read-only afterwards.
        /// </summary>
        public NarrationWindowType WindowType { get; }
    }

    [Serializable]
    public struct Narration
    {
    }
}
