namespace CFR
{
    /// <summary>
    /// Query and column names of the user group table (UserGroups) that the group properties form edits.
    /// </summary>
    internal static class DataBaseTable
    {
        internal const string CommonGroupsQuery = "SELECT * FROM [UserGroups]";
        internal const string GroupGroupName = "GroupName";
        internal const string GroupPrivileges = "Privileges";
    }
}
