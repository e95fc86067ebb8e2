using System;
using UnityEngine;

/// <summary>
/// The wait before a chapter opens for free; its start is saved at the first check.
/// </summary>
public class NotificationLogic : MonoBehaviour
{
	const int chapterWaitInSeconds = 7200;

	/// <summary>
	/// Seconds left of the chapter's wait; zero or less when it is over.
	/// </summary>
	public int CheckChapterTime(string chapterName)
	{
		string key = "NotificationStart_chapter" + chapterName;
		if (!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetString(key, DateTime.UtcNow.Ticks.ToString());
			PlayerPrefs.Save();
		}
		TimeSpan passed = DateTime.UtcNow - new DateTime(long.Parse(PlayerPrefs.GetString(key)), DateTimeKind.Utc);
		return GetChapterDurationInSeconds(chapterName) - (int)passed.TotalSeconds;
	}

	public int GetChapterDurationInSeconds(string chapterName)
	{
		return chapterWaitInSeconds;
	}

	public string GetFormatedTime(int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// Drops the wait of "chapterN" and cancels its notification on the device.
	/// </summary>
	public void CloseNotification(string chapter)
	{
		PlayerPrefs.DeleteKey("NotificationStart_" + chapter);
		PlayerPrefs.Save();
		AndroidNativeFunctions.currentActivity.Call("CloseNotification", chapter);
	}
}
