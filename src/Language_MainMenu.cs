using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Registers four main menu labels for font handling, but OnLanguageChange writes text only into
/// subTitle and mainTitle. For "_ar" their strings are row-split to the label rect and then
/// processed by FixArabic; otherwise they are assigned directly. The text of removeAds and restore
/// is not written by this class.
/// </summary>
public class Language_MainMenu : LanguageBase {
	public Text removeAds;
	public Text restore;
	public Text subTitle;
	public Text mainTitle;

	protected override void SetList() {
		Inicijalizacija();
		// removeAds and restore are added to the list even though their text is not set below.
		listTextStructure.Add (new TextStructure(removeAds));
		listTextStructure.Add (new TextStructure(restore));
		listTextStructure.Add (new TextStructure(subTitle));
		listTextStructure.Add (new TextStructure(mainTitle));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {

			subTitle.text = GlobalVariables.SplitRowsManuely (LanguageManager.subTitle, subTitle.gameObject.GetComponent<RectTransform> ().rect.size, subTitle);
			subTitle.text = GlobalVariables.FixArabic (subTitle.text);

			mainTitle.text = GlobalVariables.SplitRowsManuely (LanguageManager.mainTitle, mainTitle.gameObject.GetComponent<RectTransform> ().rect.size, mainTitle);
			mainTitle.text = GlobalVariables.FixArabic (mainTitle.text);

		} else {
			
			subTitle.text = LanguageManager.subTitle;
			mainTitle.text = LanguageManager.mainTitle;
		}


	}

}
