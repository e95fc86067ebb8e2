/*
 * Loads a language's captions from an XML resource into static string fields by reflection,
 * records the choice and tells every active screen to refresh. GetFont then picks the font for the
 * chosen language.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using ZalveTiaLib.Asets.ZalveTiaLib.PopUp;

/// <summary>
/// The captions of the chosen language, read from Resources/Languages/&lt;code&gt;.xml.
/// </summary>
public class LanguageManager : MonoBehaviour
{
	public static LanguageManager Instance;
	public static string chosenLanguage;

	public static string areYouSure, yes, no, end, moreGames, watchVideo, insertName, player, subTitle, mainTitle;
	public static string settings, sound, rate, setName, support, language, chooseLanguage, youNeedToComplete;
	public static string teenageCrush, play, unlockChapter, toBeContinue;
	public static string[] chapterNames;

	public Font latinFont;
	public Font arabicFont;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetChangeLanguageSceneMenu(GlobalVariables.playerLanguage);
	}

	/// <summary>
	/// Loads the language's captions, saves the choice and shows it on every open screen.
	/// </summary>
	public void SetChangeLanguageSceneMenu(string code)
	{
		XmlDocument captions = new XmlDocument();
		captions.LoadXml(Resources.Load<TextAsset>("Languages/" + code).text);
		List<string> names = new List<string>();
		foreach (XmlElement caption in captions.DocumentElement.ChildNodes)
		{
			if (caption.Name == "chapterName")
				names.Add(caption.InnerText);
			else
				typeof(LanguageManager).GetField(caption.Name).SetValue(null, caption.InnerText);
		}
		chapterNames = names.ToArray();
		chosenLanguage = code;
		GlobalVariables.SetMyLanguge(code);

		// FindObjectsOfType returns active objects only, so inactive screens are not refreshed
		// here.
		foreach (LanguageBase screen in FindObjectsOfType<LanguageBase>())
			screen.OnLanguageChange();
		foreach (ScenaControler scena in FindObjectsOfType<ScenaControler>())
			scena.RefreshChapterInterface();
	}

	public Font GetFont()
	{
		// _ar and _ir use the Arabic font; any other code, or no language yet, uses the Latin one.
		return chosenLanguage == "_ar" || chosenLanguage == "_ir" ? arabicFont : latinFont;
	}
}
