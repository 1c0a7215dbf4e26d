using UnityEngine;

/// <summary>
/// Language selection script should be used in conjunction with the UIPopupList.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// Find all labels and tell them to update themselves on start.
	/// </summary>

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// When null, the items set in the inspector are kept and the value is left as is.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			// Set after filling the list, so the shown choice matches the current language.
			mList.value = Localization.language;
		}
		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// Language selection has changed.
	/// </summary>

	void OnChange ()
	{
		// UIPopupList.current is the list raising the change event.
		Localization.language = UIPopupList.current.value;
	}
}
