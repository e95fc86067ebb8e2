/*
 * Shows one dialogue actor at a time under the Talk panel, moves the background to that actor's
 * side and runs extra effects for specific actors. Start fills dicActors from the story book's
 * actor keys, keeping only those with a matching "Actor_" child, then hides them all and applies
 * the player's look to "Main". SetActor handles each story line: BackgroundSet reads the actor's
 * tag, ShowActor activates and opens the actor while stopping every other, and TurnOffActor
 * deactivates the previous one later. currentActor is the state most methods read, so
 * GetCurrentActor, ClockSet and AnimationActorCurrActor need ShowActor to have shown an actor
 * first.
 */
using UnityEngine;
using System.Collections;
using Anima2D;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
public class ActorManager : MonoBehaviour
{
	public List<Sprite[]> tex_Actor;
	/// <summary>
	/// Maps a story book actor key to its "Actor_&lt;key&gt;" object under Canvas/Panel/Talk. It is
	/// filled once in Start, so a key without such a child is absent, and indexing with it throws
	/// KeyNotFoundException.
	/// </summary>
	Dictionary<string,GameObject> dicActors;
	private MenuManager _menuManager;
	Animator anim_backgound;
	Animator anim_darker;
	StoryManager _storyManager;

	public static readonly int anim_goCenter = Animator.StringToHash("goCenter");
	public static readonly int anim_goLeftCenter = Animator.StringToHash("goLeftCenter");
	public static readonly int anim_goRightCenter = Animator.StringToHash("goRightCenter");
	public static readonly int anim_moveForMenu = Animator.StringToHash ("moveForMenu");
	public static readonly int anim_notification = Animator.StringToHash ("notification");
	public static readonly int anim_open = Animator.StringToHash ("open");

	/// <summary>
	/// Hour and minute counters stepped by AnimaClock; AnimationClock resets both to zero before
	/// each run.
	/// </summary>
	int animaH, animaMin;


	/// <summary>
	/// Key of the actor last passed to ShowActor, or "none" after CloseAll; GetCurrentActor and the
	/// delayed turn-off both compare against it.
	/// </summary>
	string currentActor = "none";
	/// <summary>
	/// Key of the actor whose cloud a "SelfCloud" request opened, so "SelfCloudStop" closes that
	/// same actor's cloud; Substring(6) drops the "Actor_" prefix, e.g. "Actor_Me" is stored as
	/// "Me".
	/// </summary>
	string actorCloud = "Me";
	string actor = "none";
	string animMode = "none";
	/// <summary>
	/// Actor saved by ShowCurrentActor(false) and shown again by ShowCurrentActor(true).
	/// </summary>
	string lastShowActor = "none";

	/// <summary>
	/// Resolves scene objects by hierarchy path; if a path is missing, GameObject.Find returns null
	/// and the chained GetComponent call throws.
	/// </summary>
	void Awake ()
	{
		_menuManager = GameObject.Find ("Canvas").GetComponent<MenuManager> ();
		anim_backgound = GameObject.Find ("Canvas/BGPanel").GetComponent<Animator> ();
		_storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
		anim_darker = GameObject.Find ("Canvas/Panel/Talk/Darker").GetComponent<Animator> ();


	}
	void Start ()
	{
		dicActors = new Dictionary<string, GameObject> ();
		Transform trTalk = GameObject.Find ("Canvas/Panel/Talk").transform;

		// A key is kept only if a child named "Actor_" plus the key exists, e.g. key "Layla" needs
		// "Actor_Layla".
		foreach (var item in GlobalVariables.storyBook.dicActorsData.Keys) {
			Transform trActor = trTalk.Find ("Actor_" + item);
			if (trActor) {
				dicActors.Add (item, trActor.gameObject);
			}
		}
		// No key equals "none", so every registered actor is deactivated; currentActor already
		// starts as "none", so no TurnOffActor is started.
		CloseAll ();

		//Podesavanje tela, frizure i sminke za celu igru
		if (GlobalVariables.storyBook.currentChapter == 2 && GlobalVariables.storyBook.currentScene == 2)
		{
			// In chapter 2, scene 2 the saved player choices are ignored and fixed styles are
			// used: clothes 7, hair 1, head 0.
			ChangeLook ("Clothes", 7);
			ChangeLook ("Hair", 1);
			ChangeLook ("Head", 0);
		}
		else
		{
			ChangeLook ("Clothes", GlobalVariables.playerClothes);
			ChangeLook ("Hair", GlobalVariables.playerHair);
			ChangeLook ("Head", GlobalVariables.playerMakeUp);
		}
	}

