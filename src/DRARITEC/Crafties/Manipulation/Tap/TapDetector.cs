/*
 * On tap, calls Switch on each ISwitch found on this object and its ancestors, and logs a warning
 * when there are none.
 */
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Tap;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Tap
{
	class TapDetector : InteractiveObject, ITapDetector
	{
		public void OnTap()
		{
			Debug.Log("Tap on " + gameObject.name);

			var switches = gameObject.GetComponentsInParent<Switch.ISwitch>();
			if (switches.Length == 0)
			{
				Debug.LogWarning("No switches found on " + gameObject.name, gameObject);
			}

			foreach (var @switch in switches)
			{
				@switch.Switch();
			}
		}
	}
}
