/*
 * Holds app-wide static state for one session: store flags, download locations, version markers
 * and counters read from PlayerPrefs. Awake keeps the first instance alive across scenes, destroys
 * any later copy, and loads and bumps the start counters. DownloadVersionsFile fetches the remote
 * versions file and then the XML version string into static fields. UpdateXML relies on that XML
 * version and starts DownloadXMLS, which writes one scene XML into the temporary cache folder.
 * Other classes reach this object through Instance, for example to get the NotificationLogic on
 * the same GameObject.
 */
using UnityEngine;
using System.IO;
using System.Collections;

/// <summary>
/// Class that save transient data while application is open
/// </summary>
public class GeneralSettings : MonoBehaviour
{
    #region Settings
    
    

    #endregion

    #region Privacy Policies
    public static bool privacy = true;
    public static readonly string enPrivacyPolicy = "http://studio.example/en/privacy-policy/";
    public static readonly string dePrivacyPolicy = "http://studio.example/de/datenschutzerklarung/";
    public static readonly string esPrivacyPolicy = "http://studio.example/es/politica-de-privacidad/";
    public static readonly string ptPrivacyPolicy = "http://studio.example/pt/politica-de-privacidade/";
    public static readonly string ruPrivacyPolicy = "http://studio.example/ru/%D0%BF%D0%BE%D0%BB%D0%B8%D1%82%D0%B8%D0%BA%D0%B0-%D0%BA%D0%BE%D0%BD%D1%84%D0%B8%D0%B4%D0%B5%D0%BD%D1%86%D0%B8%D0%B0%D0%BB%D1%8C%D0%BD%D0%BE%D1%81%D1%82%D0%B8/";
    public static readonly string frPrivacyPolicy = "http://studio.example/fr/politique-de-confidentialite/";
    public static readonly string srPrivacyPolicy = "http://studio.example/rs/pravila-o-privatnosti/";
    #endregion

    #region Store
    public static string chapterPrice = string.Empty;
    public static bool isInAppBought = false;
    public static int coins = 0;
    public static int isAdsRemovedInt = 0;
    public static bool isAdsRemoved = false;
    /// <summary>
    /// PlayerPrefs key names, kept next to the fields they store.
    /// </summary>
    public static readonly string isAdsRemovedString = "isAdsRemovedInt";
    public static readonly string coinsString = "coins";
    #endregion

    public static bool isInAppClicked = false;
    
    public static readonly string gameName = "Detective";
    public static readonly string gameVersion = "1.02";
    public static readonly int noOfChapters = 3;

    public static readonly string testURL = "https://www.google.com/";

    #region Platform handling
    private static readonly string Platform = "Android";
    private static readonly string CP = "cp.unity3d";
    #endregion

    /// <summary>
    /// Built from gameName and Platform, so changing either of them moves where the versions file
    /// and bundles are fetched from.
    /// </summary>
    public static readonly string versionsDownloadLink = "http://cdn.studio.example/Stories/" + gameName + "/" + Platform + "/Bundles/versions";

    public static readonly string bundleDownloadnURL = "http://cdn.studio.example/Stories/" + gameName + "/" + Platform + "/Bundles/Backgrounds/";
    public static readonly string xmlsURL = "http://cdn.studio.example/LoveStory/" + gameName + "/XML/";

    public static string downloadedXmlVersion = string.Empty;

    /// <summary>
    /// '*' marks "no version known"; DownloadVersionsFile writes this marker back when the versions
    /// download fails.
    /// </summary>
    public static char crossPromoVersionFromNet = '*';
    public static char crossPromoJSONVersionFromNet = '*';
    public static char jsonVersionFromNet = '*';
    public static char scenesVersionFromNet = '*';
    public static bool versionsFileDownloaded = false;

    //---------------------------------
    public static readonly string nativeAdPlacementID = "111111111111111111111111111111111";
    public static int lastBoughtChapter;
    public static bool interstitialShown;
    public static bool rewardVideoShown;
    public static bool isRewardVideoClicked;
    public static int gamesInSession;
    public static int numberOfStarts;
    public static int numberOfAppStarts;
    public static int remindMeLater;
    public static int rateUsOneShown;
    public static int rateUsTwoShown;
    public static int rateUsThreeShown;
    public static bool logingFacebook;

    public static GeneralSettings Instance;

    // Crossp VERSIONS
    public static char currentCrossPromoVersion;
    public static char currentCrossPromoJSONVersion;
    public static char currentjsonVersion;
    public static char currentscenesVersion;
    public static AssetBundle clothesBundle;
    public static AssetBundle hairBundle;
    public static AssetBundle makeUpBundle;
    public static string backgroundToLoad;

