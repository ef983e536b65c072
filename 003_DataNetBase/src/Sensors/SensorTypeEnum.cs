/*
 * Byte-backed sensor type codes, made of an implicitly numbered run from 0 to 32 with marker names
 * bounding its groups, then explicitly numbered codes from 101 up to 186, plus many alias names
 * that reuse existing values. Because aliases share a value, a switch cannot list two of them as
 * separate cases, and Enum.ToString or Enum.GetName on a shared value returns just one of its
 * names. A value turned into text and parsed back therefore keeps its number but may come back
 * under a different name.
 */
using System.Diagnostics.Contracts;

namespace DataNetBase.Sensors
{
    public enum SensorTypeEnum:byte
    {
        /// <summary>
        /// Declared before its target, it still resolves to 0, the value of
        /// InternalPT100Temperature, because an alias takes its target's value regardless of where
        /// it is declared.
        /// </summary>
        MiniDataNet1SensorOnly = InternalPT100Temperature,
        InternalPT100Temperature = 0,     // EC4xx, ML1, ML2 have Internal PT100 ( temperature )
        InternalDigitalTemperature,
        InternalHumidity,
        FirstExternalSensor,
        /// <summary>
        /// Voltage0_1V takes FirstExternalSensor's value 3, and implicit counting resumes from
        /// there, so Voltage0_50mV is 4 and Contact ends the run at 15.
        /// </summary>
        Voltage0_1V = FirstExternalSensor,
        Voltage0_50mV,
        Current4_20mA,
        TemperaturePT_100,
        TCJ,
        TCK,
        TCT,
        ExternalAlarmOutputNormallyOpen,
        Pulse,
        Frequency,
        ExternalAlarmOutputNormallyClose,
        ExternalNTC10K,
        Contact,
        /// <summary>
        /// Together with FirstExternalSensor this marks the closed range 3 to 15, since
        /// LastDataNetSensor equals Contact rather than lying one past it.
        /// </summary>
        LastDataNetSensor = Contact,

        // - EC8xx, 2100, 1500 these sensors could be connected via external connector
        InternalNTC_EC8xx = 16, 
        Voltage0_10V_EC8xx,  
        ExternalNTC_EC8xx,   
        Current4_20mA_EC8xx,
        // - EC8xx BlueDot recorder sensors
        PicoLiteTemperature,
        Voltage0_10V_MicroLiteII,
        Current4_20mA_MicroLiteII,
        ExternalNTC_MicroLiteII,
        InternalNTC_MicroLiteII,
        InternalNTC_MicroLiteI,
        Voltage0_10V_EC8xx_16Bit,
        Current4_20mA_EC8xx_16Bit,
        ExternalNTC_EC8xx_16Bit,
        InternalMicroXHumidity,
        InternalNTC_EC800_16Bit,
        PicoLite2Temperature,
        /// <summary>
        /// Counts on to 32, one past PicoLite2Temperature at 31, and the values 33 to 100 have no
        /// name.
        /// </summary>
        LastSensor,


