/*
 * Volume channels: Global is zero, then SFX, Music and Narrator are 1 to 3.
 */
namespace Garvedex.Services.Settings
{
    public enum VolumeSetting
    {
        Global = 0,
        SFX,
        Music,
        Narrator
    }
}
