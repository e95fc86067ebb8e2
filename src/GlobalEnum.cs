/*
 * Holds the game's shared enumerations and a helper, GetEnumType, that turns a name read as text
 * into its position in an enum. GetEnumType walks Enum.GetNames in order and returns the position
 * of the first exact, case-sensitive match. Every enum here numbers its members from 0 without
 * gaps, so that position equals the member's value. A name that matches nothing is logged and
 * yields the member count, one past the last valid value.
 */
using System;

public static class GlobalEnum
{
	/// <summary>
	/// Example: ("Share", typeof(Moment)) returns 1, and ("Photo ", typeof(Moment)) fails on the
	/// trailing space, logs, and returns 3.
	/// </summary>
	public static int GetEnumType(string type, Type enumType)
	{
		string[] names = Enum.GetNames( enumType );
		int count = 0;
		foreach (string item in names) {
			if(item == type )
			{
				return count;
			}
			count++;
		}
		// The underscores around the name in the log make stray whitespace visible.
		UnityEngine.Debug.LogError("GetEnumType : _" + type + "_");
		return count;
	}

    //Moment in Story
	public enum Moment
    {
		Photo = 0,
		Share = 1,
		Hand = 2
    }

    //Who is Speaking in Story
    public enum Actor
    {
		Main = 0,
		Vanessa = 1,
		Misty = 2,
		Valery = 3,
		Tobias = 4
    }

	/// <summary>
	/// After Idle and Neutral, each emotion takes three consecutive values with suffixes _H, _M and
	/// _L, so Joy_H = 2 through Sarcasm_L = 34.
	/// </summary>
	public enum ActorEmotion
    {
		Idle = 0,
		Neutral = 1,
		Joy_H = 2,
		Joy_M = 3,
		Joy_L = 4,
		Anger_H = 5,
		Anger_M = 6, 
		Anger_L = 7, 
		Sadness_H = 8,
		Sadness_M = 9,
		Sadness_L = 10,
		Surprise_H = 11,
		Surprise_M = 12, 
		Surprise_L = 13, 
		Fear_H = 14,
		Fear_M = 15,
		Fear_L = 16,
		Disgust_H = 17, 
		Disgust_M = 18,
		Disgust_L = 19,
		Cruelty_H = 20, 
		Cruelty_M = 21,
		Cruelty_L = 22,
		Insulted_H = 23, 
		Insulted_M = 24,
		Insulted_L = 25,
		Amazement_H = 26,  
		Amazement_M = 27, 
		Amazement_L = 28,
		Disappointment_H = 29, 
		Disappointment_M = 30, 
		Disappointment_L = 31, 
		Sarcasm_H = 32,
		Sarcasm_M = 33, 
		Sarcasm_L = 34
	}

    /// <summary>
    /// These values are written to PlayerPrefs as ints by GlobalVariables.SetChapterStatus, so
    /// renumbering them changes how saved chapter states read back.
    /// </summary>
    public enum ChapterStatus
    {
        Unlock = 0,
        FreeToUnlock = 1,
        Lock = 2,
        End = 3,
        Promotion = 4,
        inApp= 5
    }

    //Body State in Actor
	public enum BodyState
    {
		Neutral = 0,
		Joy = 1,
		Anger = 2,
		Sadness = 3,
		Surprise = 4, 
		Fear = 5,
		Disgust = 6
    }

    //Mouth State in Actor
	public enum MouthState
    {
		Neutral = 0,
		Joy = 1,
		Anger = 2,
		Sadness = 3,
		Sadness_2 = 4, // when talking
		Surprise = 5, 
		Fear = 6,
		Disgust = 7
    }

    //Eyes State in Actor
	public enum EyesState
    {
		Neutral = 0,
		Joy = 1,
		Anger = 2,
		Sadness = 3,
		Surprise = 4, 
		Fear = 5,
		Disgust = 6,
		Sarcasm = 7,
		Neutral_EyeMovement = 8,
		Sadness_EyeMovement = 9,
		Focused_EyeMovement = 10
    }

    //Brows State in Actor
	public enum BrowsState
    {
		Neutral = 0,
		Joy = 1,
		Anger = 2,
		Sadness = 3,
		Surprise = 4, 
		Fear = 5,
		Disgust = 6,
		Sarcasm = 7
    }

    //Story Item Type
	public enum StoryItemType
    {
		Narator= 0, 
		StoryLine = 1,
		Choices = 2,
		Response = 3,
		ChoicesCustomization = 4,
		TheEnd = 5
    }

    //Ads Timing
	public enum AdsTiming
    {
		Start = 0,
		Exit = 1,
		Scene = 2
    }
}
