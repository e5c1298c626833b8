/*
 * Places a tutorial pointer over a target and loops a hint animation. Each frame, a world target
 * is projected through worldCam to viewport coordinates and converted into an anchored position
 * measured from the centre of canvasRect. A UI target instead becomes the pointer's parent, with
 * zero offset. At start, pointType picks one looping DOTween move: the swipe types slide obj[1]
 * between ±35 along one axis, and POINT_AT moves obj[0] between 0 and -16 and back.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenPointer : MonoBehaviour {
	public enum PointerType{ SWIPE_LEFT, SWIPE_RIGHT, SWIPE_UP, SWIPE_DOWN, POINT_AT }
	public PointerType pointType;
	public Transform pointToTarget;
	public Camera worldCam;
	public RectTransform canvasRect;
	/// <summary>
	/// Only obj[0] (POINT_AT) and obj[1] (swipes) are used by animate.
	/// </summary>
	public GameObject[] obj; //pointer,handObj,movingObj
	public bool isUITarget;
	//-----------------------------------
	
	void Start(){
		animate();
	}
	
	void Update () {
		alignToUIWorld();
	}
	
	public void alignToUIWorld(){
		if(!isUITarget){
			Vector3 ViewportPosition= worldCam.WorldToViewportPoint(pointToTarget.position);
			// Example: viewport point (0.75, 0.5) on a canvas 800 by 600 gives (200, 0), measured
			// from the canvas centre.
			Vector2 WorldObject_ScreenPosition=new Vector2(
				((ViewportPosition.x*canvasRect.sizeDelta.x)-(canvasRect.sizeDelta.x*0.5f)),
				((ViewportPosition.y*canvasRect.sizeDelta.y)-(canvasRect.sizeDelta.y*0.5f)));
			 
			//now you can set the position of the ui element
			((RectTransform)transform).anchoredPosition=WorldObject_ScreenPosition;
		}else{
			// Runs every frame, so the pointer keeps following the target even if something else
			// reparents it.
			transform.parent = pointToTarget.transform;
			transform.localPosition = Vector3.zero;
			((RectTransform)transform).anchoredPosition = Vector3.zero;
		}
	}
	
	private void animate(){
		//set the target position.
		switch (pointType){
		case PointerType.SWIPE_UP:  
			((RectTransform)obj[1].transform).anchoredPosition = new Vector2( 0, -35);
			((RectTransform) obj[1].transform).DOLocalMoveY(  35, 0.75f, false	).SetLoops(-1, LoopType.Restart);
			break;
		case PointerType.SWIPE_DOWN:  
			((RectTransform)obj[1].transform).anchoredPosition = new Vector2( 0, 35);
			((RectTransform) obj[1].transform).DOLocalMoveY(  -35, 0.75f, false	).SetLoops(-1, LoopType.Restart);
			break;
		case PointerType.SWIPE_LEFT:  
			((RectTransform)obj[1].transform).anchoredPosition = new Vector2( 35, 0);
			((RectTransform) obj[1].transform).DOLocalMoveX(  -35, 0.75f, false	).SetLoops(-1, LoopType.Restart);	
			break;
		case PointerType.SWIPE_RIGHT:  
			((RectTransform)obj[1].transform).anchoredPosition = new Vector2( -35, 0);
			((RectTransform) obj[1].transform).DOLocalMoveX(  35, 0.75f, false	).SetLoops(-1, LoopType.Restart);
			break;
		case PointerType.POINT_AT:  
			((RectTransform)obj[0].transform).anchoredPosition = new Vector2( 0, 0);
			((RectTransform) obj[0].transform).DOLocalMoveY(  -16, 0.75f, false	).SetLoops(-1, LoopType.Yoyo);
			break;
		default:
			break;
		}
	}

}
