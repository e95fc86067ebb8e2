using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current line letter by letter under the speaker's name; Next finishes the typing or
/// asks the story for the next line.
/// </summary>
public class TextBox : MonoBehaviour
{
	public Button btnNext;
	public Text text;
	public Text actorName;
	public float letterDelay = 0.02f;

	StoryManager _storyManager;
	string fullText = string.Empty;
	bool typing;

	void Awake()
	{
		_storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
	}

	public void ShowLine(Line line)
	{
		StopCoroutine("TypeLine");
		typing = false;
		if (line == null)
			return;

		btnNext.gameObject.SetActive(true);
		actorName.text = line.actor == "Main" ? GlobalVariables.playerName : line.actor;
		fullText = FixText(line.textLine);
		StartCoroutine("TypeLine");
	}

	IEnumerator TypeLine()
	{
		typing = true;
		for (int i = 1; i <= fullText.Length; i++)
		{
			text.text = fullText.Substring(0, i);
			yield return new WaitForSeconds(letterDelay);
		}
		typing = false;
		_storyManager._actorManager.CurrentActorStopTalk();
	}

	public void SetText(string textToShow)
	{
		text.text = FixText(textToShow);
	}

	public void Next()
	{
		SoundManager.PlayClickNext();
		if (typing)
		{
			StopCoroutine("TypeLine");
			typing = false;
			text.text = fullText;
			_storyManager._actorManager.CurrentActorStopTalk();
		}
		else
		{
			_storyManager.Next();
		}
	}

	public void AnimScaleFinish()
	{
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Puts the box under the actor's "HolderTexBox/PositionTexBox"; an object without one keeps it.
	/// </summary>
	public void SetPosition(Transform actor)
	{
		Transform holder = actor.Find("HolderTexBox/PositionTexBox");
		if (holder == null)
			return;
		transform.SetParent(holder);
		GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

	static string FixText(string textToFix)
	{
		if (LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
			return GlobalVariables.FixArabic(textToFix);
		return textToFix;
	}
}
