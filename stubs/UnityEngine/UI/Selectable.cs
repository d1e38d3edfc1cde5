// Stand-in for the Unity engine (UnityEngine.UI): Selectable and the controls built on it (Button, Toggle, Dropdown, Scrollbar).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        // The graphic that shows the control's state; the host sets it (Unity's editor does it on creation).
        public Graphic targetGraphic
        {
            set => m_TargetGraphic = value;
        }

        public Image image => m_TargetGraphic as Image;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged => m_OnValueChanged;

        // Changing it sends onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        // Nothing is drawn: only the number of options is kept.
        [SerializeField] private int m_OptionCount;
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public void AddOptions(List<string> texts)
        {
            m_OptionCount += texts.Count;
        }

        public DropdownEvent onValueChanged => m_OnValueChanged;

        // Kept within the options; changing it sends onValueChanged.
        public int value
        {
            get => m_Value;
            set
            {
                int clamped = m_OptionCount == 0 ? 0 : Mathf.Clamp(value, 0, m_OptionCount - 1);
                if (clamped == m_Value) return;
                m_Value = clamped;
                m_OnValueChanged.Invoke(clamped);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        // The handle's share of the bar; nothing is drawn, so the value is not kept.
        public float size
        {
            set { }
        }
    }
}
