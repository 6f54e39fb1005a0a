/*
 * Three comparisons: equal to, greater than, and less than.
 */
#region

#endregion

namespace ParadoxNotion
{
	public enum CompareMethod
	{
		EqualTo,
		GreaterThan,
		LessThan
	}
}
