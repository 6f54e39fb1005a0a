/*
 * Both water float methods count as floating; surface finding uses this to keep such items on the
 * water.
 */
using DRARITEC.Crafties.Config;

namespace DRARITEC.Crafties.Manipulation
{
    public static class FloatMethodExtensions
    {
        public static bool IsFloatInWater(this FloatMethod floatMethod)
        {
            return floatMethod == FloatMethod.FloatInWater || floatMethod == FloatMethod.FloatInWaterWithoutEffect;
        }
    }
}
