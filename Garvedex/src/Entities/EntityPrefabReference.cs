/*
 * An Addressables GameObject reference that accepts only objects carrying an EntityObject
 * component; validation by asset path always returns false, so only object-based checks can pass.
 */
using UnityEngine.AddressableAssets;

namespace Garvedex.Entities
{
    [System.Serializable]
    public class EntityPrefabReference : AssetReferenceGameObject
    {
        public EntityPrefabReference(string guid) : base(guid) { }

        public override bool ValidateAsset(UnityEngine.Object obj)
        {
            return Validate(obj);
        }

        public override bool ValidateAsset(string path)
        {
            return false;
        }

        private bool Validate(UnityEngine.Object obj)
        {
            var go = obj as UnityEngine.GameObject;
            return go != null && go.TryGetComponent(out EntityObject _);
        }
    }
}
