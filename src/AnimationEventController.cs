/*
 * Public methods here are called by animation events and pass the call on to the scene, story and
 * actor controllers. Start finds these controllers. StoryManager and ActorManager are fetched only
 * outside the MainMenu and EndMenu scenes, so in those scenes they stay null and the methods that
 * use them would throw.
 */
using UnityEngine;

public class AnimationEventController : MonoBehaviour {
	ScenaControler _scenaControler;
	StoryManager _storyManager;
	ActorManager _actorManager;
	ActorControl _actorControl;

	void Start ()
	{
        _scenaControler = GameObject.Find("Canvas").GetComponent<ScenaControler> ();
        if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu"))
        {
            if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("EndMenu"))
            {
                _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
                _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
            }
        }
    }

	public void GoToNextScene ()
	{
		// GlobalVariables.isNextScene selects the target: 2 goes to the end menu, 1 to the next
		// scene, and any other value goes home.
		if (GlobalVariables.isNextScene == 2) {
			_scenaControler.GoToEndMenuAfterAnim ();
		} else if (GlobalVariables.isNextScene == 1) {
			_scenaControler.GoToNextSceneAfterAnima ();
		} else {
			_scenaControler.GoToHomeAfterAnim ();
		}
	}

	//Event animacije koji se poziva kada je glumac lejs-ridz gde ima dijalog
	public void ActorFinishLeftToRigh ()
	{
		Transform trActive = gameObject.transform;
		if ((trActive != null) && (gameObject.name.Contains ("Actor")))
		{  
			// The text box follows only actor objects whose names contain none of "Narator",
			// "Empty", "SMS" or "Phone".
			if (!gameObject.name.Contains ("Narator") && !gameObject.name.Contains("Empty") && !gameObject.name.Contains ("SMS") && !gameObject.name.Contains ("Phone"))
				_storyManager._textBox.SetPosition (trActive);
		}
	}

	public void ActorFinishRightToLeft ()
	{
		Transform trActive = gameObject.transform;
		// The choice object and "Actor_Me" are skipped, so the text box does not move to them.
		if (trActive != null && gameObject.name != "Choiceser" &&
			trActive.name != "Actor_Me") {
			_storyManager._textBox.SetPosition (trActive);
		}
	}

	public void AnswerShow (int i)
	{
		_storyManager.AnswerAnimation (i);
	}

	public void SetActiveCurrentActor (int isShow)
	{
		// Animation events pass an int here, so 1 means show and any other value means hide.
		_actorManager.ShowCurrentActor (isShow == 1);
	}

	public void SoundOn (string clip)
	{
		SoundManager.SoundAction (clip);
	}

	public void KissAnimationFinish ()
	{
		_storyManager._textBox.Next ();
	}

	public void ChoiserAnima (int flag)
	{
		GlobalVariables.isChoserAnima = flag;
	}



	public void SetTextForChoiser ()
	{
	}
}
