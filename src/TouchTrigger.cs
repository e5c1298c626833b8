/*
 * Represents one touchable cell of the puzzle grid and handles presses on it. A press is ignored
 * while a match is resolving. With the bomb powerup, a press destroys the cell's tile; with clone,
 * it copies the tile's value to the front of the palette queue. On an empty cell it runs a timed
 * drop: the palette's front tile moves onto the cell and sampled tiles are highlighted, then the
 * tile is placed and matches are checked. The cell also colours its mask from the theme by id and
 * row parity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using DG.Tweening;
using VoxelBusters.NativePlugins;

public class TouchTrigger : MonoBehaviour, IThemeable
{
	public int triggerId;
	public int gridX
	{
		get;
		private set;
	}
	public int gridY
	{
		get;
		private set;
	}
	public Tile tile;
	public SpriteRenderer mask;
	public bool isSampled;
	public int PosDirtyOffset;

	private int touchRange;
	private PuzzleGameManager gameManager;
	private AudioBank audioBank;
	private Tweener animTween;


	private Color transparent;	
	private Color active;
	
	public bool isCoroutineRunning
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Filled by the first stage of the drop and read by the second: entry 0 selects the tiles to
	/// highlight, and entries 1 and 3 go to the match check.
	/// </summary>
	private List<int>[] tileSampleInfo;	
    // Use this for initialization
    private void Start ()
	{
		gameManager = PuzzleGameManager.Instance;
		audioBank = AudioManager.Instance.getAudioBank();

		transparent = new Color(1,1,1,0);		
		active = Color.gray;	

		isCoroutineRunning = false;
		LoadTheme();
    }
	
	private void Update()
	{
		if (tile != null)
		{
			PosDirtyOffset = tile.posDirtyOffset;
		}
	}

	public void LoadTheme()
	{   
		Vector2 gridXY = GridManager.Instance.getGridXYWithTileId(triggerId);
		// Id parity and row parity together pick the colour. For example, id 3 (id+1 even) on row
		// 1 (y+1 even) gets gridBox1, id 3 on row 0 gets gridBox2, and an odd id+1 swaps the two.
		if ((triggerId + 1)%2 == 0)
		{
			if ((gridXY.y+1)%2 == 0)
				mask.color = GameTheme.Instance.gridBox1;
			else
				mask.color = GameTheme.Instance.gridBox2;
		}
		else
		{
			if ((gridXY.y+1)%2 == 0)
				mask.color = GameTheme.Instance.gridBox2;
			else
				mask.color = GameTheme.Instance.gridBox1;
		}
	}
    private void TouchAction1()
	{
	    gameManager.resetAllTileEffects();

	    var dirtyNotPlaced = false;
	    // Any cell still holding an unplaced tile from an earlier drop drops its reference, before
	    // this cell takes the palette's front tile.
	    foreach (KeyValuePair<int, TouchTrigger> kv in GridManager.Instance.triggerDict)
	    {
	        var trigger = kv.Value;
	        if (trigger.tile == null || trigger.tile.isPlaced)
	            continue;
	        trigger.tile = null;
	        dirtyNotPlaced = true;
	    }

        tile = gameManager.palette[0].childTile;
	    tile.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE_TOP_1);
	    tile.gameObject.transform.parent = gameObject.transform;
	    AudioManager.playOneShot(audioBank.sfxTilePlacement, 0.7f, 0.7f);
        tile.moveAndScale(gameObject.transform.position, 0.2f, Vector3.one, 0);
        tile.gameObject.transform.localScale = Vector3.one;
        tileSampleInfo = PuzzleGameManager.Instance.getTileSampleInfo(triggerId, tile, PuzzleGameManager.HIGHEST_GRID_DISTANCE);

        if (tileSampleInfo != null)
        {
            gameManager.highlightSampledTiles(tileSampleInfo[0]);
        }

        gameManager.palette[0].getNextTileInQueue();
	}
	private void TouchAction2()
	{		
        // Places the tile only if the first stage left an unplaced tile here. The resolving flag
        // is cleared either way, so presses are accepted again.
        if (tile != null && tile.isPlaced == false)
        {
            gameManager.resetAllTileEffects();
            tile.gameObject.transform.localScale = Vector3.one;
            tile.isPlaced = true;
            gameManager.checkMatches(triggerId, tile, 1, tileSampleInfo[1], tileSampleInfo[3]);
            tile.setType(TileType.NORMAL);
            gameManager.palette[0].animateQueueForward();
        }
        else
        {
        }

	    gameManager.isMatchResolvingInProgress = false;
	}

	public void MtOnPressBegin()
	{
		// The resolving flag is set only on the empty-cell path below and cleared by TouchAction2,
		// so it blocks every press for the length of a drop.
		if (gameManager.isMatchResolvingInProgress)
            return;
		gameManager.lastValidTriggerTouched = triggerId;

		if (gameManager.currentPowerup == GamePowerUp.BOMB)
		{
			if (tile != null)
            { 
			    gameManager.updateUndoPalette();
				AudioManager.playOneShot(audioBank.sfxPowerupActivatedBomb);
                GameObject obj = DrararioHelper.Instance.createGameObjectPrefabFromPool(PlayerDataManager.Instance.securePlayerData.selectedThemeId + "_Efx_TileExplode", "GamePool", this.transform);
			    if (obj != null)
			    {
                    obj.transform.localPosition = Vector3.zero;
			    }
                Destroy(tile.gameObject);
				tile = null;
				
				PlayerDataManager.Instance.playerData.powerupUsageBomb++;
				// The count keeps rising, so the achievement call repeats on every bomb use from
				// the 15th onward.
				if (PlayerDataManager.Instance.playerData.powerupUsageBomb >= 15)
				{
					DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.POWERUP_USAGE_1);
				}
                gameManager.expendPowerup();
                Analytics.CustomEvent("Powerup Used", new Dictionary<string, object>
				{
						{ "Type", "Bomb" }
				});
            }
		}
		else if (gameManager.currentPowerup == GamePowerUp.CLONE)
		{
			if (tile != null)
            { 
				gameManager.updateUndoPalette();
				AudioManager.playOneShot(audioBank.sfxPowerupActivatedClone);
				PlayerDataManager.Instance.playerData.powerupUsageClone++;
				if (PlayerDataManager.Instance.playerData.powerupUsageClone >= 15)
				{
					DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.POWERUP_USAGE_2);
				}
                Tile puzzlePiece = gameManager.palette[0].createPuzzlePiece(tile.tileValue);
                puzzlePiece.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE_TOP_1);
                gameManager.palette[0].addTileToFrontOfQueue(puzzlePiece);
                gameManager.expendPowerup();
                Analytics.CustomEvent("Powerup Used", new Dictionary<string, object>
                {
						{ "Type", "Clone" }
				});

                // do animation for clone
                puzzlePiece.killMoveAndScale();
                // Any move started by the queue insert is stopped. The copy is then set on this
                // cell at full size and moved to the palette's position, with a target scale of
                // 0.73.
                puzzlePiece.gameObject.transform.localScale = Vector3.one;
                puzzlePiece.gameObject.transform.position = this.gameObject.transform.position;
                puzzlePiece.moveAndScale(gameManager.palette[0].gameObject.transform.position, 0.5f, Ease.InOutSine, 0, new Vector3(0.73f, 0.73f, 1), 0.15f, Ease.Linear, 0.35f);
			}
        }
        else if (tile == null)
        {
            // Only an empty cell with neither bomb nor clone active starts a drop; a filled cell
            // without those powerups just records the touch.
            gameManager.lastPowerupUsed = GamePowerUp.NONE;
            gameManager.isMatchResolvingInProgress = true;
            StartCoroutine(singleAction());
        }
	}

    IEnumerator singleAction()
    {
        isCoroutineRunning = true;
        TouchAction1();
        // Dividing by DOTween.timeScale keeps the wait in step with tween time: at the tutorial's
        // 0.3 scale, the 0.25-second wait becomes about 0.83 seconds.
        yield return new WaitForSeconds(0.25f*(1/DOTween.timeScale));		// *** Adjust this for timing of the drop!
        TouchAction2();
        isCoroutineRunning = false;
    }

	public void setGridXY(int x, int y)
	{
		gridX = x;
		gridY = y;
	}

	public void doShrinkTween()
	{
		// Stopping the previous scale tween lets shrink and enlarge interrupt each other, so two
		// tweens never drive the scale at once.
		if(animTween != null)
			animTween.Kill(false);
		animTween = gameObject.transform.DOScale(new Vector3(0.96f,0.96f,1f),0.1f);
	}
	
	public void doEnlargeTween()
	{
		if(animTween != null)
			animTween.Kill(false);			
		animTween = gameObject.transform.DOScale(Vector3.one,0.1f); 
	}

}
