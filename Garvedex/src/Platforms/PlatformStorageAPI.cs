namespace Garvedex.Platforms
{
    /// <summary>
    /// What every storage API shares whatever its save data: the kinds of save file and the
    /// default save name.
    /// </summary>
    public interface IPlatformStorageAPI
    {
        public enum SaveFile
        {
            SettingsSave,
            GameSave,
            Stats
        }

        public static string GetDefaultSaveName() => "default";
    }
}
