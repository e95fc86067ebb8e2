/*
 * Drives a 2D character's expression by blending layer weights on four Animators (body, eyes,
 * brows, mouth), and swaps its clothes, head and hair sprites loaded from asset bundles.
 * ChangeEmotion fills the target weight arrays through SetUpEmotionParts and SetState, then
 * ChangeEmotionWeightSmooth blends every animator from its current weights to those targets over
 * several frames. When that blend ends it moves on in one of three ways: it steps a high-intensity
 * emotion down, it starts the talking coroutines, or it starts NaturalMovement's idle jitter. The
 * value arrays are shared by all these coroutines, so ChangeEmotion stops the ones that write them
 * before it starts a new blend. Talk separately fades a "Talk" layer on this object's own
 * Animator.
 */
using System;
using Anima2D;
using UnityEngine;
using System.Collections;

public class ActorControl : MonoBehaviour {
	private static readonly int SURPRISE = Animator.StringToHash ("SurpriseTrigger");

	private static readonly int STARTLED = Animator.StringToHash ("StartledTrigger");

	public string characterName = "Main";

	public int characterId;

	public bool isItMale;

	public int customClothes;

	public int customHair;

	public int customHead;

	public SpriteMeshReferencer clothesRef;

	public SpriteMeshReferencer headRef;

	public SpriteMeshReferencer hairRef;

	/// <summary>
	/// Set again by OnEnable, so only the first blend after each enable gives the idle animations a
	/// random starting phase.
	/// </summary>
	private bool randomizeEmotion;

	/// <summary>
	/// Set again by OnEnable, so the first Talk(true) after each enable waits 0.7 s before the Talk
	/// layer starts to rise.
	/// </summary>
	private bool isTalkDelayed = true;

	private SpriteMesh empty;

	private GlobalEnum.ActorEmotion currentEmotion = GlobalEnum.ActorEmotion.Neutral;

	private GlobalEnum.ActorEmotion nextEmotion = GlobalEnum.ActorEmotion.Neutral;

	/// <summary>
	/// Blend rate used by ChangeEmotionWeightSmooth: progress rises by deltaTime times this value,
	/// so 2 finishes in about half a second.
	/// </summary>
	public float weightSpeed = 2f;

	public bool natural = true;

	/// <summary>
	/// Crossfade rate between mouth layers in TalkAdvanced; at 6 a crossfade takes about 0.17 s.
	/// </summary>
	public float fonetsTransitionSpeed = 6f;

	public float fonetDuration = 0.02f;

	public Animator animBody;

	public Animator animEyes;

	public Animator animBrows;

	public Animator animMouth;

	/// <summary>
	/// Each animator has three arrays of equal length. Values holds the target weights, Start holds
	/// the weights at the start of a blend, and Temp holds NaturalMovement's baseline. Index 0 maps
	/// to layer 1, or to layer 6 for the mouth.
	/// </summary>
	private float[] bodyEmoValues;

	private float[] bodyEmoValuesStart;

	private float[] bodyEmoValuesTemp;

	private float[] eyesEmoValues;

	private float[] eyesEmoValuesStart;

	private float[] eyesEmoValuesTemp;

	private float[] browsEmoValues;

	private float[] browsEmoValuesStart;

	private float[] browsEmoValuesTemp;

	private float[] mouthEmoValues;

	private float[] mouthEmoValuesStart;

	private float[] mouthEmoValuesTemp;

	private Animator animator;

	private Vector3 startPosition;

	private SpriteMesh[] currentParts;

	private Coroutine changeSingleWeightSmoothON;

	private Coroutine changeSingleWeightSmoothOFF;

	public bool talk;

	private string singleLayer = "none";

	private float singleLayerSpeed = 1f;

	private void OnEnable ()
	{
		isTalkDelayed = true;
		randomizeEmotion = true;
	}

