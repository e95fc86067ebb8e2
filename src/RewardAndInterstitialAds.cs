/*
 * Singleton bridge between Unity and the Android activity for ads, chapter rewards, purchases and
 * notifications. Outgoing calls invoke named methods on the current activity and drop or log any
 * exception. RewardPlayer and ChapterBought unlock a chapter by reading the index that
 * ScrolItemChapter.OnClick stored in PlayerPrefs, then refresh the chapter list.
 */
using UnityEngine;

public class RewardAndInterstitialAds : MonoBehaviour
{

    #region Singleton
    private static RewardAndInterstitialAds _instance;
    public static RewardAndInterstitialAds Instance;
    #endregion

    private WWW www;
    private string json;
    private bool linkAndAdsOrderReady;

    private void Awake()
    {
        // Only the first instance persists across scenes; later copies are destroyed immediately.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    public void ShowAds(string timing)
    {
        try
        {
            // Any failure, such as running in the editor, is swallowed, so no ad and no error
            // appear.
            AndroidNativeFunctions.currentActivity.Call("StartShowAds", new object[] { timing });
        }
        catch (System.Exception)
        {

        }
    }

    public void RewardPlayer(string s)
    {
        // Reads the index saved under "ChapterReward" before ShowAds("REWARD") was called. If no
        // value is saved, the index is 0.
        int chapterToReward = PlayerPrefs.GetInt("ChapterReward");
        GlobalVariables.storyBook.SetChapterUnlockAtIndex(chapterToReward);

        // Needs a GameObject named "Canvas" with a ScenaControler in the current scene.
        ScenaControler scenaController = GameObject.Find("Canvas").GetComponent<ScenaControler>();

        scenaController.RefreshChapterInterface();


        NotificationLogic notificationLogic = gameObject.GetComponent<NotificationLogic>();
        // Notification names are 1-based: unlocking index 1 closes "chapter2".
        notificationLogic.CloseNotification("chapter" + (chapterToReward + 1));
    }

    public void ChapterBought()
    {
        // Index saved under "ChapterInApp" when the purchase menu was opened.
        int chapterToReward = PlayerPrefs.GetInt("ChapterInApp");
        GlobalVariables.storyBook.SetChapterUnlockAtIndex(chapterToReward);

        ScenaControler scenaController = GameObject.Find("Canvas").GetComponent<ScenaControler>();

        scenaController.RefreshChapterInterface();
    }

    public void QuitApplication(string s)
    {
        Debug.Log("QuitApplication");
        Application.Quit();
    }

    public void LoadAds(string timing)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("LoadAds", new object[] { timing });
        }
        catch (System.Exception)
        { }
    }

    public void SendNotificationToUser(int numberOfStarts)
    {
        try
        {
            AndroidNativeFunctions.currentActivity.Call("SendNotificationToUser", new object[] { numberOfStarts });
            Debug.Log("Poslata poruka iz unity: SendNotificationToUser!");
        }
        catch (System.Exception ex)
        {
            Debug.Log("Error Contacting Android u SendNotificationToUser!, e.Message: " + ex.Message);
            Debug.Log("Error Contacting Android u SendNotificationToUser!, e.StackTrace: " + ex.StackTrace);
        }

    }
}
