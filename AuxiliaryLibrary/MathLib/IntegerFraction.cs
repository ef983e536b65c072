using System;

namespace AuxiliaryLibrary.MathLib
{
    /// <summary>
    /// A number kept as the device stores it: a signed integer part and a fraction in hundredths
    /// (10^-2), e.g. -5.25 is IntegerPart -5 and FractionalPartBaseMinus2 25.
    /// </summary>
    [Serializable]
    public partial struct IntegerFraction
    {
        public short IntegerPart;
        public ushort FractionalPartBaseMinus2;

        public IntegerFraction(float Value)
        {
            double Rounded = Math.Round((double)Value, 2, MidpointRounding.AwayFromZero);
            IntegerPart = (short)Math.Truncate(Rounded);
            FractionalPartBaseMinus2 = (ushort)Math.Round(Math.Abs(Rounded - IntegerPart) * 100);
        }

        /// <summary>Throws when Fraction has more than two digits.</summary>
        public IntegerFraction(int IntegerPart, int Fraction) : this(IntegerPart, Fraction, 2) { }

        /// <summary>
        /// Fraction given with FractionDigits digits (at most 2), e.g. (2, 1, 2) is 2.01 and (2, 5, 1) is 2.5.
        /// </summary>
        public IntegerFraction(int IntegerPart, int Fraction, int FractionDigits)
        {
            int Hundredths = Fraction * (int)Math.Pow(10, 2 - FractionDigits);
            if (Fraction < 0 || Hundredths > 99 || FractionDigits > 2)
                throw new ArgumentOutOfRangeException("Fraction");
            this.IntegerPart = (short)IntegerPart;
            FractionalPartBaseMinus2 = (ushort)Hundredths;
        }

        public float ToFloat()
        {
            float Fraction = FractionalPartBaseMinus2 / 100f;
            return IntegerPart < 0 ? IntegerPart - Fraction : IntegerPart + Fraction;
        }

        public static explicit operator IntegerFraction(float Value) { return new IntegerFraction(Value); }

        /// <summary>A number typed by the user, e.g. "25.5".</summary>
        public static implicit operator IntegerFraction(string Value) { return new IntegerFraction(Convert.ToSingle(Value)); }
    }
}
