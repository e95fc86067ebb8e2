/*
 * Localizes the end menu's labels end, moreGames and watchVideo, which SetList adds to
 * listTextStructure after Inicijalizacija. On a language change, SetFont runs first and each label
 * then gets its LanguageManager string. When chosenLanguage is "_ar", that string is wrapped to
 * the label's rect size by SplitRowsManuely and then processed by FixArabic. Otherwise it is
 * assigned unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

public class Language_EndMenu : LanguageBase {
	public Text end;
	public Text moreGames;
	public Text watchVideo;

	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(end));
		listTextStructure.Add (new TextStructure(moreGames));
		listTextStructure.Add (new TextStructure(watchVideo));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {

			// The rect size is read at the moment of the language change, so the row splitting
			// follows the label's current layout size.
			end.text = GlobalVariables.SplitRowsManuely (LanguageManager.end, end.gameObject.GetComponent<RectTransform> ().rect.size, end);
			end.text = GlobalVariables.FixArabic (end.text);

			moreGames.text = GlobalVariables.SplitRowsManuely (LanguageManager.moreGames, moreGames.gameObject.GetComponent<RectTransform> ().rect.size, moreGames);
			moreGames.text = GlobalVariables.FixArabic (moreGames.text);

			watchVideo.text = GlobalVariables.SplitRowsManuely (LanguageManager.watchVideo, watchVideo.gameObject.GetComponent<RectTransform> ().rect.size, watchVideo);
			watchVideo.text = GlobalVariables.FixArabic (watchVideo.text);
		} else {
			end.text = LanguageManager.end;
			moreGames.text = LanguageManager.moreGames;
			watchVideo.text = LanguageManager.watchVideo;

		}


	}

}
