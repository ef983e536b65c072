/*
 * Internal callback type with no parameters and no result, named for saving settings.
 */
namespace DataNetBase.Settings
{
    internal delegate void SaveSettingsDelegate();
}
