namespace AuxiliaryLibrary.Settings
{
    public static partial class SettingsFile
    {
        /// <summary>Name of the default group, which users without a group belong to.</summary>
        public const string NO_GROUP = "No Group";
    }
}
