using System.Collections.Generic;

/// <summary>
/// One chapter of the book; name is its 1-based number as text.
/// </summary>
public class StoryChapter
{
	public string name;
	public GlobalEnum.ChapterStatus state;
	public List<StoryScene> listStoryScene = new List<StoryScene>();
}

/// <summary>
/// A scene of a chapter; its items are read from the scene's XML when the scene starts.
/// </summary>
public class StoryScene
{
	public string nameScene;
	public string nameChapter;
	public List<StoryItem> listStoryItems = new List<StoryItem>();
}

public class StoryItem
{
	public GlobalEnum.StoryItemType type;
}

/// <summary>
/// Narator, StoryLine and Response items: lines read one after another.
/// </summary>
public class StoryLine : StoryItem
{
	public List<Line> listLines = new List<Line>();
}

/// <summary>
/// A question with its answers. The chosen answer is the book's current answer index, so an answer
/// restored from the saved "currentAnswer" counts as chosen.
/// </summary>
public class Choices : StoryItem
{
	public Line question;
	public List<Answer> listAnswers = new List<Answer>();

	public Line GetQuestion()
	{
		return question;
	}

	public void SetAnswer(int index)
	{
		GlobalVariables.storyBook.SetCurrentAnswerIndex(index);
	}

	public Answer GetAnswerSelected()
	{
		int index = GlobalVariables.storyBook.GetCurrentAnswerIndex();
		if (index >= 0 && index < listAnswers.Count)
			return listAnswers[index];
		return null;
	}

	public StoryLine GetResponse()
	{
		return GetAnswerSelected().response;
	}
}

public class Answer
{
	public string textAnswer;
	public string tex;
	public List<ActionStory> actions = new List<ActionStory>();
	public StoryLine response = new StoryLine { type = GlobalEnum.StoryItemType.Response };
}

public class Line
{
	public string actor;
	public GlobalEnum.ActorEmotion emotion;
	public string textLine;
	public List<ActionStory> actions = new List<ActionStory>();
}

public class ActionStory
{
	public string name;
	public string value;
}
