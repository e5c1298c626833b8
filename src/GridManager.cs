/*
 * Builds and tracks a rectangular grid of TouchTrigger objects under gridParent, numbered row by
 * row so that id = y * width + x. generateGrid creates one prefab per cell, spaces cells
 * gridSpacing apart with rows going downwards, and records each in triggerDict. The id and
 * coordinate helpers and the neighbour search rely on the same numbering and on gridSize. A static
 * Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;


public class GridManager : MonoBehaviour
{
	private static GridManager instance = null;
	/// <summary>
	/// Holds the last GridManager to run Awake; it is null after that one is destroyed, so callers
	/// must check it.
	/// </summary>
	public static GridManager Instance
	{
		get { return instance; }
	}

	public GameObject gridParent;
	public Vector2 gridSize;

	public float gridSpacing = 1.3f;
	public Dictionary<int, TouchTrigger> triggerDict;

	void Awake () 
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start () 
	{		
	}

	/// <summary>
	/// clearGrid uses deferred Destroy, so old trigger objects still exist until the end of the
	/// frame while new ones are built.
	/// </summary>
	public void resetGrid()
	{
		clearGrid();
		generateGrid();	
	}

	void Update ()
	{

	}

	public void generateGrid()
	{
		// reset tile dict
		triggerDict = new Dictionary<int, TouchTrigger>();

		for (int y=0; y<gridSize.y; y++)
		{
			for (int x=0; x<gridSize.x; x++)
			{
				// Example: with a width of 4, cell (x=1, y=2) gets id 2*4+1 = 9.
				int thisTriggerId = y * (int)gridSize.x + x;

				GameObject triggerGameObject = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/Game/Puzzles/TouchTrigger", gridParent.transform);
				triggerGameObject.name = "Trigger_"+thisTriggerId;
				TouchTrigger trigger = triggerGameObject.GetComponent<TouchTrigger>();
				trigger.triggerId = thisTriggerId;
				trigger.setGridXY(x,y);
				triggerDict.Add(thisTriggerId, trigger);
				
				// set the tile's position
				float thisPosY = (y * -gridSpacing);
				// Example: with spacing 1.3, row 2 sits at local y -2.6.
				float thisPosX = (x * gridSpacing);
				triggerGameObject.transform.localPosition = new Vector3(thisPosX, thisPosY, 0);
			}
		}
	}

	public void clearGrid()
	{
		// Includes gridParent itself, hence the check below; coroutines are stopped so triggers
		// stop running them at once instead of at the deferred destroy.
		Transform[] tileTransforms = gridParent.GetComponentsInChildren<Transform>();
		
		// backwards for loop
		for (int i = tileTransforms.Length-1; i >= 0; i--)
		{
			if (tileTransforms[i] !=gridParent.transform)
			{
				TouchTrigger trigger =tileTransforms[i].GetComponentInChildren<TouchTrigger>();
				if (trigger != null)
				{
					trigger.StopAllCoroutines();
				}

				GameObject.Destroy(tileTransforms[i].gameObject);
			}
		}
		
		if (triggerDict != null)
		{
			triggerDict.Clear();
		}
	}

	/// <summary>
	/// Same sweep with DestroyImmediate, so children vanish at once; coroutines are not stopped
	/// first.
	/// </summary>
	public void clearGridImmediate()
	{
		Transform[] tileTransforms = gridParent.GetComponentsInChildren<Transform>();
		
		// backwards for loop
		for (int i = tileTransforms.Length-1; i >= 0; i--)
		{
			if (tileTransforms[i] != gridParent.transform)
			{
				GameObject.DestroyImmediate(tileTransforms[i].gameObject);
			}
		}
		
		if (triggerDict != null)
		{
			triggerDict.Clear();
		}
	}

	public TouchTrigger getTriggerFromId(int tileId)
	{
		if (triggerDict == null) { return null; }

		if (triggerDict.ContainsKey(tileId))
		{
			return triggerDict[tileId];
		}

		return null;
	}

	/// <summary>
	/// Inverts the id formula: with a width of 4, id 9 gives y = floor(9/4) = 2 and x = 9 - 8 = 1.
	/// </summary>
	public Vector2 getGridXYWithTileId(int tileId)
	{
		int y = Mathf.FloorToInt(tileId / gridSize.x);
		int x = Mathf.FloorToInt(tileId - (y*gridSize.x) );

		return new Vector2(x,y);
	}

	public int getTileIdWithGridXY(Vector2 gridXY)
	{
		return getTileIdWithGridXY((int)gridXY.x,(int)gridXY.y);
	}

	public int getTileIdWithGridXY(int x, int y)
	{
		int targetTileId = (y * (int)gridSize.x) + x;
		return targetTileId;
	}

	/// <summary>
	/// Scans a square of side 2*range+1 around the tile, skipping off-grid cells and, unless
	/// includeSelf, the tile itself. Example: on a 4x4 grid, tile 0 with range 1 gives ids 1, 4 and
	/// 5.
	/// </summary>
	public List<int> getAdjacentTileIdsAroundTile(int tileId, int range=1, bool includeSelf = false)
	{
		List<int> adjacnetTileIds = new List<int>();

		Vector2 gridXY = getGridXYWithTileId(tileId);
		int yStart = (int)gridXY.y - range;
		int yEnd = (int)gridXY.y + range;
		int xStart = (int)gridXY.x - range;
		int xEnd = (int)gridXY.x + range;

		for (int y=yStart; y<=yEnd; y++)
		{
			if (y < 0 || y >= (int)gridSize.y) { continue; }
			for (int x=xStart; x<=xEnd; x++)
			{
				if (x < 0 || x >= (int)gridSize.x) { continue; }
				int targetTileId = getTileIdWithGridXY(x,y);
				if (!includeSelf && targetTileId == tileId) { continue; }
				adjacnetTileIds.Add(targetTileId);
			}					
		}


		return adjacnetTileIds;
	}



	/// <summary>
	/// Triggers without a tile are skipped; triggerDict must already exist from generateGrid.
	/// </summary>
	public void shakeEntireGrid()
	{
		foreach(KeyValuePair<int, TouchTrigger> entry in triggerDict)
		{
			if (entry.Value.tile != null)
			{
				entry.Value.tile.shake();
			}
		}
	}
	
	public void stopShakeEntireGrid()
	{
		foreach(KeyValuePair<int, TouchTrigger> entry in triggerDict)
		{
			if (entry.Value.tile != null)
			{
				entry.Value.tile.stopShake();
			}
		}
	}
}
