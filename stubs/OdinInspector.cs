// Stand-in for Odin Inspector (Sirenix.OdinInspector): self-validation warnings and their fixes.
// Validation is the editor inspector's call; the host makes it where the editor would.
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    public interface ISelfValidator
    {
    }

    public class SelfValidationResult
    {
        public sealed class ResultItem
        {
            public string Message;
            public Action Fix;

            public ResultItem WithFix(Action fix)
            {
                Fix = fix;
                return this;
            }
        }

        public List<ResultItem> Items { get; } = new();

        public ResultItem AddWarning(string message)
        {
            var item = new ResultItem { Message = message };
            Items.Add(item);
            return item;
        }
    }
}
