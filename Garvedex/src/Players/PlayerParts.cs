using System;
using System.Collections.Generic;
using Garvedex.Core.Application;
using Garvedex.Entities;
using UnityEngine;

namespace Garvedex
{
    public class GarvedexAgeing : MonoBehaviour
    {
        public GarvedexAge Age { get; private set; } = GarvedexAge.Child;

        public void SetAge(GarvedexAge age)
        {
            Age = age;
        }
    }

    /// <summary>
    /// What the player wears, one wearable per spot.
    /// </summary>
    public class WearablesController : MonoBehaviour
    {
        private readonly Dictionary<WearableSpot, WearableType> _worn = new();

        public WearableType GetWorn(WearableSpot spot) => _worn.TryGetValue(spot, out WearableType worn) ? worn : WearableType.None;

        /// <summary>
        /// Glasses sit on the eyes and the hearing aid on the ears; everything else is worn on
        /// the head.
        /// </summary>
        public static WearableSpot GetSpot(WearableType wearable) => wearable switch
        {
            WearableType.None => WearableSpot.None,
            WearableType.HearingAid => WearableSpot.Ears,
            _ when wearable.ToString().Contains("glasses", StringComparison.OrdinalIgnoreCase) => WearableSpot.Eyes,
            _ => WearableSpot.Head
        };

        /// <summary>
        /// WearableSpot.None puts the wearable on its own spot. With dropCurrentlyWorn the one worn
        /// there is dropped into the level, else it is replaced in place; a source object in the
        /// world is taken off the level.
        /// </summary>
        public void PutOnWearable(WearableType wearable, GameObject source, WearableSpot spot, bool dropCurrentlyWorn)
        {
            if (spot == WearableSpot.None)
            {
                spot = GetSpot(wearable);
            }

            WearableType current = GetWorn(spot);
            if (dropCurrentlyWorn && current != WearableType.None && Enum.TryParse(current.ToString(), out EntityType dropped))
            {
                Vector3 position = transform.position + transform.forward * 0.5f + Vector3.up;
                App.SpawnEntityObjectInLoadedLevel(dropped, position, Quaternion.identity);
            }

            _worn[spot] = wearable;

            if (source != null)
            {
                Destroy(source);
            }
        }
    }

    public class GarvedexSkinTone : MonoBehaviour
    {
        public SkinTone[] SkinTones;
        public Renderer SkinRenderer;
        public Renderer EyeBagsRenderer;
        public Renderer HairRenderer;

        public void SetSkinTone(int index)
        {
            SkinTone skinTone = SkinTones[index];
            SkinRenderer.sharedMaterial = skinTone.SkinMaterial;
            EyeBagsRenderer.sharedMaterial = skinTone.EyeBagsMaterial;
            HairRenderer.sharedMaterial = skinTone.HairMaterial;
        }
    }

    public class PlayerCamera : MonoBehaviour
    {
        /// <summary>
        /// Players 1 to 4 draw their overlays on layers 28 to 31.
        /// </summary>
        public const int FirstOverlayLayer = 28;

        public static int GetPlayerOverlayCameraLayerIndex(int playerIndex) => FirstOverlayLayer + playerIndex;
    }
}
