// Stand-in for UnityEngine.UI (uGUI): Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, Dropdown, InputField, written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;

        // Unset, the Graphic on the same object.
        public Graphic targetGraphic
        {
            get => m_TargetGraphic != null ? m_TargetGraphic : m_TargetGraphic = GetComponent<Graphic>();
            set => m_TargetGraphic = value;
        }

        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // interactable, and no enabled CanvasGroup above it turns interaction off.
        public virtual bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable)
                    return false;
            }
            return interactable;
        }

        internal bool Clickable(PointerEventData e) => e.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData))
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                m_Group?.toggles.Add(this);
            }
        }

        // Turning one on turns the rest of its group off; the last one on stays on unless the group allows switching off.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value || !value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.toggles.Exists(t => t != this && t.m_IsOn))
                    return;
                m_IsOn = value;
                if (value && m_Group != null)
                    foreach (Toggle t in m_Group.toggles.ToArray())
                        if (t != this)
                            t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable(eventData))
                isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_Value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;

        /// <summary>
        /// Unity's Scrollbar raises onValueChanged when its value changes. This one has no such
        /// event, so setting value only stores the clamped number.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int m_Value;

        public Text captionText { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, options.Count - 1);
                if (options.Count == 0 || v == m_Value)
                    return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
                this.options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        // Shows the chosen option's text in captionText.
        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public bool isFocused { get; private set; }

        /// <summary>
        /// In Unity the field takes focus on a later update. Here isFocused turns true at once, and
        /// nothing here turns it false again.
        /// </summary>
        public void ActivateInputField() => isFocused = true;
    }
}
