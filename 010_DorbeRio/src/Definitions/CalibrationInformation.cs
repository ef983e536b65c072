namespace DorbeRio.Definitions
{
    /// <summary>
    /// 设备校正信息类
    /// </summary>
    public class CalibrationInformation
    {
        /// <summary>
        /// 增益
        /// </summary>
        public ushort Gain { get; set; }       
        /// <summary>
        ///偏移
        /// </summary>
        public short Offset { get; set; }  
        /// <summary>
        /// 有效
        /// </summary>
        public bool Valid { get { return (Gain != 0 || Offset != 0); } }
        /// <summary>
        /// 增益系数
        /// </summary>
        public float GainFactor { get { return 1000.0F; } }
    }
}
