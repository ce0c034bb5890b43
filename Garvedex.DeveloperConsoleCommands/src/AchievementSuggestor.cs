/*
 * Console support for Achievement arguments. The attribute tags a parameter, and the suggestor
 * offers the name of every achievement in the content database for that tag. The parser maps typed
 * text back to an Achievement by exact name.
 */
using System.Collections.Generic;
using Garvedex.Achievements;
using Garvedex.Core.Application;
using QFSW.QC;
using QFSW.QC.Suggestors;
using QFSW.QC.Suggestors.Tags;
using UnityEngine;

namespace Garvedex.DeveloperConsole.Commands
{
    public sealed class AchievementAttribute : SuggestorTagAttribute
    {
        /// <summary>
        /// The tag array is created once per attribute instance and returned as is on every call.
        /// </summary>
        private readonly IQcSuggestorTag[] _tags = { new AchievementTag() };

        public override IQcSuggestorTag[] GetSuggestorTags() => _tags;
    }

    public class AchievementSuggestor : BasicCachedQcSuggestor<Achievement>
    {
        /// <summary>
        /// Only parameters carrying AchievementTag get these suggestions, so other arguments are
        /// not flooded with achievement names.
        /// </summary>
        protected override bool CanProvideSuggestions(SuggestionContext context, SuggestorOptions options) => context.HasTag<AchievementTag>();

        protected override IQcSuggestion ItemToSuggestion(Achievement achievement) => new RawSuggestion(achievement.Name);

        protected override IEnumerable<Achievement> GetItems(SuggestionContext context, SuggestorOptions options) => App.ContentDatabase.AchievementDatabase.Achievements;
    }

    public class AchievementParser : BasicCachedQcParser<Achievement>
    {
        /// <summary>
        /// Cached on the first Parse that finds App.ContentDatabase set; until then every parse
        /// falls through to default.
        /// </summary>
        private AchievementDatabase _database;

        public override Achievement Parse(string value)
        {
            if (_database == null && App.ContentDatabase != null)
            {
                _database = App.ContentDatabase.AchievementDatabase;
            }

            if (_database != null)
            {
                foreach (var achievement in _database.Achievements)
                {
                    // An ordinal, case-sensitive match, so typing "unlock" does not find an
                    // achievement named "Unlock".
                    if (string.Equals(achievement.Name, value))
                    {
                        return achievement;
                    }
                }
            }

            // Reached when no name matches or no database is available yet.
            return default;
        }
    }
}
