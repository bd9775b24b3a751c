// Stands in for the engine's UI (UnityEngine.UI, and UIBehaviour from UnityEngine.EventSystems).
// A plain stand-in written from the game's calls: nothing is drawn, but the values and their
// events are real (Toggle.isOn, Slider.value, InputField.text fire onValueChanged when they
// change; Button.onClick and InputField.onEndEdit fire when a test invokes them). Instantiate
// gives each copy new, empty events, as the engine drops runtime listeners.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_MinValue;
        float m_MaxValue = 1f;
        float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Changing a limit clamps the value again, which fires onValueChanged if it moves.
        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        // Fired only by whoever ends the edit (a test, standing in for the player).
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }

        public bool isFocused { get; set; }
        public int caretPosition { get; set; }
        public LineType lineType { get; set; }

        public void ActivateInputField() { }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        Text m_CaptionText;
        int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        // The caption label the scene would hold: made as a child "Label" when first asked for.
        public Text captionText
        {
            get
            {
                if (m_CaptionText == null)
                {
                    GameObject label = new GameObject("Label");
                    label.transform.SetParent(transform, false);
                    m_CaptionText = label.AddComponent<Text>();
                    RefreshShownValue();
                }
                return m_CaptionText;
            }
            set { m_CaptionText = value; }
        }

        // As in the engine: ignored while there are no options, else clamped to them.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value == value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
            }
        }

        public void ClearOptions()
        {
            m_Options = new List<OptionData>();
            m_Value = 0;
            RefreshShownValue();
        }

        void RefreshShownValue()
        {
            if (m_CaptionText == null) return;
            m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        float m_ScaleFactor = 1f;
        // In constant pixel size mode the scaler hands its factor to the canvas on its object.
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; var canvas = GetComponent<Canvas>(); if (canvas != null) canvas.scaleFactor = value; }
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public class ContentSizeFitter : UIBehaviour { }
}
