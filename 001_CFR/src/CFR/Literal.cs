namespace CFR
{
    /// <summary>
    /// The literals of the login form (LoginForm names them Software.Auxiliary.Literal; a namespace named
    /// Software would hide the type SoftwareSpace.Software wherever CFR is referenced, so they live here).
    /// </summary>
    internal static class Literal
    {
        internal const string L0800 = "L0800";
        internal const string L0801 = "L0801";
        internal const string L0802 = "L0802";
    }
}
