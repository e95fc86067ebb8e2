using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Registers no labels after Inicijalizacija, and a language change only calls SetFont.
/// </summary>
public class Language_PopUpAlert : LanguageBase {

	protected override void SetList() {
		Inicijalizacija();

	}

	public override void OnLanguageChange() {
		SetFont();


	}

}
