/*
 * Registers three modal prefabs with EngineHost as builder functions. Modal makes a 900×700
 * DialogBox with a title, a body and one DialogButton per caption, set evenly in a row.
 * SystemModal makes a full-screen dimmed panel with a single message text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Prefabs/DialogModals/DialogModal_Single and …_Dual (buttons DialogButton0, DialogButton1)
    /// and the system modal.
    /// </summary>
    public static class DialogPrefabs
    {
        public static void Register()
        {
            EngineHost.RegisterPrefab("Prefabs/DialogModals/DialogModal_Single", () => Modal("DialogModal_Single", new[] { "OK" }));
            EngineHost.RegisterPrefab("Prefabs/DialogModals/DialogModal_Dual", () => Modal("DialogModal_Dual", new[] { "NO", "YES" }));
            EngineHost.RegisterPrefab("Prefabs/DialogModals/SystemModal", SystemModal);
        }

        /// <summary>
        /// A modal: background, title, body and one button per caption, each DialogButton wired
        /// to its own OnClick.
        /// </summary>
        static GameObject Modal(string name, string[] captions)
        {
            Image bg = Ui.Panel(name, null, 0f, 0f, 900f, 700f, Ui.Rgb(0xECF0F1), "dialog_bg");
            DialogBox box = bg.gameObject.AddComponent<DialogBox>();
            box.titleLabel = Ui.Label("Title", bg.transform, string.Empty, 0f, 250f, 800f, 100f, 56);
            box.bodyLabel = Ui.Label("Body", bg.transform, string.Empty, 0f, 40f, 800f, 300f, 40);
            box.button = new DialogButton[captions.Length];
            float step = 380f;
            // Centres the row of buttons 380 apart on the box. With two captions x0 is -190, so
            // the buttons sit at -190 and 190; with one, it sits at 0.
            float x0 = -(captions.Length - 1) * step / 2f;
            for (int i = 0; i < captions.Length; i++)
            {
                DialogButton db = Ui.Btn<DialogButton>("DialogButton" + i, bg.transform, x0 + i * step, -250f, null);
                // The index matches the button's slot in box.button and its caption's place in
                // captions, so "NO" is 0 and "YES" is 1 on the dual modal.
                db.buttonIndex = i;
                db.buttonText = captions[i];
                db.buttonLabel = Ui.Label("Label", db.transform, captions[i], 0f, 0f, 280f, 100f, 40);
                box.button[i] = db;
            }
            return bg.gameObject;
        }

        /// <summary>The blocking system message: a full-screen panel with one text.</summary>
        static GameObject SystemModal()
        {
            // Black at 0.8 alpha over the whole 1080×1920 canvas.
            Image bg = Ui.Panel("SystemModal", null, 0f, 0f, 1080f, 1920f, new Color(0f, 0f, 0f, 0.8f));
            // The text starts empty, and no field keeps this label.
            Ui.Label("Message", bg.transform, string.Empty, 0f, 0f, 900f, 400f, 48);
            return bg.gameObject;
        }
    }
}
