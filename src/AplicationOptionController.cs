/*
 * Runs the options menu. On Start it sets the sound button sprite from SoundManager.soundOn and
 * applies the saved language by finding its button. Each toggle changes the SoundManager state and
 * the sprite in the same call, so the icon matches the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AplicationOptionController : MonoBehaviour
{
	//Sound
	public Image soundButton;

	//Language
	public Image curentlanguageImage;
	public Transform btnLanguageHolder;

	public Sprite sprtSoundOn;

	public Sprite sprtSoundOff;

	public Text inputName;

	void Awake ()
	{
			
	}

	void Start ()
	{
		//Sound
		SetStartSound ();
		//Language
		SetStartLanguage ();
			
	}

	public void SetLanguage (GameObject button)
	{
		// After the switch, the story book's items are cleared so no items loaded in the previous
		// language are kept.
		LanguageManager.Instance.SetChangeLanguageSceneMenu(button.name);
		//for oher language
		GlobalVariables.storyBook.ClearAllStoryItems();
	}    

	/// <summary>
	/// The button is found by GlobalVariables.playerLanguage, which must match a child name of
	/// btnLanguageHolder.
	/// </summary>
	void SetStartLanguage ()
	{
		// Transform.Find returns null when no child has this name, and reading .gameObject from
		// that null then throws.
		GameObject btnUni = btnLanguageHolder.Find (GlobalVariables.playerLanguage).gameObject;
		SetLanguage (btnUni);
	}

	public void SetStartSound ()
	{
		if (!SoundManager.soundOn) {
			SetSoundOff ();
		} else {
			SetSoundOn ();
		}
	}

	public void SetSound ()
	{
		if (SoundManager.soundOn) {
			SetSoundOff ();
		} else {
			SetSoundOn ();
		}
	}

	void SetSoundOn ()
	{
		SoundManager.SoundOn ();
		soundButton.sprite = sprtSoundOn;
			

	}

	void SetSoundOff ()
	{
		SoundManager.SoundOff ();
		soundButton.sprite = sprtSoundOff;
	}

	public void RateApp ()
	{
		// Opens the Android market page for the package name that AndroidNativeFunctions reports
		// for this app.
		Application.OpenURL ("market://details?id=" + AndroidNativeFunctions.GetAppInfo ().packageName);
	}

	public void SetName (Text txtName)
	{
		
		GlobalVariables.SetMyName (txtName.text);
	}
}
