/*
 * Checks the static rules in GlobalEnum, GlobalVariables and StoryBook: enum lookup by name,
 * Arabic text fixing, language choice, saved scene jumps, the story cursor, chapter state moves,
 * and unlocking when the saved game version changes. Most tests start a game first so that the
 * story book and PlayerPrefs are loaded; the first two need no game. Saved values are read back
 * after Game.Start(keepData: true) to prove they were written.
 */
using System.Collections.Generic;
using System.Linq;
using ArabicSupport;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void AnUnknownEnumNameGivesTheNameCountAndAnError()
    {
        // Choices gives its value, 2. The unknown name Chorus gives 6 and logs the name between
        // underscores.
        Game.Logs.Clear();
        Assert.Equal(2, GlobalEnum.GetEnumType("Choices", typeof(GlobalEnum.StoryItemType)));
        Assert.Equal(6, GlobalEnum.GetEnumType("Chorus", typeof(GlobalEnum.StoryItemType)));
        Assert.True(Game.Logged("GetEnumType : _Chorus_"));
    }

    [Fact]
    public void ArabicTextMovesUpToThreeMarksToTheOtherEndBeforeFixing()
    {
        // Leading marks move to the end and trailing marks to the front before ArabicFixer runs:
        // ?!Hi becomes Hi?! and Hi! becomes !Hi. With ....Hi, only three of the four dots move,
        // giving .Hi...
        Assert.Equal(ArabicFixer.Fix("Hi?!"), GlobalVariables.FixArabic("?!Hi"));
        Assert.Equal(ArabicFixer.Fix("!Hi"), GlobalVariables.FixArabic("Hi!"));
        Assert.Equal(ArabicFixer.Fix(".Hi..."), GlobalVariables.FixArabic("....Hi"));
        Assert.Equal("", GlobalVariables.FixArabic(""));
    }

    [Fact]
    public void AnUnknownLanguageIsRefused()
    {
        Game.Start();
        // An unknown code is logged and leaves the language at _us, while a known one is saved
        // under choosenLanguage.
        GlobalVariables.SetMyLanguge("_xx");
        Assert.Equal("_us", GlobalVariables.playerLanguage);
        Assert.True(Game.Logged("Jezik --_xx-- ne postoji"));
        GlobalVariables.SetMyLanguge("_ar");
        Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
    }

    [Fact]
    public void ASavedJumpToAnUnknownSceneEndsTheChapter()
    {
        Game.Start();
        // GetNextScene starts at 1. A saved jump to "3" gives 2, while "9" gives 3 and leaves the
        // book with no next scene.
        Assert.Equal(1, GlobalVariables.GetNextScene());
        GlobalVariables.SetNextScene("3");
        Assert.Equal(2, GlobalVariables.GetNextScene());
        GlobalVariables.SetNextScene("9");
        Assert.Equal(3, GlobalVariables.GetNextScene());
        Assert.Null(GlobalVariables.storyBook.GetNextScene());
    }

    [Fact]
    public void TheCursorHandlesChoicesResponsesAndThePastTheEnd()
    {
        Game.Start();
        StoryBook book = GlobalVariables.storyBook;
        // Walks the cursor by hand. The first item is narration, GetNextLine gives null past an
        // item's last line, and two steps reach the choice.
        book.ReadCurrentScene();
        Assert.Equal(GlobalEnum.StoryItemType.Narator, book.GetCurrentType());
        Assert.Null(book.GetNextLine());
        book.GetNextStoryItem();
        book.GetNextStoryItem();
        Assert.Equal(GlobalEnum.StoryItemType.Choices, book.GetCurrentType());
        Assert.Equal("Where should I start looking?", book.GetCurrentLine().textLine);
        Assert.Null(book.GetNextLine());

        // SetAnswer(1) returns the answer's single Sound action and moves the cursor into its
        // response, whose second line GetNextLine then gives.
        List<ActionStory> actions = book.SetAnswer(1);
        Assert.Equal("Sound", actions.Single().name);
        Assert.Equal(GlobalEnum.StoryItemType.Response, book.GetCurrentType());
        Assert.Equal("Here is his best friend's number.", book.GetCurrentLine().textLine);
        Assert.Equal("Let me make a call.", book.GetNextLine().textLine);

        // Stepping past the last item gives null, the TheEnd type and no current line.
        // SetCurrentStoryItem(2) with answer index 1 returns to the response.
        book.GetNextStoryItem();
        book.SetCurrentAnswerIndex(0);
        Assert.NotNull(book.GetCurrentLine());
        Assert.Equal(0, book.GetCurrentAnswerIndex());
        Assert.Null(book.GetNextStoryItem());
        Assert.Equal(GlobalEnum.StoryItemType.TheEnd, book.GetCurrentType());
        Assert.Null(book.GetCurrentLine());

        book.SetCurrentStoryItem(2);
        book.SetCurrentAnswerIndex(1);
        Assert.Equal("Here is his best friend's number.", book.GetCurrentLine().textLine);
    }

    [Fact]
    public void ChapterStatesMoveOnlyFromTheirStartingStateAndAreSaved()
    {
        Game.Start();
        StoryBook book = GlobalVariables.storyBook;
        // SetChapterFreeToBuy leaves the inApp chapter 3 as it is and saves nothing (-1), but
        // moves the Lock chapter 2 to inApp. SetChapterFreeToUnlock then leaves that inApp chapter
        // unchanged.
        book.SetChapterFreeToBuy(2);
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, book.listChapter[2].state);
        Assert.Equal(-1, GlobalVariables.GetChapterStatus(2));
        book.SetChapterFreeToBuy(1);
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, book.listChapter[1].state);
        book.SetChapterFreeToUnlock(1);
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, book.listChapter[1].state);
        // Unlocking the already unlocked chapter 0 saves nothing, while unlocking chapter 3 saves
        // Unlock. Both chapters keep their states across a restart.
        book.SetChapterUnlock(book.listChapter[0]);
        Assert.Equal(-1, GlobalVariables.GetChapterStatus(0));
        book.SetChapterUnlock(book.listChapter[2]);
        Assert.Equal((int)GlobalEnum.ChapterStatus.Unlock, GlobalVariables.GetChapterStatus(2));

        Game.Start(keepData: true);
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, GlobalVariables.storyBook.listChapter[1].state);
        Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[2].state);
    }

    [Fact]
    public void ANewGameVersionUnlocksEveryChapterUpToTheLastCompletedOne()
    {
        Game.Start();
        // Chapter1Completed alone does not unlock chapter 2 on restart. Once the different saved
        // version 1.01 is found, start-up unlocks chapter 2, leaves chapter 3 inApp and saves the
        // current version.
        PlayerPrefs.SetInt("Chapter1Completed", 1);
        PlayerPrefs.Save();
        Game.Start(keepData: true);
        Assert.Equal(GlobalEnum.ChapterStatus.Lock, GlobalVariables.storyBook.listChapter[1].state);

        PlayerPrefs.SetString("gameVersion", "1.01");
        PlayerPrefs.Save();
        Game.Start(keepData: true);
        Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[1].state);
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, GlobalVariables.storyBook.listChapter[2].state);
        Assert.Equal(GeneralSettings.gameVersion, PlayerPrefs.GetString("gameVersion"));
    }
}
