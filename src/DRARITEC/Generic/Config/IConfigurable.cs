/*
 * Configured from any number of config tables passed as params.
 */
#region

#endregion

namespace DRARITEC.Generic.Config
{
	public interface IConfigurable
	{
		void Configure(params IConfigTable[] configTables);
	}
}
