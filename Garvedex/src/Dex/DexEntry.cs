using Garvedex.Entities;
using UnityEngine;

namespace Garvedex.Dex
{
    /// <summary>
    /// The dex entry of one entity type; it has no leaves beneath it, so it is its own first leaf.
    /// </summary>
    public class DexEntry : IDexEntry
    {
        public DexEntry(EntityType type)
        {
            Type = type;
        }

        public EntityType Type { get; }
        public Texture2D Texture { get; set; }

        public DexEntry GetFirstLeaf() => this;
    }

    /// <summary>
    /// The dex screen; selecting an entry shows its first leaf.
    /// </summary>
    public class DexUI : MonoBehaviour
    {
        public DexEntry SelectedEntry { get; private set; }

        public void Select(IDexEntry entry)
        {
            SelectedEntry = entry.GetFirstLeaf();
        }
    }
}
