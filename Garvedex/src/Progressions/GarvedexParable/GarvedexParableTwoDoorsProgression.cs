/*
 * A progression step that narrates once when any player first enters a trigger, and reveals the
 * room behind a door once that door swings far enough open. Activation resets both one-shot flags,
 * and skipping stops the entry narration.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garvedex.Progressions.GarvedexParable
{
    public class GarvedexParableTwoDoorsProgression : ProgressionBase
    {
        [SerializeField]
        private PlayersInTriggerCheck _playerTrigger = null;
        [SerializeField]
        [Narration(NarrationAttribute.NarrationWindowType.DialogueWindow)]
        private string _enteredRoomNarration = null;
        [SerializeField]
        private AngleRangeMovement _leftDoorMovement = null;
        [SerializeField]
        private AngleRangeMovement _rightDoorMovement = null;
        [SerializeField]
        private GameObject _leftDoorRoom = null;
        [SerializeField]
        private GameObject _rightDoorRoom = null;

        /// <summary>
        /// Ensures the entry narration plays at most once per activation.
        /// </summary>
        private bool _enteredRoom = false;
        private bool _openedDoor = false;

        /// <summary>
        /// Lists both rooms, since either door, or both in the same frame, can reveal its room.
        /// </summary>
        public override List<GameObject> GetObjectsWhichWillBeActivated()
        {
            List<GameObject> gameObjects = new List<GameObject>();

            gameObjects.Add(_leftDoorRoom);
            gameObjects.Add(_rightDoorRoom);

            return gameObjects;
        }

        protected override void OnActivate()
        {
            _enteredRoom = false;
            _openedDoor = false;
        }

        protected override void OnSkip()
        {
            // Uses the same identifier passed to NarrateGuid, so a skip during the entry narration
            // cuts it off.
            Narrator.StopNarrationGuid(_enteredRoomNarration);
        }

        protected override void OnUpdate()
        {
            if (!_enteredRoom && _playerTrigger.AmountOfPlayersInTrigger > 0)
            {
                _enteredRoom = true;
                Narrator.NarrateGuid(_enteredRoomNarration);
            }

            // Once either door passes 0.2 of its angle range, later checks in this activation are
            // skipped. Both checks run in the same frame, so two doors crossing together reveal
            // both rooms.
            if (!_openedDoor)
            {
                // NormalisedAngle is compared with 0.2, so a door at 0.25 of its range reveals its
                // room while one at 0.15 does not.
                if (_leftDoorMovement.NormalisedAngle >= 0.2f)
                {
                    _openedDoor = true;

                    _leftDoorRoom.SetActive(true);
                }

                if (_rightDoorMovement.NormalisedAngle >= 0.2f)
                {
                    _openedDoor = true;

                    _rightDoorRoom.SetActive(true);
                }
            }
        }
    }
}