    private void Awake()
    {
        AssetController.InitializeAssetController(20);

        #region Files icons, versions
        StartCoroutine(DownloadVersionsFile());
        StartCoroutine(DownloadVersionsFile());
        #endregion

        // The first instance to wake stays and sets Instance; any later copy, for example from
        // reloading a scene that holds this object, is removed at once.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            //Keep the script alive for the entire running session
            DontDestroyOnLoad(gameObject);

            //Create a reference to this instance
            Instance = this;

            GlobalVariables.SetStoryBook();

            System.GC.Collect();

            //Specify that the target frame rate is 45 frames
            //per second.
            Application.targetFrameRate = 45;

            //Specify that Unity should not dim or sleep.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Counts app launches: a stored 4 becomes 5 and is written back. Only the surviving
            // instance does this, so a duplicate does not count twice.
            GeneralSettings.numberOfAppStarts = PlayerPrefs.GetInt("numberOfAppStarts", 0) + 1;
            PlayerPrefs.SetInt("numberOfAppStarts", GeneralSettings.numberOfAppStarts);

            // remindMeLater defaults to 1 when no value is stored; the rate-us flags and
            // numberOfStarts default to 0.
            GeneralSettings.remindMeLater = PlayerPrefs.GetInt("remindMeLater", 1);
            GeneralSettings.rateUsOneShown = PlayerPrefs.GetInt("rateUsOneShown", 0);
            GeneralSettings.rateUsTwoShown = PlayerPrefs.GetInt("rateUsTwoShown", 0);
            GeneralSettings.rateUsThreeShown = PlayerPrefs.GetInt("rateUsThreeShown", 0);
            GeneralSettings.numberOfStarts = PlayerPrefs.GetInt("numberOfStarts", 0);
        }


        // Runs on both branches and flushes whatever was set above to disk.
        PlayerPrefs.Save();
    }

    #region Save Versions
    private IEnumerator DownloadVersionsFile()
    {
        // Polls once per frame until the request finishes; the yield on www right after it returns
        // immediately because the download is already done.
        var www = new WWW(versionsDownloadLink);
        // Wait until download is done
        while (!www.isDone)
        {
            yield return null;
        }

        yield return www;
        if (www.error == null)
        {
            // The first character of the response is the scenes version and the second is the JSON
            // version.
            char[] versionsFromNet = www.text.ToCharArray();

            // DEFAULT
            scenesVersionFromNet = versionsFromNet[0];
            jsonVersionFromNet = versionsFromNet[1];
        }
        else
        {
            // DEFAULT
            scenesVersionFromNet = '*';
            jsonVersionFromNet = '*';
        }

        // Set whether or not the download worked, so it only means the attempt has finished.
        versionsFileDownloaded = true;
        www.Dispose();
        www = null;


        // Second request, for the XML version string that UpdateXML checks.
        www = new WWW(xmlsURL + "xmlVersion");
        while (!www.isDone)
        {
            yield return null;
        }


        yield return www;
        if (www.error == null)
        {
            // On failure downloadedXmlVersion keeps its previous value.
            downloadedXmlVersion = www.text;
            www.Dispose();
        }
        else
        {
            www.Dispose();
        }
        www = null;
    }
    #endregion

    #region Save Json
    /// <summary>
    /// Downloads the XML of the given scene in the player's language
    /// </summary>
    /// <param name="scene"></param>
    public void UpdateXML(StoryScene scene)
    {

        // With nameChapter "Chapter1", nameScene "Scene1" and playerLanguage "_en", this gives
        // folder "Chapter1/_en/" and file "Scene1_en.xml".
        string path = scene.nameChapter + "/" + GlobalVariables.playerLanguage + "/";
        string name = scene.nameScene + GlobalVariables.playerLanguage + ".xml";


        // The download is skipped only when the XML version text is exactly "*".
        if (GeneralSettings.downloadedXmlVersion != "*")
            StartCoroutine(DownloadXMLS(path, name));

    }

    private IEnumerator DownloadXMLS(string folderPath, string fileName)
    {
        var www = new WWW(GeneralSettings.xmlsURL + folderPath + fileName);
        // Wait until download is done
        while (!www.isDone)
        {
            yield return null;
        }


        yield return www;
        if (www.error == null)
        {
            // Makes the nested folder under the temporary cache before writing, because
            // WriteAllBytes does not create directories. A failed download writes nothing and
            // leaves any earlier file in place.
            Directory.CreateDirectory(Application.temporaryCachePath + "/" + folderPath);
            File.WriteAllBytes(Application.temporaryCachePath + "/" + folderPath + fileName, www.bytes);
            www.Dispose();
        }
        else
        {
            www.Dispose();
        }
        www = null;
    }
    #endregion
}
