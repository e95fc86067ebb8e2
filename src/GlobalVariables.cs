/*
 * Keeps app-wide static state and mirrors the player's settings and story position in PlayerPrefs.
 * SetStoryBook must run once at start-up before storyBook is used. It settles the language,
 * creates the StoryBook, has Parser read the book, applies unlock migrations, restores the five
 * position keys, and loads appearance settings. ResetStory and SaveCurrentProgress write those
 * same five keys, and StoryBook reads GetNextScene when it moves on. The remaining helpers find
 * sprites by name in Resources and re-order and split text for Arabic display.
 */
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using UnityEngine.UI;

public static class GlobalVariables {
	public const string HEAD = "Head";
	public const string CLOTHES = "Clothes";
	public const string HAIR = "Hair";
	public const string COSTUME = "Costume";


    public static bool isItHalloween;
    public static bool noOfAppStarted;
    public static bool isFirstSceneLoaded;

    public static int isNextScene;
    public static int isChoserAnima;
	public static int preChoise = -1;
	public static bool shouldTalk = true;
	public static int testingSpeed = 1;
	public static int storySpeed = 1;

	public static float timeForScrollRefresh = 0.5f; 

    public static string strAnimActor;

	public static string playerName ;	//!< in next RELEASE version not a global variable
    public static string playerLanguage;
	public static int playerClothes;
	public static int playerHair;
	public static int playerMakeUp;
    public static int playerCostume;


    public static StoryBook storyBook;

    //this is for testing
    public static bool skipTextEnabled;
	public static bool autoStory;
	public static int autoChoise;
    public static bool isLoadingFromGame;
    public static bool inAppTimer;
    public static bool disableGUI;
	public static int semafor = 0;
	public static int semaforLimit = 1;
    public static bool isUnlockAll;

	//This namwspace needs to create when the app starts
	public static void SetStoryBook()
	{
		// update language :-(
		if(PlayerPrefs.HasKey("choosenLanguage"))
		{
			playerLanguage = PlayerPrefs.GetString("choosenLanguage");
			// SetMyLanguge uses a substring test, so "_hol" is accepted as part of "_hols". It is
			// therefore replaced here instead, and "_us" is written back to the saved key.
			if(playerLanguage == "_hol" || playerLanguage == "_el"){ // erste zeit parser gibt errors bei jezike sa stranim slovima
					SetMyLanguge("_us");
			}
		}
		else
		{
			SetMyLanguge("_us"); // default posle AppStarta
		}

		// The book is created before Parser.ReadXMLBook runs. Unlock calls below ignore indexes at
		// or past listChapter.Count, so they affect only chapters the book holds by then.
		storyBook = new StoryBook();
        Parser.ReadXMLBook();

		// The "noviKorisnik" key is set once. Only on that first pass does an existing saved scene
		// cause chapter 1 to be unlocked.
		if(!PlayerPrefs.HasKey("noviKorisnik"))
		{
			PlayerPrefs.SetInt("noviKorisnik", 1);
			if(PlayerPrefs.HasKey("currentScene"))
			{ // ovde bi trebalo da je graca stari korisnik
				//okida se samo prvi put kada se instalira novi apdejt
				storyBook.SetChapterUnlockAtIndex(1);
			}

		}

		// On a version change, the loop looks for the highest i from noOfChapters-1 down to 1 with
		// a "Chapter{i}Completed" key and unlocks chapters 0..i. Example: with 5 chapters and only
		// Chapter2Completed present, chapters 0, 1 and 2 are unlocked. Chapter 0's own key is
		// never checked.
		if(!PlayerPrefs.HasKey("gameVersion") || PlayerPrefs.GetString("gameVersion") != GeneralSettings.gameVersion)
		{
			PlayerPrefs.SetString("gameVersion", GeneralSettings.gameVersion);
			for (int i = GeneralSettings.noOfChapters - 1; i > 0; i--) {
				if(PlayerPrefs.HasKey("Chapter" + i + "Completed"))
				{
					for (int j=0; j<=i; j++)// ostale delove chaptera oznacava kao odomvene da se ne bi gljali sede, drugi necedu internet da verifikuju
						storyBook.SetChapterUnlockAtIndex(j);
					break;
				}
			}
		}
		
		//read current
		if(PlayerPrefs.HasKey("currentScene"))
		{
			storyBook.SetCurrentChapter(PlayerPrefs.GetInt("currentChapter"));

            int current;
			current = PlayerPrefs.GetInt("currentScene");
			storyBook.SetCurrentScene(current);
			current = PlayerPrefs.GetInt("currentStoryItem");
			storyBook.SetCurrentStoryItem(current);
			current = PlayerPrefs.GetInt("currentAnswer");
			storyBook.SetCurrentAnswerIndex(current);
			current = PlayerPrefs.GetInt("currentLine");
			storyBook.SetCurrentLine(current);
		}
		else
		{
			// ResetStory also writes all five keys, so the next start takes the restore branch.
			ResetStory();
		}

		if(PlayerPrefs.HasKey("myname"))
		{
            playerName = PlayerPrefs.GetString("myname");
			// Both branches end up calling HelpTest.CheckTestOnBtn, because SetMyName calls it as
			// well.
			HelpTest.CheckTestOnBtn();
		}
		else
		{
			SetMyName("Player");
			
		}

		if(PlayerPrefs.HasKey("myclothes"))
		{
			playerClothes = PlayerPrefs.GetInt("myclothes");
		}
		else
		{
			SetMyClothes(7); // default
		}
		// Costume has no default branch, so without a saved value playerCostume keeps the int
		// default 0 and nothing is written.
		if(PlayerPrefs.HasKey("mycostume"))
		{
			playerCostume = PlayerPrefs.GetInt("mycostume");
		}

		if(PlayerPrefs.HasKey("myhair"))
		{
			playerHair = PlayerPrefs.GetInt("myhair");
		}
		else
		{
			SetMyHairstyle(0);
		}
		if(PlayerPrefs.HasKey("mymakeup"))
		{
			playerMakeUp = PlayerPrefs.GetInt("mymakeup");
		}
		else
		{
			SetMyMakeUp(0);
		}

        strAnimActor = "none";
	}

