// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: on/off state, value events, one-on groups; no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A click (OnPointerClick) that no CanvasGroup above stops flips isOn while the toggle is
    // active, enabled and interactable.
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.Unregister(this);
                }
                m_Group = value;
                if (m_Group != null && isActiveAndEnabled)
                {
                    m_Group.Register(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this, true);
                    }
                }
            }
        }

        // In an active group that allows no switch-off, the last toggle that is on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            // Switching off the last toggle of a group that allows no switch-off returns here with
            // no onValueChanged; Unity's Toggle also keeps it on but still invokes onValueChanged
            // with true.
            if (!value && InGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
            {
                return;
            }
            m_IsOn = value;
            if (value && InGroup)
            {
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        private bool InGroup => m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;

        /// <summary>
        /// eventData is ignored, so any pointer button flips the toggle; Unity's Toggle reacts only
        /// to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable() && CanvasGroup.AllowsRaycasts(transform))
            {
                isOn = !isOn;
            }
        }

        private void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.Register(this);
                if (m_IsOn && m_Group.isActiveAndEnabled)
                {
                    m_Group.NotifyToggleOn(this, true);
                }
            }
        }

        private void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.Unregister(this);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        [NonSerialized] private List<Toggle> m_Toggles = new List<Toggle>();

        /// <summary>
        /// Read-only in this stub; Unity's ToggleGroup.allowSwitchOff can also be set.
        /// </summary>
        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
        }

        internal void Register(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void Unregister(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return m_Toggles.Any(t => t != toggle && t.isOn);
        }

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.Set(false, sendCallback);
                }
            }
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return m_Toggles.Where(t => t.isOn).ToArray();
        }

        // Every toggle of the group goes off, whether or not the group allows switching off.
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool allow = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle toggle in m_Toggles.ToArray())
            {
                toggle.Set(false, sendCallback);
            }
            m_AllowSwitchOff = allow;
        }
    }
}
