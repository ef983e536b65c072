/*
 * Parameterless callback returning a count of active sensors as an int.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate int GetNumberOfActiveSensorsDelegate();
}