	#region current
	/// <summary>
	/// Puts the cursor at the start of chapter 0 with -1 as the answer index, and saves the same
	/// values so memory and storage agree.
	/// </summary>
	public static void ResetStory()
	{
		storyBook.SetCurrentChapter(0);
		storyBook.SetCurrentScene(0);
		storyBook.SetCurrentStoryItem(0);
		storyBook.SetCurrentAnswerIndex(-1);
		storyBook.SetCurrentLine(0);

		PlayerPrefs.SetInt("currentChapter", 0);
		PlayerPrefs.SetInt("currentScene", 0);
		PlayerPrefs.SetInt("currentStoryItem", 0);
		PlayerPrefs.SetInt("currentAnswer", -1);
		PlayerPrefs.SetInt("currentLine", 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves the current progress.
	/// </summary>
	public static void SaveCurrentProgress()
	{		
		// The chapter is read first because GetCurrentNumOfChapter may call ResetStory. In that
		// case the other four reads already see the reset zeros.
		PlayerPrefs.SetInt("currentChapter", storyBook.GetCurrentNumOfChapter());
		PlayerPrefs.SetInt("currentScene", storyBook.GetCurrentNumOfScene());
		PlayerPrefs.SetInt("currentStoryItem", storyBook.GetCurrentNumOfStoryItem());
		PlayerPrefs.SetInt("currentAnswer", storyBook.GetCurrentAnswerIndex());
		PlayerPrefs.SetInt("currentLine", storyBook.GetCurrentNumOfLine());
		PlayerPrefs.Save();
	}

	public static void SetChapterStory(int index)
	{
		if(storyBook.GetCurrentNumOfChapter() != index)
		{
			ResetStory();
			storyBook.SetCurrentChapter(index);
			SaveCurrentProgress();
		}
	}
	#endregion
    
	/// <summary>
	/// Chapter Status (Unlock	= 0,FreeToUnlock	= 1,Lock = 2,End = 3,Promotion = 4, inApp= 5)
	/// </summary>
	public static void SetChapterStatus(int index, GlobalEnum.ChapterStatus status)
    {
        PlayerPrefs.SetInt("ChapterStatus_" + index.ToString(), (int)status);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Returns -1 when nothing has been stored for the index, which lies outside the ChapterStatus
	/// range 0..5.
	/// </summary>
	public static int GetChapterStatus(int index)
    {
        if (PlayerPrefs.HasKey("ChapterStatus_" + index.ToString()))
            return PlayerPrefs.GetInt("ChapterStatus_" + index.ToString());
        else
            return -1;
    }

	
    #region NextScene
    /// <summary>
    /// The target is stored under the current scene's nameScene, so it must be called while that
    /// scene is still current.
    /// </summary>
    public static void SetNextScene(string toScene)
    {
        PlayerPrefs.SetString("NextScene_" + GlobalVariables.storyBook.GetCurrentScene().nameScene, toScene);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Example: if "NextScene_" + the current scene's name holds "b", the chapter is searched for a
	/// scene named "scene_b" and its index is returned. If no scene has that name,
	/// listStoryScene.Count is returned, which GetCurrentScene treats as past the end and answers
	/// with null. With no stored target, the result is simply the current index plus 1.
	/// </summary>
	public static int GetNextScene()
	{
		int result = GlobalVariables.storyBook.GetCurrentNumOfScene();
		string currentSceneName = GlobalVariables.storyBook.GetCurrentScene().nameScene;
		if (PlayerPrefs.HasKey("NextScene_" + currentSceneName)) {
			string nextSceneName = PlayerPrefs.GetString("NextScene_" + currentSceneName);
			
			int next = 0;
			foreach (StoryScene scene in GlobalVariables.storyBook.GetCurrentChapter().listStoryScene) {
				if( scene.nameScene == ("scene_" + nextSceneName))
				{
					return next;
				}
				next++;
			}
            return GlobalVariables.storyBook.GetCurrentChapter().listStoryScene.Count;

		}else {
			result++;
		}

		return result;
	}
    #endregion NextScene

    /// <summary>
    /// Returns sprite that represents the emotion of the actor.
    /// </summary>
    /// <param name="nameEmo">Name emo.</param>
    /// <param name="actor">Actor.</param>
    public static Sprite GetSpriteEmotion(string nameEmo, ActorData actor)
    {
        // The text "null" means no sprite, as does a failed match. Both return null without a log,
        // unlike the two lookups below.
        if (nameEmo != "null")
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Texture/" + actor.texture);
            foreach (Sprite spr in sprites)
            {
                // The suffix "_Phone" is removed from the actor name before matching. Example:
                // actor "Misty_Phone" with emotion "Joy" matches the sprite "Misty_Joy".
                if (spr.name == actor.name.Replace("_Phone", string.Empty) + "_" + nameEmo)
                    return spr;
            }
        }
        return null;
    }
	//if Sprite is in others texture. BodyParts, EarParts ...
    public static Sprite GetSpriteByName(string name, string pathTexture)
    {
        if (name != "null")
        {
            // The whole sheet is loaded on every call, and the first sprite whose name matches
            // exactly wins. The text "null" also reaches the error log.
            Sprite[] sprites = Resources.LoadAll<Sprite>(pathTexture); 
            foreach (Sprite spr in sprites)
            {
                if (spr.name == name)
                    return spr;
            }
        }
        Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u tex : " + pathTexture);
        return null;
    }	

    /// <summary>
    /// Returns sprite that represents the certain sprite. You should indicate the sprite sheet.
    /// </summary>
    public static Sprite GetSpriteFromSpriteArray(Sprite[] sprites, string name)
    {
        if (name != "null")
        {
            foreach (Sprite spr in sprites)
            {
                if (spr.name == name)
                	return spr;
            }
        }
        Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u zadatoj sliti");
        return null;
    }

    /// <summary>
    /// Returns true only when the "noOfAppStarted" key does not exist yet, creating it with 1.
    /// Later calls increment the stored count and return false. The static field of the same name
    /// is not touched.
    /// </summary>
    public static bool ShowStartLanguage()
    {
        if (PlayerPrefs.HasKey("noOfAppStarted"))
        {
            int noOfStart = PlayerPrefs.GetInt("noOfAppStarted");
            noOfStart += 1;
            PlayerPrefs.SetInt("noOfAppStarted", noOfStart);
            return false;
        }
        PlayerPrefs.SetInt("noOfAppStarted", 1);
        PlayerPrefs.Save();
        return true;
    }

    public static void SetMyName(string name)
    {
        // An empty name is ignored, so the saved name and HelpTest's check stay unchanged.
        if (name != string.Empty)
        {
            playerName = name;
            PlayerPrefs.SetString("myname", name);
            PlayerPrefs.Save();
            HelpTest.CheckTestOnBtn();
        }
    }

	/// <param name="language">Language.</param>
    public static void SetMyLanguge(string language)
    {
		string debugLanguages = "_us_en_sr_ru_fr_de_es_pt_it_tr_pl_el_hols_br_ar_ir_id_sk";
		// Contains matches any fragment of the concatenated list, not just whole codes. Unlisted
		// codes are only logged, and the previous language stays in effect.
		if(debugLanguages.Contains(language))
		{
			playerLanguage = language;
			PlayerPrefs.SetString("choosenLanguage", language);
			PlayerPrefs.Save();

		}  
		else
		{
			Debug.LogError("Jezik --" + language + "-- ne postoji u listi jezika!!!");
		}
    }

   
    /// <summary>
    /// Each of these setters updates the static field and saves to PlayerPrefs immediately.
    /// </summary>
    public static void SetMyClothes(int clothes)
    {
        playerClothes = clothes;
        PlayerPrefs.SetInt("myclothes", clothes);
        PlayerPrefs.Save();
    }

    public static void SetMyHairstyle(int hair) {
        playerHair = hair;
        PlayerPrefs.SetInt("myhair", hair);
        PlayerPrefs.Save();
    }

    public static void SetMyMakeUp(int makeup) {
        playerMakeUp = makeup;
        PlayerPrefs.SetInt("mymakeup", makeup);
        PlayerPrefs.Save();
    }

    public static void SetMyCostume(int costume)
    {
        playerCostume = costume;
        PlayerPrefs.SetInt("mycostume", costume);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// prvo pomeri specijalne znake ispred (. ! ? : ; - " ') , pa onda vrsi fiksiranje arapskog teksta.
    /// </summary>
    /// <returns>The arabic.</returns>
    /// <param name="textToFix">Text to fix.</param>
    public static string FixArabic(string textToFix)
    {
		char toMove;
		int rightIndex = textToFix.Length-1;
		if( textToFix.Length > 0)
        {
			int i = 0;
			// If the text begins with one of these marks, up to three leading marks are rotated to
			// the end. Otherwise, up to three trailing marks are rotated to the front. The cap of
			// three stops text made only of marks from rotating forever.
			if ((textToFix[0] == '.') || (textToFix[0] == '!') || (textToFix[0] == '?') ||
			    (textToFix[0] == ':') || (textToFix[0] == ';') || (textToFix[0] == '-') || (textToFix[0] == '"') || (textToFix[0] == '\'')) {
				// Example: "?!abc" becomes "!abc?" and then "abc?!", and the loop stops at 'a'.
				for (; ((textToFix[0] == '.') || (textToFix[0] == '!') || (textToFix[0] == '?') ||
				        (textToFix[0] == ':') || (textToFix[0] == ';') || (textToFix[0] == '-') || (textToFix[0] == '"') || (textToFix[0] == '\'')) && i < 3; i++) {
					toMove = textToFix[0];
					textToFix = textToFix.Remove(0, 1);
					textToFix += toMove;
				}
			} else {
				// rightIndex stays valid because each step removes one character and adds one.
				// Example: "abc.!" becomes "!abc." and then ".!abc".
				for (; ((textToFix[rightIndex] == '.') || (textToFix[rightIndex] == '!') || (textToFix[rightIndex] == '?') ||
				        (textToFix[rightIndex] == ':') || (textToFix[rightIndex] == ';') || (textToFix[rightIndex] == '-') || (textToFix[rightIndex] == '"') || (textToFix[rightIndex] == '\'')) && i < 3; i++) {
					toMove = textToFix[rightIndex];
					textToFix = textToFix.Remove(rightIndex, 1);
					textToFix = toMove + textToFix;
				}
			}
        }

        // arabic fixing after removing start or end characters
        textToFix = ArabicFixer.Fix(textToFix); 	

        return textToFix;
    }

	/// <summary>
	/// Splits the rows manuely. Error "text can not fit"  to avoid, ArabicSupport-script does something wrong when countig rows
	/// </summary>
	/// <returns>The rows manuely.</returns>
	/// <param name="textToFix">Text to fix.</param>
	/// <param name="rectSize">Rect size.</param>
	/// <param name="textComp">Text comp.</param>
    public static string SplitRowsManuely(string textToFix, Vector2 rectSize, Text textComp)
    {
		string rowString = string.Empty;		
		TextGenerator gen = new TextGenerator(textToFix.Length);
		
		// Generates lines according to the given text and text generation settings
		gen.Populate(textToFix, textComp.GetGenerationSettings(rectSize));
		// Text that fits on one line is returned unchanged. Otherwise, a newline is inserted at
		// each line start the generator computed for this rect and Text's settings. Example: line
		// starts at 0 and 12 in a 20-character text give text[0..12) + newline + text[12..20).
		if( gen.lineCount > 1)
		{
			string tempText = string.Empty;
			for (int i = 0; i < gen.lineCount-1; i++) {
				tempText += textToFix.Substring(gen.lines[i].startCharIdx, gen.lines[i+1].startCharIdx-gen.lines[i].startCharIdx) + System.Environment.NewLine;
			}
			tempText += textToFix.Substring( gen.lines[gen.lineCount-1].startCharIdx, 
			                                textToFix.Length-gen.lines[gen.lineCount-1].startCharIdx);
			textToFix = tempText;
		}
		return textToFix;
    }

    public static string GetDataPath()
    {
        return Application.persistentDataPath;
    }

    public static Texture2D GetTexture2D(string texName)
    {
        // The folder here is "Textures/", while the sprite lookups use "Texture/". The explicit
        // cast throws if the asset found is not a Texture2D.
        return (Texture2D) Resources.Load("Textures/" + texName);
    }
}
