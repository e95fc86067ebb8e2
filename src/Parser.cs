/*
 * Reads XML resources into the story model. ReadXMLBook fills GlobalVariables.storyBook with
 * actors and chapters, and ReadXMLScene later fills one StoryScene's items, building lines,
 * choices, answers and actions through ReadLine and ReadAction. GetElementsByTagName finds
 * matching tags at any depth under the node it is called on.
 */
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the book (actors, chapters and their scenes) and the items of one scene from XML.
/// </summary>
public static class Parser
{
	public static void ReadXMLBook()
	{
		XmlDocument book = new XmlDocument();
		book.LoadXml(Resources.Load<TextAsset>("XML/Book").text);

		foreach (XmlElement actor in book.DocumentElement.GetElementsByTagName("Actor"))
		{
			string name = actor.GetAttribute("name");
			// Actors are keyed by name, so a duplicate name replaces the earlier entry; anim must
			// be an integer or int.Parse throws.
			GlobalVariables.storyBook.dicActorsData[name] = new ActorData(name, actor.GetAttribute("texture"), int.Parse(actor.GetAttribute("anim")));
		}

		// Chapters are appended without clearing the list, so reading the book twice lists each
		// chapter twice.
		foreach (XmlElement chapterNode in book.DocumentElement.GetElementsByTagName("Chapter"))
		{
			StoryChapter chapter = new StoryChapter();
			chapter.name = chapterNode.GetAttribute("name");
			// A state saved as "ChapterStatus_i" wins over the state the book starts with.
			int saved = GlobalVariables.GetChapterStatus(GlobalVariables.storyBook.listChapter.Count);
			// The index is the chapter count before this chapter is added, so 0 for the first. A
			// result of -1 from GetChapterStatus falls back to the book's state attribute.
			chapter.state = (GlobalEnum.ChapterStatus)(saved != -1 ? saved : GlobalEnum.GetEnumType(chapterNode.GetAttribute("state"), typeof(GlobalEnum.ChapterStatus)));
			foreach (XmlElement sceneNode in chapterNode.GetElementsByTagName("Scene"))
			{
				StoryScene scene = new StoryScene();
				scene.nameScene = sceneNode.GetAttribute("name");
				// nameChapter is Chapter plus the name, such as Chapter1, and becomes the folder
				// of the scene's file.
				scene.nameChapter = "Chapter" + chapter.name;
				chapter.listStoryScene.Add(scene);
			}
			GlobalVariables.storyBook.listChapter.Add(chapter);
		}
	}

	/// <summary>
	/// Fills the scene's items in the player's language, from the copy downloaded into the cache
	/// when there is one, else from Resources.
	/// </summary>
	public static void ReadXMLScene(StoryScene scene)
	{
		// For Chapter1, language _us and scene A, file is Chapter1/_us/A_us. The cached copy is
		// then the cache path plus /Chapter1/_us/A_us.xml, and the resource is
		// XML/Chapter1/_us/A_us.
		string file = scene.nameChapter + "/" + GlobalVariables.playerLanguage + "/" + scene.nameScene + GlobalVariables.playerLanguage;
		string cached = Application.temporaryCachePath + "/" + file + ".xml";
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(File.Exists(cached) ? File.ReadAllText(cached) : Resources.Load<TextAsset>("XML/" + file).text);

		// The list is cleared first, so reading a scene again replaces its items instead of adding
		// to them.
		scene.listStoryItems.Clear();
		foreach (XmlElement itemNode in xml.DocumentElement.GetElementsByTagName("Item"))
		{
			GlobalEnum.StoryItemType type = (GlobalEnum.StoryItemType)GlobalEnum.GetEnumType(itemNode.GetAttribute("type"), typeof(GlobalEnum.StoryItemType));
			if (type == GlobalEnum.StoryItemType.Choices || type == GlobalEnum.StoryItemType.ChoicesCustomization)
			{
				Choices choices = new Choices { type = type };
				// SelectSingleNode and SelectNodes look at direct children only. The question is
				// the item's first Line, and an answer's own Lines form its response. An item with
				// no Line makes ReadLine throw on null.
				choices.question = ReadLine((XmlElement)itemNode.SelectSingleNode("Line"));
				foreach (XmlElement answerNode in itemNode.SelectNodes("Answer"))
				{
					Answer answer = new Answer { textAnswer = answerNode.GetAttribute("text"), tex = answerNode.GetAttribute("tex") };
					foreach (XmlElement actionNode in answerNode.SelectNodes("Action"))
						answer.actions.Add(ReadAction(actionNode));
					foreach (XmlElement lineNode in answerNode.SelectNodes("Line"))
						answer.response.listLines.Add(ReadLine(lineNode));
					choices.listAnswers.Add(answer);
				}
				scene.listStoryItems.Add(choices);
			}
			else
			{
				StoryLine storyLine = new StoryLine { type = type };
				foreach (XmlElement lineNode in itemNode.SelectNodes("Line"))
					storyLine.listLines.Add(ReadLine(lineNode));
				scene.listStoryItems.Add(storyLine);
			}
		}
	}

	static Line ReadLine(XmlElement node)
	{
		Line line = new Line();
		line.actor = node.GetAttribute("actor");
		line.emotion = (GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType(node.GetAttribute("emotion"), typeof(GlobalEnum.ActorEmotion));
		line.textLine = node.GetAttribute("text");
		foreach (XmlElement actionNode in node.SelectNodes("Action"))
			line.actions.Add(ReadAction(actionNode));
		return line;
	}

	static ActionStory ReadAction(XmlElement node)
	{
		return new ActionStory { name = node.GetAttribute("name"), value = node.GetAttribute("value") };
	}
}
