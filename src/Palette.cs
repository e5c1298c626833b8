/*
 * Keeps the queue of upcoming tiles the player places from. The queue is a linked list whose front
 * tile (childTile) is the one in play, laid out over the queueContainers slots, with any extra
 * tiles parked off-screen at x = 1000. init builds the queue, getNextTileInQueue advances it and
 * tops it back up to two, and addTileToFrontOfQueue pushes a tile back in front. New values come
 * from getRandomTileValue, whose range grows with the highest value on the grid. refreshTiles
 * rerolls every queued tile through a neighbour-based weighted pick and animates the replacements
 * in, and the queue can be written out as a string.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Palette : MonoBehaviour
{
  /// <summary>
  /// Width of the high-end spawn pool: once that pool applies, values are drawn from nine
  /// consecutive numbers starting at the computed lower bound.
  /// </summary>
  private const int maxSpawnPoolSize = 9;
  public enum QueueResetAnimation { FLYFROMBUTTON, POPINPLACE }
  #region MEMBERS

  /// <summary>
  /// The front node is the tile in play, and tile i is laid out in queueContainers[i], so list
  /// order is display order.
  /// </summary>
  public LinkedList<Tile> tileQueue;
  public PuzzleGameManager gameManager;
  /// <summary>
  /// Kept equal to the front tile of tileQueue by every method here that changes the front.
  /// </summary>
  public Tile childTile;
  /// <summary>
  /// Slot positions for the visible tiles; the tile in the last slot is drawn at 0.36 scale and
  /// earlier ones at 0.73.
  /// </summary>
  public Transform[] queueContainers;
  public const int MAX_COMBO_WEIGHTAGE = 10;
  public const int MAX_NORMAL_MERGE_WEIGHTAGE = 3;
  public const int MAX_POSSIBLE_COMBO_CHAIN_LENGTH = 8;
  public const int MAX_POSSIBLE_NORMAL_MERGE_TILE_QTY = 4;
  #endregion

  #region MONOBEHAVIOUR_METHODS

  #endregion

  #region BUILT_IN_CALLS

  private void Start()
  {

  }

  private void Update()
  {
  }

  /// <summary>
  /// An optional tileVal restores a known queue; without it two random tiles are created. Existing
  /// tiles are destroyed first, so no old GameObjects stay behind.
  /// </summary>
  public void init(int[] tileVal = null)
  {
    destroyTileQueue();
    childTile = null;
    tileQueue = new LinkedList<Tile>();
    createPaletteTiles(tileVal);
  }

  private void createPaletteTiles(int[] tileVal = null)
  {
    // With explicit values, one tile is made per value, so the queue length follows the array;
    // otherwise two tiles are made. An empty array creates no tiles and leaves childTile null.
    int createNum = (tileVal != null) ? tileVal.Length : 2;
    for (int i = 0; i < createNum; i++)
    {
      Tile t = null;
      if (tileVal != null)
      {
        if (i < tileVal.Length)
        {
          t = createPuzzlePiece(tileVal[i]);
        }
      }
      else
      {
        t = createPuzzlePiece();
      } 
      // Palette sort order is set here rather than in createPuzzlePiece, so other callers that
      // create tiles set it themselves, as getNextTileInQueue does.
      t.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE);
      tileQueue.AddLast(t);
      if(i == 0)
      {
        childTile = t;
      }
      if(i < queueContainers.Length)
      {
              t.transform.position = queueContainers[i].position;
              if (i == queueContainers.Length - 1) // last
        {
                  t.gameObject.transform.localScale = new Vector3(0.36f, 0.36f, 1f);
        }
        else
        {
                  t.gameObject.transform.localScale = new Vector3(0.73f, 0.73f, 1f);
        }
      }
      else
      {
              // Tiles beyond the slots stay alive in the queue but are parked far off-screen until
              // a later layout brings them into a slot.
              t.transform.position = new Vector3(1000, 0, 0);
      }
    }
  }


  /// <summary>
  /// Destroys every queued tile's GameObject and empties the list; a null queue is skipped, so this
  /// may run before the first init.
  /// </summary>
  public void destroyTileQueue()
  {
    if (tileQueue != null)
    {
      foreach (Tile t in tileQueue)
      {
        GameObject.Destroy(t.gameObject);
      }
      tileQueue.Clear();
    }
  }

  /// <summary>
  /// Removes the front tile from the queue without destroying it and returns the new front. This
  /// needs at least two queued tiles, because with only one, First is null after the removal.
  /// </summary>
  public Tile getNextTileInQueue()
  {
    tileQueue.RemoveFirst();
    childTile = tileQueue.First.Value;
    // When fewer than two remain, a random tile is appended off-screen, which keeps the queue at
    // two or more; animateQueueForward then moves tiles into their new slots.
    if (tileQueue.Count < 2)
    {
      Tile t = createPuzzlePiece();
      t.transform.position = new Vector3(1000, 0, 0);
      t.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE);
      tileQueue.AddLast(t);
    }

    return childTile;
  }

  /// <summary>
  /// Tweens every tile toward the slot that matches its current queue position, after the front has
  /// moved on.
  /// </summary>
  public void animateQueueForward()
  {
    LinkedListNode<Tile> parentNode = tileQueue.Last; // last parent
    int i = 0;
    foreach(Tile t in tileQueue)
      {
            if (i < queueContainers.Length)
        {
                // The last-slot tile is placed straight into its slot and grows from zero to 0.36
                // scale. Earlier slots slide and scale to 0.73 over 0.2 s, and tiles past the
                // slots are snapped off-screen.
                if (i == queueContainers.Length - 1) // last
                {
                    t.transform.position = queueContainers[i].position;
                    t.gameObject.transform.localScale = Vector3.zero;
                    t.moveAndScale(queueContainers[i].position, 0f, new Vector3(0.36f, 0.36f, 1f), 0.2f);
                }
                else
                {
                    t.moveAndScale(queueContainers[i].position, 0.2f, new Vector3(0.73f, 0.73f, 1f),0.2f);
                }
            }
        else
        {
                t.transform.position = new Vector3(1000, 0, 0);
        }
        i++;
	    }
  }

  #endregion

  #region CLASS_METHODS


  /// <summary>
  /// A val of -1 asks getRandomTileValue for a value. The tile is spawned under this palette at its
  /// local origin and linked back through parentPalette. Its 0.6 scale is a default that the queue
  /// layout and animations later replace.
  /// </summary>
  public Tile createPuzzlePiece(int val = -1)
  {
    int tileVal = val;

    if (val == -1)
    {
      tileVal = getRandomTileValue();
    }

    GameObject go = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/Game/Puzzles/Tile", gameObject.transform);
    Tile newTile = go.GetComponent<Tile>();
    newTile.gameObject.transform.localPosition = Vector3.zero;
    newTile.parentPalette = this;
    newTile.init(tileVal, TileType.NORMAL);
    newTile.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);

    return newTile;
  }

  /// <summary>
  /// Draws a value in two stages from h, the highest value on the grid: a low-end roll that grows
  /// with h, then, from h = 12, a high-end adjustment that depends on the smallest value still in
  /// play.
  /// </summary>
  public int getRandomTileValue()
  {
    int value = 1;

    GridManager gb = GridManager.Instance;

    //Randomize the LOW end of the spawn pool
    if (gameManager.highestTileValueOnGrid >= 5)
    {
                int higherCap = Mathf.CeilToInt(gameManager.highestTileValueOnGrid * 0.7f);
      value = Random.Range(0, higherCap) + 1;
    }
    else
    {
      // Below 5, only 1 or 2 can spawn.
      value = Random.Range(0, 2) + 1;
    }

    //Randomize the HIGH end of the spawn pool
    if((gameManager.highestTileValueOnGrid - 3) >= 9)
    {
            // The smallest value in the palette queue or on the grid is compared with max(2,
            // ceil(h*0.7 - 7)); h = 20 gives 7. During createPaletteTiles the new tile is not
            // queued yet, and an empty queue reports 99999, so the grid's lowest value decides.
            int minTileVal = Mathf.Min(getLowestTileValueFromPaletteQueue(), gameManager.getLowestTileValueOnGrid());
        int maxSpawnTileVal = Mathf.Max(2, Mathf.CeilToInt(gameManager.highestTileValueOnGrid * 0.7f - 7f));

            // While a value lower than the bound still exists, the roll is only raised to at least
            // that minimum; for example, minimum 4 and roll 2 give 4.
            if (minTileVal < maxSpawnTileVal)
            {
                    value = Mathf.Max(value, minTileVal);
            } else
            {
                //Spawn from the pool of bad tiles
                value = Random.Range(maxSpawnTileVal, maxSpawnTileVal + maxSpawnPoolSize);
            }
    }

    return value;
  }

  /// <summary>
  /// Replaces every queued tile with a new one. Old tiles shrink away and are destroyed, new values
  /// come from forcedValues or a weighted reroll, and the new tiles either fly in from the refresh
  /// button or pop in place.
  /// </summary>
  public void refreshTiles(int[] forcedValues = null, QueueResetAnimation animationType = QueueResetAnimation.FLYFROMBUTTON)
  {
    // There is one new value per current tile, so the queue keeps its length; extra forcedValues
    // entries are ignored, and missing ones fall back to getRandomTileValue.
    int[] palValues = new int[tileQueue.Count];
    int vi = 0;
      List<Tile> tilesToDestroy = new List<Tile>();
    while(tileQueue.Count > 0)
    {
      // Each tile leaves the queue before its value is drawn, so the palette-low checks in the
      // value pickers see only tiles not yet processed. For the last tile the queue is empty and
      // reports 99999, leaving the grid's lowest value to decide.
      Tile t = tileQueue.First.Value;
      tileQueue.RemoveFirst();
      if (forcedValues == null)
      {
        // A random refresh never gives back the value the tile already had at this position.
        palValues[vi] = getRandomTileValueExcluding(t.tileValue);
      }
      else
      {
        if(vi < forcedValues.Length)
        {
          palValues[vi] = forcedValues[vi];
        }
        else
        {
          palValues[vi] = getRandomTileValue();
        }
      }
      tilesToDestroy.Add(t);
      vi++;
    }

    for(int i=0;i<tilesToDestroy.Count;i++)
    {
      Tile t = tilesToDestroy[i];
      // Sort order 5*(count - i) keeps earlier tiles drawn above later ones while all of them
      // shrink; with three tiles the orders are 15, 10 and 5.
      t.modifySpriteOrder(5 * (tilesToDestroy.Count - i));
      Vector3 origScale = t.gameObject.transform.localScale;
      // t is declared inside the loop body, so each completion callback destroys its own tile
      // after the 0.1 s shrink.
      t.gameObject.transform.DOScale(Vector3.zero, 0.1f).OnComplete(delegate ()
      {
        GameObject.Destroy(t.gameObject);
      });
    }

    // The new tiles are first laid out at their slots at final scale; the branches below override
    // position and scale for tiles in slots and leave the rest off-screen.
    createPaletteTiles(palValues);

    // Start power-up anim
    if (animationType == QueueResetAnimation.FLYFROMBUTTON)
    {
          // Fly-in: each slotted tile starts on the refresh button at 0.53 scale, and its timeline
          // is delayed by 0.25 s per queue index.
          int i = 0;
      foreach (Tile t in tileQueue)
      {
              if (i < queueContainers.Length)
        {
            Vector3 scale;
            if (i == queueContainers.Length - 1) // last
            {
              scale = new Vector3(0.36f, 0.36f, 1f);
              // For the last slot, the first hop goes to a point 1.5 units above the button, and
              // the path then runs through two fixed world points to the slot.
              Vector3 ControlPointMain = gameManager.powerupButtonRefresh.transform.position;
              Vector3 ControlPointArc = ControlPointMain + new Vector3(0f, 1.5f, 0f);
              Vector3[] pathWaypoints = { new Vector3(-.64f, -1.28f, 0), new Vector3(0.66f, 2.39f, 0), queueContainers[i].position }; // this is a list of points to follow

              t.gameObject.transform.position = gameManager.powerupButtonRefresh.transform.position;
                          t.gameObject.transform.localScale = new Vector3(0.53f, 0.53f, 1f);

              float tileAnimDelay = i * 0.25f;
              Sequence mySequence = DOTween.Sequence();
                          // Dividing by DOTween's global time scale cancels it, so this sequence
                          // plays at normal speed; a global 0.5 gives 2 here and an effective 1.
                          mySequence.timeScale = 1 / (DOTween.timeScale);
              // Timeline: a 0.15 s eased hop to the control point, then a 0.75 s Catmull-Rom path
              // to the slot with a full 360° turn. The scale to slot size starts 0.35 s into the
              // path and lasts 0.15 s.
              mySequence.Insert(tileAnimDelay, t.gameObject.transform.DOMove(ControlPointArc, 0.15f).SetEase(Ease.OutSine));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOPath(pathWaypoints, 0.75f, PathType.CatmullRom, PathMode.Ignore, 10));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.75f, RotateMode.LocalAxisAdd));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOScale(scale, 0.15f).SetDelay(0.35f).OnComplete(delegate ()
              {
                t.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE);
                // When each tile lands, it gets the palette sort order back, and the refresh
                // button's interactable state is reapplied from
                // gameManager.isPowerupAvailableRefresh.
                gameManager.powerupButtonRefresh.setInteractableState(gameManager.isPowerupAvailableRefresh);
              }));
              t.attachRefreshSequence(mySequence);
            }
            else
            {
              scale = new Vector3(0.73f, 0.73f, 1f);
              Vector3 ControlPointMain = gameManager.powerupButtonRefresh.transform.position;
              // Other slots hop 1.5 units to the right of the button before following their own
              // fixed waypoints; the rest of the timeline matches the last-slot branch.
              Vector3 ControlPointArc = ControlPointMain + new Vector3(1.5f, 0f, 0f);
              Vector3[] pathWaypoints = { new Vector3(2.43f, -2.71f, 0), new Vector3(3.27f, 1.54f, 0), queueContainers[i].position }; // this is a list of points to follow

              t.gameObject.transform.position = gameManager.powerupButtonRefresh.transform.position;
                          t.gameObject.transform.localScale = new Vector3(0.53f, 0.53f, 1f);

              float tileAnimDelay = i * 0.25f;
              Sequence mySequence = DOTween.Sequence();
                          mySequence.timeScale = 1 / (DOTween.timeScale);
              mySequence.Insert(tileAnimDelay, t.gameObject.transform.DOMove(ControlPointArc, 0.15f).SetEase(Ease.OutSine));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOPath(pathWaypoints, 0.75f, PathType.CatmullRom, PathMode.Ignore, 10));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), 0.75f, RotateMode.LocalAxisAdd));
              mySequence.Insert(tileAnimDelay + 0.15f, t.gameObject.transform.DOScale(scale, 0.15f).SetDelay(0.35f).OnComplete(delegate ()
              {
                t.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE);
                gameManager.powerupButtonRefresh.setInteractableState(gameManager.isPowerupAvailableRefresh);
              }));
              t.attachRefreshSequence(mySequence);
            }
          }
        i++;
      }
    }
    else if (animationType == QueueResetAnimation.POPINPLACE)
    {
        // Pop-in: each slotted tile sits in its slot at zero scale and grows to slot size over
        // 0.15 s with an overshooting OutBack ease, offset by 0.05 s per index.
        int i = 0;
      foreach (Tile t in tileQueue)
      {
            if (i < queueContainers.Length)
        {
          Vector3 scale;
          if (i == queueContainers.Length - 1) // last
          {
            scale = new Vector3(0.36f, 0.36f, 1f);
          }
          else
          {
            scale = new Vector3(0.73f, 0.73f, 1f);
          }
                    t.gameObject.transform.position = queueContainers[i].position;
                    t.gameObject.transform.localScale = Vector3.zero;
          float animDelay = i * 0.05f;
          Sequence mySequence = DOTween.Sequence();
                    mySequence.timeScale = 1 / (DOTween.timeScale);
          mySequence.Insert(animDelay, t.gameObject.transform.DOScale(scale, 0.15f).SetEase(Ease.OutBack).SetDelay(animDelay)
                    .OnComplete(delegate ()
                    {
              t.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE);
              gameManager.powerupButtonRefresh.setInteractableState(gameManager.isPowerupAvailableRefresh);
            }));
          t.attachRefreshSequence(mySequence);
          }
        i++;
      }
    }
  }

  /// <summary>
  /// Pushes nTile back to the front and makes it childTile, then snaps every tile to the slot and
  /// scale of its new position without tweening. Tiles pushed past the slots are parked off-screen,
  /// and nTile keeps the sort order it already had.
  /// </summary>
  public void addTileToFrontOfQueue(Tile nTile)
  {
    tileQueue.AddFirst(nTile);
    childTile = tileQueue.First.Value;
    int i = 0;
    foreach(Tile t in tileQueue)
    {
      if(i < queueContainers.Length)
      {
              t.transform.position = queueContainers[i].position;
              if (i == queueContainers.Length - 1) // last
        {
                  t.gameObject.transform.localScale = new Vector3(0.36f, 0.36f, 1f);
        }
        else
        {
                  t.gameObject.transform.localScale = new Vector3(0.73f, 0.73f, 1f);
        }
      }
      else
      {
              t.transform.position = new Vector3(1000, 0, 0);
      }
      i++;
	  }
	}
  #endregion

    /// <summary>
    /// Picks a replacement value from what would fit the empty grid cells. For each trigger without
    /// a tile, the values on the neighbouring cells are scored with a combo weight plus a
    /// normal-merge weight, summed per value across all such cells. The excluded value is then
    /// dropped; if two or more candidates remain, one is drawn in proportion to its score.
    /// </summary>
    private int getRandomTileValueExcluding(int valToExclude)
    {
    GridManager gb = GridManager.Instance;
    Dictionary<int, float> discoveredCombinationStreaksDict = new Dictionary<int, float>();
    foreach (KeyValuePair<int, TouchTrigger> trigEntry in gb.triggerDict)
    {
      TouchTrigger trigger = trigEntry.Value;
      // Only cells without a tile are scored, and their occupied neighbours supply the candidate
      // values.
      if(trigger == null)
      {
        continue;
      }
      if(trigger.tile != null)
      {
        continue;
      }
      //collect the adjacent tiles for combination streak analysis
      List<int> adjacentTileIds = gb.getAdjacentTileIdsAroundTile(trigger.triggerId, 1, false);
      List<int> tilesInRange = new List<int>();
      for (int i = 0; i < adjacentTileIds.Count; i++)
      {
        TouchTrigger tempTrigger = gb.getTriggerFromId(adjacentTileIds[i]);
        if(tempTrigger == null)
        {
          continue;
        }
        if (tempTrigger.tile != null)
        {
          int tileVal = tempTrigger.tile.tileValue;
          tilesInRange.Add(tileVal);
        }
      }

      //If Combo Streak is possible then attribute a high spawn rate for the tile that fits in that combo
      //Calculate possible combo Streak weightage
      List<List<int>> availableComboStreakPatternsUnSorted = getPossibleComboStreakPatternsFromTileValues(tilesInRange);
      // Each distinct value is scored once per cell, so three neighbours showing 3 add one score
      // for 3, not three.
      Dictionary<int, bool> discoveredTilevalueDict = new Dictionary<int, bool>();
      if(availableComboStreakPatternsUnSorted != null)
      {
        for (int i = 0; i < tilesInRange.Count; i++)
        {
          if(!discoveredTilevalueDict.ContainsKey(tilesInRange[i]))
          {
            discoveredTilevalueDict.Add(tilesInRange[i], true);
            float comboWeightageInTile = getComboWeightageOfTileInList(tilesInRange[i], availableComboStreakPatternsUnSorted);
            if (discoveredCombinationStreaksDict.ContainsKey(tilesInRange[i]))
            {
              discoveredCombinationStreaksDict[tilesInRange[i]] += comboWeightageInTile;
            }
            else
            {
              discoveredCombinationStreaksDict.Add(tilesInRange[i], comboWeightageInTile);
            }
          }
        }
      }

      //Calculate possible normal merge weightage

      discoveredTilevalueDict.Clear();

      if(tilesInRange != null)
      {
        for (int i = 0; i < tilesInRange.Count; i++)
        {
          if (!discoveredTilevalueDict.ContainsKey(tilesInRange[i]))
          {
            discoveredTilevalueDict.Add(tilesInRange[i], true);
            float normalMergeWeightageInTile = getNormalMergeWeightageOfTileInList(tilesInRange[i], tilesInRange);
            if (discoveredCombinationStreaksDict.ContainsKey(tilesInRange[i]))
            {
              discoveredCombinationStreaksDict[tilesInRange[i]] += normalMergeWeightageInTile;
            }
            else
            {
              discoveredCombinationStreaksDict.Add(tilesInRange[i], normalMergeWeightageInTile);
            }
          }
        }
      }
    }

    //Exclude the tile that is sent to this method
    if (discoveredCombinationStreaksDict.ContainsKey(valToExclude))
    {
      discoveredCombinationStreaksDict.Remove(valToExclude);
    }

    // Example: neighbours 3, 3, 4 form the combo run [3, 3, 4]. Value 3 scores combo 1.25 plus
    // merge 0.75 = 2.0, and 4 scores 0, which is raised to 0.75 below. The total is 2.75, so 3
    // wins about 72.7% of rolls and 4 about 27.3%.
    if(discoveredCombinationStreaksDict.Count >= 2)
    {
      //Do percentage analysis for each tile value and choose a random one weighted by its share
      float totalWeightage = 0;
      List<int> availTileVal = new List<int>(discoveredCombinationStreaksDict.Keys);
      foreach (int key in availTileVal)
      {
        if (discoveredCombinationStreaksDict[key] <= 0)
        {
          // A zero weight becomes 0.75, so every remaining candidate keeps a chance.
          discoveredCombinationStreaksDict[key] = 0.75f;
        }
        totalWeightage += discoveredCombinationStreaksDict[key];
      }
      foreach (int key in availTileVal)
      {
        discoveredCombinationStreaksDict[key] = (discoveredCombinationStreaksDict[key] / totalWeightage) * 100;
      }

      //now randomly choose a tile to send back
      int calculatedVal = 0;
      // The roll selects the value whose cumulative percentage band (lower, upper] contains it,
      // walking the keys in dictionary order.
      float randomValue = Random.Range(0f, 100f);
      float runningLowerRange = 0;
      foreach (int key in availTileVal)
      {
        float upperRange = runningLowerRange + discoveredCombinationStreaksDict[key];
        if (randomValue > runningLowerRange && randomValue <= upperRange)
        {
          calculatedVal = key;
          break;
        }
        else
        {
          runningLowerRange = upperRange;
        }
      }
      return calculatedVal;
    }
    //If fewer than two candidate tile values were found
    //generate a new tile based on the current spawn rate logic
    else
    {
      // With fewer than two weighted candidates, the pick falls back to the uniform pool in
      // getRandomTileValueExcludingV1.
      return getRandomTileValueExcludingV1(valToExclude);
    }
  }

  /// <summary>
  /// Uniform pick from a pool that grows with h, the grid's highest value, leaving out
  /// valToExclude: 1..floor(h*0.7) for h of 12 or more, 1..ceil(h*0.7) for 6 to 11, and 1..2
  /// otherwise. The smallest case is two values minus one, so the pool is never empty and the final
  /// index is valid.
  /// </summary>
  private int getRandomTileValueExcludingV1(int valToExclude)
  {
        List<int> valArray = new List<int>();
        if(gameManager.highestTileValueOnGrid >= 12)
        {
              int displayMax = Mathf.FloorToInt(gameManager.highestTileValueOnGrid * 0.7f);
              for (int i = 1; i <= displayMax; i++)
              {
                if(i == valToExclude)
                {
                  continue;
                }
                  valArray.Add(i);
              }
        }
        else if (gameManager.highestTileValueOnGrid >= 6)
        {
              int displayMax = Mathf.CeilToInt(gameManager.highestTileValueOnGrid * 0.7f);
              for (int i = 1; i <= displayMax; i++)
              {
            if(i == valToExclude)
            {
              continue;
            }
                  valArray.Add(i);
              }
           }
        else
        {
            for (int i = 1; i <= 2; i++)
            {
              if (i == valToExclude)
              {
                continue;
              }
              valArray.Add(i);
            }
        }


    //Randomize the HIGH end of the spawn pool
    if ((gameManager.highestTileValueOnGrid - 4) >= 9)
    {
      // From h = 13, if nothing lower than max(2, h - 13) remains in the palette or on the grid,
      // the pool becomes the nine values from that bound upward, minus valToExclude; h = 20 gives
      // 7..15.
      int minTileVal = Mathf.Min(getLowestTileValueFromPaletteQueue(), gameManager.getLowestTileValueOnGrid());
      int lowerBoundTileValForBadTilesToSpawn = Mathf.Max(2, gameManager.highestTileValueOnGrid - 13);
      if (minTileVal < lowerBoundTileValForBadTilesToSpawn)
      {
      }
      else
      {
        //Reset array and add in the evil bits
        valArray.Clear();
        int upperBadTileBound = lowerBoundTileValForBadTilesToSpawn + maxSpawnPoolSize;
        for (int i = lowerBoundTileValForBadTilesToSpawn; i < upperBadTileBound; i++)
        {
          if (i == valToExclude)
          {
            continue;
          }
          valArray.Add(i);
        }
      }
    }
    return valArray[Random.Range(0, valArray.Count)];
  }

  /// <summary>
  /// Counts how often tileVal appears among the neighbours and scores (count - 1) * 0.75: one
  /// occurrence scores 0, and three score 1.5.
  /// </summary>
  float getNormalMergeWeightageOfTileInList(int tileVal, List<int> adjacentTileList)
  {
    float mergeWeightage = 0f;
    int normalMergeCount = 0;
    for (int i = 0; i < adjacentTileList.Count; i++)
    {
      if(adjacentTileList[i] == tileVal)
      {
        normalMergeCount++;
      }
    }

    mergeWeightage = (normalMergeCount - 1f) * 0.75f;

    return mergeWeightage;
  }

  /// <summary>
  /// For each combo run containing tileVal, adds 1.25 for every run element after its last
  /// occurrence, so lower values in a run score more. In the run [2, 3, 4, 5], value 3 scores 2 *
  /// 1.25 = 2.5 and 5 scores 0.
  /// </summary>
  float getComboWeightageOfTileInList(int tileVal, List<List<int>> comboStreakList)
  {
    float comboStreakBonus = 0;
    for(int i=0;i<comboStreakList.Count;i++)
    {
      if(comboStreakList[i].Contains(tileVal))
      {
        List<int> comboStreak = comboStreakList[i];
        int adjustedComboScoreWeightage = 0;
        // loop till you reach the tileVal encountered, during this time the streak chain length would increase to give an estimated combo weightage score bonus
        for(int j=comboStreak.Count - 1; j >= 0; j--)
        {
          if(comboStreak[j] == tileVal)
          {
            break;
          }
          adjustedComboScoreWeightage++;
        }
        comboStreakBonus += adjustedComboScoreWeightage * 1.25f;
      }
    }
    return comboStreakBonus;
  }

  /// <summary>
  /// Sorts a copy of the values and splits it into runs where each value equals the previous one or
  /// is one more. Runs longer than one with at least two distinct values are returned, so [7, 1, 2,
  /// 2, 5, 7] yields only [1, 2, 2]. Returns null when no run is longer than one, and an empty list
  /// when each such run is a single repeated value.
  /// </summary>
  private List<List<int>> getPossibleComboStreakPatternsFromTileValues(List<int> tileList)
  {
    List<int> tList = new List<int>();
    for (int i = 0; i < tileList.Count; i++)
    {
      tList.Add(tileList[i]);
    }
    tList.Sort();
    int diffMax = 0;
    // With positive tile values, this sentinel makes the first element fail both checks and open a
    // new chain.
    int endRecorded = -1000;
    List<List<int>> comboPatternList = null;
    List<int> validPatternChain = new List<int>();
    for (int i = 0; i < tList.Count; i++)
    {
      if(endRecorded == tList[i] || endRecorded + 1 == tList[i])
      {
        validPatternChain.Add(tList[i]);
        endRecorded = tList[i];
      }
      else
      {
        if (validPatternChain.Count > 1)
        {
          if(comboPatternList == null)
          {
            comboPatternList = new List<List<int>>();
          }
          bool hasNonDiplicates = false;
          int val = validPatternChain[0];
        for(int j=1;j< validPatternChain.Count;j++)
        {
          if(validPatternChain[j] != val)
          {
            hasNonDiplicates = true;
            break;
          }
        }
        if(hasNonDiplicates)
        {
            comboPatternList.Add(validPatternChain);
        }
        }
        validPatternChain = new List<int>();
        validPatternChain.Add(tList[i]);
        endRecorded = tList[i];
      }
    }
    // Flushes the final chain, since the loop only flushes a chain when a break in the sequence
    // follows it.
    if (validPatternChain.Count > 1)
    {
          if (comboPatternList == null)
          {
            comboPatternList = new List<List<int>>();
          }
          bool hasNonDiplicates = false;
          int val = validPatternChain[0];
      for (int j = 1; j < validPatternChain.Count; j++)
      {
        if (validPatternChain[j] != val)
        {
          hasNonDiplicates = true;
          break;
        }
      }
      if (hasNonDiplicates)
      {
        comboPatternList.Add(validPatternChain);
      }
    }
    return comboPatternList;
  }


  /// <summary>
  /// Builds its pool with the same rules as getRandomTileValueExcludingV1.
  /// </summary>
  private int getRandomTileValueExcludingOld(int valToExclude)
  {
    List<int> valArray = new List<int>();
    if(gameManager.highestTileValueOnGrid >= 12)
    {
          int displayMax = Mathf.FloorToInt(gameManager.highestTileValueOnGrid * 0.7f);
          for (int i = 1; i <= displayMax; i++)
          {
            if(i == valToExclude)
            {
              continue;
            }
              valArray.Add(i);
          }
    }
    else if (gameManager.highestTileValueOnGrid >= 6)
    {
          int displayMax = Mathf.CeilToInt(gameManager.highestTileValueOnGrid * 0.7f);
          for (int i = 1; i <= displayMax; i++)
          {
        if(i == valToExclude)
        {
          continue;
        }
              valArray.Add(i);
          }
       }
    else
    {
        for (int i = 1; i <= 2; i++)
        {
          if (i == valToExclude)
          {
            continue;
          }
          valArray.Add(i);
        }
    }


    //Randomize the HIGH end of the spawn pool
    if ((gameManager.highestTileValueOnGrid - 4) >= 9)
    {
      int minTileVal = Mathf.Min(getLowestTileValueFromPaletteQueue(), gameManager.getLowestTileValueOnGrid());
      int lowerBoundTileValForBadTilesToSpawn = Mathf.Max(2, gameManager.highestTileValueOnGrid - 13);
      if (minTileVal < lowerBoundTileValForBadTilesToSpawn)
      {
      }
      else
      {
        //Reset array and add in the evil bits
        valArray.Clear();
        int upperBadTileBound = lowerBoundTileValForBadTilesToSpawn + maxSpawnPoolSize;
        for (int i = lowerBoundTileValForBadTilesToSpawn; i < upperBadTileBound; i++)
        {
          if (i == valToExclude)
          {
            continue;
          }
          valArray.Add(i);
        }
      }
    }
    return valArray[Random.Range(0, valArray.Count)];
  }

  /// <summary>
  /// Returns 99999 for an empty queue, so a Mathf.Min with the grid's lowest value falls to the
  /// grid.
  /// </summary>
  public int getLowestTileValueFromPaletteQueue()
  {
    int minVal = 99999;
    foreach (Tile t in tileQueue)
    {
      if (t.tileValue < minVal)
      {
        minVal = t.tileValue;
      }
    }
    return minVal;
  }
  /// <summary>
  /// Returns 0 for an empty queue.
  /// </summary>
  public int getHighestTileValueFromPaletteQueue()
  {
    int highVal = 0;
    foreach (Tile t in tileQueue)
    {
      if (t.tileValue > highVal)
      {
        highVal = t.tileValue;
      }
    }
    return highVal;
  }

  /// <summary>
  /// Writes "palette~", then the values front to back joined by "#", closed with "|"; a queue of 3,
  /// 5, 2 gives palette~3#5#2|, and an empty queue gives palette~|.
  /// </summary>
  public string getPaletteQueueAsSerializableString()
  {
    string tileQueueVals = "palette~";
    foreach (Tile t in tileQueue)
    {
      tileQueueVals += t.tileValue;
      if (t != tileQueue.Last.Value)
      {
        tileQueueVals += "#";
      }
    }
    tileQueueVals += "|";
    return tileQueueVals;
  }

}