	public void CloseAll ()
	{
		ShowActor ("none");
	}

	/// <summary>
	/// Visits every registered actor once: the one whose key equals name is activated and opened,
	/// and every other one has its open animation and extra effects stopped. Other actors are
	/// deactivated here only when name is "none"; otherwise the previous actor is switched off one
	/// second later by TurnOffActor.
	/// </summary>
	public void ShowActor (string name)
	{
		foreach (var key in dicActors.Keys) {
			if (name == key) {
				dicActors [key].SetActive (true);
				//Tamnjenje pozadine za Narator samo i otvaranje Text Box-a
				if (name == "Narator") {
					anim_darker.SetBool (MenuManager.anim_isOpen, true);
				} else if (currentActor == "Narator") {
					anim_darker.SetBool (MenuManager.anim_isOpen, false);
				}

				//Otvara animaciju svakog aktera
				bool isAnim = _menuManager.PlayOpenSingleAnimaton (dicActors [key].GetComponent<Animator> ());
				if (! isAnim) { //Za  Narator Title TextBox
					_storyManager._textBox.AnimScaleFinish ();
					_storyManager._textBox.GetComponent<RectTransform>().transform.localScale = new Vector3 (1,1,1);
				} else {
					if (dicActors [key].transform.GetChild (0).name == "AnimaHolder") { 
						// Starting "Neutral" at a random normalized time between 0 and 1 puts each
						// rigged actor at a different point in its idle cycle.
						dicActors [key].transform.GetChild (0).GetChild (0).GetComponent<Animator> ().Play ("Neutral", 0, UnityEngine.Random.Range(0f, 1f));
					}

					// Started by name; the coroutine stops the text box animator after 0.05 s.
					StartCoroutine ("ResetTextBoxOpen");
				}
			} else {
				_menuManager.PlayStopSingleAnimaton (dicActors [key].GetComponent<Animator> ());
				AnimationActorStop (dicActors [key].transform);

				//Ugasi samo onog glumca koji vise nije u igri
				if (name == "none") {
						
					dicActors [key].SetActive (false);
				}
			}
		}

		// Showing the same actor again skips TurnOffActor, so that actor stays active.
		if (currentActor != name) {		
			StartCoroutine (TurnOffActor (currentActor));
		}

		// Assigned after the loop, so the narrator check above still compares against the previous
		// actor.
		currentActor = name; 
	}

	IEnumerator ResetTextBoxOpen ()
	{
		yield return new UnityEngine.WaitForSeconds (0.05f);
		_menuManager.PlayStopSingleAnimaton (_storyManager._textBox.GetComponent<Animator> ());
	}

	/// <summary>
	/// Returns the actor to Neutral, then waits one second before deactivating it so the emotion
	/// change and close animation can play out; an actor shown again meanwhile stays on.
	/// </summary>
	IEnumerator TurnOffActor (string key)
	{
		//Neutralizuje glumca - vraca ga u stanje emocije Neutral
		if (key != "none")
		{
			// Only rigged actors, whose first child is named AnimaHolder, have their emotion reset
			// before the one-second wait.
			if (dicActors [key].transform.GetChild (0).name == "AnimaHolder") {
				dicActors [key].transform.GetChild (0).GetChild (0).GetComponent<ActorControl> ().ChangeEmotion (GlobalEnum.ActorEmotion.Neutral, 2);
			}
			yield return new UnityEngine.WaitForSeconds (1);
			if (key != currentActor)
				dicActors [key].SetActive (false);}
	}

	//Set na novog aktera
	public void SetActor (Line _line)
	{	
		// An unknown actor key only logs an error, and the previously shown actor stays visible.
		if (dicActors.ContainsKey (_line.actor))
		{
			// BackgroundSet runs before ShowActor; both index dicActors with this key, which the
			// ContainsKey check guarantees is present.
			BackgroundSet (_line.actor);
			ShowActor (_line.actor); 

			if (!_line.actor.Contains ("Narator") || !_line.actor.Contains ("Cloud")) { //Za tekstualne Actor-e
				// Emotion and talking are applied only to actors flagged isAnima2D in the story
				// data; GlobalVariables.shouldTalk decides whether Talk is switched on or off.
				if (GlobalVariables.storyBook.dicActorsData [_line.actor].isAnima2D) {
					ActorControl _actorControl = dicActors [_line.actor].transform.GetComponent<ActorControl> ();
					_actorControl.ChangeEmotion (_line.emotion, 2);										
					if (GlobalVariables.shouldTalk) {
						_actorControl.Talk (true);
					}
					else {
						_actorControl.Talk (false);
					}
				}
			}
		}
		else
		{
			Debug.LogError("Ne postoji actor : -"+_line.actor+"-");
		}
	}

