// Stand-in for Unity's uGUI controls (Selectable, Button, Toggle, Slider, InputField, Dropdown, ScrollRect), written for this project.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// Interactable itself and every CanvasGroup up the hierarchy allows interaction.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            // Walks all the way to the root. Unity stops at a CanvasGroup with ignoreParentGroups,
            // which this CanvasGroup does not have.
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    /// A tap (pointer click) or submit invokes onClick while active and interactable.
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        /// <summary>
        /// eventData is ignored, so any pointer button presses. Unity's Button reacts only to the
        /// left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_MinValue, m_MaxValue = 1f, m_Value;
        bool m_WholeNumbers;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
        public virtual float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }

        string m_Text = "";
        /// Keeps only what the content type accepts (digits and a leading '-' for integers), cut to
        /// characterLimit; fires onValueChanged when the text changed.
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                // Only IntegerNumber is filtered. Other content types such as DecimalNumber,
                // Alphanumeric or Pin keep every character here, where Unity validates them too.
                if (contentType == ContentType.IntegerNumber)
                {
                    var sb = new StringBuilder();
                    foreach (char c in v)
                        if (char.IsDigit(c) || (c == '-' && sb.Length == 0)) sb.Append(c);
                    v = sb.ToString();
                }
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        /// Clamped to the option indices; a change shows the option in captionText and fires onValueChanged.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
        }

        public void AddOptions(List<string> options)
        {
            foreach (var s in options) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }

    /// <summary>
    /// Empty: none of Unity's ScrollRect members, such as content or normalizedPosition, exist
    /// here.
    /// </summary>
    public class ScrollRect : UIBehaviour { }
}
