// Stand-in for the Krypton Ribbon enums the program names: group button kinds and where the quick access toolbar sits.
namespace Krypton.Ribbon
{
    public enum GroupButtonType { Push, Check, DropDown, Split }
    public enum QATLocation { Above, Below, Hidden }
}
