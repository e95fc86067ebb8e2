using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Localizes the settings panel's six labels and, for non-Arabic languages, also syncs the two
/// sound state objects with SoundManager.soundOn. SetList adds the labels after Inicijalizacija;
/// chooseLang is added before support, which differs from the field order. OnLanguageChange runs
/// SetFont and then fills each label. For "_ar", each string passes through SplitRowsManuely with
/// the label's rect size and then FixArabic.
/// </summary>
public class Language_Options : LanguageBase {
	public Text settings;
	public Text sound;
	public Text rate;
	public Text setName;
	public Text support;
	public Text chooseLang;

	/// <summary>
	/// Scene objects for the on and off sound state. After a non-Arabic language change, exactly
	/// one of them is active.
	/// </summary>
	public GameObject soundOn;
	public GameObject soundOff;


	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(settings));
		listTextStructure.Add (new TextStructure(sound));
		listTextStructure.Add (new TextStructure(rate));
		listTextStructure.Add (new TextStructure(setName));
		listTextStructure.Add (new TextStructure(chooseLang));
		listTextStructure.Add (new TextStructure(support));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {
			settings.text = GlobalVariables.SplitRowsManuely (LanguageManager.settings, settings.gameObject.GetComponent<RectTransform> ().rect.size, settings);
			settings.text = GlobalVariables.FixArabic (settings.text);

			rate.text = GlobalVariables.SplitRowsManuely (LanguageManager.rate, rate.gameObject.GetComponent<RectTransform> ().rect.size, rate);
			rate.text = GlobalVariables.FixArabic (rate.text);

			setName.text = GlobalVariables.SplitRowsManuely (LanguageManager.setName, setName.gameObject.GetComponent<RectTransform> ().rect.size, setName);
			setName.text = GlobalVariables.FixArabic (setName.text);

			// chooseLang is filled from LanguageManager.language. The label name does not match
			// the string's name.
			chooseLang.text = GlobalVariables.SplitRowsManuely (LanguageManager.language, chooseLang.gameObject.GetComponent<RectTransform> ().rect.size, chooseLang);
			chooseLang.text = GlobalVariables.FixArabic (chooseLang.text);

			support.text = GlobalVariables.SplitRowsManuely (LanguageManager.support, support.gameObject.GetComponent<RectTransform> ().rect.size, support);
			support.text = GlobalVariables.FixArabic (support.text);

			sound.text = GlobalVariables.SplitRowsManuely (LanguageManager.sound, sound.gameObject.GetComponent<RectTransform> ().rect.size, sound);
			sound.text = GlobalVariables.FixArabic (sound.text);

		} else {

			settings.text = LanguageManager.settings;
			rate.text = LanguageManager.rate;
			setName.text = LanguageManager.setName;
			chooseLang.text = LanguageManager.language;
			support.text = LanguageManager.support;
			sound.text = LanguageManager.sound;

			// Activates soundOn and deactivates soundOff when sound is enabled, and does the
			// reverse when it is not. This runs only in the non-"_ar" branch.
			if (SoundManager.soundOn) {
				soundOn.SetActive(true);
				soundOff.SetActive(false);
			} else {
				soundOn.SetActive(false);
				soundOff.SetActive(true);
			}

		}


	}

}
