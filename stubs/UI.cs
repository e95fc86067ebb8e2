// Stand-in for the engine's UI, audio and renderer components and its events. TextGenerator
// breaks text into lines by a fixed character width (half the font size).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>A new value tells the listeners, as in the engine.</summary>
        public float value
        {
            get => current;
            // Any value is stored and passed on as given, with no clamping or rounding, unlike
            // Unity's Slider, which clamps to minValue and maxValue (0 to 1 by default).
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class Toggle : Selectable
    {
        bool current;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        /// <summary>A flip tells the listeners, as in the engine.</summary>
        public bool isOn
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        int current;
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        /// <summary>A new choice shows its text in the caption and tells the listeners, as in the engine.</summary>
        public int value
        {
            get => current;
            // An index outside the options list throws here, and so does a captionText that is not
            // set, unlike Unity, which clamps the index into the options and skips a missing
            // caption.
            set { if (current == value) return; current = value; captionText.text = options[value].text; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public Text textComponent;
        string current = "";
        public string text
        {
            get => current;
            set { current = value; if (textComponent != null) textComponent.text = value; }
        }
    }
}

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public class TextGenerator
    {
        public readonly List<UILineInfo> lines = new List<UILineInfo>();
        public TextGenerator(int initialCapacity) { }
        public int lineCount => lines.Count;

        /// <summary>Word-wraps at (width / half the font size) characters a line.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            lines.Clear();
            int width = System.Math.Max(1, (int)(settings.generationExtents.x / (settings.fontSize / 2f)));
            int start = 0;
            while (true)
            {
                lines.Add(new UILineInfo { startCharIdx = start });
                int newline = str.IndexOf('\n', start);
                if (newline >= 0 && newline - start <= width) { start = newline + 1; continue; }
                if (str.Length - start <= width) return true;
                int space = str.LastIndexOf(' ', start + width, width);
                start = space > start ? space + 1 : start + width;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, with or without a clip, unlike Unity, where it turns
        /// false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
