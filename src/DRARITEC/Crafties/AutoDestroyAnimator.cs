/*
 * Destroys its GameObject when the Animator leaves the named base-layer state, which the handler
 * detects by being polled each Update.
 */
using DRARITEC.Unity.AnimationUtils;
using UnityEngine;

namespace DRARITEC.Crafties
{
	[RequireComponent(typeof(Animator))]
	public class AutoDestroyAnimator : MonoBehaviour
	{
		#region Parameters

		public string State = "Play";

		#endregion

		#region Utilities

		AnimatorStateHandler _handler;

		#endregion

		void Awake()
		{
			_handler = new AnimatorStateHandler(GetComponent<Animator>());
			_handler.AddLeaveHandler("Base Layer." + State, () => Destroy(gameObject));
		}

		void Update()
		{
			_handler.Update();
		}
	}
}
