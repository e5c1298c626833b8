using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Popup that registers as a secondary dialog; closing it fades the content out and deactivates it.
/// </summary>
public class PopupPanel : MonoBehaviour,SecondaryDialog{
	public GameObject contentNode;
	public Image dimmer;
	public CanvasGroup canvasGroup;
	private Vector3 endPos;
	private Tweener contentNodeTweener;
	private Tweener dimmerTweener;
	//-----------------------------------------------------------------------
	void Start () {	}
	void Update () {}
	
	void OnDestroy(){ DialogManager.unregisterSecondaryDialog(this); }
	
	public void showPanel( ){
		//in case the popup is still fading out, kill tweening
		if(contentNodeTweener!=null){ contentNodeTweener.Kill(); }

		gameObject.SetActive(true);
		// Registered so the back key closes it.
		DialogManager.registerSecondaryDialog(this);

		canvasGroup.alpha = 0f;
		contentNodeTweener = canvasGroup.DOFade(1f, 0.2f);
	}
	
	public void hidePanel( ){ 
		//in case the popup is still animating, kill tweening
		if(contentNodeTweener!=null){ contentNodeTweener.Kill(); }
		if(dimmerTweener!=null){ dimmerTweener.Kill(); }

		// Unregistered before the fade so the dialog manager stops treating it as open at once.
		DialogManager.unregisterSecondaryDialog(this);
		
		// The object is deactivated only once the 0.2 second fade finishes.
		contentNodeTweener = canvasGroup.DOFade(0f, 0.2f).OnComplete(  delegate(){ gameObject.SetActive(false); } );
		
	}
	
	public void closeDialog(){
		hidePanel();
	}

	private void deactivatePanel(){
		gameObject.SetActive(false);
	}
}
