using System;

namespace Garvedex
{
    /// <summary>
    /// 自动保存配置。
    /// </summary>
    [Serializable] public struct AutoSaveConfig
    {
        /// <summary>
        /// 自动保存间隔时间(秒)。
        /// </summary>
        public float Interval;
        /// <summary>
        /// 上次手动保存后自动保存间隔时间(秒)。
        /// 当手动保存时，自动保存间隔时间会变成这个值。
        /// </summary>
        public float IntervalAfterSaveUnblock;
    }
}
