/*
 * Describes a dex entry: its entity type, a settable texture, and a way to reach its first leaf
 * DexEntry.
 */
using Garvedex.Entities;
using UnityEngine;

namespace Garvedex.Dex
{
    public interface IDexEntry
    {
        EntityType Type { get; }
        Texture2D Texture { get; set; }
        DexEntry GetFirstLeaf();
    }
}