	public void CurrentActorStopTalk ()
	{
		// The catch handles a currentActor key that is missing from either dictionary: it logs the
		// key instead of letting KeyNotFoundException escape.
		try
		{
			if (GlobalVariables.storyBook.dicActorsData [currentActor].isAnima2D) {
				ActorControl _actorControl = dicActors [currentActor].GetComponent<ActorControl> ();
				_actorControl.Talk (false);
			} 
		} catch{ Debug.LogError("GLUMAC Talk: "+currentActor); }
	}

	/// <summary>
	/// Returns null for any name that Start did not register; callers that read .transform on the
	/// result need a shown actor.
	/// </summary>
	public GameObject GetActor (string name)
	{
		if (dicActors.ContainsKey (name))
			return dicActors [name];
		else
			return null;
	}

	public GameObject GetCurrentActor ()
	{
		return GetActor (currentActor);
	}

	/// <summary>
	/// The actor object's tag selects the background position. Each trigger is set only when layer
	/// 0 is not already in that state, e.g. a "Left" actor sets nothing while the state is "Left"
	/// or "MoveForMenu".
	/// </summary>
	public void BackgroundSet (string name)
	{
		switch (dicActors [name].gameObject.tag) {
		case "Center":
			if (!anim_backgound.GetCurrentAnimatorStateInfo (0).IsName ("Center"))
				anim_backgound.SetTrigger (anim_goCenter);
			break;
		case "Left":
			if (!anim_backgound.GetCurrentAnimatorStateInfo (0).IsName ("Left") && 
				!anim_backgound.GetCurrentAnimatorStateInfo (0).IsName ("MoveForMenu"))
				anim_backgound.SetTrigger (anim_goLeftCenter);
			break;
		case "Right":
			if (!anim_backgound.GetCurrentAnimatorStateInfo (0).IsName ("Right"))
				anim_backgound.SetTrigger (anim_goRightCenter);
			break;
		default:
			// Any other tag only logs an error, and the message shows the actor key rather than
			// the tag.
			Debug.LogError("BackgroundSet - invalid TAG : "+ name);
			break;
		}				
	}

	/// <summary>
	/// Needs a registered "Main" actor. It sets the same moveForMenu bool on that actor and on the
	/// background so both move together; BackActorToInitPosition clears both.
	/// </summary>
	public void MoveActorForMenu ()
	{
		dicActors ["Main"].GetComponent<Animator>().SetBool (anim_moveForMenu, true);
		anim_backgound.SetBool (anim_moveForMenu, true);
	}

	public void BackActorToInitPosition ()
	{
		dicActors ["Main"].GetComponent<Animator>().SetBool (anim_moveForMenu, false);
		anim_backgound.SetBool (anim_moveForMenu, false);
	}

	/// <summary>
	/// Does nothing if there is no "Main" actor. "Costume" applies one style index to clothes, hair
	/// and head together; any other type goes to SetLook unchanged, e.g. ("Hair", 3) changes only
	/// the hair.
	/// </summary>
	public void ChangeLook (string type, int style)
	{
		if (dicActors.ContainsKey ("Main")) {
			ActorControl _actorControl = dicActors ["Main"].GetComponent<ActorControl> ();
			if (type.Equals ("Costume")) {
				_actorControl.SetLook ("Clothes", style);
				_actorControl.SetLook ("Hair", style);
				_actorControl.SetLook ("Head", style);
			} else {
				_actorControl.SetLook (type, style);
			}
		}
	}

