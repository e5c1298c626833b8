using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What every scene holds: the main camera, the EventSystem, the UI Root and the Dialog Root
    /// with its DialogDimmer.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// Orthographic main camera tagged MainCamera, 10 world units tall, centred on the board,
        /// with the AudioListener the one-shots play through.
        /// </summary>
        public static Camera MainCamera()
        {
            GameObject go = Ui.Obj("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            cam.backgroundColor = Ui.Rgb(0x1B2631);
            go.AddComponent<AudioListener>();
            return cam;
        }

        public static EventSystem EventSystem()
        {
            return Ui.Obj("EventSystem").AddComponent<EventSystem>();
        }

        /// <summary>The UI Root canvas; its CanvasGroup is the first one DialogManager finds under it.</summary>
        public static RectTransform UiRoot()
        {
            RectTransform root = Ui.CanvasRoot("UI Root");
            root.gameObject.tag = "UI Root";
            return root;
        }

        /// <summary>
        /// The Dialog Root canvas with its DialogDimmer first. The dimmer starts active and clear:
        /// DialogManager finds it by tag (active objects only) and fades it out of the way itself.
        /// </summary>
        public static RectTransform DialogRoot()
        {
            RectTransform root = Ui.CanvasRoot("Dialog Root");
            root.gameObject.tag = "Dialog Root";
            root.GetComponent<CanvasGroup>().blocksRaycasts = false;

            Image dim = Ui.Panel("DialogDimmer", root, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0f));
            dim.gameObject.tag = "DialogDimmer";
            DialogDimmer dimmer = dim.gameObject.AddComponent<DialogDimmer>();
            dimmer.image = dim;
            dimmer.canvasGroup = dim.gameObject.AddComponent<CanvasGroup>();
            return root;
        }

        /// <summary>Camera, EventSystem, UI Root (returned), Dialog Root (out).</summary>
        public static RectTransform Basics(out RectTransform dialogRoot, out Camera cam)
        {
            cam = MainCamera();
            EventSystem();
            RectTransform ui = UiRoot();
            dialogRoot = DialogRoot();
            return ui;
        }

        /// <summary>A content root under the UI Root: LoadText and LoadTheme are broadcast to it.</summary>
        public static RectTransform ContentRoot(string name, Transform parent)
        {
            RectTransform rt = Ui.Rect(name, parent, 0f, 0f, 1080f, 1920f);
            rt.gameObject.tag = "Content Root";
            return rt;
        }
    }
}
