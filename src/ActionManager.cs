/*
 * Turns one story action, a name with a string value, into a call. The name picks a case, and the
 * value is parsed as needed and handed to GlobalVariables, SoundManager, ActorManager or
 * StoryManager. ActorManager and StoryManager are taken from the same object in Awake, so DoAction
 * must not run before Awake.
 */
using UnityEngine;

/// <summary>
/// Runs the actions of story lines and answers: jumps, looks, sounds, actor animations and moments.
/// </summary>
public class ActionManager : MonoBehaviour
{
	ActorManager _actorManager;
	StoryManager _storyManager;

	void Awake()
	{
		_actorManager = GetComponent<ActorManager>();
		_storyManager = GetComponent<StoryManager>();
	}

	public void DoAction(ActionStory action)
	{
		switch (action.name)
		{
		case "NextScene":
			GlobalVariables.SetNextScene(action.value);
			break;
		// The four look cases first save the choice in GlobalVariables, then apply it to the
		// actor, passing the action name as the look part. A value that is not an integer throws
		// FormatException.
		case GlobalVariables.CLOTHES:
			GlobalVariables.SetMyClothes(int.Parse(action.value));
			_actorManager.ChangeLook(action.name, int.Parse(action.value));
			break;
		case GlobalVariables.HAIR:
			GlobalVariables.SetMyHairstyle(int.Parse(action.value));
			_actorManager.ChangeLook(action.name, int.Parse(action.value));
			break;
		case GlobalVariables.HEAD:
			GlobalVariables.SetMyMakeUp(int.Parse(action.value));
			_actorManager.ChangeLook(action.name, int.Parse(action.value));
			break;
		case GlobalVariables.COSTUME:
			GlobalVariables.SetMyCostume(int.Parse(action.value));
			_actorManager.ChangeLook(action.name, int.Parse(action.value));
			break;
		case "Sound":
			SoundManager.SoundAction(action.value);
			break;
		case "StopSound":
			SoundManager.SoundStopAction(action.value);
			break;
		case "AnimActor":
			// The animation name reaches ActorManager only through GlobalVariables.strAnimActor,
			// which is set before the call.
			GlobalVariables.strAnimActor = action.value;
			_actorManager.AnimationActorCurrActor();
			break;
		case "Clock":
			// The value must be true or false, in any letter case, or bool.Parse throws.
			_actorManager.AnimationClock(bool.Parse(action.value));
			break;
		case "Photo":
			_storyManager.PhotoAnimation();
			break;
		case "FoundItem":
			_storyManager.FoundItem();
			break;
		case "Unconscious":
			_storyManager.UnconsciousAnimation();
			break;
		case "Moment":
			_storyManager.MomentAnimation();
			break;
		case "Moment2":
			_storyManager.Moment2Animation();
			break;
		case "Moment3":
			_storyManager.Moment3Animation();
			break;
		case "Moment4":
			_storyManager.Moment4Animation();
			break;
		case "Moment5":
			_storyManager.Moment5Animation();
			break;
		case "MomentShare":
			_storyManager.MomentAnimationShare();
			break;
		case "MomentWithText":
			_storyManager.MomentWithTextAnimation(action.value);
			break;
		default:
			// Unknown names are logged and skipped rather than thrown.
			Debug.LogError("Ne postoji akcija: " + action.name);
			break;
		}
	}
}
