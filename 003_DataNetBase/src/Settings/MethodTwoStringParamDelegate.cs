/*
 * Public type for a method that takes two strings and returns a bool.
 */
namespace DataNetBase.Settings
{
    public delegate bool MethodTwoStringParamDelegate(string one, string two);
}
