// Stand-in for UnityEngine.UI: the widgets the game's scripts read and write (text, images, sliders,
// buttons, toggles, input fields). They hold their values; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public Font font;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class SliderEvent
    {
        readonly System.Collections.Generic.List<System.Action<float>> calls = new System.Collections.Generic.List<System.Action<float>>();

        public void AddListener(System.Action<float> call) { calls.Add(call); }

        public void Invoke(float v) { foreach (var c in calls.ToArray()) c(v); }
    }

    public class Slider : Selectable
    {
        float current;

        /// <summary>The Inspector's On Value Changed list.</summary>
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                v = wholeNumbers ? Mathf.Round(v) : v;
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        string current = "";

        // The typed text shows in the field's Text component too.
        public string text
        {
            get { return current; }
            set
            {
                // characterLimit is not applied, while Unity's InputField cuts the text to it when
                // it is above zero.
                current = value ?? "";
                if (textComponent != null) textComponent.text = current;
            }
        }

        public int characterLimit;
        public Text textComponent;
        public Graphic placeholder;
    }
}
