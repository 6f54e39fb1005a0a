namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// Class used to break the IEnumerator with return value from the routine.
	/// </summary>
	public class Break
	{
		/// <summary>
		/// The value returned from the iterator.
		/// </summary>
		public object Value
		{
			// The private setter means Value is fixed once set, and With is the only way to set
			// it.
			get; private set;
		}

		/// <summary>
		/// Creates a new break wrapper with the given value returned from the iterator.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static Break With(object value)
		{
			return new Break { Value = value };
		}
	}
}
