namespace CFR.Resources.Strings
{
    /// <summary>
    /// The string resources of CFR. Their .resx is not part of the sources, so each entry holds its own
    /// name, which CFRSettingsFile.GetString looks up and otherwise shows as it is.
    /// </summary>
    internal static class Strings
    {
        internal const string ExceptionOccurrred = "ExceptionOccurrred";
        internal const string ErrChar = "ErrChar";
        internal const string ErrCharMustBe = "ErrCharMustBe";
        internal const string ErrCharType = "ErrCharType";
        internal const string ErrNumOnlyType = "ErrNumOnlyType";
        internal const string PDF_Name_ReplaceString = "PDF_Name_ReplaceString";
        internal const string PDF_FullName_ReplaceString = "PDF_FullName_ReplaceString";
        internal const string DeactivateLabel = "DeactivateLabel";
        internal const string ActivateLabel = "ActivateLabel";
        internal const string NewTempPassword = "NewTempPassword";
        internal const string NewTempPasswordQuotes = "NewTempPasswordQuotes";
    }
}
