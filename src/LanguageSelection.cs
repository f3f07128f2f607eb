using UnityEngine;

/// <summary>
/// Very basic localization example -- when the language popup changes, the localization changes with it.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// The popup items are replaced only when languages are known; otherwise the configured
		// items stay.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			// The handler is added after this, so setting the initial value does not trigger
			// OnChange.
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { Localization.language = UIPopupList.current.value; }
}
