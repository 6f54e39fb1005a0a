/*
 * One parameterless Switch call, visible only inside its assembly.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Switch
{
	internal interface ISwitch
	{
		void Switch();
	}
}
