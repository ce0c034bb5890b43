/*
 * Manages a list of status effects with a combined Amount and active flag. It adds effects with
 * uniqueness and start-time refresh options, removes or clears them, updates them with or without
 * an explicit delta time, and can mirror another controller.
 */
using System.Collections.Generic;

namespace Garvedex
{
    /// <summary>
    /// The two flags mirror the unique and refreshStartTime arguments of Add(StatusEffect, bool,
    /// bool).
    /// </summary>
    public delegate void EffectAddedEvent(StatusEffect effect, bool unique, bool refreshStartTime);

    public interface IStatusEffectController
    {
        List<StatusEffect> Effects { get; }
        event EffectAddedEvent OnEffectAdded;
        event System.Action<StatusEffect> OnEffectRemoved;
        bool IsActive { get; }
        float Amount { get; }

        void Update();
        void Update(float deltaTime);
        /// <summary>
        /// Builds a new StatusEffect from the amount and duration, both defaulting to 0, and
        /// returns it.
        /// </summary>
        StatusEffect Add(float amount = 0, float duration = 0);
        void Add(StatusEffect effect, bool unique = true, bool refreshStartTime = true);
        void Remove(StatusEffect effect);
        void Clear();

        void StartCopyingFrom(IStatusEffectController copyFromController);
        void StopCopyingFrom(IStatusEffectController copyFromController);
    }
}
