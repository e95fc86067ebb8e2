using UnityEngine;
using System.Text;
using System.IO;
using System;

/// <summary>
/// Collects every Unity log message this session and writes it to numbered files under
/// persistentDataPath/Logs, keeping at most 5.
/// </summary>
public class LogCollector : MonoBehaviour
{

	public static LogCollector Instance;

	StringBuilder log;
	string time;

	readonly string TEXTEXTENSION = ".txt";
	readonly string LOGNAME = "Log ";
	readonly string FOLDERNAME = "/Logs/";
	readonly string DATETIMEFORMAT = "dd-MM-yyyy h:mm";
	readonly string SESSIONENDEDON = "SESSION ENDED ON ";
	readonly string SEPPARATOR = "==========";

	string applicationDataPath = string.Empty;

	bool doNotCreateLogFirstTime = true;

	void Awake ()
	{
		Instance = this;	

		PrepareStringBuilderForLogging ();
		ChoseApplicationDataPath ();
		CreateLogFolder ();
		StartLoggingCallbacks ();
	}

	void PrepareStringBuilderForLogging ()
	{
		time = DateTime.Now.ToString (DATETIMEFORMAT);
		log = new StringBuilder ();
		log.Append (
			SEPPARATOR + "SESSION STARTED ON " +
			time + SEPPARATOR +
			Environment.NewLine);
	}

	void ChoseApplicationDataPath ()
	{
		applicationDataPath = Application.persistentDataPath;
	}

	void CreateLogFolder ()
	{
		if (!Directory.Exists (applicationDataPath + FOLDERNAME)) {
			Directory.CreateDirectory (applicationDataPath + FOLDERNAME);
		}
	}

	void StartLoggingCallbacks ()
	{
		Application.logMessageReceived += handleLog;
	}

	void handleLog (string logString, string stackTrace, LogType logType)
	{
		if (logType != LogType.Exception) {
			log.AppendFormat ("{0}: {1}", logType.ToString (), logString);
		} else {
			log.AppendLine (logString);
		}
		log.AppendLine (stackTrace);
	}

	public  byte[] CalculateBytes ()
	{
		return Encoding.ASCII.GetBytes (BuildLog ());
	}

	public  void DeleteLogFolder ()
	{
		Directory.Delete (applicationDataPath + FOLDERNAME, true);
		CreateLogFolder ();
	}

	string BuildLog ()
	{

		string[] logsPaths = Directory.GetFiles (applicationDataPath + FOLDERNAME, "*" + TEXTEXTENSION);
		int numberOfLogs = logsPaths.Length;

		StringBuilder allLogs = new StringBuilder ();

		if (numberOfLogs > 0) {
			for (int i = 0; i < numberOfLogs; i++) {
				allLogs.Append (File.ReadAllText (logsPaths [i]));
			}
			log = InsertSessionEnded (log);
			allLogs.Append (log);
			return allLogs.ToString ();
		} else {
			log = InsertSessionEnded (log);
			return log.ToString ();
		}
	}

	StringBuilder InsertSessionEnded (StringBuilder stringBuilder)
	{
		time = System.DateTime.Now.ToString (DATETIMEFORMAT);
		// Inserts the end marker before the last character of log, which is normally the trailing
		// newline. It measures log, not the argument, so the two must be the same builder.
		stringBuilder.Insert (log.Length - 1, SEPPARATOR + SESSIONENDEDON + time + SEPPARATOR);
		return stringBuilder;
	}

	#region LogFile

	void OnApplicationPause (bool pauseStatus)
	{
		/*    * Note:
         *    * Writing a log here when an interstitial is shown will cause log file duplication.
         *    * Because interstitial is paused and resumes game and thus creates log file without
         *    * being played. This isn't a problem for rewarded video because video controller uses
         *    * purchasing interstitial in which writer writes a start log at the method OnItemPurchased
         *    * when a reward is received.
		*/
		if (!GeneralSettings.interstitialShown && !GeneralSettings.isRewardVideoClicked && !doNotCreateLogFirstTime) {

			string[] logsPaths = Directory.GetFiles (applicationDataPath + FOLDERNAME, "*" + TEXTEXTENSION);
			Array.Sort (logsPaths, StringComparer.Ordinal);

			int logNumber = GetLogNumber (logsPaths);

			WriteLogText (logNumber, logsPaths);
			PrepareStringBuilderForLogging ();
		}

		if (doNotCreateLogFirstTime) {
			doNotCreateLogFirstTime = false;
		}
	}

	int GetLogNumber (string[] logsPaths)
	{
		int numberOfLogs = logsPaths.Length;
		int logNumber;

		if (numberOfLogs > 0) {
			// Takes the number after the space in the last listed file, e.g. "Log 07.txt" gives 7.
			// The paths are sorted by name, and the zero padding keeps names 01 to 09 in sequence.
			logNumber = int.Parse (Path.GetFileName (logsPaths [numberOfLogs - 1]).Split (' ') [1].Replace (TEXTEXTENSION, string.Empty));
		} else {
			logNumber = 0;
		}
		return logNumber;
	}

	void WriteLogText (int logNumber, string[] logsPaths)
	{
		int numberOfLogs = logsPaths.Length;

		string zeroPadding = "0";

		// Pads to two digits only for the next numbers 1 to 9, e.g. logNumber 3 writes "Log
		// 04.txt" and 9 writes "Log 10".
		if (logNumber >= 9) {
			zeroPadding = string.Empty;
		} 

		log = InsertSessionEnded (log);

		// With 5 files present, the first listed file is deleted before writing, so the folder
		// holds at most 5 logs.
		if (numberOfLogs < 5) {
			File.WriteAllText (applicationDataPath + FOLDERNAME + LOGNAME + zeroPadding + (logNumber + 1) + TEXTEXTENSION, log.ToString ());
		} else {
			File.Delete (logsPaths [0]);
			File.WriteAllText (applicationDataPath + FOLDERNAME + LOGNAME + zeroPadding + (logNumber + 1) + TEXTEXTENSION, log.ToString ());
		}
	}
	#endregion
}
