/*
 * Plays chapters end to end through the UI. Game.Play enters the story, Game.Next advances and
 * returns the shown line, and Game.Click presses named objects. The tests check scene names, shown
 * lines, actor looks and what is saved to PlayerPrefs. Each walk follows the sample story, so
 * every Next count matches its lines, choices and scene jumps, and restarts with keepData show
 * that the saved position and choices come back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    [Fact]
    public void StartUpReachesTheMainMenuWithTheBookLoadedAndTheProgressRestored()
    {
        // A first start counts one app start, loads the chapter states Unlock, Lock and inApp, and
        // shows the language picker.
        Game.Start();
        Assert.Equal("MainMenu", Game.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("numberOfAppStarts"));
        Assert.Equal(new[] { GlobalEnum.ChapterStatus.Unlock, GlobalEnum.ChapterStatus.Lock, GlobalEnum.ChapterStatus.inApp },
            GlobalVariables.storyBook.listChapter.Select(c => c.state));
        Assert.True(GlobalVariables.storyBook.dicActorsData["Main"].isAnima2D);
        Assert.True(Game.Find("Canvas/StartLanguage").activeSelf);
        Assert.Equal("The Rainy Night", Game.Find("Canvas/Chapters/Chapter1/Image/ChapterName").GetComponent<Text>().text);

        PlayerPrefs.SetInt("currentScene", 2);
        PlayerPrefs.SetInt("currentStoryItem", 1);
        PlayerPrefs.Save();
        // The second start counts two, restores the saved scene and item, and no longer shows the
        // language picker.
        Game.Start(keepData: true);
        Assert.Equal(2, PlayerPrefs.GetInt("numberOfAppStarts"));
        Assert.Equal(2, GlobalVariables.storyBook.currentScene);
        Assert.Equal(1, GlobalVariables.storyBook.currentStoryItem);
        Assert.False(Game.Find("Canvas/StartLanguage").activeSelf);
    }

    [Fact]
    public void ReadingAChapterRunsTheLinesActionsAndSavedJumpToTheEndMenu()
    {
        Game.Start();
        Game.Play();
        Assert.Equal("scene_1", Game.Scene);
        Assert.Equal("Rain taps on the office window as the door creaks open.", Game.Line);
        Assert.True(Game.Find("SoundManager/Door").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Another case, another rainy night.", Game.Next());
        Assert.Equal("Player", Game.One<TextBox>().actorName.text);
        // The fourth line shows the FoundPhoto object under Canvas/Panel/Talk.
        Game.Next();
        Game.Next();
        Assert.True(Game.Find("Canvas/Panel/Talk/FoundPhoto").activeSelf);
        Assert.Equal("Where should I start looking?", Game.Next());
        // The first Next reaches the question; the second leaves it on screen, hides the Next
        // button and shows the answers.
        Assert.Equal("Where should I start looking?", Game.Next());
        Assert.False(Game.One<TextBox>().btnNext.gameObject.activeSelf);
        Assert.Equal("Go to the harbor", Game.Find("Canvas/Panel/Choiceser/Answer0/Text").GetComponent<Text>().text);

        // Answer0 saves the jump target "3" under NextScene_scene_1 and shows its response. Two
        // more lines end scene_1 and jump past scene_2 to scene_3.
        Game.Click("Canvas/Panel/Choiceser/Answer0");
        Assert.Equal("3", PlayerPrefs.GetString("NextScene_scene_1"));
        Assert.Equal("No time to waste. To the harbor!", Game.Line);
        Game.Next();
        Game.Next();
        Assert.Equal("scene_3", Game.Scene);

        // In scene_3 the look picker is answered with Item0 and Confirm. The last lines reach the
        // end menu, which saves chapter 1 as completed, moves chapter 2 to FreeToUnlock and stores
        // currentChapter 1.
        Game.Next();
        Game.Click("Canvas/Panel/ChoiceserCustomizationWithScroll/Mask/ScrollRect/Content/Item0");
        Game.Click("Canvas/Panel/ChoiceserCustomizationWithScroll/Confirm");
        Game.Next();
        Game.Next();
        Game.Next();
        Assert.Equal("EndMenu", Game.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter1Completed"));
        Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.storyBook.listChapter[1].state);
        Assert.Equal(1, PlayerPrefs.GetInt("currentChapter"));

        Game.Click("Canvas/EndMenu/Home");
        Assert.Equal("MainMenu", Game.Scene);
        // No step of the whole walk may have logged an exception.
        Assert.DoesNotContain(Game.Logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheLastChapterEndsTheStory()
    {
        Game.Start();
        // Both the saved status and the in-memory state are set, so that the redrawn menu lets
        // Chapter3 open at scene_6.
        GlobalVariables.storyBook.SetChapterUnlockAtIndex(2);
        GlobalVariables.storyBook.listChapter[2].state = GlobalEnum.ChapterStatus.Unlock;
        Game.One<ScenaControler>().RefreshChapterInterface();
        Game.Click("Canvas/Chapters/Chapter3", 3);
        Assert.Equal("scene_6", Game.Scene);
        Game.Next();
        Game.Next();
        Assert.Equal("THE END !!!", Game.Next());
        // At THE END !!! the Next button is hidden, so StoryManager.Next is called directly. The
        // end menu follows within 2 simulated seconds, with currentChapter 3 and Chapter3Completed
        // saved.
        Assert.False(Game.One<TextBox>().btnNext.gameObject.activeSelf);

        Game.One<StoryManager>().Next();
        EngineHost.Run(2);
        Assert.Equal("EndMenu", Game.Scene);
        Assert.Equal(3, GlobalVariables.storyBook.currentChapter);
        Assert.Equal(1, PlayerPrefs.GetInt("Chapter3Completed"));
    }

    [Fact]
    public void AnAnswerShowsItsResponseAndRunsItsActions()
    {
        Game.Start();
        Game.Play();
        while (Game.Line != "Where should I start looking?") Game.Next();
        Game.Next();
        // Answer1 shows its response, plays Phone and sets the Response type. Its two lines lead
        // to narration and then to scene_2.
        Game.Click("Canvas/Panel/Choiceser/Answer1");
        Assert.Equal("Here is his best friend's number.", Game.Line);
        Assert.True(Game.Find("SoundManager/Phone").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(GlobalEnum.StoryItemType.Response, GlobalVariables.storyBook.GetCurrentType());
        Assert.Equal("Let me make a call.", Game.Next());
        Assert.Equal("The detective grabs a coat and heads into the night.", Game.Next());
        Game.Next();
        Assert.Equal("scene_2", Game.Scene);
    }

    [Fact]
    public void TheLookPickerPreviewsAndConfirmsTheMainActorsLook()
    {
        Game.Start();
        // A hairstyle saved before play shows on Actor_Main in scene_2, along with clothes 7 and
        // the Right background. The next line opens the look picker with scrolling off.
        GlobalVariables.SetMyHairstyle(1);
        Game.Play(1);
        Assert.Equal("scene_2", Game.Scene);
        Assert.Equal("Main_Clothes_7", Game.Find("Canvas/Panel/Talk/Actor_Main/Clothes/ClothesMesh").GetComponent<Anima2D.SpriteMeshInstance>().spriteMesh.sprite.name);
        Assert.Equal("Main_Hair_1", Game.Find("Canvas/Panel/Talk/Actor_Main/Hair/HairMesh").GetComponent<Anima2D.SpriteMeshInstance>().spriteMesh.sprite.name);
        Assert.Equal("Right", Game.Find("Canvas/BGPanel/Background/Right").GetComponent<SpriteRenderer>().sprite.name);
        Game.Next();
        Assert.False(Game.Find("ChoiceserCustomizationWithScroll").GetComponent<ChoiceserCustomizationController>().scrollEnabled);

        // Clicking an item previews Clothes_2 on the actor at once and enables its Selection
        // image.
        Game.Click("ChoiceserCustomizationWithScroll/Mask/ScrollRect/Content/Item1");
        var clothes = Game.Find("Canvas/Panel/Talk/Actor_Main/Clothes/ClothesMesh").GetComponent<Anima2D.SpriteMeshInstance>();
        Assert.Equal("Clothes_2", clothes.spriteMesh.name);
        Assert.Equal("Main_Clothes_2", clothes.spriteMesh.sprite.name);
        Assert.True(Game.Find("ChoiceserCustomizationWithScroll/Mask/ScrollRect/Content/Item1/Selection").GetComponent<Image>().enabled);

        // Confirm moves on to the next line, saves 2 under myclothes and leaves moveForMenu false
        // on the background.
        Game.Click("ChoiceserCustomizationWithScroll/Confirm");
        Assert.Equal("Something tougher for the streets.", Game.Line);
        Assert.Equal(2, PlayerPrefs.GetInt("myclothes"));
        Assert.False(Game.Find("Canvas/BGPanel").GetComponent<Animator>().GetBool("moveForMenu"));
    }

    [Fact]
    public void TheNextStartResumesAtThePositionSavedAtASceneEnd()
    {
        Game.Start();
        Game.Play();
        // Plays scene_1 to its end, always taking Answer1 at the choice. After the restart the
        // saved currentScene is 1, and Chapter1 opens at scene_2, where Answer1 leads.
        while (Game.Scene == "scene_1")
        {
            if (Game.Find("Canvas/Panel/Choiceser") != null && Game.Find("Canvas/Panel/Choiceser").activeSelf) Game.Click("Canvas/Panel/Choiceser/Answer1");
            else Game.Next();
        }
        Game.Start(keepData: true);
        Assert.Equal(1, GlobalVariables.storyBook.currentScene);
        Game.Click("Canvas/Chapters/Chapter1", 3);
        Assert.Equal("scene_2", Game.Scene);
    }
}
