#region

#endregion

namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies how a value is validated when applied to an object parsed by the <see cref="JsonSerializer"/>.
	/// </summary>
	public enum Required
	{
		/// <summary>
		/// The value should be validated if it is present and not empty and it is not null.
		/// </summary>
		Default,

		/// <summary>
		/// The value allow null.
		/// </summary>
		AllowNull,

		/// <summary>
		/// The value must be defined.
		/// </summary>
		Always
	}
}
