// Stand-in for Unity's Selectable and Button (UnityEngine.UI): interactable state, the target graphic, and onClick as a UnityEvent.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable = true;

        // Unset, it is the object's own Graphic, as the editor picks when the component is added.
        public Graphic targetGraphic;

        public Image image
        {
            get
            {
                if (targetGraphic == null)
                {
                    targetGraphic = GetComponent<Graphic>();
                }
                return targetGraphic as Image;
            }
            set { targetGraphic = value; }
        }

        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
