using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part in a console: runs the frames, prints the texts that change and the
/// controls that can be used, and reads the player's input (a number clicks a button or flips a
/// toggle, a number and a value picks a dropdown's option or sets a slider, other text goes into
/// the open input field; the end of input pauses the app and quits). With the argument
/// "scene_test" the emotion test bench opens once the game is set up.
/// </summary>
public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string scene = "";

    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        EngineHost.BuildScene = Scenes.Build;
        SceneManager.LoadScene("Splash");
        // The splash holds the menu back while a later start waits for its start ad.
        while (SceneManager.GetActiveScene().name != "MainMenu") EngineHost.Run(0.25f);
        if (args.Contains("scene_test")) ScriptForTesting.LoadTestScene();
        List<Selectable> controls = Settle();
        string input;
        while (!Application.quitRequested && (input = Console.ReadLine()) != null)
        {
            input = input.Trim();
            Console.WriteLine("> " + input);
            string[] words = input.Split(' ', 2);
            try
            {
                if (int.TryParse(words[0], out int number) && number >= 1 && number <= controls.Count)
                    Use(controls[number - 1], words.Length > 1 ? words[1] : "");
                else if (Visible<InputField>().FirstOrDefault() is InputField field)
                    field.text = input;
                else
                    Console.WriteLine("(type a button's number)");
            }
            catch (Exception e) { Debug.LogException(e); }
            controls = Settle();
        }
        if (!Application.quitRequested) EngineHost.Pause(true);
        Console.WriteLine("Bye.");
    }

    /// <summary>Clicks a button, flips a toggle, picks a dropdown's option by its text or sets a slider.</summary>
    static void Use(Selectable control, string value)
    {
        if (control is Button button) button.onClick.Invoke();
        else if (control is Toggle toggle) toggle.isOn = !toggle.isOn;
        else if (control is Dropdown dropdown && dropdown.options.FindIndex(o => o.text == value) is int option && option >= 0) dropdown.value = option;
        else if (control is Slider slider && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) slider.value = number;
        else Console.WriteLine("(type its number, a space and " + (control is Dropdown ? "one of its options)" : "a value)"));
    }

    /// <summary>Runs frames until the screen stays still, then prints what changed.</summary>
    static List<Selectable> Settle()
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

        List<Selectable> controls = Visible<Button>().Concat<Selectable>(Visible<Dropdown>()).Concat(Visible<Toggle>())
            .Concat(Visible<Slider>()).Where(c => c.interactable).ToList();
        for (int i = 0; i < controls.Count; i++)
            Console.WriteLine("  [" + (i + 1) + "] " + controls[i].name + Shows(controls[i]));
        return controls;
    }

    static string Shows(Selectable control) => control switch
    {
        Dropdown dropdown => ": " + dropdown.captionText.text + " (options: " + string.Join(", ", dropdown.options.Select(o => o.text)) + ")",
        Toggle toggle => toggle.isOn ? ": on" : ": off",
        Slider slider => ": " + slider.value,
        _ => control.GetComponentsInChildren<Text>().FirstOrDefault(t => t.text != "") is Text label ? ": " + label.text : ""
    };

    /// <summary>Components on active objects that no closed panel (animator "IsOpen" false) hides.</summary>
    static IEnumerable<T> Visible<T>() where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().Where(c => Shown(c.transform));

    static bool Shown(Transform t) =>
        t == null || (t.GetComponent<Animator>() is not Animator a || a.GetBool(MenuManager.anim_isOpen)) && Shown(t.parent);
}
