/// <summary>
/// Testing switches keyed to the player's name: "TestericAuto" plays the choices by itself.
/// </summary>
public static class HelpTest
{
	public static void CheckTestOnBtn()
	{
		GlobalVariables.autoStory = GlobalVariables.playerName == "TestericAuto";
	}
}