	private void Awake ()
	{
		// The root Animator is only used by SetEmoLayer and GetEmoLayer, which handle the Talk and
		// StraightEyes layers.
		animator = GetComponent<Animator> ();
		startPosition = base.transform.localPosition;
		// The array sizes match the layer ranges driven later. Body and eyes cover layers 1 to
		// layerCount-2, brows cover 1 to layerCount-1, and the mouth covers 6 to layerCount-1.
		// Layers 1 to 5 of the mouth are left to TalkAdvanced. These subtractions need at least
		// that many layers, or the array size is negative.
		bodyEmoValues = new float[animBody.layerCount - 2];
		bodyEmoValuesStart = new float[animBody.layerCount - 2];
		bodyEmoValuesTemp = new float[animBody.layerCount - 2];
		eyesEmoValues = new float[animEyes.layerCount - 2];
		eyesEmoValuesStart = new float[animEyes.layerCount - 2];
		eyesEmoValuesTemp = new float[animEyes.layerCount - 2];
		browsEmoValues = new float[animBrows.layerCount - 1];
		browsEmoValuesStart = new float[animBrows.layerCount - 1];
		browsEmoValuesTemp = new float[animBrows.layerCount - 1];
		mouthEmoValues = new float[animMouth.layerCount - 6];
		mouthEmoValuesStart = new float[animMouth.layerCount - 6];
		mouthEmoValuesTemp = new float[animMouth.layerCount - 6];
		// A characterId of 0 keeps the default look. For any other id, a custom value of -1 keeps
		// that part unchanged.
		if (characterId != 0) {
			if (customClothes != -1) {
				SetLook ("Clothes", customClothes);
			}
			if (customHead != -1) {
				SetLook ("Head", customHead);
			}
			if (customHair != -1) {
				SetLook ("Hair", customHair);
			}
		}
	}

	/// <summary>
	/// Puts the object back at the local position it had in Awake.
	/// </summary>
	public void ResetLocalPosition ()
	{
		this.transform.localPosition = startPosition;
	}

	/// <summary>
	/// Entry point for any change of expression. It stops the coroutines that write the shared
	/// arrays so that two blends never fight over them, builds the new targets, and starts a fresh
	/// blend.
	/// </summary>
	public void ChangeEmotion (GlobalEnum.ActorEmotion emotion, float speed)
	{
		weightSpeed = speed;
		StopCoroutine ("ChangeEmotionWeightSmooth");
		StopCoroutine ("Talking");
		StopCoroutine ("NaturalMovement");
		// currentEmotion takes the previous target, and nextEmotion holds the new one, which the
		// blend and DecreaseEmotion later read.
		currentEmotion = nextEmotion;
		nextEmotion = emotion;
		SetUpEmotionParts (emotion);
		StartCoroutine ("ChangeEmotionWeightSmooth");
	}

