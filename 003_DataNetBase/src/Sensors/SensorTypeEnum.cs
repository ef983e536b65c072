using System.Diagnostics.Contracts;

namespace DataNetBase.Sensors
{
    public enum SensorTypeEnum:byte
    {
        /// <summary>
        /// Aliases InternalPT100Temperature, so both names share the value 0.
        /// </summary>
        MiniDataNet1SensorOnly = InternalPT100Temperature,
        InternalPT100Temperature = 0,     // EC4xx, ML1, ML2 have Internal PT100 ( temperature )
        InternalDigitalTemperature,
        InternalHumidity,
        /// <summary>
        /// FirstExternalSensor and Voltage0_1V are both 3; members after it count up from 3 with no
        /// gaps.
        /// </summary>
        FirstExternalSensor,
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
        /// Aliases Contact, which is 15; adding a member before Contact moves this bound too.
        /// </summary>
        LastDataNetSensor = Contact,

        // - EC8xx, 2100, 1500 these sensors could be connected via external connector
        InternalNTC_EC8xx = 16, 
        /// <summary>
        /// Values continue from the explicit 16, so Voltage0_10V_EC8xx is 17 and each later member
        /// is one higher.
        /// </summary>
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
        /// Follows PicoLite2Temperature and is one higher, so appending before it moves this bound.
        /// </summary>
        LastSensor,


        /// <summary>
        /// Fixed values above LastSensor, kept apart from the counted range; the underlying type is
        /// byte, so values above 255 are not allowed.
        /// </summary>
        None = 101,
        pH = 102,
        DewPoint = 103,
    }
}
