namespace DorbeRio.Forms.Common.Test
{
    public enum TestStatusEnum { OK, ERROR, NONE }
    /// <summary>
    /// A parameterless test step reporting OK, ERROR or NONE.
    /// </summary>
    public delegate TestStatusEnum TestMethodDelegate();
}
