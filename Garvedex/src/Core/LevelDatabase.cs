using System;
using Eflatun.SceneReference;
using Garvedex.Levels;
using Garvedex.SerialisableGuid;
using UnityEngine;

namespace Garvedex.Core
{
    public class LevelDatabase : ScriptableObject
    {
        public EditorEntry[] Levels = Array.Empty<EditorEntry>();

        [Serializable]
        public struct EditorEntry
        {
            public string Name;
            public GUID ID;
            public LevelEnum LevelEnum;
            public SceneReference Scene;
            public bool IncludeInDemo;

            /// <summary>
            /// A default entry, such as a failed lookup gives, has no ID and is not valid.
            /// </summary>
            public bool IsValid => !ID.IsEmpty && Scene != null && Scene.IsSafeToUse;
        }

        public EditorEntry GetLevel(GUID levelId) => Array.Find(Levels, e => e.ID == levelId);
    }
}
