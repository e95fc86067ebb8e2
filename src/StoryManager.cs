/*
 * Plays the shared story book line by line and handles its choice prompts. Start refreshes
 * GlobalVariables.storyBook, reads the current scene after 0.5 s and shows the first line after
 * 0.7 s. Next and StartStory pass a line to Show, which renders it. A null line opens one of two
 * choice panels or moves on to the next item, scene, chapter or story end. Answer clicks go back
 * to the book through SetAnswer, their returned actions run, and playback resumes with StartStory.
 * In auto-story mode, choices and moment overlays are handled without input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{

	public MenuManager _menuManager;
	public ActorManager _actorManager;
	public ActionManager _actionManager;

	public TextBox _textBox;
	public GameObject _blackCoverChoiceser;

	public GameObject choiceser;
	public GameObject choiceserHairClothes;
	public GameObject choiceserTextHolder;
	public List<GameObject> listBtnAnswers;
	public List<GameObject> listBtnAnswersHairClothes;
	public Sprite[] listAnswerThumbs;
	public GameObject gm;

	/// <summary>
	/// Position and parent of the text box, captured once when a choice animation starts;
	/// isSetOldValue guards the capture.
	/// </summary>
	private Vector3 oldChoiceserTextHolder = Vector3.zero;
	private Transform oldChoiceserParent = null;

	/// <summary>
	/// Index into listBtnAnswersHairClothes of the highlighted answer. The value -1 means none, and
	/// it is also what IndexOf returns for a button not in the list.
	/// </summary>
	private int selectedAnswer = -1;

	public int preChoise = - 1;
  
	bool isSetOldValue = false;

	void Start ()
	{
		
		GlobalVariables.storyBook.CheckUpdate();
		// The delays are fixed, so the scene is read at 0.5 s, before the first line is shown at
		// 0.7 s.
		Invoke("ReadScene",0.5f);
		Invoke("StartStory", 0.7f);
	}

	void ReadScene()
	{
		GlobalVariables.storyBook.ReadCurrentScene();
	}
	public void ResetStory()
	{
		GlobalVariables.ResetStory();
		StartStory();
	}

	public void StartStory()
	{
		Line line = GlobalVariables.storyBook.GetCurrentLine();

		Show(line);
	}

    
	public void Next() //clickom button next se pokrece ovaj metod, cita se sledeca story linija iz knjige
	{

		Line line = GlobalVariables.storyBook.GetNextLine();

		Show(line);
	}

	public void Show(Line _line)
	{
		if (_line != null)
		{
			_textBox.ShowLine(_line); //stampanje slova i pokretanje muzike iz TxtBox skripte
			_actorManager.SetActor(_line); //pokretanje animacije glumaca (foot,body,hair...)
			foreach (ActionStory actionStory in _line.actions) // pokretanje akcija story linije (albumTarget , playerWear, hairStyle ...)
			{
				_actionManager.DoAction(actionStory); 
			}

			// Exact text match: only a line reading THE END !!! hides Next, so the reader cannot
			// advance past it.
			if (_line.textLine == "THE END !!!")
			{
				_textBox.btnNext.gameObject.SetActive(false);
			}

			
		}
		else
		{
			// A null line means the current item has no line to show here. Choice items open a
			// panel and wait for a click instead of advancing.
			if (GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.Choices)
			{
				ShowChoiceser();
			}
			else if (GlobalVariables.storyBook.GetCurrentType() == GlobalEnum.StoryItemType.ChoicesCustomization)
			{
				ShowChoiceserHairClothes();
			}
			else
			{
				// Any other exhausted item moves the book on, and Show runs again on the new
				// item's current line. This repeats until a line, a choice or the end of the scene
				// is reached. For example, if the next item is a Choices item and its current line
				// is null, the second call opens ShowChoiceser.
				StoryItem storyItem = GlobalVariables.storyBook.GetNextStoryItem();

				if (storyItem != null) //cita se sledeci story item iz knjige
				{
					Show(GlobalVariables.storyBook.GetCurrentLine()); //ova metoda se ponovo poziva , rekurzivne provere
				}
				else
				{
					
					EndOfScene();
				}
			}
		}
	}

	public void EndOfScene()
	{
		// Next is hidden first so no click can advance while the scene change runs.
		_textBox.btnNext.gameObject.SetActive(false);

		StoryScene nextScene = GlobalVariables.storyBook.GetNextScene(); //sledeca story scena

		// Progress is saved before leaving, and the Canvas object must carry a ScenaControler for
		// the switch.
		if (nextScene != null)
		{
			Aplikacija.Instance.SaveProgress();
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		}
		else
			EndOfChapter(); //nema vise story scena u poglavlju , provera da li ima jos poglavlja
	}

	public void EndOfChapter()
	{
		// Progress is saved before the next chapter is looked up. A following chapter leads to the
		// end menu, not straight into its first scene.
		Aplikacija.Instance.SaveProgress();
		StoryChapter nextChapter = GlobalVariables.storyBook.GetNextChapter();

		if (nextChapter != null)
		{
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();
		}

		else
			EndOfStory();
	}

	public void EndOfStory()
	{
		// Outside MainMenu the end menu is shown; inside MainMenu the story is reset and the next
		// scene loaded.
		if (SceneManager.GetActiveScene().name != "MainMenu")
		{
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToEndMenu();

		}
		else
		{
			GlobalVariables.ResetStory();
			GameObject.Find("Canvas").GetComponent<ScenaControler>().GoToNextScene();
		}
	}

	/// <summary>
	/// Runs after this frame's animations have moved the text box. While isChoserAnima is 1, the
	/// box is placed in choiceserTextHolder whenever its world y is at or below the holder's. For
	/// other positive values, isSetOldValue is cleared once the box is back at or below its stored
	/// y, so the next animation captures fresh values.
	/// </summary>
	void LateUpdate()
	{
		if (GlobalVariables.isChoserAnima > 0)
		{
			if (!isSetOldValue)
			{
				oldChoiceserTextHolder = _textBox.transform.position;
				oldChoiceserParent = _textBox.transform.parent;

				isSetOldValue = true;
			}

			if (GlobalVariables.isChoserAnima == 1)
			{
				if (_textBox.transform.position.y <= choiceserTextHolder.transform.position.y)
				{
					_textBox.transform.SetParent(choiceserTextHolder.transform);
					// Local offset of 20 by 10 inside the holder, keeping the box's current z.
					_textBox.transform.localPosition = new Vector3(20, 10, _textBox.transform.localPosition.z);
				}
			}
			else
			{
				if (_textBox.transform.position.y <= oldChoiceserTextHolder.y)
					isSetOldValue = false;
                 
			}
		}
	}

	/// <summary>
	/// Fills four answer slots from the book's current answer list; answers past the fourth get no
	/// button.
	/// </summary>
	public void ShowChoiceser()
	{

		choiceser.gameObject.SetActive(true);
		_menuManager.PlayOpenSingleAnimaton(choiceser.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(false);
		_textBox.ShowLine(null);
		_textBox.SetText(GlobalVariables.storyBook.GetCurrentQuestion().textLine);
		_actorManager.SetActor(GlobalVariables.storyBook.GetCurrentQuestion());

		_actorManager.CurrentActorStopTalk();
		_blackCoverChoiceser.SetActive(true);

		List<Answer> listAnswer = GlobalVariables.storyBook.GetListAnswer();

		for (int i = 0; i < 4; i++)
		{
			if (i < listAnswer.Count)
			{
				listBtnAnswers[i].gameObject.SetActive(true);

				string ansTxt = listAnswer[i].textAnswer;
              
				// For the _ar and _ir language codes the text goes through
				// GlobalVariables.FixArabic before display.
				if (LanguageManager.chosenLanguage == "_ar" ||
                    LanguageManager.chosenLanguage == "_ir")
				{
					ansTxt = GlobalVariables.FixArabic(ansTxt);
				}
              
              

				listBtnAnswers[i].transform.Find("Text").GetComponent<Text>().text = ansTxt;

				Color color = Color.white;

				// A tex containing Color_ is cut back to the part before its first underscore. The
				// cut is stored on the Answer itself, so later reads see the short value. For
				// example, "Color_Red" has its first underscore at index 5, the switch sees "Red",
				// and tex becomes "Color".
				if (listAnswer[i].tex.Contains("Color_"))
				{
					int indexOf = listAnswer[i].tex.IndexOf('_');
					switch (listAnswer[i].tex.Substring(indexOf + 1))
					{
						case "Red":
						{
							color = new Color(200f / 255f, 41f / 255f, 41f / 255f, 255f / 255f);
							break;
						}
						case "Blue":
						{						
							color = new Color(56f / 255f, 146f / 255f, 190f / 255f, 255f / 255f);
							break;
						}
						case "Black":
						{
                            
							color = new Color(0, 0, 0, 255f / 255f);
							break;
						}
						case "Pink":
						{
							color = new Color(233f / 255f, 154f / 255f, 214f / 255f, 255f / 255f);
							break;
						}
						case "Yellow":
						{
						
							color = new Color(255f / 255f, 230f / 255f, 34f / 255f, 255f / 255f);
							break;
						}
					}
                
					listAnswer[i].tex = listAnswer[i].tex.Substring(0, indexOf);
				}
			}
			else
			{
				// Unused slots are hidden and get a placeholder label of Answer plus the slot
				// index, e.g. Answer3.
				listBtnAnswers[i].gameObject.SetActive(false);
				listBtnAnswers[i].transform.Find("Text").GetComponent<Text>().text = "Answer" + i;
			}
		}
        
		// Auto mode clicks an answer itself. It starts at autoChoise and steps down until
		// Choiceser's child at index 3 plus that value is active. For example, autoChoise 3 with
		// two answers finds children 6 and 5 hidden and clicks child 4, the second answer.
		if (GlobalVariables.autoStory)
		{
			int i = GlobalVariables.autoChoise;

			while (!(GameObject.Find("Choiceser").transform.GetChild(3+i).gameObject.activeSelf))
			{
				i = i - 1;
			}

			GameObject.Find("Choiceser").transform.GetChild(3+i).GetComponent<Button>().onClick.Invoke();
		}
	}

	public void ShowChoiceserHairClothes()
	{
		// Sets the scrollbar value to 1 and clears the previous selection and its highlights
		// before the panel is filled.
		choiceserHairClothes.SetActive(true);
		choiceserHairClothes.transform.Find("Mask/ScrollRect/Scrollbar").GetComponent<Scrollbar>().value = 1;
		selectedAnswer = -1;
        
		for (int i = 0; i < listBtnAnswersHairClothes.Count; i++)
		{
			listBtnAnswersHairClothes[i].transform.Find("Selection").GetComponent<Image>().enabled = false;
		}
        
		_menuManager.PlayOpenSingleAnimaton(choiceserHairClothes.GetComponent<Animator>());
		_textBox.btnNext.gameObject.SetActive(false);
		_textBox.ShowLine(null);
		_textBox.SetText(GlobalVariables.storyBook.GetCurrentQuestion().textLine);
		_actorManager.SetActor(GlobalVariables.storyBook.GetCurrentQuestion());
       
		_actorManager.CurrentActorStopTalk();
		_actorManager.MoveActorForMenu();
       
		List<Answer> listAnswer = GlobalVariables.storyBook.GetListAnswer();

       
		// Four or more answers turn on scrolling and the down arrow; fewer turn both off.
		if (listAnswer.Count < 4)
		{
			choiceserHairClothes.GetComponent<ChoiceserCustomizationController>().scrollEnabled = false;
			choiceserHairClothes.GetComponent<ChoiceserCustomizationController>().arrowDown.SetActive(false);
		}
		else
		{
			choiceserHairClothes.GetComponent<ChoiceserCustomizationController>().scrollEnabled = true;
			choiceserHairClothes.GetComponent<ChoiceserCustomizationController>().arrowDown.SetActive(true);
		}
        
        
		// The header picture depends only on the first answer's tex: Clothes, Hair or Costume,
		// checked in that order, and MakeUp for anything else. At least one answer is needed,
		// since listAnswer[0] is read.
		if (listAnswer[0].tex.Contains("Clothes"))
		{
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageClothes").GetComponent<Image>().enabled = true;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageHair").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageMakeUp").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageCostume").GetComponent<Image>().enabled = false;
           
		}
		else if (listAnswer[0].tex.Contains("Hair"))
		{
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageClothes").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageHair").GetComponent<Image>().enabled = true;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageMakeUp").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageCostume").GetComponent<Image>().enabled = false;
           
		}
		else if (listAnswer[0].tex.Contains("Costume"))
		{
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageClothes").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageHair").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageMakeUp").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageCostume").GetComponent<Image>().enabled = true;
		}
        
		else
		{
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageClothes").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageHair").GetComponent<Image>().enabled = false;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageMakeUp").GetComponent<Image>().enabled = true;
			choiceserHairClothes.transform.Find("HeaderImageHolder/ImageCostume").GetComponent<Image>().enabled = false;
		}
        
		for (int i = 0,count=listBtnAnswersHairClothes.Count; i < count; i++)
		{
			if (i < listAnswer.Count)
			{
				listBtnAnswersHairClothes[i].gameObject.SetActive(true);

				string ansTxt = listAnswer[i].textAnswer;

				if (LanguageManager.chosenLanguage == "_ar"||
                    LanguageManager.chosenLanguage == "_ir")
				{
					ansTxt = GlobalVariables.FixArabic(ansTxt);
				}
    
				listBtnAnswersHairClothes[i].transform.Find("Text").GetComponent<Text>().text = ansTxt;

				// A thumbnail is looked up as Thumb_ plus tex first, then as tex alone. If neither
				// is found, the Selection object is hidden and the thumb cleared.
				Sprite thumb = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, "Thumb_" + listAnswer[i].tex);
				if (thumb == null)
				{
					thumb = GlobalVariables.GetSpriteFromSpriteArray(listAnswerThumbs, listAnswer[i].tex);
				}

				if (thumb != null)
				{
					listBtnAnswersHairClothes[i].transform.Find("Selection").gameObject.SetActive(true);
					listBtnAnswersHairClothes[i].transform.Find("Thumb").GetComponent<Image>().sprite = thumb;
				}
				else
				{
					listBtnAnswersHairClothes[i].transform.Find("Selection").gameObject.SetActive(false);
					listBtnAnswersHairClothes[i].transform.Find("Thumb").GetComponent<Image>().sprite = null;
				}
			}
			else
			{
				listBtnAnswersHairClothes[i].gameObject.SetActive(false);
			}
		}

	  
		// Auto mode selects the first answer button through a fixed child path under
		// ChoiceserCustomizationWithScroll. It then confirms through the StoryManager on the
		// Aplikacija object.
		if (GlobalVariables.autoStory)
		{
			SelectAnswerHairClothes(GameObject.Find("ChoiceserCustomizationWithScroll").transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).gameObject);
			GameObject.Find("Aplikacija").GetComponent<StoryManager>().ConfirmChoseAnswer();
		}
	}
    
	/// <summary>
	/// Waits one frame, then opens each active answer button in turn, with half a second before
	/// each one.
	/// </summary>
	IEnumerator AnswerAnimation()
	{

		yield return null;
		for (int i = 0; i < listBtnAnswers.Count; i++)
		{
			if (listBtnAnswers[i].gameObject.activeSelf)
			{

				yield return new WaitForSeconds(0.5f);
				_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
			}
		}
	}

	public void AnswerAnimation(int i)
	{
		if (listBtnAnswers[i].gameObject.activeSelf)
		{
			_menuManager.PlayOpenSingleAnimaton(listBtnAnswers[i].GetComponent<Animator>());
		}
	}

	// CLICK SERJA IZABIRE ODGOVERE

	public void ChoseAnswer(GameObject goBtn)
	{
		List<ActionStory> actionStories = null;

		// IndexOf returns -1 for a button outside listBtnAnswers; then no answer is set and no
		// actions run.
		int index = listBtnAnswers.IndexOf(goBtn);

		if (index >= 0)
		{
			actionStories = GlobalVariables.storyBook.SetAnswer(index);
		}
        
		// Puts the text box, which LateUpdate moved into the choice panel, back under the main
		// actor's holder with its anchored position zeroed.
		_textBox.transform.SetParent(GameObject.Find("Canvas/Panel/Talk/Actor_Main/HolderTexBox/PositionTexBox").transform);
		_textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		_textBox.SetText("");
		_blackCoverChoiceser.SetActive(false);
		_menuManager.PlayStopSingleAnimaton(choiceser.GetComponent<Animator>());
		// The next line is shown before the answer's actions run, so those actions apply on top of
		// it.
		StartStory();
                    
		if (actionStories != null)
		{
			foreach (ActionStory act in actionStories) //izvrsava story akcije vazne za StoryBook
			{
				_actionManager.DoAction(act);
			}
		} 
        

		// Keeps the panel active for one more second after its close animation starts, then
		// DelayDeactivate hides it.
		StartCoroutine("DelayDeactivate",choiceser);
	}
    
	public void SelectAnswerHairClothes(GameObject goBtn)
	{
		selectedAnswer = listBtnAnswersHairClothes.IndexOf(goBtn);

		for (int i = 0; i < listBtnAnswersHairClothes.Count; i++)
		{
			if (i == selectedAnswer)
			{
				listBtnAnswersHairClothes[i].transform.Find("Selection").GetComponent<Image>().enabled = true;
			}
			else
			{
				listBtnAnswersHairClothes[i].transform.Find("Selection").GetComponent<Image>().enabled = false;
			}
		}

		List<ActionStory> actionStories = null;
		if (selectedAnswer >= 0)
		{
			// SetAnswer and its actions run on every tap, before ConfirmChoseAnswer, so tapping
			// several answers records each one in turn.
			actionStories = GlobalVariables.storyBook.SetAnswer(selectedAnswer);
		}
		if (actionStories != null)
		{
			foreach (ActionStory act in actionStories) //izvrsava story akcije vazne za StoryBook
			{
				_actionManager.DoAction(act);
			}
		}
	}
    
	public void ConfirmChoseAnswer()
	{
       
		_blackCoverChoiceser.SetActive(false);
		_menuManager.PlayStopSingleAnimaton(choiceserHairClothes.GetComponent<Animator>());


		// Playback resumes, and the actor moved by MoveActorForMenu when the panel opened returns
		// to its start position.
		StartStory();
        
		_actorManager.BackActorToInitPosition();
	}
   
	/// <summary>
	/// The parameter hides the component's own gameObject, so the passed panel is the one
	/// deactivated.
	/// </summary>
	IEnumerator DelayDeactivate(GameObject gameObject)
	{
		yield return new WaitForSeconds(1);

		gameObject.SetActive(false);
        
	}
	public void PhotoAnimation()
	{
		GameObject foundPhoto = GameObject.Find("Canvas/Panel/Talk/FoundPhoto");
		foundPhoto.SetActive(true);
	}
    
	public void FoundItem()
	{
		GameObject foundItem = GameObject.Find("Canvas/Panel/Talk/FoundItem");
		foundItem.SetActive(true);
	}
    
	public void UnconsciousAnimation()
	{
		GameObject unconscious = GameObject.Find("Canvas/Panel/Talk/Unconscious");
		unconscious.SetActive(true);
	}
    
	public void MomentAnimation()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/Moment");
		moment.SetActive(true);
		// In auto mode, gm keeps the overlay and TurnOfMomentAfter hides it one second later. All
		// moment methods share gm, so it holds only the latest overlay.
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
	public void Moment2Animation()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/Moment2");
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
	public void Moment3Animation()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/Moment3");
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
	public void Moment4Animation()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/Moment4");
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
	public void Moment5Animation()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/Moment5");
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
	public void MomentWithTextAnimation(string momentText)
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/MomentWithText");
		GameObject.Find("Canvas/Panel/Talk/MomentWithText/Frame/Text").GetComponent<Text>().text = momentText;
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}

	public void MomentAnimationShare()
	{
		GameObject moment = GameObject.Find("Canvas/Panel/Talk/MomentShare");
		moment.SetActive(true);
		if (GlobalVariables.autoStory)
		{
			gm = moment;
			Invoke("TurnOfMomentAfter", 1f);
		}
	}
    
    
	public void TurnOfMomentAfter()
	{
		// Hides whichever overlay a moment method stored last in gm.
		gm.SetActive(false);
	}
    


}
