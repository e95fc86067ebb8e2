/*
 * Drives the main menu, options, sound and end menu through clicks, then asserts on the scene,
 * PlayerPrefs, the shared static state and the log. Ads, notifications, store pages and sharing
 * are checked only through log lines such as StartShowAds(REWARD) or CloseNotification(chapter2).
 * Game.Start(keepData: true) restarts while keeping saved data, which shows that a choice survives
 * a restart. Chapters are zero-based in listChapter and in the ChapterInApp, ChapterReward and
 * ChapterStatus_ values and keys, but one-based in object names and NotificationStart_chapter
 * keys.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Takes the one-based number used in object names, so ChapterText(3, ...) reads Chapter3,
    /// which is listChapter[2].
    /// </summary>
    static string ChapterText(int chapter, string path) => Game.Find("Canvas/Chapters/Chapter" + chapter + "/" + path).GetComponent<Text>().text;

    [Fact]
    public void EachChapterStateDoesWhatItsClickSays()
    {
        Game.Start();
        // A locked chapter only opens the YouNeedToComplete notice and keeps its Lock state.
        Game.Click("Canvas/Chapters/Chapter2");
        Assert.True(Game.Find("Canvas/YouNeedToComplete").activeSelf);
        Assert.Equal("Finish the previous chapter first", Game.Find("Canvas/YouNeedToComplete/Text").GetComponent<Text>().text);
        Assert.Equal(GlobalEnum.ChapterStatus.Lock, GlobalVariables.storyBook.listChapter[1].state);

        // Chapter 3 starts as inApp. Its click shows the in-app button for chapter 3, stores the
        // zero-based index 2 under ChapterInApp, and gives the button the same countdown text as
        // the chapter's slider.
        Game.Click("Canvas/Chapters/Chapter3");
        Assert.True(Game.Find("Canvas/InAppMenu/InAppButton").activeSelf);
        Assert.Equal(3, Game.One<InAppButton>().chapterNumber);
        Assert.Equal(2, PlayerPrefs.GetInt("ChapterInApp"));
        // The pattern accepts 02:00:00 as well as 01:59:59, since the two-hour wait may already
        // have lost a second when the text is read.
        Assert.Matches("^0[12]:[0-5][0-9]:[0-5][0-9]$", ChapterText(3, "Slider/TextTime"));
        Assert.Equal(ChapterText(3, "Slider/TextTime"), Game.One<InAppButton>().time.text);
        // ChapterBought is called directly as the purchase result. It unlocks the chapter stored
        // under ChapterInApp and hides that chapter's countdown slider.
        GeneralSettings.Instance.GetComponent<RewardAndInterstitialAds>().ChapterBought();
        Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[2].state);
        Assert.False(Game.Find("Canvas/Chapters/Chapter3/Slider").activeSelf);

        // Once chapter 2 is FreeToUnlock and the menu is redrawn, a click asks for a rewarded ad,
        // stores index 1 under ChapterReward and saves a wait start. The state stays FreeToUnlock
        // until the reward arrives.
        GlobalVariables.storyBook.SetChapterFreeToUnlock(1);
        Game.One<ScenaControler>().RefreshChapterInterface();
        Game.Click("Canvas/Chapters/Chapter2");
        Assert.Equal(1, PlayerPrefs.GetInt("ChapterReward"));
        Assert.True(Game.Logged("StartShowAds(REWARD)"));
        Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.storyBook.listChapter[1].state);
        Assert.True(PlayerPrefs.HasKey("NotificationStart_chapter2"));
        // RewardPlayer unlocks the chapter stored under ChapterReward, removes its
        // NotificationStart key and logs the notification closing.
        GeneralSettings.Instance.GetComponent<RewardAndInterstitialAds>().RewardPlayer("");
        Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[1].state);
        Assert.False(PlayerPrefs.HasKey("NotificationStart_chapter2"));
        Assert.True(Game.Logged("CloseNotification(chapter2)"));

        // The now unlocked chapter opens at its first scene, scene_4, and currentChapter becomes
        // 1.
        Game.Click("Canvas/Chapters/Chapter2", 3);
        Assert.Equal("scene_4", Game.Scene);
        Assert.Equal(1, GlobalVariables.storyBook.currentChapter);
    }

    [Fact]
    public void AChapterOpensWhenItsWaitRunsOut()
    {
        Game.Start();
        var wait = GeneralSettings.Instance.GetComponent<NotificationLogic>();
        // 5405 s = 3600 + 1800 + 5, so 1 hour, 30 minutes and 5 seconds.
        Assert.Equal("01:30:05", wait.GetFormatedTime(5405));
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, GlobalVariables.storyBook.listChapter[2].state);

        // A start saved as UTC ticks 7199 s ago leaves one second of the 7200-second wait, shown
        // as 00:00:01, and the chapter stays inApp until it runs out.
        PlayerPrefs.SetString("NotificationStart_chapter3", DateTime.UtcNow.AddSeconds(-7199).Ticks.ToString());
        Game.One<ScenaControler>().RefreshChapterInterface();
        Assert.Equal("00:00:01", ChapterText(3, "Slider/TextTime"));
        Assert.Equal(GlobalEnum.ChapterStatus.inApp, GlobalVariables.storyBook.listChapter[2].state);
        // The real sleep is needed because the wait is measured against DateTime.UtcNow, which
        // simulated frames do not advance. The frames on either side let the menu notice the
        // change.
        EngineHost.Run(0.5f);
        System.Threading.Thread.Sleep(1100);
        EngineHost.Run(1.1f);
        // The unlock is saved as 0 under the zero-based key ChapterStatus_2, and the lock image is
        // hidden.
        Assert.Equal(GlobalEnum.ChapterStatus.Unlock, GlobalVariables.storyBook.listChapter[2].state);
        Assert.Equal(0, PlayerPrefs.GetInt("ChapterStatus_2"));
        Assert.False(Game.Find("Canvas/Chapters/Chapter3/ImgLock").GetComponent<Image>().enabled);
    }

    [Fact]
    public void ALanguageSwitchChangesCaptionsChapterNamesAndTheStory()
    {
        Game.Start();
        Assert.Equal("Detective", Game.Find("Canvas/MainMenu/MainTitle").GetComponent<Text>().text);
        // Choosing _ar saves the code and sets the title to the Arabic text run through FixArabic,
        // in the Arabic font. Chapter names come from LanguageManager's list.
        Game.Click("Canvas/Options/Languages/_ar");
        Assert.Equal("_ar", PlayerPrefs.GetString("choosenLanguage"));
        Assert.Equal(GlobalVariables.FixArabic(LanguageManager.mainTitle), Game.Find("Canvas/MainMenu/MainTitle").GetComponent<Text>().text);
        Assert.NotEqual("Detective", LanguageManager.mainTitle);
        Assert.Equal(LanguageManager.chapterNames[0], ChapterText(1, "Image/ChapterName"));
        Assert.Equal("Arabic", Game.Find("Canvas/MainMenu/MainTitle").GetComponent<Text>().font.name);

        // The saved language survives a restart, and the first story line contains at least one
        // character from the Arabic block, U+0600 to U+06FF.
        Game.Start(keepData: true);
        Assert.Equal("_ar", LanguageManager.chosenLanguage);
        Game.Play();
        string firstLine = Game.Line;
        Assert.Contains(firstLine, c => c >= '\u0600' && c <= '\u06FF');

        Game.Start(keepData: true);
        Game.Click("Canvas/Options/Languages/_us");
        Assert.Equal("Detective", Game.Find("Canvas/MainMenu/MainTitle").GetComponent<Text>().text);
        Assert.Equal("The Rainy Night", ChapterText(1, "Image/ChapterName"));
    }

    [Fact]
    public void SoundAndTheNameAreSavedFromTheOptions()
    {
        Game.Start();
        Assert.True(SoundManager.soundOn);
        // Sound off is saved as 0 under SoundOn and disables the transition cover's AudioSource,
        // and it is still off after a restart.
        Game.Click("Canvas/Options/Sound");
        Assert.False(SoundManager.soundOn);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.False(Game.Find("Canvas/Panel/TransitionCover").GetComponent<AudioSource>().enabled);

        Game.Click("Canvas/Options/SetName");
        Game.Find("Canvas/InsertName/Name").GetComponent<InputField>().text = "Sam";
        Game.Click("Canvas/InsertName/Ok");
        Assert.Equal("Sam", GlobalVariables.playerName);
        Assert.False(GlobalVariables.autoStory);

        Game.Start(keepData: true);
        Assert.False(SoundManager.soundOn);
        Assert.Equal("Sam", GlobalVariables.playerName);

        // TestericAuto turns autoStory on. An empty name is ignored and keeps the last name, and
        // any other name turns autoStory off.
        GlobalVariables.SetMyName("TestericAuto");
        Assert.True(GlobalVariables.autoStory);
        GlobalVariables.SetMyName("");
        Assert.Equal("TestericAuto", GlobalVariables.playerName);
        GlobalVariables.SetMyName("Ana");
        Assert.False(GlobalVariables.autoStory);

        Game.Click("Canvas/Options/Rate");
        Assert.True(Game.Logged("OpenURL market://details?id=com.example.story"));
    }

    [Fact]
    public void ANamedSoundPlaysOnlyWithSoundOnAndEffectsStopOnSceneLoad()
    {
        Game.Start();
        AudioSource Source(string name) => Game.Find("SoundManager/" + name).GetComponent<AudioSource>();
        // A scene load splits effects: Phone is expected to stop while Door keeps playing.
        SoundManager.SoundAction("Phone");
        SoundManager.SoundAction("Door");
        Assert.True(Source("Phone").isPlaying);
        UnityEngine.SceneManagement.SceneManager.LoadScene("EndMenu");
        EngineHost.Frame();
        Assert.False(Source("Phone").isPlaying);
        Assert.True(Source("Door").isPlaying);

        SoundManager.SoundAction("Phone");
        // With sound switched off, a named sound does not start. A name with no source only logs,
        // and Phone is not playing after the next load.
        SoundManager.SoundSwitch();
        SoundManager.SoundAction("Clock");
        Assert.False(Source("Clock").isPlaying);
        SoundManager.SoundAction("Thunder");
        Assert.True(Game.Logged("SoundAction_Thunder"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("EndMenu");
        EngineHost.Frame();
        Assert.False(Source("Phone").isPlaying);
    }

    [Fact]
    public void AFadeOutStartedDuringAFadeInEndsSilent()
    {
        Game.Start();
        var fade = new GameObject("Music").AddComponent<AudioFade>();
        fade.audioSource = fade.gameObject.AddComponent<AudioSource>();
        fade.audioVolumeMax = 1;
        // A fade-out started halfway through a fade-in must end at exactly 0, not at the level the
        // fade-in had reached.
        fade.FadeInVolume();
        EngineHost.Run(0.5f);
        fade.FadeOutVolume();
        EngineHost.Run(1f);
        Assert.Equal(0f, fade.audioSource.volume);
    }

    [Fact]
    public void TheAdsBridgeAsksTheDeviceAndTheFirstStartSkipsTheStartAd()
    {
        Game.Start();
        // The first start logs CallCheckShowAdsOnStart(false) and the restart logs true. The other
        // bridge calls log their names and arguments, and QuitApplication sets
        // Application.quitRequested.
        Assert.True(Game.Logged("CallCheckShowAdsOnStart(false)"));
        var ads = GeneralSettings.Instance.GetComponent<RewardAndInterstitialAds>();
        ads.LoadAds("Scene");
        ads.SendNotificationToUser(3);
        Assert.True(Game.Logged("LoadAds(Scene)"));
        Assert.True(Game.Logged("SendNotificationToUser(3)"));
        ads.QuitApplication("");
        Assert.True(Application.quitRequested);

        // With toMenu false the game stays on Splash, and it is expected to reach MainMenu within
        // 6 simulated seconds.
        Game.Start(keepData: true, toMenu: false);
        Assert.True(Game.Logged("CallCheckShowAdsOnStart(true)"));
        Assert.Equal("Splash", Game.Scene);
        EngineHost.Run(6);
        Assert.Equal("MainMenu", Game.Scene);
    }

    [Fact]
    public void TheEndMenuSharesTheGameWithItsLink()
    {
        Game.Start();
        GlobalVariables.storyBook.SetCurrentChapter(1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("EndMenu");
        EngineHost.Run(0.5f);
        Assert.Equal("The End", Game.Find("Canvas/EndMenu/End").GetComponent<Text>().text);
        // Share passes the message once alone and once followed by the store link, then starts the
        // activity. All three steps are seen only in the log.
        Game.Click("Canvas/EndMenu/Share");
        Assert.True(Game.Logged("putExtra(null, I solved a case!)"));
        Assert.True(Game.Logged("putExtra(null, I solved a case! https://play.google.com/store/apps/details?id=com.example.story)"));
        Assert.True(Game.Logged("currentActivity.startActivity"));
    }
}
