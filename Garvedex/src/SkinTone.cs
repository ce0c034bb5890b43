/*
 * Groups the skin, eye-bag and hair materials that make up one skin tone.
 */
using System;
using UnityEngine;

namespace Garvedex
{
    [Serializable]
    public struct SkinTone
    {
        public Material SkinMaterial;
        public Material EyeBagsMaterial;
        public Material HairMaterial;
    }
}
