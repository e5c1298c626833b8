/*
 * Moves a camera after a target while keeping the visible game area, which excludes the left and
 * right HUD panels, inside bounds taken from objects tagged LevelExtent. Start measures the HUD
 * widths against the canvas to get the normalised rect and centre of the game view, records the
 * camera's offset from the target and computes the bounds. Update then places the camera at target
 * plus offset, clamped by those bounds and the view's half-size.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public bool follow = true;
	public bool snapToTargetOnStart = false;
	public List<BoxCollider2D> boundTransform;	// ref to Collider bounds
	Vector3 offset;

	public Camera cam;
	public RectTransform uiRootCanvasRect;
	public RectTransform leftHudGroup;
	public RectTransform rightHudGroup;

	Vector2 camExtent;
	Vector2 minBound;
	Vector2 maxBound;

	Rect gameViewNormalizedRect;
	Vector3 gameCamScreenPosition;

	void Start()
	{
		if(snapToTargetOnStart)
		{
			// The snap happens before the offset is recorded, so after a snap the offset keeps
			// only the z difference.
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
		}
		cam = gameObject.GetComponent<Camera>();
		boundTransform = new List<BoxCollider2D>();
		// Only tagged objects that carry a BoxCollider2D count toward the bounds.
		GameObject[] boundCollider = GameObject.FindGameObjectsWithTag("LevelExtent");
		for(int i=0; i<boundCollider.Length; ++i)
		{
			BoxCollider2D bt = boundCollider[i].GetComponent<BoxCollider2D>();
			if(bt != null)
			{
				boundTransform.Add(bt);
			}
		}

		// Calculate viewport rect (where the game will be rendered)
		float gameViewNormalizedWidth = 1.0f-((leftHudGroup.sizeDelta.x + rightHudGroup.sizeDelta.x)/uiRootCanvasRect.rect.width);
		// With a 1600 wide canvas and 200 wide HUDs on both sides, the game view spans 0.125 to
		// 0.875 of the width, a width of 0.75.
		float gameViewNormalizedX = leftHudGroup.sizeDelta.x/uiRootCanvasRect.rect.width;
		gameViewNormalizedRect = new Rect (gameViewNormalizedX, 0.0f, gameViewNormalizedWidth, 1.0f);

		// Calculate world screen center point
		float gameViewHalfWidth = (uiRootCanvasRect.rect.width - leftHudGroup.sizeDelta.x - rightHudGroup.sizeDelta.x)/2f;
		// gameViewHalfWidth is half the space between the HUDs, so this is its centre. With the
		// numbers above, 100 + 375 = 475, which normalises to 0.475.
		float gameViewPos = leftHudGroup.sizeDelta.x + gameViewHalfWidth;
		float gameViewNormalizedPos = gameViewPos/uiRootCanvasRect.rect.width;

		// Viewport coordinates from 0 to 1, not pixels, later turned into a world point by
		// ViewportToWorldPoint.
		gameCamScreenPosition = new Vector3 (gameViewNormalizedPos, 0.5f, 0.0f);  // origin set to bottom-left

		offset = transform.position - target.position;

		//Calculate bounds
		recalcBounds();
	}

	public void recalcBounds()
	{
		camExtent = gameViewExtents();
		float minBoundX = 0f;
		float maxBoundX = 0f;
		float minBoundY = 0f;
		float maxBoundY = 0f;
		float fLength = 0f;
		// Bounds are the smallest and largest collider centres; index 0 seeds every value so the
		// zero starting values never count, and no colliders leaves all bounds at zero.
		for(int i=0; i<boundTransform.Count; ++i)
		{
			if(i==0 || boundTransform[i].bounds.center.x > maxBoundX)
			{
				maxBoundX = boundTransform[i].bounds.center.x;
			}
			if(i==0 || boundTransform[i].bounds.center.x < minBoundX)
			{
				minBoundX = boundTransform[i].bounds.center.x;
			}
			if(i==0 || boundTransform[i].bounds.center.y > maxBoundY)
			{
				maxBoundY = boundTransform[i].bounds.center.y;
			}
			if(i==0 || boundTransform[i].bounds.center.y < minBoundY)
			{
				minBoundY = boundTransform[i].bounds.center.y;
			}
			if(i==0)
			{
				// Only the first collider's smaller side is used, and both bounds move inward by
				// half of it, e.g. centres from -10 to 10 with a 2 by 20 first collider give -9 to
				// 9.
				fLength = Mathf.Min(boundTransform[i].bounds.size.y, boundTransform[i].bounds.size.x);
			}
		}
		minBound = new Vector2(minBoundX + fLength*0.5f, minBoundY + fLength*0.5f);
		maxBound = new Vector2(maxBoundX - fLength*0.5f, maxBoundY - fLength*0.5f);
	}

	public Vector2 getCamExtents()
	{
		return camExtent;
	}

	public Vector2 getMinBounds()
	{
		return minBound;
	}
	
	public Vector2 getMaxBounds()
	{
		return maxBound;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, new Vector3(camExtent.x, camExtent.y, 0f));
	}

	void Update () 
	{
		if(!follow) return;

		Vector3 targetPos = target.position + offset;

		// The min checks run after the max checks, so when the view is wider than the bounds the
		// min edge wins: bounds -9 to 9 with half-width 10 end at x = 1.
		if(targetPos.x + camExtent.x > maxBound.x) 
		{
			targetPos.x = maxBound.x - camExtent.x;
		}
		if(targetPos.x - camExtent.x < minBound.x)
		{
			targetPos.x = minBound.x + camExtent.x;
		}
		if(targetPos.y + camExtent.y > maxBound.y) 
		{
			targetPos.y = maxBound.y - camExtent.y;
		}
		if(targetPos.y - camExtent.y < minBound.y)
		{
			targetPos.y = minBound.y + camExtent.y;
		}
		transform.position = targetPos;
	}

	public Vector2 gameViewExtents()
	{
		Camera cam = GetComponent<Camera>();
		if (cam.orthographic)
		{
			// Same formula as the camera extension's Extents but with the HUD-free rect, so the
			// half-width shrinks to the game view's share of the screen.
			return new Vector2((cam.orthographicSize * (Screen.width*gameViewNormalizedRect.width)) / (Screen.height*gameViewNormalizedRect.height), cam.orthographicSize);
		} 
		Debug.LogError("Camera is not orthographic!", cam);
		return new Vector2();
	}

	public Vector2 gameViewBoundsMin()
	{
		// Spans the half-size around the world point at the game view's centre rather than around
		// the camera's own position.
		Vector3 screenPosition = GetComponent<Camera>().ViewportToWorldPoint(gameCamScreenPosition);
		return new Vector2(screenPosition.x,screenPosition.y) - gameViewExtents();
	}
	
	public Vector2 gameViewBoundsMax()
	{
		Vector3 screenPosition = GetComponent<Camera>().ViewportToWorldPoint(gameCamScreenPosition);
		return new Vector2(screenPosition.x,screenPosition.y) + gameViewExtents();
	}
}
