/*
 * Holds the last awakened instance and saves progress through GlobalVariables.
 */
using UnityEngine;

public class Aplikacija : MonoBehaviour
{
	public static Aplikacija Instance;

	void Awake()
	{
		Instance = this;
	}

	public void SaveProgress()
	{
		GlobalVariables.SaveCurrentProgress();
	}
}
