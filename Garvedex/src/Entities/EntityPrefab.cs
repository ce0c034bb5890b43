/*
 * Pairs an entity type with the prefab reference used for that type.
 */
namespace Garvedex.Entities
{
    public struct EntityPrefab
    {
        public EntityType Type;
        public EntityPrefabReference Reference;
    }
}
