namespace DorbeRio.Devices
{
    /// <summary>
    /// Stored as a byte; each value is sent as written, not derived from its name.
    /// </summary>
    public enum SampleCapacityKEnum : byte
    {
        K8 = 8,
        K16 = 16,
        K32 = 20,
        K52 = 52
    };
}
