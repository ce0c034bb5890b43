/*
 * Names attachable kinds as single-bit flags, so several can combine into one mask with bitwise
 * OR.
 */
using System;
using UnityEngine.Serialization;

namespace Garvedex
{
    [Flags]
    public enum AttachableLayer
    {
        None =  0,
        BabyPlant = 1 << 0,
        Battery =  1 << 1,
        BirdHouse  = 1 << 2,
        Candle  = 1 << 3,
        GameBoyGame =  1 << 4,
        GrowingFruit =  1 << 5,
        Key =  1 << 6,
        PowerPlug =  1 << 7,
        Seed =  1 << 8,
        Toast =  1 << 9,
        FridgeItem = 1 << 10,
        CakeItem = 1 << 11,
        CouchPillow = 1 << 12,
        Hook = 1 << 13,
        LightBulb = 1 << 14,
        Telephone = 1 << 15,
        BabyPhone = 1 << 16,
        BusTimeTablePoster = 1 << 17,
        AppleTree = 1 << 18,
        /// <summary>
        /// As -1 every bit is set, so it contains each flag, including later ones; e.g. (All &amp;
        /// Toast) == Toast.
        /// </summary>
        All = -1
    }
}
