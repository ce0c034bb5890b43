/*
 * Lets the possessing player open or close the linked washing machine's door with the first action
 * button. The input handler is attached on possession and removed on unpossession.
 */
using UnityEngine;

namespace Garvedex
{
    public class WashingMachineAbility : ControllableBehaviour
    {
        [SerializeField]
        private WashingMachine _washingMachine;

        protected override void Reset()
        {
            base.Reset();
            // Falls back to a WashingMachine on this object or a parent when none is assigned.
            if (_washingMachine == null)
                _washingMachine = GetComponentInParent<WashingMachine>();
        }

        protected override void OnPossessed()
        {
            Input.Action1.OnDown += OnActionInputDown;
        }

        protected override void OnUnpossess()
        {
            Input.Action1.OnDown -= OnActionInputDown;
        }

        private void OnActionInputDown()
        {
            _washingMachine.ToggleDoor();
        }
    }
}
