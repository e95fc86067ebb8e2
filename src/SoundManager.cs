/*
 * Keeps one persistent sound object whose children are named audio sources, and offers static play
 * and stop calls by child name plus a global on/off switch. Awake on the surviving instance fills
 * a static name-to-object dictionary. It then loads the saved flag from PlayerPrefs, or turns
 * sound on if none is saved. Every scene load stops the looping effects and applies the flag to
 * the new scene's background music sources. Effects play only while the flag is on, but stop calls
 * work either way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all static calls and keyed by child name. It is filled once from the surviving
    /// instance's children and kept across scene loads, because that object is not destroyed on
    /// load.
    /// </summary>
    private static Dictionary<string, GameObject> sounds = new Dictionary<string, GameObject>();
    /// <summary>
    /// Current on/off state, mirrored in PlayerPrefs under "SoundOn" as 1 or 0 by SoundOn and
    /// SoundOff.
    /// </summary>
    public static bool soundOn;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        //SINGLETON DESIGN PATTERN -> only one singleton in scene
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            //If there is more of one singleton destroy ours that created
            DestroyImmediate(gameObject); //DestroyImmediate because i execute in Awake() and Destroy can execute in frame later
        }
        else
        {
            //FILL DICTIONARY

            //Child of Sound manager are all childs SoundManager have
            for (int i = 0; i < transform.childCount; i++)
            {
                // Child names must be unique, since Dictionary.Add throws on a repeated key.
                sounds.Add(transform.GetChild(i).name, transform.GetChild(i).gameObject);
            }

            // A stored value is only read and applied here. With no key yet, SoundOn turns sound
            // on and writes 1, so the first launch starts with sound.
            if (PlayerPrefs.HasKey("SoundOn"))
            {
                soundOn = PlayerPrefs.GetInt("SoundOn") != 0;
                CheckBackgroundMusic();
            }
            else
            {
                SoundOn();
            }
        }
    }

    #region ON SCENE LOADED
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Stops effects left over from the previous scene and switches the new scene's music sources
    /// to match soundOn.
    /// </summary>
    private void OnSceneLoaded (Scene scene, LoadSceneMode mode)
    {
        //Back to default sound after scene loaded
        StopAllEffect();
        CheckBackgroundMusic();
    }
    #endregion

    #region METHODS FOR TURN ON/OFF SOUNDS , ACTION, CLICK

    /// <summary>
    /// Turns the music AudioSource components on or off instead of calling Play or Stop, so each
    /// source's own settings decide what plays once it is enabled. If the scene has nothing at
    /// Canvas/Panel/TransitionCover, nothing changes; the nested Panel source is optional.
    /// </summary>
    public static void CheckBackgroundMusic()
    {
        GameObject cover = GameObject.Find("Canvas/Panel/TransitionCover");

        if (cover != null)
        {
            // -cover has always backgroundmusic in scene MainMenu
            //  for sound on -> ON background , for sound of -> OFF
            cover.GetComponent<AudioSource>().enabled = soundOn;

            if (cover.transform.Find("Panel") != null)
            {

                // -some scene have child Panel in cover with audiosource (background) like end menu
                //  for sound on -> ON panel background , for sound of -> OFF
                AudioSource panel = cover.transform.Find("Panel").GetComponent<AudioSource>();

                if (panel != null)
                {
                    panel.enabled = soundOn;
                }
            }

            

        }
        
    }

    public static void SoundSwitch()
    {
        if (soundOn) SoundOff(); else SoundOn();
    }

    public static void SoundOff()
    {
        soundOn = false;
        // Saved at once so the choice survives a restart; SoundOn does the same with 1.
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.Save();
        CheckBackgroundMusic();
    }

    public static void SoundOn()
    {
        soundOn = true;
        PlayerPrefs.SetInt("SoundOn", 1);
        PlayerPrefs.Save();
        CheckBackgroundMusic();
    }

    public static void SoundAction(string sound)
    {
        // An unknown name logs an error and plays nothing instead of throwing.
        if (sounds.ContainsKey(sound))
        {
            GameObject source;
            sounds.TryGetValue(sound, out source);
            PlayOnObject(source);
        }
        else
        {
            Debug.LogError("Ne postoji akcija za SoundAction_" + sound);
        }
    }

    public static void SoundStopAction(string sound)
    {
        if (sounds.ContainsKey(sound))
        {
            GameObject source;
            sounds.TryGetValue(sound, out source);
            StopOnObject(source);
        }
        else
        {
            Debug.LogError("Ne postoji akcija za SoundAction_" + sound);
        }
    }

    public static void StopAllEffect()
    {
        
        // -stop all effect sound in game
        GameObject source;

        // Only these three children are stopped; any other effect keeps playing.
        sounds.TryGetValue("Clock", out source);
        StopOnObject(source);

        sounds.TryGetValue("Phone", out source);
        StopOnObject(source);

        sounds.TryGetValue("Calling", out source);
        StopOnObject(source);
        
    }

    public static void PlayClickInterface()
    {
        GameObject source;
        sounds.TryGetValue("Click_Interface", out source);
        PlayOnObject(source);
    }

    public static void PlayClickForbiden()
    {
        GameObject source;
        sounds.TryGetValue("Click_Forbiden", out source);
        PlayOnObject(source);
    }

    public static void PlayClickChoiceser()
    {
        GameObject source;
        sounds.TryGetValue("Click_Choiceser", out source);
        PlayOnObject(source);
    }

    public static void PlayClickNext()
    {
        GameObject source;
        sounds.TryGetValue("Click_Next", out source);
        PlayOnObject(source);
    }

    public static void PlayOnObject(GameObject childSource)
    {
        // Needs an AudioSource on the child and soundOn true; while sound is off the call does
        // nothing.
        if(childSource.GetComponent<AudioSource>() != null && soundOn )
        {
            childSource.GetComponent<AudioSource>().Play();
        }
    }

    public static void StopOnObject(GameObject childSource)
    {
        // Ignores soundOn, so effects started earlier can still be stopped after sound is turned
        // off.
        if (childSource.GetComponent<AudioSource>() != null)
        {
            childSource.GetComponent<AudioSource>().Stop();
        }
    }
    #endregion

}
