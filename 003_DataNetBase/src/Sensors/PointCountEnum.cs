namespace DataNetBase.Sensors
{
    /// <summary>
    /// How many calibration point are for particular sensor
    /// </summary>
    public enum PointCountEnum
    {
        /// <summary>
        /// TWO_POINT is 0 and THREE_POINT is 1, so the underlying value is not the point count.
        /// </summary>
        TWO_POINT,
        THREE_POINT,
    }
}
