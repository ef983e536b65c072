namespace A
{
    // The code's encrypted-string call. It exists only so the code compiles: it decodes nothing and gives an empty string.
    internal static class cb09d2970b05760a4a0d6530aeb33f471
    {
        internal static string c5630e6076528ee55953960262aae22c0(int Index) { return string.Empty; }
    }
}

namespace A.Resources
{
    // Resource tables that are not shipped: a lookup gives back the resource's name.
    internal static class GlobalParameters
    {
        internal static class GlobalRes { internal static string GetString(string Name) { return Name; } }
    }

    internal static class Messages
    {
        internal static class DataNetMessages { internal static string GetString(string Name) { return Name; } }
    }
}
