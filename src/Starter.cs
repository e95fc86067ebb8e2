/*
 * Handles the switch from splash to main menu: Start loads MainMenu in the background with
 * activation blocked, and ShowMainMenu releases it after the logo animation, at once or after a
 * six-second ad wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.InteropServices;

public class Starter : MonoBehaviour
{
	private AsyncOperation asyncOperation;
	
	bool adsFailedToLoad;
	bool animationFinished;

	[DllImport("__Internal")]
	private static extern void _checkShowAdsOnStart(string status);

	public void LogoAnimationFinishedCallAds()
	{
		animationFinished = true;
     
		if (GeneralSettings.numberOfAppStarts == 1 || adsFailedToLoad)
		{
			AndroidNativeFunctions.currentActivity.Call("CallCheckShowAdsOnStart","false");
			ShowMainMenu();
		}
		else
		{
			AndroidNativeFunctions.currentActivity.Call("CallCheckShowAdsOnStart","true");
			Invoke("ShowMainMenu", 6);
		}
	}

	public void AdsFailedToLoad()
	{
		// Recorded so a later animation end skips the wait; if the animation already ended, the
		// menu opens now.
		adsFailedToLoad = true;
		if (animationFinished)
		{
			ShowMainMenu();
		}
	}

	public void ShowMainMenu()
	{
			asyncOperation.allowSceneActivation = true;
	}


	void Start ()
	{
		asyncOperation = SceneManager.LoadSceneAsync("MainMenu");
		asyncOperation.allowSceneActivation = false;
	}
}
