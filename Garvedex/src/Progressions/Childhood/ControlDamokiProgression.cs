/*
 * A progression step that waits for any player to reach a trigger, then completes a task, shows a
 * room with a spawn effect, runs a short camera shot with narration, and completes itself once
 * narration stops. Activation resets the one-shot flag, shows the trigger and enables the task;
 * deactivation stops the coroutine and, only while the scene is still loaded, switches off the
 * camera and trigger.
 */
using UnityEngine;
using System.Collections;
using FMOD;
using System.Collections.Generic;

namespace Garvedex.Progressions.Childhood
{
    public class ControlDamokiProgression : ProgressionBase
    {
        [SerializeField]
        private PlayersInTriggerCheck _playerTrigger = null;
        [SerializeField]
        private CutsceneCamera _introCamera = null;
        [SerializeField]
        private string _narration = null;
        [UnityEngine.Serialization.FormerlySerializedAs("_birthdayRoom")]
        [SerializeField]
        private GameObject _room = null;
        [SerializeField]
        private TaskBehaviour _task = null;        

        /// <summary>
        /// Keeps the intro coroutine from starting more than once per activation; OnActivate clears
        /// it.
        /// </summary>
        private bool _wasClose = false;

        public override List<GameObject> GetObjectsWhichWillBeActivated()
        {
            List<GameObject> gameObjects = new List<GameObject>();

            gameObjects.Add(_room);

            return gameObjects;
        }

        protected override void OnActivate()
        {
            _wasClose = false;
            _playerTrigger.gameObject.SetActive(true);

            _task.Enable(false);
        }

        protected override void OnDeactivate()
        {
            StopAllCoroutines();

            // If the gameObject is a part of a scene that's unloading, all further code will sometimes error
            if (gameObject.scene.isLoaded)
            {
                _introCamera.Deactivate();

                _playerTrigger.gameObject.SetActive(false);
            }
        }

        protected override void OnSkip()
        {
            // Skipping only completes the task; it does not activate the room or play the intro.
            _task.Complete(false);
        }

        protected override void OnUpdate()
        {
            if (!_wasClose && _playerTrigger.AmountOfPlayersInTrigger > 0)
            {
                _wasClose = true;
                StartCoroutine(BirthdayIntroCoroutine());
            }

            // Pressing O calls Skip() whether or not a player has reached the trigger.
            if (Input.GetKeyDown(KeyCode.O))
            {
                Skip();
            }
        }

        private IEnumerator BirthdayIntroCoroutine()
        {
            _task.Complete(false);
            _room.SetActive(true);

            _introCamera.Activate();
            SpawnEffectManager.Instance.PlaySpawnEffect(_room, default(GUID));

            // Narration starts half a second after the camera and spawn effect, and the camera is
            // cut three seconds later, so it can end before the narration does; Complete waits for
            // narration to stop.
            yield return new WaitForSeconds(0.5f);
            Narrator.NarrateText(_narration);
            yield return new WaitForSeconds(3f);

            _introCamera.Deactivate();
            yield return Narrator.WaitNarrationStop();

            Complete();
        }
    }

}
