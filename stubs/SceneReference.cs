// Stand-in for Eflatun.SceneReference: a serialisable reference to a scene by its path.
using System;
using UnityEngine;

namespace Eflatun.SceneReference
{
    [Serializable]
    public class SceneReference
    {
        [SerializeField] private string path = "";

        public string Name => System.IO.Path.GetFileNameWithoutExtension(path);
        public bool IsSafeToUse => !string.IsNullOrEmpty(path);
    }
}