        /// <summary>
        /// From here every new code is written out. The byte underlying type caps all values at
        /// 255, and the highest one used is 186.
        /// </summary>
        None = 101,
        pH = 102,
        DewPoint = 103,
        InternalNTC_P3190 = 104,
        // Names other parts use.
        AI = 105,
        AlarmTest = 106,
        AnalogInternalTemperatureSensor = InternalPT100Temperature,
        BatteryVoltageSensor = 107,
        CO2Sensor = 108,
        CUSTOM_MULTIPLIER_CURRENT = 109,
        /// <summary>
        /// Despite its name this equals InternalMicroXHumidity, 29, the same value as INTERNAL_RH.
        /// </summary>
        CUSTOM_SENSOR_CURRENT = InternalMicroXHumidity,
        Current = Current4_20mA,
        DIFF_PRESSURE_INWC = 112,
        DIFF_PRESSURE_MPA = 113,
        DIFF_PRESSURE_PASCAL = 114,
        DIFF_PRESSURE_PSI = 115,
        DO1 = 116,
        Digital = 117,
        DigitalInput = 118,
        DigitalInternalTemperatureSensor = InternalDigitalTemperature,
        DigitalOutput = 119,
        DigitalTemperatureCelsius = InternalDigitalTemperature,
        Dimmer = 120,
        DryContact = Contact,
        DualPulse = 121,
        DualPulseCounter = 122,
        EmptySetting = FirstExternalSensor,
        Energy = 124,
        External = 125,
        External0_20 = 126,
        External4_20 = 127,
        ExternalCurrentSensor = 128,
        ExternalDigital = 129,
        ExternalFlowRateTotalizer = 130,
        ExternalMultiplePulseCounter = 131,
        ExternalSwitchCounter = 132,
        ExternalTemperature = TemperaturePT_100,
        FLOW_SENSOR = 134,
        GIP18E = 135,
        GIR = 136,
        HUMIDITY = InternalHumidity,
        /// <summary>
        /// Names that differ only in case are separate members, so HUMIDITY is 2 while Humidity is
        /// 137. Likewise Temperature, at 176, differs from the InternalTemperature alias at 1.
        /// </summary>
        Humidity = 137,
        HumidityInternalSensor = InternalHumidity,
        HumiditySensor = InternalHumidity,
        INTERNAL_AMBIENTLIGHT = 138,
        INTERNAL_DEWPOINT = DewPoint,
        INTERNAL_NT = 139,
        INTERNAL_NTC = PicoLiteTemperature,
        INTERNAL_RH = InternalMicroXHumidity,
        INTERNAL_TC = 140,
        I_ANALOGUE = 141,
        Illumination = 142,
        InternalHumiditySensor = InternalHumidity,
        InternalNTCTemperature = PicoLiteTemperature,
        InternalTemperature = InternalDigitalTemperature,
        InternalTemperatureSensor = InternalDigitalTemperature,
        Iout = 143,
        Light = 144,
        MICROLOG_SENSOR_DEWPOINT = DewPoint,
        MICROLOG_SENSOR_INTERNAL_AMBIENTLIGHT = 145,
        Modbus16BitSingleOutputXSensor = 146,
        NTC103AT = 147,
        NTC50X20CM = 148,
        NotConnectedSensor = 149,
        OnOffAmpereAlarm = 150,
        PARTICLE_SENSOR = 151,
        PERCENTAGE_PRESSURE = 152,
        PT100 = TemperaturePT_100,
        PT1000 = 153,
        PicoLiteTemp = PicoLiteTemperature,
        Pressure = 154,
        Pt100 = TemperaturePT_100,
        PulseCounter = Pulse,
        RTD = 155,
        RelativeHumidity = InternalHumidity,
        Remote = 156,
        ResistanceTemperature = 157,
        ST_AmbientHumidity_Percent = 158,
        ST_None = 159,
        ST_Temperature_Celsius = 160,
        SensorTypeAnalog2V = 161,
        SensorTypeCurrentCurrent = 162,
        SensorTypePt1000 = 163,
        SensorTypePt385 = 164,
        SensorTypePt385_200R = 165,
        SensorTypeResistor = 166,
        SensorTypeResistor100R = 167,
        SensorTypeTemperatureCurrent = 168,
        SensorTypeTemperatureMilivolt = 169,
        SensorTypeUserMili = 170,
        Status = 171,
        THERMO_COUPLE = 172,
        TMP = 173,
        TMP_INT = InternalDigitalTemperature,
        T_RTD = 175,
        TcJ = TCJ,
        TcK = TCK,
        TcT = TCT,
        Temperature = 176,
        TemperatureExternalNTC10KSensor = ExternalNTC10K,
        TemperatureInternalSensor = InternalDigitalTemperature,
        Thermistor = ExternalNTC10K,
        ThermoCoupleType_E = 178,
        ThermoCoupleType_J = TCJ,
        ThermoCoupleType_T = TCT,
        /// <summary>
        /// Thermocouple aliases TCJ, value 7, while THERMO_COUPLE is the distinct code 172.
        /// </summary>
        Thermocouple = TCJ,
        UnknownSensor = 180,
        UserDefined = 181,
        VOLTAGE_0_5V = 182,
        V_ANALOGUE = 183,
        VibWarning = 184,
        Voltage = Voltage0_1V,
        /// <summary>
        /// Voltage0_10V resolves to 17 through Voltage0_10V_EC8xx, outside the 3 to 15 range.
        /// </summary>
        Voltage0_10V = Voltage0_10V_EC8xx,
        VoltageDC = 186
    }
}
