using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// What every scene holds: the main camera, the EventSystem, the UI Root and the Dialog Root
    /// with its DialogDimmer.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// Orthographic main camera tagged MainCamera (the stand-in's default: 10 world units tall),
        /// centred on the board, with the AudioListener the one-shots play through; the EventSystem;
        /// the UI Root canvas (returned), whose CanvasGroup is the first one DialogManager finds
        /// under it; the Dialog Root canvas (out) with its DialogDimmer first. The dimmer starts
        /// active and clear: DialogManager finds it by tag (active objects only) and fades it out of
        /// the way itself.
        /// </summary>
        public static RectTransform Basics(out RectTransform dialogRoot)
        {
            GameObject cam = Ui.Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            Ui.Obj("EventSystem").AddComponent<EventSystem>();

            RectTransform ui = Ui.CanvasRoot("UI Root");
            ui.gameObject.tag = "UI Root";
            dialogRoot = Ui.CanvasRoot("Dialog Root");
            dialogRoot.gameObject.tag = "Dialog Root";

            GameObject dim = Ui.Panel("DialogDimmer", dialogRoot, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0f)).gameObject;
            dim.tag = "DialogDimmer";
            dim.AddComponent<DialogDimmer>();
            dim.AddComponent<CanvasGroup>();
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
