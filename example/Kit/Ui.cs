using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small builders the scenes and prefabs share: what the editor does when a designer adds an
    /// object, a RectTransform, an Image, a Text or a Button wired to a script method.
    /// </summary>
    public static class Ui
    {
        public const int TriggerLayer = 8;

        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        private static Font font;

        public static Font Font
        {
            get
            {
                if (font == null)
                {
                    font = new Font("Arial");
                }
                return font;
            }
        }

        /// <summary>One blank sprite per name, shared like an imported asset.</summary>
        public static Sprite Spr(string name)
        {
            Sprite s;
            if (!sprites.TryGetValue(name, out s) || s == null)
            {
                s = new Sprite(name);
                sprites[name] = s;
            }
            return s;
        }

        public static Color Rgb(int rgb, float a = 1f)
        {
            return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, a);
        }

        public static GameObject Obj(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        public static GameObject Obj(string name, Transform parent, float x, float y)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        /// <summary>An object with a RectTransform at (x, y) of size (w, h) under parent.</summary>
        public static RectTransform Rect(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f)
        {
            GameObject go = Obj(name, parent);
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        /// <summary>A canvas-sized root (1080×1920) with a Canvas and a CanvasGroup.</summary>
        public static RectTransform CanvasRoot(string name, Transform parent = null)
        {
            RectTransform rt = Rect(name, parent, 0f, 0f, 1080f, 1920f);
            rt.gameObject.AddComponent<Canvas>();
            rt.gameObject.AddComponent<CanvasGroup>();
            return rt;
        }

        public static Image Img(GameObject go, Color color, string sprite = null)
        {
            Image img = go.AddComponent<Image>();
            img.color = color;
            if (sprite != null)
            {
                img.sprite = Spr(sprite);
            }
            return img;
        }

        public static Image Panel(string name, Transform parent, float x, float y, float w, float h, Color color, string sprite = null)
        {
            return Img(Rect(name, parent, x, y, w, h).gameObject, color, sprite);
        }

        public static Text Label(string name, Transform parent, string text, float x = 0f, float y = 0f, float w = 400f, float h = 80f, int size = 40)
        {
            RectTransform rt = Rect(name, parent, x, y, w, h);
            Text t = rt.gameObject.AddComponent<Text>();
            t.font = Font;
            t.fontSize = size;
            t.text = text;
            return t;
        }

        /// <summary>A label whose text comes from the localisation sheet under key.</summary>
        public static Text LocLabel(string name, Transform parent, string key, float x = 0f, float y = 0f, float w = 400f, float h = 80f, int size = 40)
        {
            Text t = Label(name, parent, string.Empty, x, y, w, h, size);
            LocalizedText lt = t.gameObject.AddComponent<LocalizedText>();
            lt.key = key;
            lt.label = t;
            return t;
        }

        /// <summary>An Image with a Button, not yet wired; key, when given, is the localisation key of its caption.</summary>
        static Button Btn(string name, Transform parent, float x, float y, string key)
        {
            Button b = Panel(name, parent, x, y, 300f, 120f, Rgb(0x4A90E2), "button").gameObject.AddComponent<Button>();
            if (key != null)
            {
                LocLabel("Label", b.transform, key, 0f, 0f, 280f, 100f, 36);
            }
            return b;
        }

        /// <summary>Wires the button's onClick to target.method, as picked in the inspector.</summary>
        public static Button Wire(Button b, Object target, string method, object arg = null)
        {
            b.onClick.AddPersistentListener(target, method, arg);
            return b;
        }

        /// <summary>
        /// A button whose onClick calls target.method; key, when given, is the localisation key of
        /// its caption.
        /// </summary>
        public static Button Btn(string name, Transform parent, float x, float y, string key, Object target, string method, object arg = null)
        {
            return Wire(Btn(name, parent, x, y, key), target, method, arg);
        }

        /// <summary>
        /// A button carrying script T, its onClick calling T.method (OnClick by default) with arg;
        /// key, when given, is the localisation key of its caption.
        /// </summary>
        public static T Btn<T>(string name, Transform parent, float x, float y, string key, string method = "OnClick", object arg = null) where T : MonoBehaviour
        {
            Button b = Btn(name, parent, x, y, key);
            T script = b.gameObject.AddComponent<T>();
            Wire(b, script, method, arg);
            return script;
        }

        /// <summary>A fixed (not localised) caption on a button.</summary>
        public static Text Caption(Component button, string text)
        {
            return Label("Label", button.transform, text, 0f, 0f, 280f, 100f, 36);
        }

        /// <summary>A hidden popup: a w×h panel with PopupPanel and its CanvasGroup; its buttons go under it.</summary>
        public static PopupPanel Popup(string name, Transform parent, float w, float h)
        {
            GameObject go = Panel(name, parent, 0f, 0f, w, h, Rgb(0x2C3E50), "panel").gameObject;
            PopupPanel panel = go.AddComponent<PopupPanel>();
            panel.canvasGroup = go.AddComponent<CanvasGroup>();
            go.SetActive(false);
            return panel;
        }

        /// <summary>A button that opens popup (PopupPanel.showPanel).</summary>
        public static Button Opens(string name, Transform parent, float x, float y, string key, PopupPanel popup)
        {
            return Btn(name, parent, x, y, key, popup, "showPanel");
        }

        /// <summary>A popup's close button (PopupPanel.hidePanel).</summary>
        public static Button Closes(PopupPanel popup, float x, float y)
        {
            Button b = Btn("ButtonClose", popup.transform, x, y, null, popup, "hidePanel");
            Size(b, 120f, 120f);
            Caption(b, "X");
            return b;
        }

        /// <summary>
        /// A paged scroll view: HorizontalScrollSnap (its ScrollRect comes with it) over Pages, one
        /// view of width w a page, with its Bullets under the same parent at bulletY.
        /// </summary>
        public static HorizontalScrollSnap ScrollSnap(string name, Transform parent, float y, float w, float h, int screens, float bulletY)
        {
            HorizontalScrollSnap snap = Rect(name, parent, 0f, y, w, h).gameObject.AddComponent<HorizontalScrollSnap>();
            snap.ScreensContainer = Rect("Pages", snap.transform, 0f, 0f, w * screens, h);
            snap.Screens = screens;
            snap.BulletContainer = Rect("Bullets", parent, 0f, bulletY, 300f, 40f);
            return snap;
        }

        /// <summary>Resizes a UI component's RectTransform.</summary>
        public static void Size(Component c, float w, float h)
        {
            ((RectTransform)c.transform).sizeDelta = new Vector2(w, h);
        }

        public static SpriteRenderer SpriteObj(string name, Transform parent, Color color, string sprite, int order = 0)
        {
            GameObject go = Obj(name, parent);
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = Spr(sprite);
            sr.color = color;
            sr.sortingOrder = order;
            return sr;
        }
    }
}
