/*
 * Public type for a parameterless method that returns a bool.
 */
namespace DataNetBase.Settings
{
    public delegate bool BoolMethodDelegate();
}
