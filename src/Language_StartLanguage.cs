/*
 * Localizes the single chooseLanguage label. SetList registers the label. On a language change,
 * SetFont runs and then LanguageManager.chooseLanguage is assigned; for "_ar" it is row-split and
 * processed by FixArabic first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

public class Language_StartLanguage : LanguageBase {
	public Text chooseLanguage;

	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(chooseLanguage));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {
			chooseLanguage.text = GlobalVariables.SplitRowsManuely (LanguageManager.chooseLanguage, chooseLanguage.gameObject.GetComponent<RectTransform> ().rect.size, chooseLanguage);
			chooseLanguage.text = GlobalVariables.FixArabic (chooseLanguage.text);
		} else {
			// Logs LanguageManager.language to the Unity console before the label text is set.
			Debug.Log (LanguageManager.language);
			chooseLanguage.text = LanguageManager.chooseLanguage;
		}

	}

}
