using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Registers btnShare for localization, but a language change only calls SetFont. The button's text
/// is never assigned here.
/// </summary>
public class Language_PopUpShare: LanguageBase {
	public Text btnShare;

	protected override void SetList() {
		Inicijalizacija();
		listTextStructure.Add (new TextStructure(btnShare));
	}

	public override void OnLanguageChange() {
		SetFont();


	}

}
