/*
 * Bundles everything known about one loaded level: its GUID, enum, scene reference, Addressables
 * SceneInstance and LevelController. Copies share the same LevelController object.
 */
using Eflatun.SceneReference;
using Garvedex.Levels;
using Garvedex.SerialisableGuid;
using UnityEngine.ResourceManagement.ResourceProviders;

namespace Garvedex.Core.Application
{
    public struct LoadedLevelInfo
    {
        public GUID LevelID;
        public LevelEnum LevelEnum;
        public bool DisallowContinueFromHere;
        public SceneReference SceneReference;
        public SceneInstance SceneInstance;
        public LevelController LevelController;
    }
}
