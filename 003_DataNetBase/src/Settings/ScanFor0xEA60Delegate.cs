/*
 * Internal callback type with no parameters and no result, named for the scan in its name.
 */
namespace DataNetBase.Settings
{
    internal delegate void ScanFor0xEA60Delegate();
}
