using System;

namespace Garvedex.Validation
{
    /// <summary>
    /// Marks a string field whose value must match the pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MatchRegexAttribute : Attribute
    {
        public MatchRegexAttribute(string pattern)
        {
            Pattern = pattern;
        }

        public string Pattern { get; }
    }
}
