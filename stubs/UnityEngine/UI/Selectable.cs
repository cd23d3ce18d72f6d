// Stand-in for UnityEngine.UI.Selectable and Button: interactable state and click events; no drawing or navigation.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Interactable itself and not switched off by a CanvasGroup above it.
        protected bool IsInteractable()
        {
            return m_Interactable && CanvasGroup.AllowsInteraction(transform);
        }
    }

    // A click that reaches the button (OnPointerClick, as the event system sends it, unless a
    // CanvasGroup above stops raycasts) raises onClick while the button is active, enabled and
    // interactable.
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable() && CanvasGroup.AllowsRaycasts(transform))
            {
                m_OnClick.Invoke();
            }
        }
    }
}
