using System;

namespace Garvedex.Common
{
    /// <summary>
    /// A value that can be switched off. It reads as true only when enabled and set.
    /// </summary>
    [Serializable]
    public struct OptionalValue<T>
    {
        public bool Enabled;
        public T Value;

        public OptionalValue(bool enabled, T value = default)
        {
            Enabled = enabled;
            Value = value;
        }

        public static implicit operator bool(OptionalValue<T> optional) =>
            optional.Enabled && (optional.Value is UnityEngine.Object obj ? obj : optional.Value != null);

        public static implicit operator T(OptionalValue<T> optional) => optional.Enabled ? optional.Value : default;
    }

    /// <summary>
    /// Marks an OptionalValue field that should be enabled and set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredOptionalValueAttribute : Attribute
    {
    }
}
