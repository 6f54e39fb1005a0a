namespace DRARITEC.Crafties.Config
{
	public static class FloatMethodExtensions
	{
		public static bool IsFloatInWater(this FloatMethod floatMethod)
		{
			return floatMethod == FloatMethod.FloatInWater || floatMethod == FloatMethod.FloatInWaterWithoutEffect;
		}
	}
}
