/*
 * Read-only vector of doubles; the constructor keeps its own copy of the array.
 */
namespace AuxiliaryLibrary.MathLib
{
    public partial class Vector
    {
        readonly double[] Values;

        public Vector(double[] Values) { this.Values = (double[])Values.Clone(); }

        public double this[int Index] { get { return Values[Index]; } }
    }
}
