/*
 * Internal callback type with no parameters and no result, named for loading settings.
 */
namespace DataNetBase.Settings
{
    internal delegate void LoadSettingsDelegate();
}
