// Stand-in for Unity's EventSystems (UnityEngine.EventSystems): EventSystem.current, UIBehaviour, event data and the handler interfaces the scripts implement.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, so this data carries no event system or input
        /// module, unlike Unity's, which keeps both.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        private GameObject selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        // UI is not hit-tested: the pointer is over UI while the scene's full-screen dialog dimmer blocks raycasts.
        public bool IsPointerOverGameObject()
        {
            foreach (GameObject dimmer in GameObject.FindGameObjectsWithTag("DialogDimmer"))
            {
                if (BlocksRaycasts(dimmer.transform))
                {
                    return true;
                }
            }
            return false;
        }

        // An object blocks raycasts unless a CanvasGroup on it or above it lets them through.
        private static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// <summary>
        /// Only the previous object is told of the change, and every IDeselectHandler on it is
        /// called, even on a disabled component or an inactive object; Unity also sends OnSelect to
        /// the newly selected object and skips handlers that are not active and enabled.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (this.selected == selected)
            {
                return;
            }
            GameObject previous = this.selected;
            this.selected = selected;
            if (previous != null)
            {
                foreach (IDeselectHandler h in previous.GetComponents<IDeselectHandler>())
                {
                    h.OnDeselect(pointer);
                }
            }
        }

        private void OnEnable()
        {
            systems.Add(this);
            if (current == null)
            {
                current = this;
            }
        }

        private void OnDisable()
        {
            systems.Remove(this);
            if (current == this)
            {
                current = systems.Count > 0 ? systems[0] : null;
            }
        }

        // A press that lands on no UI clears the selection, as Unity's input module does, before any script's Update.
        internal static void ProcessPress()
        {
            if (current == null || current.selected == null)
            {
                return;
            }
            bool pressed = Input.GetMouseButtonDown(0);
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    pressed = true;
                }
            }
            if (pressed)
            {
                current.SetSelectedGameObject(null);
            }
        }

        internal static void ResetState()
        {
            systems.Clear();
            current = null;
        }
    }
}
