/*
 * Combinable bit flags for log formatting; Default is zero and sets none of them.
 */
using System;

namespace Garvedex.Services.Logging
{
    [Flags]
    public enum LogFormatFlags
    {
        Default = 0,
        
        NoTimestamp = 1 << 0,
        NoLogLevel = 1 << 1,
        NoScope = 1 << 2,
        NoNewline = 1 << 3
    }
}
