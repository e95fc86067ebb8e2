/*
 * Drives a test panel for animated characters. It keeps one character active, cycles or sets its
 * clothes, head and hair looks, switches emotions and talking, and lets sliders set per-layer
 * animator weights for the body, brows, eyes and mouth. Start records the active character's index
 * and collects the child sliders. Every other method acts on characters[currentCharacter], so that
 * index is the state they all share. Each frame Update copies the current layer weights back into
 * the sliders, while the ChangeLayerWeight methods push a slider value into the layer with the
 * matching name. SaveValuesToFile turns the positive slider values into switch-case text and
 * writes it to a file on the desktop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class ScriptForTesting : MonoBehaviour
{
    /// <summary>
    /// Candidate characters. Start picks the current one by activeSelf and ChangeCharacter picks it
    /// by name. Each entry needs an ActorControl, and ChangeCharacter also reads an Animator from
    /// it.
    /// </summary>
    public GameObject[] characters;

    public Dropdown dropdownCharacter;

    public Dropdown dropdownEmotion;

    public Toggle talkToggle;

    /// <summary>
    /// Index into characters that every action uses. It defaults to 0, so if no character is active
    /// at Start the first entry is still the one acted on.
    /// </summary>
    private int currentCharacter;

    /// <summary>
    /// Style indices shown in the three counters. ChangeClothes, ChangeHead and ChangeHair advance
    /// and wrap them, and ChangeCharacter resets them to 0.
    /// </summary>
    private int currentClothesStyle;
    private int currentHeadStyle;
    private int currentHairStyle;

    private bool talk;

    /// <summary>
    /// Local copy of the value Natural last wrote to ActorControl.natural. It starts false, so the
    /// first call sets the actor's flag to true whatever the actor held before.
    /// </summary>
    private bool natural;

    /// <summary>
    /// Every Slider under this object as found in Start, including the per-part and All sliders.
    /// SaveValuesToFile walks this array and filters it by hierarchy names.
    /// </summary>
    private Slider[] sliders;

    /// <summary>
    /// Master sliders, one per emotion, in the order ChangeLayerWeightAll indexes them: 0 Neutral,
    /// 1 Joy, 2 Sadness, 3 Sadness_2, 4 Anger, 5 Surprise, 6 Fear, 7 Disgust.
    /// </summary>
    public Slider[] allSliders;

    /// <summary>
    /// Each emotion array is laid out by face part: index 0 body, 1 brows, 2 eyes, 3 mouth. Update
    /// and the four ChangeLayerWeight methods rely on that layout. Update reads indices 0 to 3 of
    /// every array each frame, so each array needs at least four entries.
    /// </summary>
    public Slider[] neutralSliders;

    public Slider[] joySliders;

    public Slider[] sadnessSliders;
    public Slider[] sadness2Sliders;

    public Slider[] angerSliders;

    public Slider[] surpriseSliders;

    public Slider[] fearSliders;

    public Slider[] disgustSliders;

    /// <summary>
    /// The text typed here becomes both part of the output file name and the case label written by
    /// SaveValuesToFile.
    /// </summary>
    public InputField emotionNameInput;

    public Text clothesCounter;
    public Text headCounter;
    public Text hairCounter;

    /// <summary>
    /// The loop keeps overwriting currentCharacter, so with several active characters the highest
    /// active index wins.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < characters.Length; i++)
        {
            if(characters[i].activeSelf == true)
            {
                currentCharacter = i;
            }
        }
        // Without arguments GetComponentsInChildren skips inactive objects. Sliders under objects
        // that are hidden at this moment are therefore never collected and never saved.
        sliders = GetComponentsInChildren<Slider>();
    }

    /// <summary>
    /// Advances the clothes style and wraps it using the style count of the Clothes
    /// SpriteMeshReferencer found by path under the character. Example: with 3 styles and
    /// currentClothesStyle at 2, it becomes 3, which is not below 3, so it wraps to 0 and the
    /// counter shows 0. The path must match the character's hierarchy. Otherwise Transform.Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    public void ChangeClothes()
    {
        if (currentCharacter != -1)
        {
            currentClothesStyle++;
            if (currentClothesStyle >= characters[currentCharacter].transform.Find("CharacterHolder/SpriteMeshes/Clothes").GetComponent<SpriteMeshReferencer>().styles.Length)
            {
                currentClothesStyle = 0;
            }
            characters[currentCharacter].GetComponent<ActorControl>().SetStaticLook("Clothes", currentClothesStyle);
            clothesCounter.text = currentClothesStyle.ToString();
        }

    }
    /// <summary>
    /// Follows the same cycle as ChangeClothes, applied to the Head slot with its own index, style
    /// count and counter.
    /// </summary>
    public void ChangeHead()
    {
        if (currentCharacter != -1)
        {

            currentHeadStyle++;
            if (currentHeadStyle >= characters[currentCharacter].transform.Find("CharacterHolder/SpriteMeshes/Head").GetComponent<SpriteMeshReferencer>().styles.Length)
            {
                currentHeadStyle = 0;
            }
            characters[currentCharacter].GetComponent<ActorControl>().SetStaticLook("Head", currentHeadStyle);
            headCounter.text = currentHeadStyle.ToString();
        }
    }
    /// <summary>
    /// Follows the same cycle as ChangeClothes, applied to the Hair slot with its own index, style
    /// count and counter.
    /// </summary>
    public void ChangeHair()
    {
        if (currentCharacter != -1)
        {

            currentHairStyle++;
            if (currentHairStyle >= characters[currentCharacter].transform.Find("CharacterHolder/SpriteMeshes/Hair").GetComponent<SpriteMeshReferencer>().styles.Length)
            {
                currentHairStyle= 0;
            }
            characters[currentCharacter].GetComponent<ActorControl>().SetStaticLook("Hair", currentHairStyle);

            hairCounter.text = currentHairStyle.ToString();
        }
    }

    /// <summary>
    /// Runs every frame and copies animator layer weights into the sliders, so the panel shows the
    /// weights the actor is playing, including those set by ChangeEmotion. Each face part's
    /// animator uses its own fixed layer indices. The sadness and sadness-2 sliders read the same
    /// layer for body, brows and eyes, and separate layers only for the mouth. Setting Slider.value
    /// raises onValueChanged when the value differs, so any handler on these sliders also runs
    /// here.
    /// </summary>
    void Update()
    {
        // Body row: slider index 0 of each array, read from animBody layers 1 to 7.
        neutralSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(1);
        joySliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(2);
        sadnessSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(3);
        sadness2Sliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(3);
        angerSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(4);
        surpriseSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(5);
        fearSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(6);
        disgustSliders[0].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerWeight(7);

        // Brows row: slider index 1, read from animBrows layers 1 to 7.
        neutralSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(1);
        joySliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(2);
        sadnessSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(3);
        sadness2Sliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(3);
        angerSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(4);
        surpriseSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(5);
        fearSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(6);
        disgustSliders[1].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerWeight(7);

        // Eyes row: slider index 2, read from animEyes layers 4 to 10.
        neutralSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(4);
        joySliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(5);
        sadnessSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(6);
        sadness2Sliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(6);
        angerSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(7);
        surpriseSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(8);
        fearSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(9);
        disgustSliders[2].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerWeight(10);

        // Mouth row: slider index 3, read from animMouth layers 6 to 13, one layer per slider.
        neutralSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(6);
        joySliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(7);
        sadnessSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(8);
        sadness2Sliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(9);
        angerSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(10);
        surpriseSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(11);
        fearSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(12);
        disgustSliders[3].value = characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerWeight(13);
    }

    /// <summary>
    /// Reads isOn at call time, so talking follows whatever state the toggle shows when this runs.
    /// </summary>
    public void Talk()
    {
        characters[currentCharacter].transform.GetComponent<ActorControl>().Talk(talkToggle.isOn);
    }

    /// <summary>
    /// Writes the negation of the local flag to the actor, then flips the local flag, so both end
    /// up holding the same value after each call.
    /// </summary>
    public void Natural()
    {
        characters[currentCharacter].transform.GetComponent<ActorControl>().natural = !natural;
        natural = !natural;
    }

    /// <summary>
    /// These overloads take an explicit index and go through SetLook rather than SetStaticLook.
    /// They leave the style indices and counters untouched, so a later parameterless ChangeClothes
    /// or ChangeHair continues from its old index.
    /// </summary>
    public void ChangeClothes(int clothes)
    {
        characters[currentCharacter].transform.GetComponent<ActorControl>().SetLook("Clothes", clothes);
    }
    public void ChangeHair(int hair)
    {
        characters[currentCharacter].transform.GetComponent<ActorControl>().SetLook("Hair", hair);
    }
    /// <summary>
    /// Makeup is applied through the Head slot.
    /// </summary>
    public void ChangeMakeUp(int makeUp)
    {
        characters[currentCharacter].transform.GetComponent<ActorControl>().SetLook("Head", makeUp);
    }

    /// <summary>
    /// Each character is first deactivated, then reactivated if its name contains the dropdown
    /// caption, so matching is by substring. With several matches all of them end up active and
    /// currentCharacter is the last one. An empty caption matches every name. Each match also sets
    /// its Animator bool to true, resets all three looks to style 0, and zeroes the indices and
    /// counters so they agree with the new character.
    /// </summary>
    public void ChangeCharacter()
    {
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].SetActive(false);
            if (characters[i].name.Contains(dropdownCharacter.captionText.text))
            {
                characters[i].SetActive(true);
                characters[i].GetComponent<Animator>().SetBool(MenuManager.anim_isOpen, true);
                characters[i].GetComponent<ActorControl>().SetStaticLook("Clothes", 0);
                characters[i].GetComponent<ActorControl>().SetStaticLook("Hair", 0);
                characters[i].GetComponent<ActorControl>().SetStaticLook("Head", 0);
                currentClothesStyle = currentHeadStyle = currentHairStyle = 0;
                clothesCounter.text = headCounter.text = hairCounter.text = "0";
                currentCharacter = i;
                Debug.Log("Current char: " + currentCharacter);
            }
        }
    }

    /// <summary>
    /// Maps the dropdown caption to an ActorEmotion by exact text. A caption not listed keeps the
    /// Idle default. The chosen emotion is then passed to the current character's ActorControl
    /// together with 2.0f.
    /// </summary>
    public void ChangeEmotion()
    {
        GlobalEnum.ActorEmotion a = GlobalEnum.ActorEmotion.Idle;
        switch (dropdownEmotion.captionText.text)
        {
            case "Neutral":
                {
                    a = GlobalEnum.ActorEmotion.Neutral;
                    break;
                }
            case "Joy_H":
                {
                    a = GlobalEnum.ActorEmotion.Joy_H;
                    break;
                }
            case "Joy_M":
                {
                    a = GlobalEnum.ActorEmotion.Joy_M;
                    break;
                }
            case "Joy_L":
                {
                    a = GlobalEnum.ActorEmotion.Joy_L;
                    break;
                }
            case "Sadness_H":
                {
                    a = GlobalEnum.ActorEmotion.Sadness_H;
                    break;
                }
            case "Sadness_M":
                {
                    a = GlobalEnum.ActorEmotion.Sadness_M;
                    break;
                }
            case "Sadness_L":
                {
                    a = GlobalEnum.ActorEmotion.Sadness_L;
                    break;
                }
            case "Anger_H":
                {
                    a = GlobalEnum.ActorEmotion.Anger_H;
                    break;
                }
            case "Anger_M":
                {
                    a = GlobalEnum.ActorEmotion.Anger_M;
                    break;
                }
            case "Anger_L":
                {
                    a = GlobalEnum.ActorEmotion.Anger_L;
                    break;
                }
            case "Surprise_L":
                {
                    a = GlobalEnum.ActorEmotion.Surprise_L;
                    break;
                }
            case "Surprise_M":
                {
                    a = GlobalEnum.ActorEmotion.Surprise_M;
                    break;
                }
            case "Surprise_H":
                {
                    a = GlobalEnum.ActorEmotion.Surprise_H;
                    break;
                }
            case "Fear_H":
                {
                    a = GlobalEnum.ActorEmotion.Fear_H;
                    break;
                }
            case "Fear_M":
                {
                    a = GlobalEnum.ActorEmotion.Fear_M;
                    break;
                }
            case "Fear_L":
                {
                    a = GlobalEnum.ActorEmotion.Fear_L;
                    break;
                }
            case "Disgust_H":
                {
                    a = GlobalEnum.ActorEmotion.Disgust_H;
                    break;
                }
            case "Disgust_M":
                {
                    a = GlobalEnum.ActorEmotion.Disgust_M;
                    break;
                }
            case "Disgust_L":
                {
                    a = GlobalEnum.ActorEmotion.Disgust_L;
                    break;
                }
            case "Cruelty_H":
                {
                    a = GlobalEnum.ActorEmotion.Cruelty_H;
                    break;
                }
            case "Cruelty_M":
                {
                    a = GlobalEnum.ActorEmotion.Cruelty_M;
                    break;
                }
            case "Cruelty_L":
                {
                    a = GlobalEnum.ActorEmotion.Cruelty_L;
                    break;
                }
            case "Insulted_H":
                {
                    a = GlobalEnum.ActorEmotion.Insulted_H;
                    break;
                }
            case "Insulted_M":
                {
                    a = GlobalEnum.ActorEmotion.Insulted_M;
                    break;
                }
            case "Insulted_L":
                {
                    a = GlobalEnum.ActorEmotion.Insulted_L;
                    break;
                }
            case "Amazement_H":
                {
                    a = GlobalEnum.ActorEmotion.Amazement_H;
                    break;
                }
            case "Amazement_M":
                {
                    a = GlobalEnum.ActorEmotion.Amazement_M;
                    break;
                }
            case "Amazement_L":
                {
                    a = GlobalEnum.ActorEmotion.Amazement_L;
                    break;
                }
            case "Disappointment_H":
                {
                    a = GlobalEnum.ActorEmotion.Disappointment_H;
                    break;
                }
            case "Disappointment_M":
                {
                    a = GlobalEnum.ActorEmotion.Disappointment_M;
                    break;
                }
            case "Disappointment_L":
                {
                    a = GlobalEnum.ActorEmotion.Disappointment_L;
                    break;
                }
            case "Sarcasm_H":
                {
                    a = GlobalEnum.ActorEmotion.Sarcasm_H;
                    break;
                }
            case "Sarcasm_M":
                {
                    a = GlobalEnum.ActorEmotion.Sarcasm_M;
                    break;
                }
            case "Sarcasm_L":
                {
                    a = GlobalEnum.ActorEmotion.Sarcasm_L;
                    break;
                }
        }
        characters[currentCharacter].GetComponent<ActorControl>().ChangeEmotion(a, 2.0f);
    }

    /// <summary>
    /// Takes an animator layer name and reads that emotion's body slider (index 0). It shows the
    /// value in a label, then sets that layer's weight on animBody. The layer is looked up by name,
    /// so the string must equal the layer's name in the body animator. A name with no branch here,
    /// such as Sadness_2, leaves val at 0, so that layer is set to 0.
    /// </summary>
    public void ChangeLayerWeightBody(string state)
    {
        float val = 0;
        if(state == "Neutral")
        {
            val = neutralSliders[0].value;
            // The label is the Text on the third child of the slider's parent. Every slider row
            // therefore needs at least three children, with a Text as the third.
            neutralSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if(state == "Joy")
        {
            val = joySliders[0].value;
            joySliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }
        else if (state == "Sadness")
        {
            val = sadnessSliders[0].value;
            sadnessSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }
        else if (state == "Anger")
        {
            val = angerSliders[0].value;
            angerSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }
        else if (state == "Surprise")
        {
            val = surpriseSliders[0].value;
            surpriseSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }
        else if (state == "Fear")
        {
            val = fearSliders[0].value;
            fearSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }
        else if (state == "Disgust")
        {
            val = disgustSliders[0].value;
            disgustSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();

        }

        // Example: state Joy with the body slider at 0.4 sets animBody's Joy layer to 0.4. On the
        // next frame Update reads that weight back into the same slider.
        characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.SetLayerWeight(characters[currentCharacter].transform.GetComponent<ActorControl>().animBody.GetLayerIndex(state), val);
    }

    /// <summary>
    /// Works like the body version, using slider index 1 and animBrows. Sadness_2 has no branch
    /// here either and so sets weight 0.
    /// </summary>
    public void ChangeLayerWeightBrows(string state)
    {
        float val = 0;
        if (state == "Neutral")
        {
            val = neutralSliders[1].value;
            neutralSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Joy")
        {
            val = joySliders[1].value;
            joySliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Sadness")
        {
            val = sadnessSliders[1].value;
            sadnessSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Anger")
        {
            val = angerSliders[1].value;
            angerSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Surprise")
        {
            val = surpriseSliders[1].value;
            surpriseSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Fear")
        {
            val = fearSliders[1].value;
            fearSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Disgust")
        {
            val = disgustSliders[1].value;
            disgustSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.SetLayerWeight(characters[currentCharacter].transform.GetComponent<ActorControl>().animBrows.GetLayerIndex(state), val);
    }

    /// <summary>
    /// Works like the body version, using slider index 2 and animEyes, with the same fallback to 0
    /// for unlisted names.
    /// </summary>
    public void ChangeLayerWeightEyes(string state)
    {
        float val = 0;
        if (state == "Neutral")
        {
            val = neutralSliders[2].value;
            neutralSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Joy")
        {
            val = joySliders[2].value;
            joySliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Sadness")
        {
            val = sadnessSliders[2].value;
            sadnessSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Anger")
        {
            val = angerSliders[2].value;
            angerSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Surprise")
        {
            val = surpriseSliders[2].value;
            surpriseSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Fear")
        {
            val = fearSliders[2].value;
            fearSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Disgust")
        {
            val = disgustSliders[2].value;
            disgustSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }

        characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.SetLayerWeight(characters[currentCharacter].transform.GetComponent<ActorControl>().animEyes.GetLayerIndex(state), val);
    }

    /// <summary>
    /// Uses slider index 3 and animMouth. Unlike the other three parts, it also handles Sadness_2,
    /// taking the value from sadness2Sliders[3].
    /// </summary>
    public void ChangeLayerWeightMouth(string state)
    {
        float val = 0;
        if (state == "Neutral")
        {
            val = neutralSliders[3].value;
            neutralSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Joy")
        {
            val = joySliders[3].value;
            joySliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Sadness")
        {
            val = sadnessSliders[3].value;
            sadnessSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Sadness_2")
        {
            val = sadness2Sliders[3].value;
            sadness2Sliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Anger")
        {
            val = angerSliders[3].value;
            angerSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Surprise")
        {
            val = surpriseSliders[3].value;
            surpriseSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Fear")
        {
            val = fearSliders[3].value;
            fearSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }
        else if (state == "Disgust")
        {
            val = disgustSliders[3].value;
            disgustSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = val.ToString();
        }

        characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.SetLayerWeight(characters[currentCharacter].transform.GetComponent<ActorControl>().animMouth.GetLayerIndex(state), val);
    }
    /// <summary>
    /// Copies one master slider into every per-part slider of that emotion's group and shows the
    /// master value in the master's label. This method sets no layer weight itself. Setting
    /// Slider.value raises onValueChanged when the value changes, so handlers on those sliders can
    /// pass the value on. A name that matches no branch only produces the log line.
    /// </summary>
    public void ChangeLayerWeightAll(string state)
    {
        Debug.Log(state);
        if (state == "Neutral")
        {
            for (int i = 0; i < neutralSliders.Length; i++)
            {
                neutralSliders[i].value = allSliders[0].value;
                allSliders[0].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[0].value.ToString();
            }
        }
        else if (state == "Joy")
        {
            for (int i = 0; i < joySliders.Length; i++)
            {
                joySliders[i].value = allSliders[1].value;
                allSliders[1].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[1].value.ToString();
            }
        }
        else if (state == "Sadness")
        {
            for (int i = 0; i < sadnessSliders.Length; i++)
            {
                sadnessSliders[i].value = allSliders[2].value;
                allSliders[2].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[2].value.ToString();
            }
        }
        else if (state == "Sadness_2")
        {
            for (int i = 0; i < sadness2Sliders.Length; i++)
            {
                sadness2Sliders[i].value = allSliders[3].value;
                allSliders[3].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[3].value.ToString();
            }
        }
        else if (state == "Anger")
        {
            for (int i = 0; i < angerSliders.Length; i++)
            {
                angerSliders[i].value = allSliders[4].value;
                allSliders[4].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[4].value.ToString();
            }
        }
        else if (state == "Surprise")
        {
            for (int i = 0; i < surpriseSliders.Length; i++)
            {
                surpriseSliders[i].value = allSliders[5].value;
                allSliders[5].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[5].value.ToString();
            }
        }
        else if (state == "Fear")
        {
            for (int i = 0; i < fearSliders.Length; i++)
            {
                fearSliders[i].value = allSliders[6].value;
                allSliders[6].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[6].value.ToString();
            }
        }
        else if (state == "Disgust")
        {
            for (int i = 0; i < disgustSliders.Length; i++)
            {
                disgustSliders[i].value = allSliders[7].value;
                allSliders[7].transform.parent.GetChild(2).transform.GetComponent<Text>().text = allSliders[7].value.ToString();
            }
        }
    }

    /// <summary>
    /// Builds text shaped like one switch case for the typed emotion name, with one SetState line
    /// per positive per-part slider, and writes it to the desktop. Lines follow the order of the
    /// sliders array from Start.
    /// </summary>
    public void SaveValuesToFile()
    {
        if (emotionNameInput.text != string.Empty)
        {
            string name = emotionNameInput.text;
            // Example: the name Happy gives Happy_EmotionValues.txt on the current user's desktop.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/" + name + "_EmotionValues.txt";
            string content = string.Empty; 
            // CHANGE_NAME, CHANGE_STATE and CHANGE_VALUE are placeholders that the Replace calls
            // below fill in.
            string caseStringBase = "\t\tcase GlobalEnum.ActorEmotion.CHANGE_NAME:\n";
            string setState = "\t\t\tSetState(GlobalEnum.CHANGE_STATE.CHANGE_NAME, CHANGE_VALUE);\n";

            // Example: the name Happy makes the first line two tabs followed by case
            // GlobalEnum.ActorEmotion.Happy: and a newline.
            content = caseStringBase.Replace("CHANGE_NAME", name);
            for (int i = 0; i < sliders.Length; i++)
            {
                // Only values above 0 are written. Sliders whose grandparent name contains All are
                // skipped, so master sliders never appear.
                if (sliders[i].value > 0 && sliders[i].transform.parent.parent.name.Contains("All") == false)
                {
                    // Invariant culture keeps a dot as the decimal separator, for example 0.75,
                    // whatever the machine's locale.
                    string value = sliders[i].value.ToString(System.Globalization.CultureInfo.InvariantCulture); 
                    // Example: a slider at 0.75 under parent Sadness 2 and grandparent
                    // EyesEmoLayers gives state Eyes, name Sadness_2 and the line
                    // SetState(GlobalEnum.EyesState.Sadness_2, 0.75); after three tabs.
                    string state = sliders[i].transform.parent.parent.name.Replace("EmoLayers", string.Empty);
                    content += setState.Replace("CHANGE_STATE", state + "State").Replace("CHANGE_NAME", sliders[i].transform.parent.name.Replace(" ", "_")).Replace("CHANGE_VALUE", value);
                }
            }
            // File.Create makes the file or overwrites it, and Close releases the handle before
            // WriteAllText replaces the contents.
            FileStream fs = File.Create(path);
            fs.Close();
            File.WriteAllText(path, content);
        }
        else
        {
            // With an empty name nothing is written and no file is touched.
            Debug.LogError("Put name in input field!");
        }
    }

    /// <summary>
    /// Loading by name needs scene_test in the build's scene list. The default single mode replaces
    /// the current scene, this panel included.
    /// </summary>
    public static void LoadTestScene()
    {
        SceneManager.LoadScene("scene_test");
    }

}
