/*
 * Shows the localized string for ID in the attached Text, registering with the localization
 * manager on Awake. When enabled, it re-parses and refreshes if the saved language differs from
 * LanguageCheck.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class TextLocalization : MonoBehaviour {

	public uint ID;
	public Language LanguageCheck;
	
	Text ThisText;

	void Awake()
	{
		LocaliztionManager.AddTextLocalization (this);
		ThisText = GetComponent<Text> ();
	}

	void Start () {
		SetLocalization (ID);
	}

	void OnEnable()
	{
		if (LanguageCheck.ToString() != PlayerPrefsManager.NowLanguage) {
			LanguageCheck = (Language)System.Enum.Parse (typeof(Language), PlayerPrefsManager.NowLanguage);
			SetLocalization (ID);
		}
	}

	public void SetLocalization(uint id)
	{
		ThisText.text =	LocaliztionManager.Instance.LocaliztionText (id);
	}
}
