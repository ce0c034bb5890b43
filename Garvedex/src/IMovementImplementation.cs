/*
 * Adds a Camera to the PlayerInput that IInputReferenceProvider already exposes.
 */
using UnityEngine;

namespace Garvedex
{
    public interface IMovementImplementation : IInputReferenceProvider
    {
        Camera Camera { get; }
    }
}
