/*
 * Exposes whether power is present and raises an event when it changes.
 */
using System;

namespace Garvedex
{
    public interface IElectricityInput
    {
        bool IsPowered { get; }

        event Action OnPowerChanged;
    }
}
