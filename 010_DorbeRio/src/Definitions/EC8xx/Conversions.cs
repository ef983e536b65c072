/*
 * Scales a raw unsigned reading linearly, 0.01 per count minus 39.63, so 5000 gives 10.37.
 */
namespace DorbeRio.Definitions.EC8xx
{
    class Conversions
    {
        
        public static float ConvertToCoupledTemperature(ushort Value)
        {
            return (float)(0.01f * Value - 39.63f );
        }
        
    }
}
