using System;

namespace Garvedex.Core.Levels
{
    /// <summary>
    /// Marks a GUID field that holds the ID of a level in the level database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LevelIDAttribute : Attribute
    {
    }
}
