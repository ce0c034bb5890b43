/*
 * Keeps one DexEntry per entity type, built once in Awake from the entity prefab database. The set
 * of discovered types lives in App.State.Stats, not in this component, so discoveries follow
 * whichever state object App holds.
 */
using System.Collections.Generic;
using Garvedex.Core.Application;
using Garvedex.Dex;
using Garvedex.Entities;

namespace Garvedex.SaveLoad
{
    /// <summary>
    /// The dex: an entry for each entity type, with the discoveries kept in the stats.
    /// </summary>
    public class DexManager : SingletonBehaviour<DexManager>
    {
        private readonly Dictionary<EntityType, DexEntry> _entries = new();

        private static HashSet<EntityType> Discoveries => App.State.Stats.DexDiscoveries;

        protected override void Awake()
        {
            base.Awake();
            foreach (EntityType type in App.ContentDatabase.EntityPrefabDatabase.GetAllEntityTypes())
            {
                _entries[type] = new DexEntry(type);
            }
        }

        public void ClearDiscoveries()
        {
            Discoveries.Clear();
        }

        public void DiscoverAll()
        {
            Discoveries.UnionWith(_entries.Keys);
        }

        public void DiscoverEntityType(EntityType entityType)
        {
            // Types without a dex entry are ignored, so this method adds only known types.
            // ClearDiscovery, by contrast, removes a type without this check.
            if (_entries.ContainsKey(entityType))
            {
                Discoveries.Add(entityType);
            }
        }

        public void ClearDiscovery(EntityType entityType)
        {
            Discoveries.Remove(entityType);
        }

        public bool TryGetDexEntryFromEntityType(EntityType entityType, out IDexEntry entry)
        {
            bool found = _entries.TryGetValue(entityType, out DexEntry dexEntry);
            // On a miss dexEntry is null, so entry is null too.
            entry = dexEntry;
            return found;
        }
    }
}
