using System.Linq;

namespace DorbeRio.Definitions.EC8xx
{
    /// <summary>A unit an EC8xx external input reports in, by its code and its name.</summary>
    public class UnitType
    {
        public ExternalSensorUnitEnum Type;
        public string Name;
    }

    /// <summary>The units that have a code of their own; any other unit travels as Custom.</summary>
    public static class SensorDefinitions
    {
        static readonly UnitType[] Units =
        {
            new UnitType { Type = ExternalSensorUnitEnum.mS, Name = "mS" }, new UnitType { Type = ExternalSensorUnitEnum.V, Name = "V" },
            new UnitType { Type = ExternalSensorUnitEnum.mA, Name = "mA" }, new UnitType { Type = ExternalSensorUnitEnum.pH, Name = "pH" },
            new UnitType { Type = ExternalSensorUnitEnum.RH, Name = "%RH" }, new UnitType { Type = ExternalSensorUnitEnum.C, Name = "°C" },
            new UnitType { Type = ExternalSensorUnitEnum.F, Name = "°F" }
        };

        public static UnitType[] DefaultUnits { get { return Units; } }
        public static UnitType GetDefaultUnit(ExternalSensorUnitEnum Type) { return Units.FirstOrDefault(unit => unit.Type == Type); }
        public static UnitType GetDefaultUnit(string Name) { return Units.FirstOrDefault(unit => unit.Name == Name); }
    }
}
