/*
 * Declares a per-update input of 2D movement plus a jump flag, and an interface whose members
 * report range, position and marker parent and receive enter, update-with-input and exit calls.
 */
using Unity.Mathematics;
using UnityEngine;

namespace Garvedex.GarvedexReloaded
{
    public struct ControllableInput
    {
        public float2 Movement;
        public bool Jump;
    }

    public interface IControllable
    {
        public float GetSelectableRange();

        public Vector3 GetPosition();

        public Transform GetMarkerParent();

        public void OnControllableEnter();

        public void OnControllableExit();

        public void OnControllableUpdate(ControllableInput input, float deltaTime);
    }
}
