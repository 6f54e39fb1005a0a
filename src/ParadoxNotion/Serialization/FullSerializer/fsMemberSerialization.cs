namespace ParadoxNotion.Serialization.FullSerializer
{
	/// <summary>
	/// Used at the member level to specify how a member can be serialized.
	/// </summary>
	/// <remarks>
	/// Serialization can be explicitly set for originally serializable members. This only works
	/// if OptIn serialization mode is enabled; otherwise, the member is serialized regardless.
	/// </remarks>
	public enum fsMemberSerialization
	{
		/// <summary>
		/// Fields and properties must be annotated with [SerializeField] to be serialized.
		/// </summary>
		OptIn,

		/// <summary>
		/// Fields are serialized by default, unless they are annotated with [NonSerialized]. Properties must be annotated with [SerializeField] to be serialized.
		/// </summary>
		OptOut,

		/// <summary>
		/// Fields are serialized by default, unless they are annotated with [NonSerialized]. Properties are not serialized by default.
		/// </summary>
		Default
	}
}
