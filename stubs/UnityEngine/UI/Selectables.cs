// Stands in for UnityEngine.UI's controls (Selectable, Button, Toggle, ToggleGroup, InputField, Slider,
// Dropdown, Scrollbar): values set by code raise their events as in Unity; a click (the player's
// click action) presses a Button or flips a Toggle.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // Turning a toggle on turns the others of its group off; each change raises onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        // A toggle belongs to its group while it is active and enabled, as in Unity.
        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.toggles.Remove(this);
                m_Group = value;
                if (isActiveAndEnabled) Register();
            }
        }

        void Register()
        {
            if (m_Group == null) return;
            if (!m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        void OnEnable() => Register();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn;
        }
        void OnDisable() => m_Group?.toggles.Remove(this);
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in toggles.ToArray())
                if (other != toggle) other.isOn = false;
        }

        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        static InputField focused;
        [SerializeField] string m_Text = "";

        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        // One input field has the keyboard focus at a time.
        public bool isFocused => focused == this;
        public void ActivateInputField() => focused = this;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // The range the inspector sets (0 to 1 unless set), in whole numbers when wholeNumbers is set.
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }

        public float value
        {
            get => m_Value;
            set
            {
                value = Math.Clamp(wholeNumbers ? MathF.Round(value) : value, minValue, maxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] int m_Value;

        // The caption is an inspector reference: a placeholder's dropdown holds one (its "Label"
        // child, as Unity's own dropdown does); no other is set here.
        public Text captionText => gameObject != null && gameObject.placeholder ? transform.Find("Label").GetComponent<Text>() : null;
        public List<OptionData> options { get; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue() { }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }
}
