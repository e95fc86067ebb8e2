using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes behind the transition cover: closing the cover sets where to go, and the cover's
/// closing animation calls the matching ...After method.
/// </summary>
public class ScenaControler : MonoBehaviour
{
	void Start()
	{
		if (SceneManager.GetActiveScene().name == "MainMenu")
		{
			RefreshChapterInterface();
			if (GlobalVariables.ShowStartLanguage())
			{
				GameObject startLanguage = GetComponentInChildren<Language_StartLanguage>(true).gameObject;
				startLanguage.SetActive(true);
				GetComponent<MenuManager>().PlayOpenSingleAnimaton(startLanguage.GetComponent<Animator>());
			}
		}
	}

	public void GoToNextScene()
	{
		GlobalVariables.isNextScene = 1;
		CloseTransitionCover();
	}

	public void GoToEndMenu()
	{
		GlobalVariables.isNextScene = 2;
		CloseTransitionCover();
	}

	void CloseTransitionCover()
	{
		GameObject.Find("Canvas/Panel/TransitionCover").GetComponent<Animator>().SetBool(MenuManager.anim_isOpen, false);
	}

	public void GoToNextSceneAfterAnima()
	{
		SceneManager.LoadScene(GlobalVariables.storyBook.GetCurrentScene().nameScene);
	}

	/// <summary>
	/// The book is already at the next chapter, whose 0-based index is the finished chapter's number.
	/// </summary>
	public void GoToEndMenuAfterAnim()
	{
		int finishedChapter = GlobalVariables.storyBook.GetCurrentNumOfChapter();
		PlayerPrefs.SetInt("Chapter" + finishedChapter + "Completed", 1);
		GlobalVariables.storyBook.SetChapterFreeToUnlock(finishedChapter);
		GlobalVariables.SaveCurrentProgress();
		SceneManager.LoadScene("EndMenu");
	}

	public void GoToHomeAfterAnim()
	{
		SceneManager.LoadScene("MainMenu");
	}

	public void RefreshChapterInterface()
	{
		ScrolItemChapter[] items = GetComponentsInChildren<ScrolItemChapter>(true);
		for (int i = 0; i < items.Length && i < GlobalVariables.storyBook.listChapter.Count; i++)
		{
			items[i].SetData(GlobalVariables.storyBook.listChapter[i]);
		}
	}
}
