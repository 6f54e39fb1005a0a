/*
 * Four values, DestroyBoth first, then Object, Subject and Both, numbered zero to three.
 */
#region

using System;

#endregion

namespace DRARITEC.Crafties.Config
{
	public enum InteractionKeepStatus
	{
		DestroyBoth,
		Object,
		Subject,
		Both
	}
}
