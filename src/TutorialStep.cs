/*
 * Fades one tutorial panel in and out with DOTween sequences whose time scale cancels the global
 * one. showStep starts the panel at alpha 0, waits startDelay, fades in over 0.5 s and waits
 * endDelay before calling onComplete. hideStep fades out, calls its optional callback and
 * deactivates the object. Each call kills the running sequence without completing it, so only the
 * latest one finishes.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialStep : MonoBehaviour
{
	public CanvasGroup canvasGroup;
	public float startDelay;
	public float endDelay;
	public bool isAuto;

	public bool showMask;
	public Vector2 maskPos;
	public Vector2 maskSize;
	public float maskLingerTime;
	
	private Sequence seq;
	
	// Use this for initialization
	private void Start ()
	{
		
	}
	
	// Update is called once per frame
	private void Update ()
	{
		
	}
	
	public void showStep(System.Action onComplete)
	{
		if (seq != null)
			seq.Kill(false);
		
		canvasGroup.alpha = 0;
		gameObject.SetActive(true);
		seq = DOTween.Sequence();
		seq.timeScale = 1/DOTween.timeScale;
		seq.AppendInterval(startDelay);
		seq.Append(canvasGroup.DOFade(1.0f, 0.5f));
		seq.AppendInterval(endDelay);
		seq.OnComplete( ()=>{
			onComplete();
		});
	}
	
	public void hideStep(System.Action onComplete = null)
	{
		if (seq != null)
			seq.Kill(false);
		
		seq = DOTween.Sequence();
		seq.timeScale = 1/DOTween.timeScale;
		seq.Append(canvasGroup.DOFade(0.0f, 0.35f));
		seq.OnComplete( ()=>{
			if (onComplete != null)
				onComplete();
			gameObject.SetActive(false);
		});
	}
}
