// Stand-in for Odin Inspector (Sirenix.OdinInspector): self-validation, the results and their
// fixes. The inspector that would call Validate is the editor's, so a test plays it.
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    public interface ISelfValidator
    {
        void Validate(SelfValidationResult result);
    }

    public class SelfValidationResult
    {
        public enum ResultType
        {
            Warning,
            Error
        }

        public sealed class ResultItem
        {
            public ResultType ResultType;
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
            var item = new ResultItem { ResultType = ResultType.Warning, Message = message };
            Items.Add(item);
            return item;
        }
    }
}
