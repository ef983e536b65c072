/*
 * Public type for a parameterless method that returns a string.
 */
namespace DataNetBase.Settings
{
    public delegate string StringMethodDelegate();
}
