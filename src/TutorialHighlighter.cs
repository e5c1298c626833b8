using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialHighlighter : MonoBehaviour
{
    Image highlight;
    Sequence seq;
    Vector2 originalSize;

    // Use this for initialization
    void Start ()
    {
    }
    
    void OnEnable()
    {
        // The size is captured once, so the pulse always scales from the size at first enable.
        if (highlight == null)
        {
            highlight = this.gameObject.GetComponent<Image>();
            originalSize = highlight.rectTransform.sizeDelta;
        }

        // Built only once, so disabling and enabling again does not stack a second looping
        // sequence.
        if (seq == null)
        {
            seq = DOTween.Sequence();
            // Offsets the global timeScale as it is at creation. For example, a global 0.5 gives
            // 2, for a net speed of 1. Later changes are not offset.
            seq.timeScale = 1.0f / DOTween.timeScale; //because we want to ignore game time so it will keep looping around when the game is paused
            seq.SetLoops(-1);
            // Each cycle grows to 135% over 0.25 s and shrinks back over 0.25 s, 0.5 s in total,
            // and loops forever.
            seq.Append(highlight.rectTransform.DOSizeDelta(originalSize * 1.35f, 0.25f).SetEase(Ease.InOutSine));
            seq.Append(highlight.rectTransform.DOSizeDelta(originalSize, 0.25f).SetEase(Ease.InOutSine));
            seq.Play();
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
