/*
 * Console support for level arguments of type EditorEntry. The attribute tags a parameter, and the
 * suggestor lists level names from the content database. The parser maps typed text back to an
 * entry by exact name.
 */
using System.Collections.Generic;
using System.Linq;
using Garvedex.Core;
using Garvedex.Core.Application;
using QFSW.QC;
using QFSW.QC.Suggestors;
using QFSW.QC.Suggestors.Tags;
using UnityEngine;
using static Garvedex.Core.LevelDatabase;

namespace Garvedex.DeveloperConsole.Commands
{
    public sealed class GameLevelAttribute : SuggestorTagAttribute
    {
        /// <summary>
        /// The tag array is built once per attribute instance and returned on every call.
        /// </summary>
        private readonly IQcSuggestorTag[] _tags = { new GameLevelTag() };

        public override IQcSuggestorTag[] GetSuggestorTags() => _tags;
    }

    public class GameLevelSuggestor : BasicCachedQcSuggestor<EditorEntry>
    {
        protected override bool CanProvideSuggestions(SuggestionContext context, SuggestorOptions options) => context.HasTag<GameLevelTag>();

        protected override IQcSuggestion ItemToSuggestion(EditorEntry level) => new RawSuggestion(level.Name);

        protected override IEnumerable<EditorEntry> GetItems(SuggestionContext context, SuggestorOptions options)
        {
            // Demo builds suggest only levels with IncludeInDemo set; the parser below applies no
            // such filter.
            return App.AppConfig.IsDemo ? App.ContentDatabase.LevelDatabase.Levels.Where(e => e.IncludeInDemo) : App.ContentDatabase.LevelDatabase.Levels;
        }
    }

    public class EditorEntryParser : BasicCachedQcParser<EditorEntry>
    {
        /// <summary>
        /// Cached on the first Parse that finds App.ContentDatabase set; until then every parse
        /// returns default.
        /// </summary>
        private LevelDatabase _levelDatabase;

        public override EditorEntry Parse(string value)
        {
            if (_levelDatabase == null && App.ContentDatabase != null)
            {
                _levelDatabase = App.ContentDatabase.LevelDatabase;
            }

            // Strips every leading and trailing quote, so "\"Level One\"" becomes Level One and
            // names with spaces can be typed quoted.
            value = value.TrimEnd('\"').TrimStart('\"');

            if (_levelDatabase != null)
            {
                foreach (var entry in _levelDatabase.Levels)
                {
                    // An ordinal, case-sensitive comparison against each level name in database
                    // order; the first match wins.
                    if (string.Equals(entry.Name, value))
                    {
                        return entry;
                    }
                }
            }

            // Returned when nothing matches or the database is not yet available.
            return default;
        }
    }
}
