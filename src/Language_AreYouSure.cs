/*
 * Localizes the three Text labels of a confirmation popup. SetList calls Inicijalizacija and then
 * adds each label to listTextStructure as a TextStructure. OnLanguageChange calls SetFont first
 * and then writes the matching LanguageManager strings into the labels. For the "_ar" language,
 * SplitRowsManuely first breaks each string into rows against the label's RectTransform size, and
 * FixArabic then processes the result; other languages get the string as is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

public class Language_AreYouSure : LanguageBase {

	public Text areYouSure;
	public Text yes;
	public Text no;

	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(areYouSure));
		listTextStructure.Add (new TextStructure(yes));
		listTextStructure.Add (new TextStructure(no));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {

			areYouSure.text = GlobalVariables.SplitRowsManuely (LanguageManager.areYouSure, areYouSure.gameObject.GetComponent<RectTransform> ().rect.size, areYouSure);
			areYouSure.text = GlobalVariables.FixArabic (areYouSure.text);

			yes.text = GlobalVariables.SplitRowsManuely (LanguageManager.yes, yes.gameObject.GetComponent<RectTransform> ().rect.size, yes);
			yes.text = GlobalVariables.FixArabic (yes.text);

			no.text = GlobalVariables.SplitRowsManuely (LanguageManager.no, no.gameObject.GetComponent<RectTransform> ().rect.size, no);
			no.text = GlobalVariables.FixArabic (no.text);
		} else {
			areYouSure.text = LanguageManager.areYouSure;
			yes.text = LanguageManager.yes;
			no.text = LanguageManager.no;

		}


	}

}
