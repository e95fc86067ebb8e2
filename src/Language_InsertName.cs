/*
 * Localizes the name-entry labels insertName and player. SetList registers both after
 * Inicijalizacija. OnLanguageChange applies the font and then assigns LanguageManager.insertName
 * and LanguageManager.player. Under "_ar", each string is row-split to its label's rect and passed
 * through FixArabic; under any other language it is copied directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

public class Language_InsertName : LanguageBase {

	public Text insertName;
	public Text player;


	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(insertName));
		listTextStructure.Add (new TextStructure(player));
	}

	public override void OnLanguageChange() {
		SetFont();

		if (LanguageManager.chosenLanguage == "_ar") {

			insertName.text = GlobalVariables.SplitRowsManuely (LanguageManager.insertName, insertName.gameObject.GetComponent<RectTransform> ().rect.size, insertName);
			insertName.text = GlobalVariables.FixArabic (insertName.text);

			player.text = GlobalVariables.SplitRowsManuely (LanguageManager.player, player.gameObject.GetComponent<RectTransform> ().rect.size, player);
			player.text = GlobalVariables.FixArabic (player.text);

		} else {

			insertName.text = LanguageManager.insertName;
			player.text = LanguageManager.player;

		}


	}

}
