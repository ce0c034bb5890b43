/*
 * Returns a copy of a color with only its alpha changed.
 */
using UnityEngine;

namespace Garvedex.Common
{
    public static class ColorExtensions
    {
        public static Color WithAlpha(this Color color, float alpha) => new(color.r, color.g, color.b, alpha);
    }
}
