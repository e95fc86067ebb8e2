using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// Minimal LanguageBase subclass: SetList only calls Inicijalizacija, and OnLanguageChange only
/// calls SetFont.
/// </summary>
public class Language_PopUpTemplate : LanguageBase {

	protected override void SetList() {
		Inicijalizacija();

	}

	public override void OnLanguageChange() {
		SetFont();


	}

}
