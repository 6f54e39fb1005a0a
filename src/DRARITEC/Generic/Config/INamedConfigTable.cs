/*
 * A config table that also carries a Name, as IConfig's named lookup requires.
 */
#region

#endregion

namespace DRARITEC.Generic.Config
{
	public interface INamedConfigTable : IConfigTable
	{
		string Name { get; }
	}
}
