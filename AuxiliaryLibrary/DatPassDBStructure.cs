namespace AuxiliaryLibrary
{
    /// <summary>Names in the CFR (DatPass) database: the user groups table.</summary>
    public static partial class DatPassDBStructure
    {
        public const string GROUP = "GroupName";
        public const string IDNUM = "GroupIndex";
        public const string Select = "SELECT * FROM [UserGroups]";
    }
}
