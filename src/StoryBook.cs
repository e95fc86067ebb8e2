/*
 * Holds the story as chapters, which hold scenes, which hold story items and then lines, plus a
 * dictionary of actor data. It also keeps a cursor of five indexes: chapter, scene, item, line and
 * answer. The GetCurrent methods index down this hierarchy and return null once any index passes
 * the end of its list. The GetNext methods advance one level and reset the levels below it.
 * GlobalVariables saves the cursor to PlayerPrefs and restores it through the Set methods. Chapter
 * states are written both here and to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryBook
{
	public List<StoryChapter> listChapter;	//<! more ChapterData = StoryBook
	public Dictionary<string, ActorData> dicActorsData;

	public int currentChapter;
	public int currentScene;
	public int currentStoryItem;	//!< sub _story
	public int currentLine;			    //!< List<Line> line
	public int currentAnswerIndex = -1; //!< sub_choise

	//constructor
	public StoryBook ()
	{
		listChapter = new List<StoryChapter>();
		dicActorsData = new Dictionary<string,ActorData>();
		currentScene = 0;
	}

	#region current info
	/// <summary>
	/// Gets the current story type (Narator, Story -> StoryLine, Chioces, Response, ChioicesCustomization)
	/// </summary>
	/// <returns>The current type.</returns>
	public GlobalEnum.StoryItemType GetCurrentType()
	{
		// A missing item, because some index runs past its list, is reported as TheEnd.
		StoryItem story = GetCurrentStoryItem();
		if( story != null)
		{
			//type == Choices , aber player hat schon was gewählt ==> Response
			if( (story.type == GlobalEnum.StoryItemType.Choices) ||
				(story.type == GlobalEnum.StoryItemType.ChoicesCustomization))
			{
				
				// A Choices item whose answer is already selected reports Response, so callers
				// show the reply lines instead of the question.
				if( ((Choices)story).GetAnswerSelected() != null)
				{
					return GlobalEnum.StoryItemType.Response;
				}
			}
			return GetCurrentStoryItem().type;
		}
		return GlobalEnum.StoryItemType.TheEnd;
	}

	public StoryChapter GetCurrentChapter()
	{
		// An index equal to or above the count is logged and gives null. The scene and line
		// getters pass that null on.
		if( currentChapter < listChapter.Count)
			return listChapter[currentChapter];
		Debug.LogError("currentChapter < listChapter.Count");
		return null;
	}

	public StoryChapter GetNextChapter()
	{
		currentLine = 0;
		currentStoryItem = 0;
		currentAnswerIndex = -1;
		currentScene = 0;
		currentChapter++;
		return GetCurrentChapter();
	}

	public StoryScene GetCurrentScene()
	{
		StoryChapter chapter = GetCurrentChapter();
		if( chapter != null)
		{
			if( currentScene < chapter.listStoryScene.Count)
				return chapter.listStoryScene[currentScene];
			return null;
		}
		
		return null;
	}

	/// <summary>
	/// GlobalVariables.GetNextScene still reads the old currentScene to find the stored jump. It
	/// must run before the index changes, and it works on GlobalVariables.storyBook, not on this
	/// instance.
	/// </summary>
	public StoryScene GetNextScene()
	{
		currentLine = 0;
		currentStoryItem = 0;
		currentAnswerIndex = -1;
		currentScene = GlobalVariables.GetNextScene();
		SetCurrentScene(currentScene);
		
		return GetCurrentScene();
	}

	private StoryItem GetCurrentStoryItem()
	{
		StoryScene scene = GetCurrentScene();
		if( scene != null)
		{
			if( currentStoryItem < scene.listStoryItems.Count)
			{
				return scene.listStoryItems[currentStoryItem];
			}
			return null;
		}
		return null;
	}

	public StoryItem GetNextStoryItem()
	{
		currentLine = 0;
		currentStoryItem++;
		currentAnswerIndex = -1;
		return GetCurrentStoryItem();
	}

	/// <summary>
	/// The current item must be Choices, or the cast throws. The same holds for GetCurrentQuestion
	/// and SetAnswer.
	/// </summary>
	public List<Answer> GetListAnswer()
	{
		return ((Choices)GetCurrentStoryItem()).listAnswers;
	}

	public Line GetCurrentQuestion()
	{
		return ((Choices)GetCurrentStoryItem()).GetQuestion();
	}

	public Line GetCurrentLine()
	{
		StoryItem item = GetCurrentStoryItem();
		if( item != null)
		{
			if( (item.type != GlobalEnum.StoryItemType.Choices) && 
				(item.type != GlobalEnum.StoryItemType.ChoicesCustomization)) //normale story
			{
				if( item.type != GlobalEnum.StoryItemType.Response) {
					// Leaving a choice for ordinary narration clears the answer index on the
					// global book.
					GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
				}
				//hier ist klar es sind StoryLine items, wie StoryLine&Narator
				if( currentLine < ((StoryLine)item).listLines.Count)
					return ((StoryLine)item).listLines[currentLine];
			}
			else if( ((Choices)item).GetAnswerSelected() != null) //wenn der player schon sein wahl hat getroffen
			{
                if (currentLine < ((Choices)item).GetResponse().listLines.Count)
                    return ((Choices)item).GetResponse().listLines[currentLine];
			}
			else if( currentLine == 0) //normale choise, (die fragen), game wartet auf einen wahl
			{
				return ((Choices)item).GetQuestion();
			}
		}
		return null;
	}

	public Line GetNextLine()
	{
		currentLine ++;
		return GetCurrentLine();
	}

	public ActorData GetActorData(string name)
	{
		if( dicActorsData.ContainsKey(name))
		{
			return dicActorsData[name];
		}
		return null;
	}
	#endregion current info

	#region Koordinaten
	public int GetCurrentNumOfChapter()
	{
		// Only a value strictly above the count triggers ResetStory. A value equal to the count is
		// returned as is.
		if( currentChapter > listChapter.Count)
			GlobalVariables.ResetStory();
		return currentChapter;
	}
	public int GetCurrentNumOfScene()
	{
		return currentScene;
	}
	public int GetCurrentNumOfStoryItem()
	{
		return currentStoryItem;
	}
	public int GetCurrentNumOfLine()
	{
		return currentLine;
	}
	public int GetCurrentAnswerIndex()
	{
		return currentAnswerIndex;
	}
	#endregion

	#region Sets
	public void SetChapterUnlock(StoryChapter data)
	{
		int index = listChapter.IndexOf(data);
		// Index 0 and a chapter not in the list (-1) are both ignored.
		if( index > 0)
		{
			SetChapterUnlockAtIndex(index);
		}
	}

    public void SetChapterFreeToUnlock(int index)
    {
        if (index < listChapter.Count)
        {
            // Only a chapter currently in the Lock state changes. Unlocked, ended or already
            // offered chapters keep their state. SetChapterFreeToBuy follows the same rule.
            if( listChapter[index].state == GlobalEnum.ChapterStatus.Lock)
            {
				listChapter[index].state = GlobalEnum.ChapterStatus.FreeToUnlock;
            	GlobalVariables.SetChapterStatus(index,  GlobalEnum.ChapterStatus.FreeToUnlock);
			}
        }
    }

    public void SetChapterFreeToBuy(int index)
    {
        if (index < listChapter.Count)
        {
            if( listChapter[index].state == GlobalEnum.ChapterStatus.Lock)
            {
				listChapter[index].state = GlobalEnum.ChapterStatus.inApp;
            	GlobalVariables.SetChapterStatus(index,  GlobalEnum.ChapterStatus.inApp);
			}
        }
    }

	public void SetChapterUnlockAtIndex(int index)
	{
		SetChapterStatus(index,  GlobalEnum.ChapterStatus.Unlock);
	}

	private void SetChapterStatus(int index, GlobalEnum.ChapterStatus status)
	{
		// Out-of-range indexes change nothing, in memory or in storage.
		if( index < listChapter.Count)
		{
			listChapter[index].state = status;
			GlobalVariables.SetChapterStatus(index,  status);
		}
	}

	public void SetCurrentChapter(int current)
	{
		currentChapter = current;
	}
	public void SetCurrentScene(int current)
	{
		currentScene = current;
	}
	public void SetCurrentStoryItem(int current)
	{
		currentStoryItem = current;
	}
	public void SetCurrentLine(int current)
	{
		currentLine = current;
	}
	public void SetCurrentAnswerIndex(int current)
	{
		currentAnswerIndex = current;
	}
	public List<ActionStory> SetAnswer(int index)
	{
		// The line index is reset so reading restarts at the first line of the chosen answer's
		// response.
		currentLine = 0;
		currentAnswerIndex = index;
		((Choices)GetCurrentStoryItem()).SetAnswer(index);
		return ((Choices)GetCurrentStoryItem()).GetAnswerSelected().actions;
	}
	#endregion Sets

    /// <summary>
    /// Provjerava da li je doslo do promjena polja u Parser.Story i podesava doficnu prici
    /// </summary>
    public void CheckUpdate()
    {
        // Does nothing past the last scene. Otherwise, the current scene is handed to
        // GeneralSettings.Instance.UpdateXML.
        StoryScene storyScene = GetCurrentScene();
        if (storyScene != null)
            GeneralSettings.Instance.UpdateXML(storyScene);

    }	

	//only for Testing and fixing
	public void ReadCurrentScene()
	{
		StoryScene storyScene = GetCurrentScene();
		if( storyScene != null)
			Parser.ReadXMLScene(storyScene);
		else
			Debug.LogError("THE END OF STORY!!!!");
	}
	
	/// <summary>
	/// Empties every scene's items but keeps the chapters and scenes themselves.
	/// </summary>
	public void ClearAllStoryItems()
	{
		foreach (StoryChapter chapter in listChapter) {
			foreach (StoryScene scene in chapter.listStoryScene) {
				scene.listStoryItems.Clear();
			}
		}
	}
}

public class ActorData
{
	public string name;
	public string texture;
	public GlobalEnum.ActorEmotion emotion;
	public string clothes;
	public string hair;
	public string makeUp;
	public bool isAnima2D;

	/// <summary>
	/// Actor main , kostuem myclothes, Hairstyle
	/// </summary>
	public ActorData()
	{
		name = "Me";
		texture = "actor_0";
		emotion = GlobalEnum.ActorEmotion.Neutral;
		clothes = "Default";
		hair = "Straight";
		makeUp = "NoMakeUp";
		isAnima2D = false;
	}

	/// <summary>
	/// Only isAnim == 1 enables isAnima2D. Any other value gives false.
	/// </summary>
	public ActorData(string name, string texture, int isAnim)
	{
		this.name = name;
		this.texture = texture;
		emotion = GlobalEnum.ActorEmotion.Neutral;
		clothes = "Default";
		hair = "Straight";
		makeUp = "NoMakeUp";
		isAnima2D = isAnim == 1;
	}
}
