using System.Collections;
using DRARITEC.Crafties.Audio;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
	/// <summary>
	/// Slides the character panel between its closed and open local positions. The icons are shown
	/// as the panel starts to open and hidden once it has closed.
	/// </summary>
	public class CharacterPanelTweener : MonoBehaviour
	{
		[SerializeField] private Vector3 _openPosition;
		[SerializeField] private Vector3 _closePosition;
		[SerializeField] private float _duration = 0.3f;

		private PanelTweenState _panelState = PanelTweenState.Close;

		public PanelTweenState PanelState
		{
			get { return _panelState; }
		}

		/// <summary>
		/// Does nothing while the panel is moving.
		/// </summary>
		public void ToggleState()
		{
			if (_panelState == PanelTweenState.Close)
			{
				Sound.CharPanelShow.Play();
				SetIconsOpened(true);
				StartCoroutine(Slide(PanelTweenState.Openning, _openPosition, PanelTweenState.Open));
			}
			else if (_panelState == PanelTweenState.Open)
			{
				Sound.CharPanelHide.Play();
				StartCoroutine(Slide(PanelTweenState.Closing, _closePosition, PanelTweenState.Close));
			}
		}

		private IEnumerator Slide(PanelTweenState moving, Vector3 target, PanelTweenState end)
		{
			_panelState = moving;
			var start = transform.localPosition;
			for (var time = 0f; time < _duration; time += Time.deltaTime)
			{
				transform.localPosition = Vector3.Lerp(start, target, time / _duration);
				yield return null;
			}
			transform.localPosition = target;
			_panelState = end;
			if (end == PanelTweenState.Close)
			{
				SetIconsOpened(false);
			}
		}

		private void SetIconsOpened(bool opened)
		{
			foreach (var icon in GetComponentsInChildren<CharacterPanelIcon>(true))
			{
				icon.OnPanelOpened(opened);
			}
		}
	}
}
