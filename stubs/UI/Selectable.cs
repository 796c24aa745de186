// Stand-in for the uGUI controls (UnityEngine.UI Selectable, Button, Toggle, Slider): state and
// events only; a Toggle or Slider reports a change of value to its onValueChanged listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// Nothing in this stub calls onClick; in Unity, a click or submit on an interactable
        /// Button invokes it.
        /// </summary>
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;

        /// <summary>Setting a different value calls the onValueChanged listeners with it.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private SliderEvent m_OnValueChanged = new SliderEvent();
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value;

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        /// <summary>Kept between minValue and maxValue; a change calls the onValueChanged listeners.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                // No wholeNumbers rounding here; Unity's Slider also rounds the value when
                // wholeNumbers is set.
                float clamped = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == clamped)
                    return;
                m_Value = clamped;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
