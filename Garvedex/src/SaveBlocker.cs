/*
 * Counts nested save blocks: each Block needs its own Unblock, and OnUnblocked fires only when the
 * count drops from one to zero.
 */
using System;

namespace Garvedex
{
    /// <summary>
    /// While anything blocks saving, nothing saves on its own.
    /// </summary>
    public static class SaveBlocker
    {
        private static int s_blocks;

        public static bool Active => s_blocks > 0;

        public static event Action OnUnblocked;

        public static void Block()
        {
            s_blocks++;
        }

        public static void Unblock()
        {
            // An extra Unblock at zero is ignored, so the count never goes negative and the event
            // does not fire again.
            if (s_blocks == 0)
            {
                return;
            }

            s_blocks--;
            if (s_blocks == 0)
            {
                OnUnblocked?.Invoke();
            }
        }
    }
}
