// Stand-in for Unity.Mathematics: the float2 vector and math.clamp.
using System;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float2
    {
    }

    public static class math
    {
        public static float clamp(float x, float a, float b) => MathF.Max(a, MathF.Min(b, x));
    }
}
