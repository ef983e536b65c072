using System;

namespace AuxiliaryLibrary.MathLib
{
    /// <summary>Math functions on decimal values (computed in double precision).</summary>
    public static partial class MathEx
    {
        public static decimal Sqrt(decimal Value) { return (decimal)Math.Sqrt((double)Value); }

        public static decimal Exp(decimal Value) { return (decimal)Math.Exp((double)Value); }

        /// <summary>Base^Exponent; an odd root (Exponent = 1/n, n odd) of a negative base is the negative real root.</summary>
        public static decimal Pow(decimal Base, decimal Exponent)
        {
            double b = (double)Base, e = (double)Exponent;
            if (b < 0 && e != 0 && Math.Abs(1 / e - Math.Round(1 / e)) < 1e-9 && Math.Round(1 / e) % 2 != 0)
                return -(decimal)Math.Pow(-b, e);
            return (decimal)Math.Pow(b, e);
        }
    }
}
