namespace Newtonsoft.Json.Linq
{
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Represents a collection of <see cref="JToken"/> objects.
	/// </summary>
	/// <typeparam name="T">The type of token</typeparam>
	public interface IJEnumerable<T> : IEnumerable, IEnumerable<T> where T : JToken
	{
		/// <summary>
		/// Gets the <see cref="IJEnumerable{JToken}"/> with the specified key.
		/// </summary>
		new IJEnumerable<JToken> this[object key] { get; }
	}
}
