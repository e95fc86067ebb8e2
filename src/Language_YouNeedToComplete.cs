using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Localizes the single youNeedToComplete label. SetList registers it after Inicijalizacija.
/// OnLanguageChange applies the font and then sets the text from LanguageManager.youNeedToComplete.
/// For "_ar", the text is row-split to the label's RectTransform size and then processed by
/// FixArabic; any other language uses the string directly.
/// </summary>
public class Language_YouNeedToComplete : LanguageBase {

	public Text youNeedToComplete;

	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(youNeedToComplete));

	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {

			youNeedToComplete.text = GlobalVariables.SplitRowsManuely (LanguageManager.youNeedToComplete, youNeedToComplete.gameObject.GetComponent<RectTransform> ().rect.size, youNeedToComplete);
			youNeedToComplete.text = GlobalVariables.FixArabic (youNeedToComplete.text);
		} else {
			youNeedToComplete.text = LanguageManager.youNeedToComplete;

		}


	}

}
