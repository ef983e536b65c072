/*
 * ML1 command codes stored as long, since several constants exceed int.MaxValue; no member equals
 * zero, the default.
 */
namespace DorbeRio.OpCodes.ML1
{
    public enum OpCodeSendEnum : long
    {
        Setup = 0x0f92eb00,
        Status = 0x6df092eb,
        Run = 0x27aa92eb,
        Stop = 0xc14492eb,
        Download = 0xd25592eb,
        SetSN = 0x3792eb00,

        SetCelsius = 0xef7292eb,
        SetFahrenheit = 0xf07392eb,

        SwitchToTestMode = 0xed7092eb,

        SetNTCParameters = 0x3992eb00,
    };
}
