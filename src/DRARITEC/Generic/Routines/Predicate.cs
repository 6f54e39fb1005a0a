/*
 * A parameterless delegate returning bool, distinct from System.Predicate<T>.
 */
namespace DRARITEC.Generic.Routines
{
	public delegate bool Predicate();
}
