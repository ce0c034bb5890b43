/*
 * Holds one timed music sample: FMOD event GUID, volume and loop count.
 */
namespace Garvedex
{
    public struct MusicSample
    {
        public float Time;
        public FMOD.GUID FmodGuid;
        public float Volume;
        public int LoopCount;
    }
}
