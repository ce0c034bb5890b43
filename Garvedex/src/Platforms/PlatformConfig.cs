/*
 * Inspector-editable platform settings: a minimum log level plus desktop log-file options.
 */
using Garvedex.Services.Logging;
using UnityEngine;
using UnityEngine.Serialization;

namespace Garvedex.Platforms
{
    [System.Serializable]
    public struct PlatformConfig
    {
        /// <summary>
        /// Data serialized under the name LogLevel still loads into this field.
        /// </summary>
        [FormerlySerializedAs("LogLevel")]
        public LogLevel MinLogLevel;
        
        [Header("Desktop")]
        public bool DisableLogFile;
        public bool DuplicateLogsToUnityConsole;
    }
}
