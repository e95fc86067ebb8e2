/*
 * One scrollable chapter entry. SetData fills in its name, number, thumbnail and button label from
 * the chapter's state, then calls OnStatusChange to set the lock icon, materials and countdown
 * slider. OnClick acts on the state: it plays an unlocked chapter, stores an index in PlayerPrefs
 * and asks for a reward ad or opens the purchase menu, shows the locked message, or opens a store
 * page. While a chapter waits on a timer, SetDurationTime and RefreshUnlockTime call each other to
 * update the countdown until the time runs out and the chapter is unlocked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Class for Scrolling Items
/// </summary>
public class ScrolItemChapter : ScrollItem<StoryChapter>
{

    /// <summary>
    /// Indexed by chapter number minus one, so chapter names must parse as integers of 1 or more
    /// and there must be a sprite for each chapter.
    /// </summary>
    public Sprite[] spriteChapterThumb;
    string chapterText;
    string unlockText;
    /// <summary>
    /// Seconds between countdown refreshes. SetDurationTime lowers it to 1 under an hour, and
    /// nothing shown here raises it again.
    /// </summary>
    float refreshrate = 60;
    public void Start()
    {
        base.Start();
    }

    public override void OnClick()
    {
        switch (data.state)
        {
            case GlobalEnum.ChapterStatus.Unlock:
                SoundManager.PlayClickInterface();
                // Chapter names are 1-based numbers: name "3" selects index 2.
                GlobalVariables.SetChapterStory(int.Parse(data.name) - 1);
                GlobalVariables.isNextScene = 1;
                GameObject.Find("Canvas/Panel/TransitionCover").GetComponent<Animator>().SetBool("IsOpen", false);

                break;
            case GlobalEnum.ChapterStatus.FreeToUnlock:
                SoundManager.PlayClickInterface();
                // Saved and flushed before the ad is requested, so
                // RewardAndInterstitialAds.RewardPlayer can read the index when the ad callback
                // arrives.
                PlayerPrefs.SetInt("ChapterReward", int.Parse(data.name) - 1);
                PlayerPrefs.Save();
                RewardAndInterstitialAds.Instance.ShowAds("REWARD");
                break;
            case GlobalEnum.ChapterStatus.Lock:
                SoundManager.PlayClickForbiden();
                GameObject.Find("Canvas").transform.GetComponentInChildren<Language_YouNeedToComplete>(true).gameObject.SetActive(true);
                GameObject.Find("Canvas/YouNeedToComplete").GetComponent<Animator>().SetBool("IsOpen", true);

                // A player name equal to this exact value unlocks the locked chapter at once and
                // redraws it.
                if (GlobalVariables.playerName == "TestericLock" )
                {
                    GlobalVariables.storyBook.SetChapterUnlock(data);
                    OnStatusChange();
                }
                break;
            case GlobalEnum.ChapterStatus.End:
                SoundManager.PlayClickForbiden();
                break;
            case GlobalEnum.ChapterStatus.Promotion:
                SoundManager.PlayClickInterface();
                // Opens the store listing of another app, with a URL-encoded referrer that carries
                // gameName as its source.
                Application.OpenURL("market://details?id=" + "com.lanredor.games.free.myLoveStoryTeenCrush" + "&referrer=" + "utm_source%3D"+ GeneralSettings.gameName+"%26"+"utm_campaign%3DNativeCP");
                break;
            case GlobalEnum.ChapterStatus.inApp:

                // Read later by RewardAndInterstitialAds.ChapterBought after a purchase.
                PlayerPrefs.SetInt("ChapterInApp", int.Parse(data.name) - 1);
                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>(true).gameObject.SetActive(true);
                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>(true).bgImage.sprite = spriteChapterThumb[int.Parse(data.name)-1];
                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>(true).chapterImage.sprite = spriteChapterThumb[int.Parse(data.name)-1];
                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>(true).chapterNumber = int.Parse(data.name);
                // Called after the InAppButton is activated, so its time text and slider get the
                // current countdown before the menu opens.
                SetDurationTime();
                GameObject.Find("Canvas/InAppMenu").GetComponent<Animator>().SetBool("IsOpen", true);

                SoundManager.PlayClickInterface();
                break;
            default:
                break;
        }

    }

    public override void SetData(object objData)
    {
        data = (StoryChapter)objData;

        // Every step below goes through button, so Start runs first if it is still unset.
        if (button == null)
        {
            Start();
        }
        // Names 1 to 5 get a localized chapter name and a zero-padded number ("3" becomes "03"); 6
        // and above show teenageCrush and no number.
        if (int.Parse(data.name) < 6)
        {
            button.transform.Find("Image/ChapterName").GetComponent<Text>().text = LanguageManager.chapterNames[int.Parse(data.name) - 1];
            button.transform.Find("Image/No").GetComponent<Text>().text = "0" + data.name;
        }
        else
        {
            button.transform.Find("Image/ChapterName").GetComponent<Text>().text = LanguageManager.teenageCrush;
            button.transform.Find("Image/No").GetComponent<Text>().text = string.Empty;
        }
        button.transform.Find("Chapter_Img").GetComponent<Image>().sprite = spriteChapterThumb[int.Parse(data.name)-1];



        // The label is "play" for every state except inApp and End. inApp gets the unlock label.
        // End replaces the chapter name with toBeContinue and leaves chapterText unchanged. Arabic
        // text goes through FixArabic first.
        if (data.state != GlobalEnum.ChapterStatus.inApp && data.state != GlobalEnum.ChapterStatus.End)
        {
            if (GlobalVariables.playerLanguage == "_ar")
            {

                chapterText = GlobalVariables.FixArabic(LanguageManager.play);
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = chapterText;
            }
            else
            {
                chapterText = LanguageManager.play;
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = LanguageManager.play;

            }
        }
        else if (data.state == GlobalEnum.ChapterStatus.inApp)
        {
            if (GlobalVariables.playerLanguage == "_ar")
            {

                chapterText = GlobalVariables.FixArabic(LanguageManager.unlockChapter);
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = chapterText;
            }
            else
            {
                chapterText = LanguageManager.unlockChapter;
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = LanguageManager.unlockChapter;

            }
        }
        else if (data.state == GlobalEnum.ChapterStatus.End)
        {
            if (GlobalVariables.playerLanguage == "_ar")
            {
                button.transform.Find("Image/ChapterName").GetComponent<Text>().text = GlobalVariables.FixArabic(LanguageManager.toBeContinue);
            }
            else
            {
                button.transform.Find("Image/ChapterName").GetComponent<Text>().text = LanguageManager.toBeContinue;
            }
        }

        OnStatusChange();
    }

    public void OnStatusChange()
    {
        switch (data.state)
        {
            case GlobalEnum.ChapterStatus.Unlock:
                button.transform.Find("Chapter_Img").GetComponent<Image>().material = null;
                button.transform.Find("Image").GetComponent<Image>().material = null;
                button.transform.Find("Chapter/Image").GetComponent<Image>().material = null;
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = false;
                button.transform.Find("Slider").gameObject.SetActive(false);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(false);
                // Restores the label remembered in SetData, because the locked states may show
                // other text on this element.
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = chapterText;

                // The string form stops only coroutines started with the string form, which
                // matches the StartCoroutine call in SetDurationTime.
                StopCoroutine("RefreshUnlockTime");
                break;
            case GlobalEnum.ChapterStatus.Promotion:
                button.transform.Find("Chapter_Img").GetComponent<Image>().material = null;
                button.transform.Find("Image").GetComponent<Image>().material = null;
                button.transform.Find("Chapter/Image").GetComponent<Image>().material = null;
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = false;
                button.transform.Find("Slider").gameObject.SetActive(false);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(false);
                button.transform.Find("Chapter/Text").GetComponent<Text>().text = chapterText;
                StopCoroutine("RefreshUnlockTime");
                break;
            case GlobalEnum.ChapterStatus.FreeToUnlock:
                button.transform.Find("Chapter_Img").GetComponent<Image>().material = null;
                button.transform.Find("Image").GetComponent<Image>().material = null;
                button.transform.Find("Chapter/Image").GetComponent<Image>().material = null;
                // Timed states show the lock and the slider and start the countdown loop; Lock
                // shows the lock without a slider.
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = true;
                button.transform.Find("Slider").gameObject.SetActive(true);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(true);
                SetDurationTime();
                break;
            case GlobalEnum.ChapterStatus.Lock:
                button.transform.Find("Chapter_Img").GetComponent<Image>().material = null;
                button.transform.Find("Image").GetComponent<Image>().material = null;
                button.transform.Find("Chapter/Image").GetComponent<Image>().material = null;
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = true;
                button.transform.Find("Slider").gameObject.SetActive(false);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(false);
                break;
            case GlobalEnum.ChapterStatus.End:

                // End disables the button and hides the whole Chapter group, but leaves the
                // materials as they were.
                button.interactable = false;
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = false;
                button.transform.Find("Slider").gameObject.SetActive(false);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(false);
                button.transform.Find("Chapter").gameObject.SetActive(false);
                break;
            case GlobalEnum.ChapterStatus.inApp:
                button.transform.Find("Chapter_Img").GetComponent<Image>().material = null;
                button.transform.Find("Image").GetComponent<Image>().material = null;
                button.transform.Find("Chapter/Image").GetComponent<Image>().material = null;
                button.transform.Find("ImgLock").GetComponent<Image>().enabled = true;
                button.transform.Find("Slider").gameObject.SetActive(true);
                button.transform.Find("Slider/TextTime").gameObject.SetActive(true);
                SetDurationTime();
                break;
            default:
                break;
        }
    }

    public override void OnLanguageChange()
    {

    }
    public override void RefreshUnlockItemData()
    {
    }

    /// <summary>
    /// Waits refreshrate seconds and then calls SetDurationTime, which starts this again; the loop
    /// ends when the time runs out or an Unlock or Promotion redraw stops it.
    /// </summary>
    private IEnumerator RefreshUnlockTime()
    {
        yield return new WaitForSeconds(refreshrate);
        SetDurationTime();
    }
    public void SetDurationTime()
    {

        // Needs GeneralSettings.Instance to exist with a NotificationLogic on its GameObject.
        NotificationLogic notificationLogic = GeneralSettings.Instance.gameObject.GetComponent<NotificationLogic>();
        int durationInSeconds = notificationLogic.CheckChapterTime(data.name);

        // When the timer has run out, including negative values, the chapter is marked unlocked
        // through storyBook and redrawn instead of counting down.
        if (durationInSeconds <= 0)
        {
            GlobalVariables.storyBook.SetChapterUnlock(data);
            OnStatusChange();
        }
        else
        {
            button.transform.Find("Slider/TextTime").GetComponent<Text>().text = notificationLogic.GetFormatedTime(durationInSeconds);

            // Shows the elapsed share of the wait: 1800 seconds left of 7200 gives 1 - 0.25 =
            // 0.75. The value is raised to at least 0.05, so a fresh timer (7200 of 7200, which
            // gives 0) still shows a sliver.
            float sliderValue = 1 - ((float)durationInSeconds / notificationLogic.GetChapterDurationInSeconds(data.name));
            sliderValue = sliderValue < 0.05f ? 0.05f : sliderValue;
            button.transform.Find("Slider").GetComponent<Slider>().value = sliderValue;
            // The purchase menu's copy of the countdown is updated only while that menu is open.
            if (GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>(true).gameObject.activeSelf)
            {
                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>().time.text = notificationLogic.GetFormatedTime(durationInSeconds);

                GameObject.Find("Canvas").transform.GetComponentInChildren<InAppButton>().slider.value = sliderValue;
            }
            // Below an hour the display refreshes every second instead of every 60 seconds.
            if (durationInSeconds < 3600)
            {
                refreshrate = 1;
            }
            // Stopping before starting keeps a single refresh loop running for each item.
            StopCoroutine("RefreshUnlockTime");
            StartCoroutine("RefreshUnlockTime");
        }
    }
}
