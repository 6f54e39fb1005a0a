/*
 * Component exposing a public constructor and a static AddHandler taking a KeyCode and an action.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
	public class InputCapture : MonoBehaviour
	{

	  public InputCapture ()
	  {
	  }

    public static void AddHandler(KeyCode k, System.Action a)
    {
    }
	}
}
