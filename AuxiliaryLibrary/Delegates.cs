namespace AuxiliaryLibrary
{
    /// <summary>Gives the localized text of a message code (the code itself when there is none).</summary>
    public delegate string GetMSGDelegate(string MSGCode);

    public delegate string GetStringDelegate();
}
