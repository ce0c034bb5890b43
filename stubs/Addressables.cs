// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets and
// UnityEngine.ResourceManagement): asset references that hold their asset, instantiation
// through them, and the scene instance handle. Every operation completes at once.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID;
        private Object _asset;

        public AssetReference(string guid) => m_AssetGUID = guid;

        public Object editorAsset => _asset;

        public virtual bool ValidateAsset(Object obj) => true;

        public virtual bool ValidateAsset(string path) => true;

        /// <summary>
        /// Points the reference at an asset, when the reference accepts it.
        /// </summary>
        public bool SetEditorAsset(Object value)
        {
            if (value != null && !ValidateAsset(value))
            {
                return false;
            }
            _asset = value;
            return true;
        }

        public ResourceManagement.AsyncOperations.AsyncOperationHandle<GameObject> InstantiateAsync(Vector3 position, Quaternion rotation, Transform parent = null) =>
            new(Object.Instantiate((GameObject)_asset, position, rotation, parent));
    }

    [Serializable]
    public class AssetReferenceGameObject : AssetReference
    {
        public AssetReferenceGameObject(string guid) : base(guid)
        {
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public readonly struct AsyncOperationHandle<TObject>
    {
        public AsyncOperationHandle(TObject result) => Result = result;

        public TObject Result { get; }

        public TObject WaitForCompletion() => Result;
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public SceneInstance(Scene scene) => Scene = scene;

        public Scene Scene { get; }
    }
}
