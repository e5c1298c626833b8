using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Prefabs/Tutorial/TutorialManager: the cut-out mask and the 15 steps. Every step is automatic,
    /// so the script plays through on its own: step n's action (TutorialManager.executeStepAction)
    /// runs when step n has shown, then step n+1 fades in. About 38 s in all.
    /// </summary>
    public static class TutorialPrefab
    {
        // The actions (TutorialManager.executeStepAction): 1 tap 6, 2 tap 9, 3 tap 3, 4 tap 2, 5 tap 6,
        // 6 bomb, 7 tap 0, 8 refresh, 10 tap 5, 11 tap 9, 12 clone, 13 tap 9, 14 tap 5, 15 end.
        // Each step as the designer filled it in (its text is the sheet's TutStepNN, its delays 0.3 s
        // and 1.7 s): the cell its action taps (pointer and mask), -1 none, and the power-up button
        // it presses (0 bomb, 1 clone, 2 refresh), -1 none.
        static readonly int[] cells = { 6, 9, 3, 2, 6, -1, 0, -1, -1, 5, 9, -1, 9, 5, -1 };
        static readonly int[] powerups = { -1, -1, -1, -1, -1, 0, -1, 2, -1, -1, -1, 1, -1, -1, -1 };

        public static void Register()
        {
            EngineHost.RegisterPrefab("Prefabs/Tutorial/TutorialManager", Build);
        }

        static GameObject Build()
        {
            RectTransform root = Ui.Rect("TutorialManager", null, 0f, 0f, 1080f, 1920f);
            TutorialManager manager = root.gameObject.AddComponent<TutorialManager>();

            // Cut-out: the lit rectangle and the four dark strips around it (top, left, right, bottom).
            manager.cutOutRect = Ui.Panel("CutOutRect", root, 0f, 0f, 260f, 260f, new Color(1f, 1f, 1f, 0.1f), "cutout");
            manager.cutOutRect.gameObject.SetActive(false);
            manager.cutOutImages = new Image[]
            {
                Ui.Panel("CutOutTop", root, 0f, 700f, 1080f, 520f, new Color(0f, 0f, 0f, 0f)),
                Ui.Panel("CutOutLeft", root, -400f, 0f, 280f, 880f, new Color(0f, 0f, 0f, 0f)),
                Ui.Panel("CutOutRight", root, 400f, 0f, 280f, 880f, new Color(0f, 0f, 0f, 0f)),
                Ui.Panel("CutOutBottom", root, 0f, -700f, 1080f, 520f, new Color(0f, 0f, 0f, 0f)),
            };

            manager.tutorialSteps = new TutorialStep[cells.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                manager.tutorialSteps[i] = BuildStep(root, i + 1, cells[i], powerups[i]);
            }
            return root.gameObject;
        }

        static TutorialStep BuildStep(Transform parent, int number, int cell, int powerup)
        {
            RectTransform rt = Ui.Rect("Step" + number.ToString("00"), parent, 0f, 0f, 1080f, 1920f);
            TutorialStep step = rt.gameObject.AddComponent<TutorialStep>();
            step.canvasGroup = rt.gameObject.AddComponent<CanvasGroup>();
            step.startDelay = 0.3f;
            step.endDelay = 1.7f;
            step.isAuto = true;

            Image bubble = Ui.Panel("Bubble", rt, 0f, 720f, 960f, 240f, Ui.Rgb(0xFFFFFF, 0.95f), "speech_bubble");
            Ui.LocLabel("Text", bubble.transform, "TutStep" + number.ToString("00"), 0f, 0f, 900f, 220f, 40);

            if (cell >= 0)
            {
                Vector2 at = Layout.CellOnCanvas(cell);
                step.showMask = true;
                step.maskPos = at;
                step.maskSize = new Vector2(260f, 260f);
                step.maskLingerTime = 1f;
                Pointer(rt, at);
            }
            if (powerup >= 0)
            {
                Image glow = Ui.Panel("Highlight", rt, Layout.PowerupX[powerup], Layout.PowerupY, 220f, 220f, Ui.Rgb(0xF9E79F, 0.7f), "highlight");
                glow.gameObject.AddComponent<TutorialHighlighter>();
            }
            rt.gameObject.SetActive(false);
            return step;
        }

        /// <summary>The hand that points at the cell the step taps (a ScreenPointer on a UI target).</summary>
        static void Pointer(Transform step, Vector2 at)
        {
            RectTransform target = Ui.Rect("PointerTarget", step, at.x, at.y, 10f, 10f);
            RectTransform pointer = Ui.Rect("Pointer", step, at.x, at.y, 120f, 120f);
            Image hand = Ui.Panel("Hand", pointer, 0f, 0f, 120f, 120f, Color.white, "hand");
            ScreenPointer sp = pointer.gameObject.AddComponent<ScreenPointer>();
            sp.pointType = ScreenPointer.PointerType.POINT_AT;
            sp.pointToTarget = target;
            sp.isUITarget = true;
            sp.obj = new GameObject[] { hand.gameObject, hand.gameObject };
        }
    }
}
