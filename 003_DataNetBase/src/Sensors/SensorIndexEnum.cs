namespace DataNetBase.Sensors
{
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum SensorIndexEnum : byte
    {
        /// <summary>
        /// Values run 0 to 5 in declaration order, so inserting a member shifts every later index.
        /// </summary>
        InternalTemperature = 0,
        InternalHumidity,
        External1,
        External2,
        External3,
        External4,
    }
}
