using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// While anything blocks saving, nothing saves on its own.
    /// </summary>
    public static class SaveBlocker
    {
        private static int s_blocks;

        public static bool Active => s_blocks > 0;

        public static void Block()
        {
            s_blocks++;
        }

        public static void Unblock()
        {
            s_blocks = Mathf.Max(0, s_blocks - 1);
        }
    }
}
