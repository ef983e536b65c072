/*
 * Parameterless void callback type; it takes and returns nothing at all.
 */
namespace DorbeRio.Forms
{
    public delegate void FileActionDelegate();
}
