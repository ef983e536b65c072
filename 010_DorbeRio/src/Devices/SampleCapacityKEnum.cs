namespace DorbeRio.Devices
{
    /// <summary>
    /// Stored as a byte; each value, the capacity in thousands of samples, is sent as written.
    /// </summary>
    public enum SampleCapacityKEnum : byte
    {
        K8 = 8,
        K16 = 16,
        K32 = 32,
        K52 = 52
    };
}
