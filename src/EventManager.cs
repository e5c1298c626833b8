/*
 * Turns touch input into named messages sent to the game objects under each finger. Each frame
 * Update hands touches to resolveTouch, which hit-tests the touch position against 2D colliders on
 * layerMask through eventCamera and then uses SendMessage to deliver phase-specific messages such
 * as press, drag, release and click. handledObjs remembers, per finger id, which object a press
 * began on, so later phases can compare it with the object now under the finger. With drag lock
 * on, the single dragLockedGameObject receives the later messages instead, whatever is under the
 * finger. A pointer over UI blocks the hit test.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventManager : MonoBehaviour
{
	
	public bool isMultiTouch;
	public bool isDragLockEnabled;
	public LayerMask layerMask;
    public Camera eventCamera;
	/// <summary>
	/// Set on a Began press when drag lock is on; there is one slot for all fingers, so a second
	/// Began overwrites it and any Ended or Canceled touch clears it.
	/// </summary>
	private GameObject dragLockedGameObject;

	/// <summary>
	/// Maps finger id (0 on the mouse path) to the object hit when that press began; release and
	/// cancel set the entry to null instead of removing it.
	/// </summary>
	private Dictionary<int, GameObject> handledObjs = new Dictionary<int, GameObject>();
	/// <summary>
	/// Buffer reused by every 2D query; at most three colliders are collected and only the first is
	/// used.
	/// </summary>
	private Collider2D[] hitObjects = new Collider2D[3];
	
	void Start()
	{
		// Keeps an inspector-assigned camera and falls back to the main camera only when none was
		// set.
		eventCamera = eventCamera == null ? Camera.main : eventCamera;
		// Without isMultiTouch Unity reports only one touch; with it, every finger reaches the loop
		// in Update.
		Input.multiTouchEnabled = isMultiTouch;
	}

	/// <summary>
	/// Returns the object of the first 2D collider at a screen point, or null when there is no
	/// EventSystem, when the pointer is over UI, or while any UI object is selected.
	/// </summary>
	private GameObject getGameObjectFromInputPosition2D(Vector2 pos)
	{
		if (EventSystem.current == null) { return null; }
		if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.currentSelectedGameObject != null)
		{
			return null;
		}

		Vector3 worldPoint = eventCamera.ScreenToWorldPoint(pos);

		int hits = Physics2D.OverlapPointNonAlloc(worldPoint, hitObjects, layerMask.value);

		if (hits > 0)
		{
			return hitObjects[0].gameObject;
		}

		return null;
	}
	
	private GameObject getGameObjectFromInputPosition2D(Touch touch)
	{
		return getGameObjectFromInputPosition2D(touch.position);
	}

	/// <summary>
	/// Raycasts from the camera through the screen point with unlimited distance on layerMask;
	/// unlike the 2D version, a selected UI object does not block it.
	/// </summary>
	private GameObject getGameObjectFromInputPosition(Vector2 pos)
	{
		if (EventSystem.current == null) { return null; }
		if (EventSystem.current.IsPointerOverGameObject())
		{
			return null; 
		}

		Ray ray = eventCamera.ScreenPointToRay (pos);
		RaycastHit hit = new RaycastHit ();
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask.value))
        {
            return hit.transform.gameObject;
        }
		return null;		
	}
	
	private GameObject getGameObjectFromInputPosition(Touch touch)
	{
		return getGameObjectFromInputPosition(touch.position);
	}

	/// <summary>
	/// Adds or overwrites, so a new press with a reused finger id replaces the old object.
	/// </summary>
	private void setHandledObj(int key, GameObject data)
	{
		if (handledObjs.ContainsKey(key))
		{
			handledObjs[key] = data;
		}
		else
		{
			handledObjs.Add(key, data);	
		}
	}

	/// <summary>
	/// Gives null both for unknown keys and for cleared ones, so callers cannot tell them apart.
	/// </summary>
	private GameObject getHandledObj(int key)
	{
		if (handledObjs.ContainsKey(key))
		{
			return handledObjs[key];
		}
		return null;
	}
	
	/// <summary>
	/// Null targets are skipped, so a press that hit nothing sends nothing; DontRequireReceiver
	/// lets objects without the method ignore it without error.
	/// </summary>
	private void SafeSendMessage(GameObject obj, string methodName, object methodValue, SendMessageOptions msgOptions = SendMessageOptions.DontRequireReceiver)
	{
		if (obj != null)
		{
			obj.SendMessage(methodName, methodValue, msgOptions);
		}
	}
	
	private void SafeSendMessage(GameObject obj, string methodName, SendMessageOptions msgOptions = SendMessageOptions.DontRequireReceiver)
	{
		if (obj != null)
		{
			obj.SendMessage(methodName, msgOptions);
		}
	}

	/// <summary>
	/// Sends MtOnTouch to whatever is under the finger now, then phase messages. Example: finger 2
	/// begins on A, so the entry for 2 is A; moving over B sends MtOnDragOut to A; lifting over B
	/// sends MtOnRelease(false) to A and no click, while lifting back over A sends
	/// MtOnRelease(true) and MtOnClick.
	/// </summary>
	private void resolveTouch(Touch touch)
	{
		GameObject touchObj = getGameObjectFromInputPosition2D(touch);
		SafeSendMessage(touchObj, "MtOnTouch", touch);
		
		if (touch.phase == TouchPhase.Began)
		{
			if (isDragLockEnabled) dragLockedGameObject = touchObj;
			
			setHandledObj(touch.fingerId, touchObj);
			SafeSendMessage(touchObj, "MtOnPressBegin");
			SafeSendMessage(touchObj, "MtOnPress");
		}
		else if (touch.phase == TouchPhase.Stationary)
		{
			// Without lock, MtOnPress continues only while the finger stays over the object it
			// began on.
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnPress");
			}
			else
			{
				if (getHandledObj(touch.fingerId) == touchObj)
				{
					SafeSendMessage(touchObj, "MtOnPress");
				}
			}
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnDrag");
			}
			else
			{
				if (getHandledObj(touch.fingerId) == touchObj)
				{
					SafeSendMessage(touchObj, "MtOnDrag", touch.deltaPosition);
				}
				else
				{
					SafeSendMessage(getHandledObj(touch.fingerId), "MtOnDragOut", touch.deltaPosition);
				}
			}
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnRelease", true);
				SafeSendMessage(dragLockedGameObject, "MtOnClick");
			}
			else
			{
				if (getHandledObj(touch.fingerId) == touchObj)
				{
					SafeSendMessage(touchObj, "MtOnRelease", true);
					SafeSendMessage(touchObj, "MtOnClick");
				}
				else
				{
					SafeSendMessage(getHandledObj(touch.fingerId), "MtOnRelease", false);
				}
			}
			// Cleared only after the messages above, which must read the entry first.
			setHandledObj(touch.fingerId, null);
			if (isDragLockEnabled) dragLockedGameObject = null;
		}
		else if (touch.phase == TouchPhase.Canceled)
		{
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnCancel");
			}
			else
			{
				// Cancel goes to the object the press began on, not to the one under the finger.
				SafeSendMessage(getHandledObj(touch.fingerId), "MtOnCancel");
			}
			setHandledObj(touch.fingerId, null);
			if (isDragLockEnabled) dragLockedGameObject = null;
		}
		
	}
	
	/// <summary>
	/// Mirrors resolveTouch for the left mouse button under key 0, the same key touch finger 0
	/// uses; drag messages here carry no delta.
	/// </summary>
	private void resolveClick()
	{
		GameObject touchObj = getGameObjectFromInputPosition2D(Input.mousePosition);

		if (Input.GetMouseButtonDown(0))
		{
			if (isDragLockEnabled) dragLockedGameObject = touchObj;
			setHandledObj(0, touchObj);
			SafeSendMessage(touchObj, "MtOnPress");
			SafeSendMessage(touchObj, "MtOnPressBegin");
		}
		else if (Input.GetMouseButton(0))
		{
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnPress");
				SafeSendMessage(dragLockedGameObject, "MtOnDrag");
			}
			else
			{
				if (getHandledObj(0) == touchObj)
				{
					SafeSendMessage(touchObj, "MtOnPress");
					SafeSendMessage(touchObj, "MtOnDrag");
				}
				else
				{
					SafeSendMessage(getHandledObj(0), "MtOnDragOut");
				}
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (isDragLockEnabled)
			{
				SafeSendMessage(dragLockedGameObject, "MtOnRelease", true);
				SafeSendMessage(dragLockedGameObject, "MtOnClick");
			}
			else
			{
				GameObject handledObj = getHandledObj(0);
				if (handledObj == touchObj)
				{
					SafeSendMessage(touchObj, "MtOnRelease", true);
					SafeSendMessage(touchObj, "MtOnClick");
				}
				else
				{
					SafeSendMessage(handledObj, "MtOnRelease", false);
				}
			}
			
			setHandledObj(0, null);
			if (isDragLockEnabled) dragLockedGameObject = null;
		}
	}

	/// <summary>
	/// Gives the first touch's position, or (0,0) with no touch; the mouse is not read.
	/// </summary>
	public static Vector2 getScreenInputPos()
	{
		if (Input.touchCount > 0)
		{
			return Input.GetTouch (0).position;
		}
		return Vector2.zero;
	}
	
	void Update()
	{
		if (isMultiTouch)
		{
			// All touches of the frame are handled in index order, so a later Began overrides an
			// earlier one in dragLockedGameObject.
			for (int i=0; i<Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				resolveTouch(touch);
			}
		}
		else
		{
			if (Input.touchCount > 0)
			{
				resolveTouch(Input.GetTouch(0));
			}
		}
	}

}