	/// <summary>
	/// Clears every target to 0, then sets only the layers the emotion needs. Any layer not named
	/// here fades out during the blend. _H, _M and _L are high, medium and low intensity. The low
	/// rows mostly keep a full neutral body and weaken the face.
	/// </summary>
	public void SetUpEmotionParts (GlobalEnum.ActorEmotion emotion)
	{
		for (int i = 0; i < bodyEmoValues.Length; i++) {
			bodyEmoValues [i] = 0f;
		}
		for (int j = 0; j < eyesEmoValues.Length; j++) {
			eyesEmoValues [j] = 0f;
		}
		for (int k = 0; k < browsEmoValues.Length; k++) {
			browsEmoValues [k] = 0f;
		}
		for (int l = 0; l < mouthEmoValues.Length; l++) {
			mouthEmoValues [l] = 0f;
		}
		
		// An emotion with no case leaves every target at 0, so the blend fades all driven layers
		// out.
		switch (emotion) {
		case GlobalEnum.ActorEmotion.Neutral:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Neutral, 1f);
			SetState (GlobalEnum.MouthState.Neutral, 1f);
			break;
		case GlobalEnum.ActorEmotion.Joy_H:
			SetState (GlobalEnum.BodyState.Joy, 1f);
			SetState (GlobalEnum.EyesState.Joy, 1f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Joy, 1f);
			SetState (GlobalEnum.MouthState.Joy, 1f);
			break;
		case GlobalEnum.ActorEmotion.Joy_M:
			SetState (GlobalEnum.BodyState.Joy, 0.5f);
			SetState (GlobalEnum.EyesState.Joy, 0.70f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Joy, 0.70f);
			SetState (GlobalEnum.MouthState.Joy, 0.70f);
			break;
		case GlobalEnum.ActorEmotion.Joy_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Joy, 0.70f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Joy, 0.5f);
			SetState (GlobalEnum.MouthState.Joy, 0.4f);
			break;
		case GlobalEnum.ActorEmotion.Sadness_H:
			SetState (GlobalEnum.BodyState.Sadness, 1f);
			SetState (GlobalEnum.EyesState.Sadness, 1f);
			SetState (GlobalEnum.EyesState.Sadness_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 1f);
			SetState (GlobalEnum.MouthState.Sadness, 1f);
			break;
		case GlobalEnum.ActorEmotion.Sadness_M:
			SetState (GlobalEnum.BodyState.Sadness, 0.5f);
			SetState (GlobalEnum.EyesState.Sadness, 0.70f);
			SetState (GlobalEnum.EyesState.Sadness_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 0.70f);
			SetState (GlobalEnum.MouthState.Sadness_2, 1f);
			break;
		case GlobalEnum.ActorEmotion.Sadness_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Sadness, 0.5f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 0.5f);
			SetState (GlobalEnum.MouthState.Sadness_2, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Anger_H:
			SetState (GlobalEnum.BodyState.Anger, 1f);
			SetState (GlobalEnum.EyesState.Anger, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 1f);
			SetState (GlobalEnum.MouthState.Anger, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Anger_M:
			SetState (GlobalEnum.BodyState.Anger, 0.5f);
			SetState (GlobalEnum.EyesState.Anger, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 1f);
			SetState (GlobalEnum.MouthState.Disgust, 1f);
			break;
		case GlobalEnum.ActorEmotion.Anger_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Anger, 0.4f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 0.4f);
			SetState (GlobalEnum.MouthState.Disgust, 0.4f);
			break;
		case GlobalEnum.ActorEmotion.Surprise_H:
			SetState (GlobalEnum.BodyState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 1f);
			SetState (GlobalEnum.MouthState.Surprise, 1f);
			break;
		case GlobalEnum.ActorEmotion.Surprise_M:
			SetState (GlobalEnum.BodyState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.5f);
			SetState (GlobalEnum.MouthState.Surprise, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Surprise_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.5f);
			SetState (GlobalEnum.MouthState.Surprise, 0.2f);
			break;
		case GlobalEnum.ActorEmotion.Fear_H:
			SetState (GlobalEnum.BodyState.Fear, 1f);
			SetState (GlobalEnum.EyesState.Fear, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Fear, 1f);
			SetState (GlobalEnum.MouthState.Fear, 1f);
			break;
		case GlobalEnum.ActorEmotion.Fear_M:
			SetState (GlobalEnum.BodyState.Fear, 0.5f);
			SetState (GlobalEnum.EyesState.Fear, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Fear, 0.8f);
			SetState (GlobalEnum.MouthState.Fear, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Fear_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Fear, 0.5f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Fear, 0.6f);
			SetState (GlobalEnum.MouthState.Fear, 0.2f);
			break;
		case GlobalEnum.ActorEmotion.Disgust_H:
			SetState (GlobalEnum.BodyState.Disgust, 1f);
			SetState (GlobalEnum.EyesState.Disgust, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Disgust, 1f);
			SetState (GlobalEnum.MouthState.Disgust, 1f);
			break;
		case GlobalEnum.ActorEmotion.Disgust_M:
			SetState (GlobalEnum.BodyState.Disgust, 0.5f);
			SetState (GlobalEnum.EyesState.Disgust, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Disgust, 0.5f);
			SetState (GlobalEnum.MouthState.Disgust, 1f);
			break;
		case GlobalEnum.ActorEmotion.Disgust_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Disgust, 0.5f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Disgust, 0.5f);
			SetState (GlobalEnum.MouthState.Disgust, 1f);
			break;
		case GlobalEnum.ActorEmotion.Cruelty_H:
			SetState (GlobalEnum.BodyState.Joy, 1f);
			SetState (GlobalEnum.EyesState.Anger, 1f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 1f);
			SetState (GlobalEnum.MouthState.Joy, 1f);
			break;
		case GlobalEnum.ActorEmotion.Cruelty_M:
			SetState (GlobalEnum.BodyState.Joy, 0.7f);
			SetState (GlobalEnum.EyesState.Anger, 0.7f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 0.7f);
			SetState (GlobalEnum.MouthState.Joy, 0.7f);
			break;
		case GlobalEnum.ActorEmotion.Cruelty_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Anger, 0.7f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 0.7f);
			SetState (GlobalEnum.MouthState.Joy, 0.4f);
			break;
		case GlobalEnum.ActorEmotion.Insulted_H:
			SetState (GlobalEnum.BodyState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Anger, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 1f);
			SetState (GlobalEnum.MouthState.Surprise, 1f);
			break;
		case GlobalEnum.ActorEmotion.Insulted_M:
			SetState (GlobalEnum.BodyState.Surprise, 0.7f);
			SetState (GlobalEnum.EyesState.Anger, 0.7f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 0.7f);
			SetState (GlobalEnum.MouthState.Surprise, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Insulted_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Anger, 0.3f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Anger, 0.3f);
			SetState (GlobalEnum.MouthState.Surprise, 0.3f);
			break;
		case GlobalEnum.ActorEmotion.Amazement_H:
			SetState (GlobalEnum.BodyState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 1f);
			// Amazement and Disappointment set two mouth or eye layers at once. Their blend is the
			// mix of both weights.
			SetState (GlobalEnum.MouthState.Joy, 1f);
			SetState (GlobalEnum.MouthState.Surprise, 0.3f);
			break;
		case GlobalEnum.ActorEmotion.Amazement_M:
			SetState (GlobalEnum.BodyState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.5f);
			SetState (GlobalEnum.MouthState.Joy, 0.7f);
			SetState (GlobalEnum.MouthState.Surprise, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Amazement_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Surprise, 0.3f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.3f);
			SetState (GlobalEnum.MouthState.Joy, 0.5f);
			SetState (GlobalEnum.MouthState.Surprise, 0.1f);
			break;
		case GlobalEnum.ActorEmotion.Disappointment_H:
			SetState (GlobalEnum.BodyState.Surprise, 1f);
			SetState (GlobalEnum.EyesState.Sadness, 1f);
			SetState (GlobalEnum.EyesState.Surprise, 0.5f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 1f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.2f);
			SetState (GlobalEnum.MouthState.Sadness_2, 1f);
			SetState (GlobalEnum.MouthState.Surprise, 0.5f);
			break;
		case GlobalEnum.ActorEmotion.Disappointment_M:
			SetState (GlobalEnum.BodyState.Surprise, 0.3f);
			SetState (GlobalEnum.EyesState.Sadness, 0.5f);
			SetState (GlobalEnum.EyesState.Surprise, 0.3f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 0.5f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.2f);
			SetState (GlobalEnum.MouthState.Sadness_2, 0.5f);
			SetState (GlobalEnum.MouthState.Surprise, 0.3f);
			break;
		case GlobalEnum.ActorEmotion.Disappointment_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Sadness, 0.3f);
			SetState (GlobalEnum.EyesState.Surprise, 0.2f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sadness, 0.3f);
			SetState (GlobalEnum.BrowsState.Surprise, 0.2f);
			SetState (GlobalEnum.MouthState.Sadness_2, 0.3f);
			SetState (GlobalEnum.MouthState.Surprise, 0.2f);
			break;
		case GlobalEnum.ActorEmotion.Sarcasm_H:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Sarcasm, 1f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sarcasm, 1f);
			SetState (GlobalEnum.MouthState.Joy, 1f);
			break;
		case GlobalEnum.ActorEmotion.Sarcasm_M:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Sarcasm, 0.6f);
			SetState (GlobalEnum.EyesState.Neutral_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sarcasm, 0.6f);
			SetState (GlobalEnum.MouthState.Joy, 0.6f);
			break;
		case GlobalEnum.ActorEmotion.Sarcasm_L:
			SetState (GlobalEnum.BodyState.Neutral, 1f);
			SetState (GlobalEnum.EyesState.Sarcasm, 0.3f);
			SetState (GlobalEnum.EyesState.Focused_EyeMovement, 1f);
			SetState (GlobalEnum.BrowsState.Sarcasm, 0.3f);
			SetState (GlobalEnum.MouthState.Joy, 0.3f);
			break;
		}
	}

	/// <summary>
	/// The state name must equal an Animator layer name; index = layer index - 1. For a male actor,
	/// any call fully weights body layer 1 only, whatever state or value is passed.
	/// </summary>
	public void SetState (GlobalEnum.BodyState state, float value)
	{
		if (isItMale) {
			bodyEmoValues [0] = 1f;
			return;
		}
		bodyEmoValues [animBody.GetLayerIndex (state.ToString ()) - 1] = value;
	}

	public void SetState (GlobalEnum.EyesState state, float value)
	{
		eyesEmoValues [animEyes.GetLayerIndex (state.ToString ()) - 1] = value;
	}

	public void SetState (GlobalEnum.BrowsState state, float value)
	{
		browsEmoValues [animBrows.GetLayerIndex (state.ToString ()) - 1] = value;
	}

	public void SetState (GlobalEnum.MouthState state, float value)
	{
		// Mouth emotion layers start at layer 6, so a layer at index 8 is stored at array slot 2.
		mouthEmoValues [animMouth.GetLayerIndex (state.ToString ()) - 6] = value;
	}

	/// <summary>
	/// Blends each layer linearly: start + progress × (target - start). For example, start 0.2,
	/// target 1 and progress 0.5 give 0.6. Layers whose start and target are both at most 0.01 are
	/// skipped, so layers that stay off are never written.
	/// </summary>
	public void SetEmoLayers (Animator animator, float[] values, float[] startValues, float transitionProgress, int firstLayerIndex)
	{
		for (int i = 0; i < values.Length; i++) {
			if (values [i] <= 0.01f && startValues [i] <= 0.01f) {
				continue;
			}
			animator.SetLayerWeight (i + firstLayerIndex, startValues [i] + transitionProgress * (values [i] - startValues [i]));
		}
	}

	private IEnumerator ChangeEmotionWeightSmooth ()
	{
		// First snapshots the live weights, so the blend starts from wherever the previous blend,
		// jitter or talk left them.
		float transitionProgress = 0f;
		for (int i = 0; i < bodyEmoValuesStart.Length; i++) {
			bodyEmoValuesStart [i] = animBody.GetLayerWeight (i + 1);
		}
		for (int j = 0; j < eyesEmoValuesStart.Length; j++) {
			eyesEmoValuesStart [j] = animEyes.GetLayerWeight (j + 1);
		}
		for (int k = 0; k < browsEmoValuesStart.Length; k++) {
			browsEmoValuesStart [k] = animBrows.GetLayerWeight (k + 1);
		}
		for (int l = 0; l < mouthEmoValuesStart.Length; l++) {
			mouthEmoValuesStart [l] = animMouth.GetLayerWeight (l + 6);
		}
		if (randomizeEmotion) {
			randomizeEmotion = false;
			RandomAnimationStart ();
		}
		// The loop's last frame can end with progress just under 1. The calls after the loop then
		// write the exact targets.
		while (transitionProgress < 1f) {
			SetEmoLayers (animBody, bodyEmoValues, bodyEmoValuesStart, transitionProgress, 1);
			SetEmoLayers (animEyes, eyesEmoValues, eyesEmoValuesStart, transitionProgress, 1);
			SetEmoLayers (animBrows, browsEmoValues, browsEmoValuesStart, transitionProgress, 1);
			SetEmoLayers (animMouth, mouthEmoValues, mouthEmoValuesStart, transitionProgress, 6);
			transitionProgress += Time.deltaTime * weightSpeed;
			yield return null;
		}
		SetEmoLayers (animBody, bodyEmoValues, bodyEmoValuesStart, 1f, 1);
		SetEmoLayers (animEyes, eyesEmoValues, eyesEmoValuesStart, 1f, 1);
		SetEmoLayers (animBrows, browsEmoValues, browsEmoValuesStart, 1f, 1);
		SetEmoLayers (animMouth, mouthEmoValues, mouthEmoValuesStart, 1f, 6);
		// A high-intensity emotion holds for 0.5 s and then steps down to its _M form through
		// DecreaseEmotion, which starts a new blend.
		if (nextEmotion.ToString ().Contains ("_H")) {
			yield return new WaitForSeconds (0.5f);
			DecreaseEmotion (0.5f);
		} else if (talk) {
			StopCoroutine ("TalkAdvanced");
			StartCoroutine ("TalkAdvanced");
			StartCoroutine ("Talking");
		} else {
			StopCoroutine ("NaturalMovement");
			StartCoroutine ("NaturalMovement");
		}
		yield return null;
	}
	
	/// <summary>
	/// Gives each looping idle animation a random phase, so several actors do not move in step.
	/// Body layers 1 to 7 play "Emotion" from one shared random time. The three eye-movement layers
	/// share a second time, and blinking on eye layer 12 gets its own.
	/// </summary>
	private void RandomAnimationStart ()
	{
		float normalizedTime = UnityEngine.Random.Range (0f, 1f);
		
		for (int i = 1; i < 8; i++) {
			animBody.Play ("Emotion", i, normalizedTime);
		}

		normalizedTime = UnityEngine.Random.Range (0f, 1f);
		animEyes.Play ("Neutral_EyeMovement", 1, normalizedTime);
		animEyes.Play ("Sadness_EyeMovement", 2, normalizedTime);
		animEyes.Play ("Focused_EyeMovement", 3, normalizedTime);

		normalizedTime = UnityEngine.Random.Range (0f, 1f);
		animEyes.Play ("Blinking", 12, normalizedTime);
	}

	/// <summary>
	/// Lowers the mouth emotion layers to 35% of their current weight over about 0.2 s (rate 5),
	/// waits until talk turns false, then blends back to the weights captured at the start. For
	/// example, 0.8 drops to 0.28 and returns to 0.8.
	/// </summary>
	private IEnumerator Talking ()
	{
		float transitionProgress = 0f;
		for (int i = 0; i < mouthEmoValuesStart.Length; i++) {
			mouthEmoValuesStart [i] = animMouth.GetLayerWeight (i + 6);
		}
		for (int j = 0; j < mouthEmoValuesStart.Length; j++) {
			mouthEmoValues [j] = mouthEmoValuesStart [j] * 0.35f;
		}
		while (transitionProgress < 1.01f) {
			SetEmoLayers (animMouth, mouthEmoValues, mouthEmoValuesStart, transitionProgress, 6);
			transitionProgress += Time.deltaTime * 5f;
			yield return null;
		}
		while (talk) {
			yield return null;
		}
		transitionProgress = 0f;
		// The values captured before talking become the targets, and the live weights become the
		// new start.
		for (int k = 0; k < mouthEmoValuesStart.Length; k++) {
			mouthEmoValues [k] = mouthEmoValuesStart [k];
		}
		for (int l = 0; l < mouthEmoValuesStart.Length; l++) {
			mouthEmoValuesStart [l] = animMouth.GetLayerWeight (l + 6);
		}
		while (transitionProgress < 1.01f) {
			SetEmoLayers (animMouth, mouthEmoValues, mouthEmoValuesStart, transitionProgress, 6);
			transitionProgress += Time.deltaTime * 5f;
			yield return null;
		}
		// After talking, idle jitter resumes. A medium emotion then drops to its low form after 10
		// s.
		StopCoroutine ("NaturalMovement");
		StartCoroutine ("NaturalMovement");
		if (nextEmotion.ToString ().Contains ("_M")) {
			yield return new WaitForSeconds (10f);
			DecreaseEmotion (0.2f);
		}
	}

	/// <summary>
	/// Idle jitter that runs until it is stopped. Baselines are read once into the Temp arrays, and
	/// each new offset is applied to those baselines rather than to the current weights, so the
	/// weights never drift. Every 0.1 to 0.2 s one random offset, from ±0.05 to ±0.2, is shared by
	/// all active layers, and the change is blended in over about 0.5 s (rate 2).
	/// </summary>
	private IEnumerator NaturalMovement ()
	{
		for (int i = 0; i < eyesEmoValuesStart.Length; i++) {
			eyesEmoValuesTemp [i] = animEyes.GetLayerWeight (i + 1);
		}
		for (int j = 0; j < browsEmoValuesStart.Length; j++) {
			browsEmoValuesTemp [j] = animBrows.GetLayerWeight (j + 1);
		}
		for (int k = 0; k < mouthEmoValuesStart.Length; k++) {
			mouthEmoValuesTemp [k] = animMouth.GetLayerWeight (k + 6);
		}
		while (true) {
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.2f));
			for (int a = 0; a < eyesEmoValuesStart.Length; a++) {
				eyesEmoValuesStart [a] = animEyes.GetLayerWeight (a + 1);
			}
			for (int b = 0; b < browsEmoValuesStart.Length; b++) {
				browsEmoValuesStart [b] = animBrows.GetLayerWeight (b + 1);
			}
			for (int c = 0; c < mouthEmoValuesStart.Length; c++) {
				mouthEmoValuesStart [c] = animMouth.GetLayerWeight (c + 6);
			}
			float changeValue = ((!(UnityEngine.Random.Range (0f, 1f) >= 0.5f)) ? UnityEngine.Random.Range (-0.2f, -0.05f) : UnityEngine.Random.Range (0.05f, 0.2f));
			for (int eyesIndex = 0; eyesIndex < eyesEmoValuesStart.Length; eyesIndex++) {
				// Only layers that are currently above 0.01 are moved, so layers that are off stay
				// off.
				if (!(eyesEmoValuesStart [eyesIndex] <= 0.01f)) {
					eyesEmoValues [eyesIndex] = Mathf.Clamp (eyesEmoValuesTemp [eyesIndex] + changeValue, 0f, 1f);
				}
			}
			for (int browsIndex = 0; browsIndex < browsEmoValuesStart.Length; browsIndex++) {
				if (!(browsEmoValuesStart [browsIndex] <= 0.01f)) {
					browsEmoValues [browsIndex] = Mathf.Clamp (browsEmoValuesTemp [browsIndex] + changeValue, 0f, 1f);
				}
			}
			// The mouth is left alone while talking, because Talking owns its emotion layers then.
			if (!talk) {
				for (int mouthIndex = 0; mouthIndex < mouthEmoValuesStart.Length; mouthIndex++) {
					if (!(mouthEmoValuesStart [mouthIndex] <= 0.01f)) {
						// The last mouth layer, when its target is active, moves against the
						// others at three times the offset. With baseline 0.5 and offset 0.1 it
						// goes to 0.2 while the other active layers go to 0.6.
						mouthEmoValues [mouthIndex] = ((mouthIndex != mouthEmoValuesStart.Length - 1 || !(mouthEmoValues [mouthIndex] > 0.01f)) ? Mathf.Clamp (mouthEmoValuesTemp [mouthIndex] + changeValue, 0f, 1f) : Mathf.Clamp (mouthEmoValuesTemp [mouthIndex] - changeValue * 3f, 0f, 1f));
					}
				}
			}
			float transitionProgress = 0f;
			while (transitionProgress < 1.01f) {
				SetEmoLayers (animEyes, eyesEmoValues, eyesEmoValuesStart, transitionProgress, 1);
				SetEmoLayers (animBrows, browsEmoValues, browsEmoValuesStart, transitionProgress, 1);
				SetEmoLayers (animMouth, mouthEmoValues, mouthEmoValuesStart, transitionProgress, 6);
				transitionProgress += Time.deltaTime * 2f;
				yield return null;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Sets or reads a layer of the root Animator by name.
	/// </summary>
	private void SetEmoLayer (string layerName, float w)
	{
		int layerIndex = animator.GetLayerIndex (layerName);
		animator.SetLayerWeight (layerIndex, w);
	}

	private float GetEmoLayer (string layerName)
	{
		int layerIndex = animator.GetLayerIndex (layerName);
		return animator.GetLayerWeight (layerIndex);
	}

	/// <summary>
	/// Returns the position of a name in Enum.GetNames order. If the name is not found, it logs an
	/// error and returns the count of names, one past the last index. For names [A, B, C], "D"
	/// returns 3.
	/// </summary>
	public static int GetEnumType (string type, Type enumType)
	{
		string[] names = Enum.GetNames (enumType);
		int num = 0;
		foreach (String t in names) {
			if (t == type) {
				return num;
			}
			num++;
		}
		Debug.LogError ("GetEnumType : _" + type + "_");
		return num;
	}

	/// <summary>
	/// Sets the talk flag, which TalkAdvanced and Talking poll. It also fades the root "Talk" layer
	/// in or out. Both fade coroutines are stopped first, so only one drives the layer. Speed 4
	/// gives a rate of 0.5 × 4 = 2 per second, about half a second per fade.
	/// </summary>
	public void Talk (bool isOn)
	{
		talk = isOn;
		singleLayerSpeed = 4f;
		singleLayer = "Talk";
		if (isOn) {
			if (changeSingleWeightSmoothON != null) {
				StopCoroutine (changeSingleWeightSmoothON);
			}
			if (changeSingleWeightSmoothOFF != null) {
				StopCoroutine (changeSingleWeightSmoothOFF);
			}
			changeSingleWeightSmoothON = StartCoroutine (ChangeSingleWeightSmoothON ());
		} else {
			if (changeSingleWeightSmoothOFF != null) {
				StopCoroutine (changeSingleWeightSmoothOFF);
			}
			if (changeSingleWeightSmoothON != null) {
				StopCoroutine (changeSingleWeightSmoothON);
			}
			changeSingleWeightSmoothOFF = StartCoroutine (ChangeSingleWeightSmoothOFF ());
		}
	}

	/// <summary>
	/// Cycles the mouth phoneme layers 1 to 5 while talk is true. It starts on layer 1. Every later
	/// pick is a random layer different from the previous one, because the int form of Random.Range
	/// excludes 6. The previous layer crossfades down as the new one rises, and each pose holds for
	/// fonetDuration.
	/// </summary>
	private IEnumerator TalkAdvanced ()
	{
		bool startTalk = true;
		int prevRnd = 1;
		int rnd = 1;
		float w = 0f;
		talk = true;
		while (talk) {
			if (startTalk) {
				rnd = 1;
				startTalk = false;
			} else {
				while (prevRnd == rnd) {
					rnd = UnityEngine.Random.Range (1, 6);
				}
			}
			
			// Clears all five phoneme layers before each crossfade, so no layer left from an
			// interrupted cycle stays visible.
			animMouth.SetLayerWeight (1, 0f);
			animMouth.SetLayerWeight (2, 0f);
			animMouth.SetLayerWeight (3, 0f);
			animMouth.SetLayerWeight (4, 0f);
			animMouth.SetLayerWeight (5, 0f);
			
			for (w = 0f; w < 1.01f; w += Time.deltaTime * fonetsTransitionSpeed) {
				animMouth.SetLayerWeight (rnd, w);
				animMouth.SetLayerWeight (prevRnd, 1f - w);
				yield return null;
			}
			animMouth.SetLayerWeight (rnd, 1f);
			animMouth.SetLayerWeight (prevRnd, 0f);
			prevRnd = rnd;
			yield return new WaitForSeconds (fonetDuration);
		}
		// Once talk is false, the last phoneme layer fades out and ends at exactly 0.
		for (w = 0f; w < 1.01f; w += Time.deltaTime * fonetsTransitionSpeed) {
			animMouth.SetLayerWeight (prevRnd, 1f - w);
			yield return null;
		}
		animMouth.SetLayerWeight (prevRnd, 0f);
	}

	private IEnumerator ChangeSingleWeightSmoothON ()
	{
		// The 0.7 s wait happens only on the first talk after an enable.
		if (isTalkDelayed) {
			yield return new WaitForSeconds (0.7f);
		}
		isTalkDelayed = false;
		// Starts from the layer's current weight, so a fade that was interrupted carries on
		// without a jump.
		float w = GetEmoLayer (singleLayer);
		while (w < 1.01f) {
			SetEmoLayer (singleLayer, w);
			if (singleLayer == "Talk") {
				// Talking also raises StraightEyes at the same weight, and
				// ChangeSingleWeightSmoothOFF lowers them together.
				SetEmoLayer ("StraightEyes", w);
			}
			w += Time.deltaTime * 0.5f * singleLayerSpeed;
			yield return null;
		}
		SetEmoLayer (singleLayer, 1f);
	}

	private IEnumerator ChangeSingleWeightSmoothOFF ()
	{
		float w = GetEmoLayer (singleLayer);
		while (w > -0.01f) {
			SetEmoLayer (singleLayer, w);
			if (singleLayer == "Talk") {
				SetEmoLayer ("StraightEyes", w);
			}
			w -= Time.deltaTime * 0.5f * singleLayerSpeed;
			yield return null;
		}
		SetEmoLayer (singleLayer, 0f);
	}

	/// <summary>
	/// Steps the target emotion down one intensity by name: _H goes to _M, and _M goes to _L. _L,
	/// Neutral and any other name match no case and change nothing. Each step goes through
	/// ChangeEmotion, so it blends at the given speed.
	/// </summary>
	public void DecreaseEmotion (float speed)
	{
		switch (nextEmotion.ToString ()) {
		case "Joy_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Joy_M, speed);
			break;
		case "Joy_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Joy_L, speed);
			break;
		case "Sadness_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Sadness_M, speed);
			break;
		case "Sadness_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Sadness_L, speed);
			break;
		case "Anger_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Anger_M, speed);
			break;
		case "Anger_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Anger_L, speed);
			break;
		case "Surprise_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Surprise_M, speed);
			break;
		case "Surprise_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Surprise_L, speed);
			break;
		case "Fear_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Fear_M, speed);
			break;
		case "Fear_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Fear_L, speed);
			break;
		case "Disgust_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Disgust_M, speed);
			break;
		case "Disgust_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Disgust_L, speed);
			break;
		case "Cruelty_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Cruelty_M, speed);
			break;
		case "Cruelty_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Cruelty_L, speed);
			break;
		case "Insulted_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Insulted_M, speed);
			break;
		case "Insulted_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Insulted_L, speed);
			break;
		case "Amazement_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Amazement_M, speed);
			break;
		case "Amazement_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Amazement_L, speed);
			break;
		case "Disappointment_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Disappointment_M, speed);
			break;
		case "Disappointment_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Disappointment_L, speed);
			break;
		case "Sarcasm_H":
			ChangeEmotion (GlobalEnum.ActorEmotion.Sarcasm_M, speed);
			break;
		case "Sarcasm_M":
			ChangeEmotion (GlobalEnum.ActorEmotion.Sarcasm_L, speed);
			break;
		}
	}

	/// <summary>
	/// Loads the sprites for a part and style, then hands them to that part's referencer. A type
	/// other than Clothes, Head or Hair matches no case and changes no part.
	/// </summary>
	public void SetLook (string type, int style)
	{
		Sprite[] sprites = GetSpritesFromBundle (type, style);
		switch (type) {
		case "Clothes":
			clothesRef.SetMeshesAndSpites (sprites, style);
			break;
		case "Head":
			headRef.SetMeshesAndSpites (sprites, style);
			break;
		case "Hair":
			hairRef.SetMeshesAndSpites (sprites, style);
			break;
		}
	}

	public void SetStaticLook (string type, int style)
	{
		SetLook (type, style);
	}
	
	/// <summary>
	/// Unloads the three bundles this character uses, under the same ids that GetSpritesFromBundle
	/// loads them with.
	/// </summary>
	public void UnloadContent ()
	{

		AssetController.UnloadBundle (GetTypeBundleId ("Clothes"));

		AssetController.UnloadBundle (GetTypeBundleId ("Head"));

		AssetController.UnloadBundle (GetTypeBundleId ("Hair"));

	}

	private Sprite[] GetSpritesFromBundle (string type, int style)
	{
		if (type == null) {
			return null;
		}

		// The bundle path is built from the character name, the part and the style. For "Main",
		// "Hair" and style 2 it is "Characters/Main_Hair_Style_2".
		AssetController.LoadBundle (GetTypeBundleId (type), "Characters/" + characterName + "_" + type + "_Style_" + style);
		return AssetController.GetAllTypes<Sprite> (GetTypeBundleId (type));
	}

	/// <summary>
	/// Each character gets a block of ten bundle ids. characterId 3 gives Clothes 30, Hair 31 and
	/// Head 32, so the parts of different characters never share an id. An unknown type gets -1.
	/// </summary>
	private int GetTypeBundleId (string type)
	{
		switch (type) {
		case "Clothes":
			return characterId * 10;
		case "Hair":
			return characterId * 10 + 1;
		case "Head":
			return characterId * 10 + 2;
		default:
			return -1;
		}
	}
}
