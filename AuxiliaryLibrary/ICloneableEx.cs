namespace AuxiliaryLibrary
{
    /// <summary>An object that is told (Cloning) while Tools.Transformation.Clone copies it.</summary>
    public partial interface ICloneableEx
    {
        bool Cloning { get; set; }
    }
}
