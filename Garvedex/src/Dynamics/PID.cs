using System;
using UnityEngine;
using Unity.Mathematics;

namespace Garvedex.Dynamics
{
    // Minimal, reusable PID controller.
    // - Caller provides ValueTarget/ValueCurrent each tick.
    // - No allocations; struct-based state.
    // - Optional derivative modes, output clamp, and simple integral saturation.
    // - Any response curve is applied by the caller to the returned value.

    public static class PID
    {
        // How the derivative term measures change.
        // Velocity: uses measured change of the value (often better with step/position loops).
        // ErrorRateOfChange: classic dE/dt.
        public enum DerivativeMeasurementMode
        {
            Velocity = 0,
            ErrorRateOfChange = 1,
        }

        [Serializable]
        public struct Config
        {
            // Choose the derivative mode appropriate for your loop targets.
            public DerivativeMeasurementMode Mode;

            // Gains (start small; increase one at a time)
            public float ProportionalGain;
            public float IntegralGain;
            public float DerivativeGain;

            // Output clamping (e.g., max steps per second)
            public float OutputMin;
            public float OutputMax;

            // Simple saturation for integral accumulation
            public float IntegralSaturation;
        }

        public struct State
        {
            // Core values
            public float Error;
            public float ErrorLast;

            public float ValueTarget;
            public float ValueCurrent;
            public float ValueLast;

            // Internals
            public float IntegrationStored;
            public bool DerivativeInitialized;
        }

        // Main update. Returns a clamped control value. User is responsible for converting
        // this to actual motion (e.g., distance per second) and shaping the final curve.
        public static float Update(Config config, ref State state, float deltaTime)
        {
            // Zero or negative time would divide by zero in the derivative term, so it is
            // rejected.
            if (deltaTime <= 0f) throw new ArgumentOutOfRangeException(nameof(deltaTime));

            // Error
            state.Error = state.ValueTarget - state.ValueCurrent;

            // P
            float p = config.ProportionalGain * state.Error;

            // I
            state.IntegrationStored += state.Error * deltaTime;
            // Example: saturation 2 keeps the stored integral in the range -2 to 2; a saturation
            // of 0 disables the integral term.
            state.IntegrationStored = math.clamp(state.IntegrationStored, -config.IntegralSaturation, config.IntegralSaturation);
            float i = config.IntegralGain * state.IntegrationStored;

            // D
            float d = 0f;
            // The first update has no previous sample, so the derivative is 0 and only marks
            // itself ready.
            if (state.DerivativeInitialized)
            {
                if (config.Mode == DerivativeMeasurementMode.Velocity)
                {
                    // D = -(value change / dt). Works well when you want to damp motion,
                    // and is friendly to step-based integrations.
                    d = -((state.ValueCurrent - state.ValueLast) / deltaTime);
                }
                else // ErrorRateOfChange
                {
                    // Example: error going from 2 to 1 over 0.5 s gives d = -2.
                    d = (state.Error - state.ErrorLast) / deltaTime;
                }
            }
            else
            {
                state.DerivativeInitialized = true;
            }

            // Stored each tick in both modes so switching modes uses recent values.
            state.ErrorLast = state.Error;
            state.ValueLast = state.ValueCurrent;

            float dTerm = config.DerivativeGain * d;

            // Sum and clamp to desired output bounds (e.g., max player steps/sec).
            float u = p + i + dTerm;
            // OutputMin must not exceed OutputMax; with both left at 0 the result is always 0.
            u = math.clamp(u, config.OutputMin, config.OutputMax);

            return u;
        }
    }
}