	/// <summary>
	/// Consumes the one-shot request stored in GlobalVariables.strAnimActor. It runs the matching
	/// branch for currActor and then resets the request to "none", including when no branch
	/// matched, so each request is handled once.
	/// </summary>
	public void AnimationActor (Transform currActor)
	{

		if (GlobalVariables.strAnimActor != "none") {
			// Several branches also check the actor's object name. A request that arrives while a
			// different actor is current reaches the error branch and is still cleared.
			if (GlobalVariables.strAnimActor == "Clock"  && currActor.name == "Actor_Narator_Clock") {
				_menuManager.PlayOpenSingleAnimaton (currActor.Find ("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator> ());

			} else if (GlobalVariables.strAnimActor == "Phone"  && currActor.name.Contains ("Phone")) {
				_menuManager.PlayOpenSingleAnimaton (currActor.Find ("Phone").GetComponent<Animator> ());				

			} else if (GlobalVariables.strAnimActor == "SMSnotif"  && currActor.name.Contains ("SMS")) {
				currActor.Find ("Phone").GetComponent<Animator>().SetTrigger(anim_notification);
				
			} else if (GlobalVariables.strAnimActor == "SMSopen"  && currActor.name.Contains ("SMS")) {
				currActor.Find ("Phone").GetComponent<Animator>().SetTrigger(anim_open);

			} else if (GlobalVariables.strAnimActor == "LaylaMaramaOn") {
				// The Layla and calendar branches look up their actor in dicActors directly and
				// ignore currActor.
				SkinnedMeshRenderer sprMesh = dicActors ["Layla"].transform.Find ("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer> ();
				sprMesh.enabled = true;

			} else if (GlobalVariables.strAnimActor == "LaylaMaramaOff") {
				SkinnedMeshRenderer sprMesh = dicActors ["Layla"].transform.Find ("AnimaHolder/Layla/Sprites/LaylaScarf").GetComponent<SkinnedMeshRenderer> ();
				sprMesh.enabled = false;
		
			} else if (GlobalVariables.strAnimActor == "CalendarOn") {
				_menuManager.PlayOpenSingleAnimaton (dicActors ["Narator_Calendar"].transform.Find ("HolderTexBox/Image/CalendarPanel").GetComponent<Animator> ());

			} else if (GlobalVariables.strAnimActor == "CalendarOff") {
				_menuManager.PlayStopSingleAnimaton (dicActors ["Narator_Calendar"].transform.Find ("HolderTexBox/Image/CalendarPanel").GetComponent<Animator> ());
			} else if (GlobalVariables.strAnimActor == "SelfCloud") {
				// SelfCloud opens the cloud and holder, hides the text shadow image and stops the
				// current actor talking. SelfCloudStop reverses this on the actor saved in
				// actorCloud, not on currActor.
				_menuManager.PlayOpenSingleAnimaton (currActor.Find ("HolderTexBox/Cloud").GetComponent<Animator> ());
				_menuManager.PlayOpenSingleAnimaton (currActor.Find ("HolderTexBox").GetComponent<Animator> ());
				actorCloud = currActor.name.Substring(6);
				currActor.Find ("HolderTexBox/Image").GetComponent<Image> ().enabled = false; //Skloni senku teksta
				CurrentActorStopTalk();
			} else if (GlobalVariables.strAnimActor == "SelfCloudStop") {
				dicActors [actorCloud].transform.Find ("HolderTexBox/Image").GetComponent<Image> ().enabled = true;//Stavi senku teksta
				_menuManager.PlayStopSingleAnimaton (dicActors [actorCloud].transform.Find ("HolderTexBox/Cloud").GetComponent<Animator> ());
				_menuManager.PlayStopSingleAnimaton (dicActors [actorCloud].transform.Find ("HolderTexBox").GetComponent<Animator> ());
			} else if (GlobalVariables.strAnimActor == "SchoolBell" && currActor.name == "Actor_Narator_SchoolBell") {
				_menuManager.PlayOpenSingleAnimaton (currActor.Find ("HolderTexBox/Image/Shadow").GetComponent<Animator> ());
							
			}
			else if (GlobalVariables.strAnimActor == "Money"  && currActor.name == "Actor_Ana")
			{
				// Calling Stop before Play restarts the money particles from the beginning if they
				// are already emitting.
				currActor.Find ("Money").GetComponent<ParticleSystem> ().Stop ();
				currActor.Find ("Money").GetComponent<ParticleSystem> ().Play ();
			}
			else {
				Debug.LogError ("Neodgovarajuci format funkcije : " + GlobalVariables.strAnimActor + " - za Glumca: " + currActor.name);
			}
			GlobalVariables.strAnimActor = "none";
		} else {
			Debug.Log ("Neman dodatnih animacija.");
		}
	}

	public void AnimationActorCurrActor ()
	{
		// Throws NullReferenceException when no actor is current, because GetCurrentActor then
		// returns null.
		AnimationActor (GetCurrentActor ().transform);
	}

	/// <summary>
	/// ShowActor calls this for every actor that is not being shown. Inactive actors are skipped,
	/// and only the object names listed below have an effect to stop.
	/// </summary>
	void AnimationActorStop (Transform currActor)
	{
		if (currActor.gameObject.activeSelf) { 
			if (currActor.name == "Actor_Narator_Clock") {
				_menuManager.PlayStopSingleAnimaton (currActor.Find ("HolderTexBox/Image/Shadow/Clock").GetComponent<Animator> ());
			} else if (currActor.name.Contains ("Phone")) {
				_menuManager.PlayStopSingleAnimaton (currActor.Find ("Phone").GetComponent<Animator> ());
			}  else if (currActor.name == "Actor_Me") {
				_menuManager.PlayStopSingleAnimaton (currActor.Find ("HolderTexBox/Cloud").GetComponent<Animator> ());
			}  else if (currActor.name == "Actor_Narator_SchoolBell") {
				_menuManager.PlayStopSingleAnimaton (currActor.Find ("HolderTexBox/Image/Shadow").GetComponent<Animator> ());
			}
		}
	}

	/// <summary>
	/// Points the clock hands on the current actor; if that actor has no clock, the running
	/// AnimaClock is stopped instead. "mala" gets the hour angle at 30 degrees per hour plus the
	/// minute fraction, and "velika" gets 6 degrees per minute, both written as 360 minus the
	/// angle. For 3:30, "mala" is 360 - 30*3.5 = 255 and "velika" is 360 - 180 = 180.
	/// </summary>
	public void ClockSet (int h, int min)
	{
		Transform currActor = GetCurrentActor ().transform;
		Transform tClock = currActor.Find ("HolderTexBox/Image/Shadow/Clock");
		if(tClock == null)
		{		
			StopCoroutine ("AnimaClock");
			return;
		}
		RectTransform tClockHand =  tClock.Find ("mala").GetComponent<RectTransform> ();
		tClockHand.localRotation = new Quaternion (0, 0, 0, 0);
		tClockHand.Rotate (new Vector3 (0, 0, (360 - 30f * (h + min / 60f))));

		tClockHand = tClock.Find ("velika").GetComponent<RectTransform> ();
		tClockHand.localRotation = new Quaternion (0, 0, 0, 0);
		tClockHand.Rotate (new Vector3 (0, 0, (360 - 6f * min)));		
	}

	/// <summary>
	/// With onOff true, restarts the spin from 0:00; with false, only stops it. The coroutine is
	/// stopped by name, matching how it is started here and stopped in ClockSet.
	/// </summary>
	public void AnimationClock (bool onOff)
	{
		animaH = 0;
		animaMin = 0;
		StopCoroutine ("AnimaClock");
		if (onOff)
			StartCoroutine ("AnimaClock");
	}

	IEnumerator AnimaClock ()
	{
		ClockSet (animaH, animaMin);
		yield return null;

		// Advances one minute per step until hour 40, which is 40*60 = 2400 steps. Because a 0.005
		// s wait is shorter than a frame, this comes to about one step per frame.
		while (animaH < 40) {
			animaMin++;
			if (animaMin == 60) {
				animaH++;
				animaMin = 0;
			}
			ClockSet (animaH, animaMin);
			yield return new WaitForSeconds (0.005f);
		}
	}

	public void FinishAnimationClock ()
	{
		var objCover = GameObject.Find ("Story").transform.Find("BlackCoverChoiceser").gameObject;
		// Moves the "BlackCoverChoiceser" object to anchored y 2000 instead of deactivating it.
		objCover.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 2000);
	}

	/// <summary>
	/// false saves the current actor, reparents the text box under its HolderTexBox/PositionTexBox
	/// at zero offset and hides every actor. true shows the saved actor again and returns the text
	/// box through SetPosition. Both directions read GetCurrentActor, so an actor must be shown at
	/// that moment, which means true needs an earlier false call.
	/// </summary>
	public void ShowCurrentActor(bool isShow)
	{
		if(isShow)
		{

			Debug.Log (currentActor+" - "+lastShowActor);
			ShowActor (lastShowActor);
			_storyManager._textBox.SetPosition (GetCurrentActor().transform.parent);
			_storyManager._textBox.SetText (string.Empty);

		}
		else
		{
			lastShowActor = currentActor;
			_storyManager._textBox.transform.SetParent(GetCurrentActor().transform.Find("HolderTexBox/PositionTexBox"));
			// Making the text box the last sibling draws it above the holder's other children.
			_storyManager._textBox.transform.SetAsLastSibling();
			_storyManager._textBox.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
			_storyManager._textBox.SetText (string.Empty);


			CloseAll();
		}
			
	}

}
