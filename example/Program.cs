using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part in a console: runs the frames, prints the texts that change and the
/// buttons that can be clicked, and reads the player's input (a number clicks a button, other text
/// goes into the open input field; the end of input pauses the app and quits).
/// </summary>
public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string scene = "";

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        EngineHost.BuildScene = Scenes.Build;
        SceneManager.LoadScene("Splash");
        List<Button> buttons = Settle();
        string input;
        while (!Application.quitRequested && (input = Console.ReadLine()) != null)
        {
            input = input.Trim();
            Console.WriteLine("> " + input);
            try
            {
                if (int.TryParse(input, out int number) && number >= 1 && number <= buttons.Count)
                    buttons[number - 1].onClick.Invoke();
                else if (Visible<InputField>().FirstOrDefault() is InputField field)
                    field.text = input;
                else
                    Console.WriteLine("(type a button's number)");
            }
            catch (Exception e) { Debug.LogException(e); }
            buttons = Settle();
        }
        if (!Application.quitRequested) EngineHost.Pause(true);
        Console.WriteLine("Bye.");
    }

    /// <summary>Runs frames until the screen stays still, then prints what changed.</summary>
    static List<Button> Settle()
    {
        string last = null;
        for (float still = 0, time = 0; still < 1.5f && time < 60 && !Application.quitRequested; time += 0.25f)
        {
            EngineHost.Run(0.25f);
            string now = SceneManager.GetActiveScene().name + string.Join("|", Visible<Text>().Select(t => t.text));
            still = now == last ? still + 0.25f : 0;
            last = now;
        }
        if (SceneManager.GetActiveScene().name != scene)
        {
            scene = SceneManager.GetActiveScene().name;
            shown.Clear();
            Console.WriteLine("== " + scene + " ==");
        }
        foreach (Text text in Visible<Text>().Where(t => t.transform.parent.GetComponent<Button>() == null))
            if (text.text != "" && (!shown.TryGetValue(text, out string before) || before != text.text))
                Console.WriteLine("  " + text.name + ": " + text.text);
        foreach (Text text in Visible<Text>()) shown[text] = text.text;

        List<Button> buttons = Visible<Button>().Where(b => b.interactable).ToList();
        for (int i = 0; i < buttons.Count; i++)
        {
            Text label = buttons[i].GetComponentsInChildren<Text>().FirstOrDefault(t => t.text != "");
            Console.WriteLine("  [" + (i + 1) + "] " + buttons[i].name + (label == null ? "" : ": " + label.text));
        }
        return buttons;
    }

    /// <summary>Components on active objects that no closed panel (animator "IsOpen" false) hides.</summary>
    static IEnumerable<T> Visible<T>() where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().Where(c => Shown(c.transform));

    static bool Shown(Transform t) =>
        t == null || (t.GetComponent<Animator>() is not Animator a || a.GetBool(MenuManager.anim_isOpen)) && Shown(t.parent);
}
