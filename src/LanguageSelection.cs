using UnityEngine;

/// <summary>
/// Attach this component to a popup list, I.E. UIPopupList, to allow users to choose
/// a language for your game/application from a dropdown menu in the UI.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	private UIPopupList	mList;

	private void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// Filled in Awake so the list holds the languages before any Start runs.
		Refresh();
	}

	private void Start ()
	{
		// Registered after the Awake Refresh, so setting the value there does not write the
		// language back.
		EventDelegate.Add( mList.onChange, () => Localization.language = UIPopupList.current.value );
	}

	/// <summary>
	/// Rebuild the list of options.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length;
				i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			// The selection shows the language currently in use.
			mList.value = Localization.language;
		}
	}
}
