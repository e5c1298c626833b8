using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dimmer behind the dialog boxes that only blocks input while it is visible
/// </summary>
public class DialogDimmer : MonoBehaviour
{
    public Image image;
    public CanvasGroup canvasGroup;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector-assigned references with components on this object.
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        image = gameObject.GetComponent<Image>();
    }

    void FixedUpdate()
    {
        if (image != null && canvasGroup != null)
        {
            // Alpha at or below 0.1 counts as hidden, so clicks pass through near the end of a
            // fade.
            if (image.color.a <= 0.1f)
            {
                canvasGroup.blocksRaycasts = false;
            }
            else
            {
                canvasGroup.blocksRaycasts = true;
            }
        }
    }
}
