using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using CloudOnce;
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;
using DG.Tweening;

public class PuzzleGameManager : MonoBehaviour {

    public const int HIGHEST_TILE_VALUE = 7;
    public const int HIGHEST_GRID_DISTANCE = 1;
    public const int MAX_CHARGED_MOVE_METER_VALUE = 40;
    public const float FRENZY_MODE_DURATION_SECS = 10.0f;
    public const float MAX_GAME_TIME_SECS = 60f;
    
	public Text scoreLabel;
    public Text bestScoreLabel;
    public PowerupButton powerupButtonBomb, powerupButtonClone, powerupButtonRefresh, powerupButtonUndo;
    public ButtonCloseAds closeAdsButton;
    public RewardMeter rewardMeter;

    private int scoreAddedThisMove;
    public int highestTileValueOnGrid = 1;
    public int lowestTileValueOnGrid = 1;
    public Palette[] palette;
    private GridManager gridManager;
    private ParticleSystem[] frenzyParticle;
    private PlayerDataManager pdm;
    private bool isUnlockableThemeOneOwned, isUnlockableThemeTwoOwned;

    // audio fields
    private AudioManager audioManager;
    private AudioBank audioBank;

    // Other fields
    public int lastValidTriggerTouched;
    public GamePowerUp lastPowerupUsed;

    // misc
    private float[] tileMergeSpeed;
    private float[] tileTimeTillNextBlast;
    private List<int> sampledTileList;
    private static PuzzleGameManager instance = null;

    // Begin PuzzleGameManager specific data

    public CanvasGroup outOfMovesPanel;
    public RectTransform gameOverPanel;
    public PopupPanel optionsPanel;
    public Image gameOverWhiteFlash;
    public ParticleSystem gameOverCelebrationEfx1, gameOverCelebrationEfx2;
    public Text gameOverResultsBlurb;
    public CanvasGroup mainUiCanvas;

    public Camera shareCam;
    public Canvas shareCanvasHidden, shareBackgroundCanvasHidden;
    public RawImage screenshotImage;
    public Text shareScoreLabel, shareBestScoreLabel;
    public RenderTexture screenCaptureRenderTex { get; private set; }
    public GamePowerUp currentPowerup { get; private set; }
    public bool isPowerupAvailableBomb { get; private set; }
    public bool isPowerupAvailableClone { get; private set; }
    public bool isPowerupAvailableRefresh { get; private set; }
    public bool isPowerupAvailableUndo { get; private set; }
    public bool isGamePaused { get; private set; }
    public bool isGameOver { get; private set; }
    public bool isMatchResolvingInProgress { get; set; }
    public int highestTileValueInCurrentGame { get; private set; }
    public GameStats gameStats;
    private string[] previousMoveStack;

    public static PuzzleGameManager Instance {
        get { return instance; }
    }

    void Awake() {
        instance = this;
    }

    private void Start() {
        pdm = PlayerDataManager.Instance;
        gridManager = GridManager.Instance;
        pdm.tempCurrentMenuScene = AppConfig.MenuScene.GAME;

        // audio
        audioManager = AudioManager.Instance;
        audioBank = audioManager.getAudioBank();

        isUnlockableThemeOneOwned = pdm.isThemeOwned(2);
        isUnlockableThemeTwoOwned = pdm.isThemeOwned(7);

        // make the game... if we're triggering a fresh game due to tutorial, start a new game from scratch
        if(!pdm.playerData.isTutorialComplete || pdm.tempIsTutorialGameTriggered) {
            pdm.tempIsTutorialGameTriggered = false;

            newGame(true, true);
        } else {
            newGame();
        }

        // run the start
        startGame();

        // prime the match tile particle pool
        ThemeParticlePooler.Instance.initParticlePool(pdm.securePlayerData.selectedThemeId);

    }

    private void OnDestroy() {
        Heyzap.HZBannerAd.Hide();
        if (screenCaptureRenderTex != null) Destroy(screenCaptureRenderTex);
        instance = null;
    }

    private void Update() {
        
        if(isGamePaused || isGameOver) {
            return;
        }

    }

    private float getAnimationVarTileMergeSpeed(int blastCount) {

        if(tileMergeSpeed == null) {
            tileMergeSpeed = new float[7] { 0.2f, 0.18f, 0.16f, 0.14f, 0.12f, 0.10f, 0.08f };  
        }

        int index = blastCount;
        int lastValueIndex = tileMergeSpeed.Length - 1;

        if (blastCount < tileMergeSpeed.Length) {
            return tileMergeSpeed[index];
        }

        return tileMergeSpeed[lastValueIndex];
    }

    private float getAnimationVarTimeTillNextBlast(int blastCount) {

        if (tileTimeTillNextBlast == null) {
            tileTimeTillNextBlast = new float[7] { 0.32f, 0.30f, 0.28f, 0.26f, 0.24f, 0.22f, 0.20f };
        }

        int index = blastCount;
        int lastValueIndex = tileTimeTillNextBlast.Length - 1;

        if(blastCount < tileTimeTillNextBlast.Length) {
            return tileTimeTillNextBlast[index];
        }

        return tileTimeTillNextBlast[lastValueIndex];
    }

    public void newGame(bool forceCleanGame = false, bool isTutorialGame = false) {

        // set inital stats

        scoreLabel.text = "0";
        bestScoreLabel.text = pdm.securePlayerData.highscore.ToString();

        gameStats = new GameStats();
        previousMoveStack = new string[3];

        gridManager.resetGrid();
        isMatchResolvingInProgress = false;

        // hide the screenshot capture panel
        gameOverWhiteFlash.gameObject.SetActive(false);
        gameOverWhiteFlash.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        outOfMovesPanel.alpha = 0.0f;
        outOfMovesPanel.gameObject.SetActive(false);

        isGameOver = false;
        isGamePaused = true;

        currentPowerup = GamePowerUp.NONE;

        // load savegame?, this needs to run before the powerup interaction states are set
       if(isTutorialGame) {

            // trigger tutorial
            GameObject go = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/Tutorial/TutorialManager", mainUiCanvas.gameObject.transform);
            go.transform.localPosition = Vector3.zero;

            // setup new game data and powerup counts
            pdm.securePlayerData.currentMilestoneId = 0;
            pdm.securePlayerData.currentMilestoneVal = 0;

            pdm.securePlayerData.powerupBombCount = 1;
            pdm.securePlayerData.powerupCloneCount = 1;
            pdm.securePlayerData.powerupRefreshCount = 1;
            pdm.securePlayerData.powerupUndoCount = 3;

            lastPowerupUsed = GamePowerUp.NONE;

            TutorialManager.Instance.init();
        } else if (!string.IsNullOrEmpty(pdm.securePlayerData.previousSavedGrid) && !forceCleanGame && !pdm.tempIsHeadstartOn) {

            // Execute if we're resuming a current game
            resumeSavedGame();
        } else {

            // reset power ups, spoof values if its first game
            pdm.securePlayerData.powerupCloneCount = 0;
            pdm.securePlayerData.powerupRefreshCount = 0;
            pdm.securePlayerData.powerupUndoCount = 3;
            lastPowerupUsed = GamePowerUp.NONE;

            // setup starting stats
            previousMoveStack[0] = "<start>";

            if (pdm.tempIsHeadstartOn) {

                highestTileValueOnGrid = 7;
                highestTileValueInCurrentGame = 7;
                setTileAtGridSpace(7, UnityEngine.Random.Range(0, 16));

                gameStats.score = 1000;
                scoreLabel.text = gameStats.score.ToString();

                // manually reset milestone progress
                pdm.securePlayerData.currentMilestoneId = 0;
                pdm.securePlayerData.currentMilestoneVal = 0;

                pdm.securePlayerData.powerupBombCount = 2;
                pdm.playerData.isPostGameAdQueued = false;

                pdm.playerData.headstartRoundsWithout = 0;
                gameStats.highestTileValue = 7;

            } else {

                highestTileValueOnGrid = 1;
                highestTileValueInCurrentGame = 1;

                // manually reset milestone progress
                pdm.securePlayerData.currentMilestoneId = 0;
                pdm.securePlayerData.currentMilestoneVal = 0;

                pdm.securePlayerData.powerupBombCount = 0;
                pdm.playerData.isPostGameAdQueued = true;

                pdm.playerData.headstartRoundsWithout++;
            }

            // reset tiles in grid
            for (int i = 0; i < palette.Length; i++) {

                if (palette[i].childTile != null) {
                    Destroy(palette[i].childTile.gameObject);
                }

                // reset tile queue
                if (palette[i].tileQueue != null) {
                    foreach (Tile tiles in palette[i].tileQueue) {
                        Destroy(tiles.gameObject);
                    }

                    palette[i].tileQueue.Clear();
                }

                // end palette
                palette[i].init();
            }

            // save a fresh layout
            saveGridLayout(false, true);
        }

        updatePowerupButtonStatus();
        
        // refresh the reward meter
        if(pdm.tempIsHeadstartOn) {
            pdm.tempIsHeadstartOn = false;

            // update UI stuff
            rewardMeter.initMeter(false);
            rewardMeter.updateMeter(-1f);
            rewardMeter.animateUpdateMeter(0.15f, 0.25f);
        } else {
            rewardMeter.initMeter(false);
        }

        gameOverPanel.gameObject.SetActive(false);
        gameOverPanel.anchoredPosition = new Vector2(3000, 0);
    }

    public void updatePowerupButtonStatus() {
        isPowerupAvailableBomb = (pdm.securePlayerData.powerupBombCount > 0) ? true : false;
        isPowerupAvailableClone = (pdm.securePlayerData.powerupCloneCount > 0) ? true : false;
        isPowerupAvailableRefresh = (pdm.securePlayerData.powerupRefreshCount > 0) ? true : false;
        isPowerupAvailableUndo = (pdm.securePlayerData.powerupUndoCount > 0) ? true : false;

        powerupButtonBomb.setCounter(pdm.securePlayerData.powerupBombCount);
        powerupButtonBomb.setInteractableState(isPowerupAvailableBomb);

        powerupButtonClone.setCounter(pdm.securePlayerData.powerupCloneCount);
        powerupButtonClone.setInteractableState(isPowerupAvailableClone);

        powerupButtonRefresh.setCounter(pdm.securePlayerData.powerupRefreshCount);
        powerupButtonRefresh.setInteractableState(isPowerupAvailableRefresh);

        powerupButtonUndo.setCounter(pdm.securePlayerData.powerupUndoCount);
        powerupButtonUndo.setInteractableState(isPowerupAvailableUndo);
    }

    public void startGame() {

        // start interactar state

        if (pdm.securePlayerData.roundsPlayed > 0 && !pdm.securePlayerData.adsDisabled) {
            Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions{ Position = Heyzap.HZBannerShowOptions.POSITION_TOP});
            closeAdsButton.gameObject.SetActive(true);
            closeAdsButton.updatePosition();
        } else {
            closeAdsButton.gameObject.SetActive(false);
        }

        AudioManager.Instance.playDedicatedClip(AudioManager.DedicatedLoopId.AMBIENT, -1);
        isGamePaused = false;
        Analytics.CustomEvent("Game Start", null);
    }

    public GridDiff findGridDiff(GridStateInfo oldGrid, GridStateInfo newGrid) {
        GridDiff gridDiff = new GridDiff();
        Dictionary<int, int> oldGridLayout = oldGrid.gridLayoutInfo;
        Dictionary<int, int> newGridLayout = newGrid.gridLayoutInfo;

        // copy powerup used
        gridDiff.powerupUsed = newGrid.lastPowerupUsed;

        for (int i = 0; i < gridManager.gridSize.y; i++) {
            for (int j = 0; j < gridManager.gridSize.x; j++) {

                int tileId = i * (int)gridManager.gridSize.x + j;

                if (oldGridLayout.ContainsKey(tileId) && !newGridLayout.ContainsKey(tileId)) {
                    
                    if(gridDiff.powerupUsed == GamePowerUp.BOMB) {
                        gridDiff.tileIdsBombed.Add(tileId);
                    } else {
                        gridDiff.tileIdsMerged.Add(tileId);
                    }
                }

                if (!oldGridLayout.ContainsKey(tileId) && newGridLayout.ContainsKey(tileId)) {
                    gridDiff.tileIdPlaced = tileId;
                }
            }
        }

        return gridDiff;
    }

    private bool undoMove() {

        bool isUndoSuccessful = false;

        if (previousMoveStack != null) {

            string undoMove = previousMoveStack[0];

            if (!string.IsNullOrEmpty(undoMove)) {

                string[] grandDelimiter = new string[] { "#", "%", ":" };

                if (undoMove == "<start>") {
                    isUndoSuccessful = false;
                    return isUndoSuccessful;
                }

                GridStateInfo oldGameGrid = new GridStateInfo();
                GridStateInfo newGameGrid = getGridInfoFromDataString(pdm.securePlayerData.previousSavedGrid, new string[] { "|", "~", "#" });

                Dictionary<int, int> idValPairs = new Dictionary<int, int>();
                string[] dataArray = undoMove.Split(new string[] { grandDelimiter[0] }, System.StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < dataArray.Length; i++) {

                    string[] data = dataArray[i].Split(new string[] { grandDelimiter[1] }, System.StringSplitOptions.RemoveEmptyEntries);

                    if (data.Length >= 2) {

                        string dataKey = data[0];
                        string dataValue = data[1];

                        if (dataKey.Equals("score")) {
                            int valAsScore = 0;

                            if (int.TryParse(dataValue, out valAsScore)) {
                                gameStats.score = valAsScore;
                            }
                        }

                        if (dataKey.Equals("highp")) {
                            int.TryParse(dataValue, out highestTileValueOnGrid);
                        } else if (dataKey.Equals("lowp")) {
                            int.TryParse(dataValue, out lowestTileValueOnGrid);
                        } else if (dataKey.Equals("prevtrig")) {
                            if(int.TryParse(dataValue, out lastValidTriggerTouched)) {
                                oldGameGrid.lastTriggerTouched = lastValidTriggerTouched;
                            }
                        } else if (dataKey.Equals("lastpowused")) {
                            oldGameGrid.lastPowerupUsed = (GamePowerUp)System.Enum.Parse(typeof(GamePowerUp), dataValue);
                        } else if (dataKey.Equals("mileid")) {
                            int id = 0;
                           if(int.TryParse(dataValue, out id)) {
                                oldGameGrid.milestoneId = id;
                            }
                        } else if (dataKey.Equals("mileval")) {
                            float val = 0;
                            if (float.TryParse(dataValue, out val)) {
                                oldGameGrid.milestoneValue = val;
                            }
                        } else if (dataKey.Equals("powbmbcnt")) {
                            int val = 0;
                            if (int.TryParse(dataValue, out val)) {
                                oldGameGrid.powerupCountBomb = val;
                            }
                        } else if (dataKey.Equals("powclncnt")) {
                            int val = 0;
                            if (int.TryParse(dataValue, out val)) {
                                oldGameGrid.powerupCountClone = val;
                            }
                        } else if (dataKey.Equals("powrfscnt")) {
                            int val = 0;
                            if (int.TryParse(dataValue, out val)) {
                                oldGameGrid.powerupCountRefresh = val;
                            }
                        } else if (dataKey.Equals("recordt")) {
                            int.TryParse(dataValue, out gameStats.highestTileValue);
                            highestTileValueInCurrentGame = gameStats.highestTileValue;
                        }

                        // get tile queue data, also if data reads palette set oldStateInfo to use this data
                        if (dataKey.Equals("palette")) {

                            string[] paletteDataArray = dataValue.Split(new string[] { grandDelimiter[2] }, System.StringSplitOptions.RemoveEmptyEntries);
                            int[] tileValArray = new int[paletteDataArray.Length];

                            for (int j = 0; j < paletteDataArray.Length; j++) {
                                int paletteTileValue = 0;

                                if (int.TryParse(paletteDataArray[j], out paletteTileValue)) {
                                    tileValArray[j] = paletteTileValue;
                                }
                            }

                            // set the old grid's palette value
                            oldGameGrid.palette = tileValArray;

                        } else {

                            // else its the grid data, get key as tile id and data as tile value
                            int tileId = 0;
                            int tileVal = 0;

                            if (int.TryParse(dataKey, out tileId) && int.TryParse(dataValue, out tileVal)) {
                                if (idValPairs.ContainsKey(tileId)) {
                                    idValPairs[tileId] = tileVal;
                                } else {
                                    idValPairs.Add(tileId, tileVal);
                                }
                            }

                        }
                    }
                }

                oldGameGrid.gridLayoutInfo = idValPairs;

                GridDiff gridDiff = findGridDiff(oldGameGrid, newGameGrid);
                resolveUndoMoveData(gridDiff, oldGameGrid, newGameGrid);

                // update stuff
                scoreLabel.text = gameStats.score.ToString();

                // update powerup button colors
                updatePowerupButtonStatus();
                isUndoSuccessful = true;
                
            } else {
                isUndoSuccessful = false;
            }

            // revert back stack
            for (int i = 0; i < previousMoveStack.Length; i++) {
                if (i == previousMoveStack.Length - 1) {
                    previousMoveStack[i] = null;
                } else {
                    previousMoveStack[i] = previousMoveStack[i + 1];
                }
            }

        }

        return isUndoSuccessful;
    }

    private void resolveUndoMoveData(GridDiff gridDiff, GridStateInfo oldGridStateInfo, GridStateInfo newGridStateInfo) {

        isMatchResolvingInProgress = true;

        // set the powerup used toggle from current chain state, helps game operations buttons some buttons, like stopping the enterPowerupMode from locking in the active powerup
        lastPowerupUsed = oldGridStateInfo.lastPowerupUsed;

        // first delete the tile at the last interacted trigger
        if (gridDiff.powerupUsed == GamePowerUp.NONE) {

            TouchTrigger potentialTileToDeleteTrigger = gridManager.getTriggerFromId(gridDiff.tileIdPlaced);
            Tile potentialTileToDelete = potentialTileToDeleteTrigger.tile;

            if (potentialTileToDelete != null) {

                // move the tile out of screen space, then put it back into the top tile queue
                potentialTileToDeleteTrigger.tile = null;
                potentialTileToDelete.isPlaced = false;
                potentialTileToDelete.setValue(oldGridStateInfo.palette[0], true, true);
                potentialTileToDelete.gameObject.transform.parent = palette[0].gameObject.transform;
                potentialTileToDelete.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE_TOP_1);
                palette[0].addTileToFrontOfQueue(potentialTileToDelete);

                // reset the local scale and order
                potentialTileToDelete.killMoveAndScale();
                potentialTileToDelete.gameObject.transform.localScale = Vector3.one;
                potentialTileToDelete.gameObject.transform.position = potentialTileToDeleteTrigger.gameObject.transform.position;
                potentialTileToDelete.moveAndScale(palette[0].gameObject.transform.position, 0.5f, Ease.InOutSine, 0.0f,
                    new Vector3(0.73f, 0.73f, 1.0f), 0.15f, Ease.Linear, 0.35f);
            }

            List<int> mergedTiles = gridDiff.tileIdsMerged;

            for (int i = 0; i < mergedTiles.Count; i++) {

                int tileId = mergedTiles[i];

                if (oldGridStateInfo.gridLayoutInfo.ContainsKey(tileId)) {

                    int val = oldGridStateInfo.gridLayoutInfo[tileId];
                    Tile t = setTileAtGridSpace(val, tileId);

                    t.gameObject.transform.localScale = Vector3.zero;
                    t.scale(Vector3.one, 0.2f, Ease.OutBack, 0.1f + (0.05f * i));
                }
            }

        // if bomb was used, restore the bombed tiles
        } else if (gridDiff.powerupUsed == GamePowerUp.BOMB) {

            List<int> bombedTiles = gridDiff.tileIdsBombed;

            for (int i = 0; i < bombedTiles.Count; i++) {

                int tileId = bombedTiles[i];

                if (oldGridStateInfo.gridLayoutInfo.ContainsKey(tileId)) {

                    int val = oldGridStateInfo.gridLayoutInfo[tileId];
                    Tile t = setTileAtGridSpace(val, tileId);

                    t.gameObject.transform.localScale = Vector3.zero;
                    t.scale(Vector3.one, 0.2f, Ease.OutBack, 0.1f + (0.05f * i));
                }
            }

            pdm.securePlayerData.powerupBombCount++;
            powerupButtonBomb.bounce();
        } else if (gridDiff.powerupUsed == GamePowerUp.CLONE) {

            // create a clone of the current placed tile
            Tile clonedTile = palette[0].createPuzzlePiece(palette[0].childTile.tileValue);
            clonedTile.modifySpriteOrderByLayer(TileSpriteOrder.PALETTE_TOP_1);

            Vector3 endPos = gridManager.getTriggerFromId(newGridStateInfo.lastTriggerTouched).gameObject.transform.position;

            // start animation and destroy the game object when complete, really haven't found a way to destroy the active tile object since the bottom half of this code executes as soon as the animation starts
            Sequence s = DOTween.Sequence();

            s.Insert(0.0f, clonedTile.gameObject.transform.DOMove(endPos, 0.5f).SetEase(Ease.Linear));
            s.Insert(0.0f, clonedTile.gameObject.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear));
            s.OnComplete(() => {
                Destroy(clonedTile.gameObject);
            });

            // return everything
            palette[0].refreshTiles(oldGridStateInfo.palette, Palette.QueueResetAnimation.POPINPLACE);
            pdm.securePlayerData.powerupCloneCount++;
            powerupButtonClone.bounce();

        } else if (gridDiff.powerupUsed == GamePowerUp.REFRESH) {

            // just refresh the tile queue
            palette[0].refreshTiles(oldGridStateInfo.palette, Palette.QueueResetAnimation.POPINPLACE);
            pdm.securePlayerData.powerupRefreshCount++;
            powerupButtonRefresh.bounce();
        }

        // wait for some time
        DOVirtual.DelayedCall(1.0f, delegate () {
            isMatchResolvingInProgress = false;
        });
    }

    /// <summary>
    /// A very primitive serialzer for grid data.
    /// </summary>
    /// <param name="dataString"></param>
    /// <returns></returns>
    private GridStateInfo getGridInfoFromDataString(string dataString, string[] delimiter = null) {

        GridStateInfo gridStateInfo = new GridStateInfo();

        if (delimiter == null) {
            delimiter = new string[] { "#", "%", ":" };
        }

        Dictionary<int, int> idValPairs = new Dictionary<int, int>();
        string[] dataArray = dataString.Split(new string[] { delimiter[0] }, System.StringSplitOptions.RemoveEmptyEntries);

        for(int i = 0; i < dataArray.Length; i++) {

            string[] data = dataArray[i].Split(new string[] { delimiter[1] }, System.StringSplitOptions.RemoveEmptyEntries);

            if (data.Length >= 2) {

                string dataKey = data[0];
                string dataValue = data[1];

                // read save data
                if(dataKey.Equals("powbmbcnt")) {

                    int val = 0;
                    if(int.TryParse(dataValue, out val)) {
                        gridStateInfo.powerupCountBomb = val;
                    }

                } else if (dataKey.Equals("powclncnt")) {
                    int val = 0;
                    if (int.TryParse(dataValue, out val)) {
                        gridStateInfo.powerupCountClone = val;
                    }
                } else if (dataKey.Equals("powrfscnt")) {
                    int val = 0;
                    if (int.TryParse(dataValue, out val)) {
                        gridStateInfo.powerupCountRefresh = val;
                    }
                } else if (dataKey.Equals("prevtrig")) {
                    int lastTrigger = 0;
                    if (int.TryParse(dataValue, out lastTrigger)) {
                        gridStateInfo.lastTriggerTouched = lastTrigger;
                    }
                } else if (dataKey.Equals("lastpowused")) {
                    gridStateInfo.lastPowerupUsed = (GamePowerUp)System.Enum.Parse(typeof(GamePowerUp), dataValue);
                } else if (dataKey.Equals("mileid")) {
                    int milestoneId = 0;
                    if (int.TryParse(dataValue, out milestoneId)) {
                        gridStateInfo.milestoneId = milestoneId;
                    }
                } else if (dataKey.Equals("mileval")) {
                    float milestoneValue = 0;
                    if (float.TryParse(dataValue, out milestoneValue)) {
                        gridStateInfo.milestoneValue = milestoneValue;
                    }
                } else if (dataKey.Equals("palette")) {
                    string[] paletteDataArray = dataValue.Split(new string[] { delimiter[2] }, System.StringSplitOptions.RemoveEmptyEntries);
                    int[] tileValArray = new int[paletteDataArray.Length];

                    for(int j = 0; j < paletteDataArray.Length; j++) {
                        int paletteTileValue = 0;
                        if(int.TryParse(paletteDataArray[j], out paletteTileValue)) {
                            tileValArray[j] = paletteTileValue;
                        }
                    }

                    gridStateInfo.palette = tileValArray;

                } else if (!dataKey.Equals("score") &&
                           !dataKey.Equals("highp") &&
                           !dataKey.Equals("lowp") &&
                           !dataKey.Equals("recordt") &&
                           !dataKey.Equals("palette") &&
                           !dataKey.Equals("undo1") &&
                           !dataKey.Equals("undo2") &&
                           !dataKey.Equals("undo3")) {

                    int tileId = 0;
                    int tileVal = 0;

                    // else its the grid data, get key as tile id and data as tile value
                    if (int.TryParse(dataKey, out tileId) && int.TryParse(dataValue, out tileVal)) {
                        if (idValPairs.ContainsKey(tileId)) {
                            idValPairs[tileId] = tileVal;
                        } else {
                            idValPairs.Add(tileId, tileVal);
                        }
                    }
                    
                }
            }
        }

        gridStateInfo.gridLayoutInfo = idValPairs;

        return gridStateInfo;
    }


    /// <summary>
    /// A very primitive reader for saved grid state.
    /// </summary>
    private void resumeSavedGame() {

        string saveData = pdm.securePlayerData.previousSavedGrid;

        Dictionary<int, int> idValPairs = new Dictionary<int, int>();
        string[] dataArray = saveData.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < dataArray.Length; i++) {

            string[] data = dataArray[i].Split(new string[] { "~" }, System.StringSplitOptions.RemoveEmptyEntries);

            if (data.Length >= 2) {

                string dataKey = data[0];
                string dataValue = data[1];

                // resume game states, this is primitive but should be okay if its run in linear fashion
                if (dataKey.Equals("score")) {
                    int valAsScore = 0;

                    if (int.TryParse(dataValue, out valAsScore)) {
                        gameStats.score = valAsScore;
                    }
                }

                if(dataKey.Equals("highp")) {
                    int.TryParse(dataValue, out highestTileValueOnGrid);
                } else if (dataKey.Equals("lowp")) {
                    int.TryParse(dataValue, out lowestTileValueOnGrid);
                }

                if (dataKey.Equals("prevtrig")) {
                    int.TryParse(dataValue, out lastValidTriggerTouched);
                } else if (dataKey.Equals("lastpowused")) {
                    lastPowerupUsed = (GamePowerUp)System.Enum.Parse(typeof(GamePowerUp), dataValue);
                } else if(dataKey.Equals("powbmb")) {
                    bool isAvailable = true;
                    if(bool.TryParse(dataValue, out isAvailable)) {
                        isPowerupAvailableBomb = isAvailable;
                    }

                    // manual override with spoof data for powerup counts
                    pdm.securePlayerData.powerupUndoCount = 3;
                    pdm.securePlayerData.currentMilestoneId = 2;
                } else if (dataKey.Equals("powcln")) {
                    bool isAvailable = true;
                    if (bool.TryParse(dataValue, out isAvailable)) {
                        isPowerupAvailableClone = isAvailable;

                        if (isPowerupAvailableClone) {
                            pdm.securePlayerData.powerupCloneCount = 1;
                        }
                    }

                    // manual override with spoof data for powerup counts
                    pdm.securePlayerData.powerupUndoCount = 3;
                    pdm.securePlayerData.currentMilestoneId = 2;
                } else if (dataKey.Equals("powrfs")) {
                    bool isAvailable = true;
                    if (bool.TryParse(dataValue, out isAvailable)) {
                        isPowerupAvailableRefresh = isAvailable;

                        if (isPowerupAvailableRefresh) {
                            pdm.securePlayerData.powerupRefreshCount = 1;
                        }
                    }

                    // manual override with spoof data for powerup counts
                    pdm.securePlayerData.powerupUndoCount = 3;
                    pdm.securePlayerData.currentMilestoneId = 2;
                } else if (dataKey.Equals("powbmbcnt")) {

                } else if (dataKey.Equals("powclncnt")) {

                } else if (dataKey.Equals("powrfscnt")) {

                } else if (dataKey.Equals("mileid")) {

                } else if (dataKey.Equals("mileval")) {

                } else if (dataKey.Equals("recordt")) {
                    int.TryParse(dataValue, out gameStats.highestTileValue);
                    highestTileValueInCurrentGame = gameStats.highestTileValue;
                }
                

                // get tile queue data
                if (dataKey.Equals("palette")) {

                    string[] paletteDataArray = dataValue.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                    int[] tileValArray = new int[paletteDataArray.Length];

                    for (int j = 0; j < paletteDataArray.Length; j++) {
                        int paletteTileValue = 0;
                        if (int.TryParse(paletteDataArray[j], out paletteTileValue)) {
                            tileValArray[j] = paletteTileValue;
                        }
                    }

                    palette[0].init(tileValArray);
                }

                if(dataKey.Equals("undo1")) {
                    previousMoveStack[0] = dataValue;
                }

                if (dataKey.Equals("undo2")) {
                    previousMoveStack[1] = dataValue;
                }

                if (dataKey.Equals("undo3")) {
                    previousMoveStack[2] = dataValue;
                } else {

                    // else its the grid data, get key as tile id and data as tile value
                    int tileId = 0;
                    int tileVal = 0;

                    if (int.TryParse(dataKey, out tileId) && int.TryParse(dataValue, out tileVal)) {
                        if (idValPairs.ContainsKey(tileId)) {
                            idValPairs[tileId] = tileVal;
                        } else {
                            idValPairs.Add(tileId, tileVal);
                        }
                    }

                }
            }
        }

        // setup tiles
        foreach (KeyValuePair<int, int> kvp in idValPairs) {
            setTileAtGridSpace(kvp.Value, kvp.Key);
        }

        scoreLabel.text = gameStats.score.ToString();
    }

    public void onGameOver() {

        if(gameStats.score > pdm.securePlayerData.highscore) {
            pdm.securePlayerData.highscore = gameStats.score;
            bestScoreLabel.text = pdm.securePlayerData.highscore.ToString();
        }

        // execute posts
        Facebook.instance.postScore(gameStats.score, onPostScoreComplete);

        string leaderboardId = string.Empty;
#if UNITY_ANDROID
        leaderboardId = AppConfig.LEADERBOARD_ID_ANDROID;
#elif UNITY_IPHONE
        leaderboardId = AppConfig.LEADERBOARD_ID_IOS;
#endif

        if (!string.IsNullOrEmpty(leaderboardId)) {
            Leaderboards.highscore.SubmitScore(gameStats.score);
        }

        if(PlayFabManager.Instance.isLoggedIn()) {
            PlayFabManager.Instance.submitTileScore(gameStats.highestTileValue, gameStats.score);
        }

        // iterate num of rounds played, wipeout player data and save
        pdm.securePlayerData.roundsPlayed++;
        saveGridLayout(true);
        pdm.savePlayerData();

        // let the player know
        outOfMovesPanel.gameObject.SetActive(true);
        gameOverWhiteFlash.gameObject.SetActive(true);

        Heyzap.HZBannerAd.Hide();

        Dictionary<string, object> variables = new Dictionary<string, object>();
        variables.Add("Score", gameStats.score);
        variables.Add("HighestTile", "value_" + gameStats.highestTileValue);
        variables.Add("Milestone", "mile_" + pdm.securePlayerData.currentMilestoneId.ToString());
        AnalyticsResult result = Analytics.CustomEvent("GameOver", variables);

        if(pdm.securePlayerData.roundsPlayed == 1) {
            Analytics.CustomEvent("First Game Complete", null);
        }

        AudioManager.playOneShot(audioBank.sfxNoMoreMoves);

        if (gameStats.score >= 1000) {
            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.SCORE_VALUE_1);
        }

        if (gameStats.score >= 10000) {
            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.SCORE_VALUE_2);
        }

        if (gameStats.score >= 25000) {
            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.SCORE_VALUE_3);
        }

        // start animation cycle, fade in panel, wait for a bit, white flash seat
        Sequence s = DOTween.Sequence();

        s.Append(outOfMovesPanel.DOFade(1.0f, 0.35f));
        s.AppendInterval(1.0f);
        s.Append(gameOverWhiteFlash.DOColor(Color.white, 0.1f));
        s.AppendInterval(0.1f);

        s.AppendCallback(showPostGameAd);
        s.AppendInterval(0.01f);

        // start capturing screenie
        // Post script note:
        // Have to break the sequence because screenie callback is run after the actual function is called, 
        // messing up the screenie capture fade out order
        s.AppendCallback(() => {
            StartCoroutine(captureScreenshot());
        });

        // wait for next screenie capture
        s.Append(gameOverWhiteFlash.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 2.0f).SetEase(Ease.OutSine));
        s.Play();
    }

    private void showPostGameAd() {

        if (pdm.securePlayerData.adsDisabled || !pdm.playerData.isPostGameAdQueued) {
            return;
        }

        // roll for the amazing teenager with moon cake head
        if (DrariVo.Palantir.Instance.isEligibleToShowInterstitial() && DrariVo.Palantir.Instance.isAdReady()) {

            DrariVo.Palantir.Instance.showInterstitial();

        } else if(Heyzap.HZInterstitialAd.IsAvailable()) {

            Time.timeScale = 0.0f;
            Heyzap.HZInterstitialAd.Show();

        } else {

            // if the amazing teen isn't available, load it up for the back later
            Heyzap.HZInterstitialAd.Fetch();
        }
    }

    private void onPostScoreComplete(bool isSuccess) {
        if (isSuccess) {
            DrararioHelper.Log("Posting SUCCESS");
        } else {
            DrararioHelper.Log("Posting FAIL");
        }
    }

    public void enterPowerupMode(int pUp) {
        enterPowerupMode((GamePowerUp)pUp);
    }

    public void enterPowerupMode(GamePowerUp pUp, bool isTutorialMode = false) {
        switch (pUp) {
            case GamePowerUp.BOMB:

                if(isPowerupAvailableBomb) {
                    currentPowerup = pUp;
                    gridManager.shakeEntireGrid();
                }
                break;
            case GamePowerUp.CLONE:

                if(isPowerupAvailableClone) {
                    currentPowerup = pUp;
                    gridManager.shakeEntireGrid();
                }
                break;
            case GamePowerUp.REFRESH:

                if(isPowerupAvailableRefresh) {
                    updateUndoPalette();
                    AudioManager.playOneShot(audioBank.sfxPowerupActivatedRefresh);
                    currentPowerup = pUp;

                    // do the actual refresh
                    if(!isTutorialMode) {
                        palette[0].refreshTiles(null, Palette.QueueResetAnimation.FLYFROMBUTTON);
                    } else {
                        palette[0].refreshTiles(new int[] { 4, 4 }, Palette.QueueResetAnimation.FLYFROMBUTTON);
                    }

                    PlayerDataManager.Instance.playerData.powerupUsageRefresh++;

                    if (PlayerDataManager.Instance.playerData.powerupUsageRefresh >= 15) {
                        DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.POWERUP_USAGE_3);
                    }

                    expendPowerup();
                    Analytics.CustomEvent("Powerup Used", new Dictionary<string, object>
                    {
                        { "Type", "Refresh" }
                    });
                }
                break;
            case GamePowerUp.UNDO:

                currentPowerup = pUp;

                if(undoMove()) {
                    expendPowerup();
                } else {
                    expendPowerup(currentPowerup, false);
                }
                break;
        }
    }

    public void exitPowerupMode() {
        currentPowerup = GamePowerUp.NONE;
        gridManager.stopShakeEntireGrid();
    }

    public void expendPowerup() {
        expendPowerup(currentPowerup, true);
    }

    /// <summary>
    /// Expend powerup, also saves grid layout.
    /// </summary>
    /// <param name="pUp">the powerup being expended</param>
    /// <param name="isDeduct">should deduct this powerup?</param>
    public void expendPowerup(GamePowerUp pUp, bool isDeduct = true) {

        if (isDeduct) {
            switch (pUp) {
                case GamePowerUp.BOMB:
                    pdm.securePlayerData.powerupBombCount--;

                    if (pdm.securePlayerData.powerupBombCount <= 0) {
                        isPowerupAvailableBomb = false;
                    }

                    break;
                case GamePowerUp.CLONE:
                    pdm.securePlayerData.powerupCloneCount--;

                    if (pdm.securePlayerData.powerupCloneCount <= 0) {
                        isPowerupAvailableClone = false;
                    }

                    break;
                case GamePowerUp.REFRESH:
                    pdm.securePlayerData.powerupRefreshCount--;

                    if (pdm.securePlayerData.powerupRefreshCount <= 0) {
                        isPowerupAvailableRefresh = false;
                    }

                    break;
                case GamePowerUp.UNDO:
                    pdm.securePlayerData.powerupUndoCount--;

                    if (pdm.securePlayerData.powerupUndoCount <= 0) {
                        isPowerupAvailableUndo = false;
                    }
                    break;
            }

            if(pUp != GamePowerUp.UNDO) {
                lastPowerupUsed = pUp;
            }
        }

        exitPowerupMode();
        saveGridLayout(false, true);
        gridManager.stopShakeEntireGrid();

        powerupButtonBomb.setCounter(pdm.securePlayerData.powerupBombCount);
        powerupButtonBomb.setInteractableState(isPowerupAvailableBomb);

        powerupButtonClone.setCounter(pdm.securePlayerData.powerupCloneCount);
        powerupButtonClone.setInteractableState(isPowerupAvailableClone);

        powerupButtonRefresh.setCounter(pdm.securePlayerData.powerupRefreshCount);
        powerupButtonUndo.setCounter(pdm.securePlayerData.powerupUndoCount);

        if (pUp == GamePowerUp.UNDO) {

            DOVirtual.DelayedCall(0.5f, delegate () {
                powerupButtonUndo.setInteractableState(isPowerupAvailableUndo);
            });

        } else {
            powerupButtonUndo.setInteractableState(isPowerupAvailableUndo);
        }

        if (pUp != GamePowerUp.REFRESH) {
            powerupButtonRefresh.setInteractableState(isPowerupAvailableRefresh);
        }
    }

    public void resetPowerups() {

        pdm.securePlayerData.powerupBombCount = 1;
        powerupButtonBomb.setCounter(pdm.securePlayerData.powerupBombCount);

        pdm.securePlayerData.powerupCloneCount = 1;
        pdm.securePlayerData.powerupRefreshCount = 1;

        pdm.securePlayerData.powerupUndoCount = 3;
        powerupButtonUndo.setCounter(pdm.securePlayerData.powerupUndoCount);

        isPowerupAvailableBomb = true;
        isPowerupAvailableClone = true;
        isPowerupAvailableRefresh = true;
        isPowerupAvailableUndo = true;

        powerupButtonBomb.setInteractableState(isPowerupAvailableBomb);
        powerupButtonClone.setInteractableState(isPowerupAvailableClone);
        powerupButtonRefresh.setInteractableState(isPowerupAvailableRefresh);
        powerupButtonUndo.setInteractableState(isPowerupAvailableUndo);
    }

    public List<int> mergeIdListsWithoutDuplicates(List<int> list1, List<int> list2) {
        return list1.Union(list2).ToList();
    }

    public void generateStartingGridLayout() {
       setTileAtGridSpace(1, 0);
       setTileAtGridSpace(2, 1);
       setTileAtGridSpace(3, 2);
       setTileAtGridSpace(4, 4);
       setTileAtGridSpace(5, 6);
       setTileAtGridSpace(6, 8);
       setTileAtGridSpace(7, 9);
       setTileAtGridSpace(8, 10);

       palette[0].refreshTiles(new int[] { 1, 1 }, Palette.QueueResetAnimation.FLYFROMBUTTON);
    }

    public bool areAnyTouchTriggerCoroutineRunning() {
        foreach (KeyValuePair<int, TouchTrigger> pair in GridManager.Instance.triggerDict) {
            TouchTrigger trigger = pair.Value;
            if (trigger != null && trigger.isCoroutineRunning) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A very primitive serialzer for grid state as data string...
    /// </summary>
    public void saveGridLayout(bool isWipeData = false, bool forceSave = false) {

        // add in other key data
        string s = "score~" + gameStats.score + "|" +
            "highp~" + highestTileValueOnGrid + "|" + 
            "lowp~" + lowestTileValueOnGrid + "|" +
            "prevtrig~" + lastValidTriggerTouched + "|" +
            "lastpowused~" + lastPowerupUsed.ToString() + "|" +
            "mileid~" + pdm.securePlayerData.currentMilestoneId.ToString() + "|" +
            "mileval~" + pdm.securePlayerData.currentMilestoneVal.ToString() + "|" +
            "powbmbcnt~" + pdm.securePlayerData.powerupBombCount.ToString() + "|" +
            "powclncnt~" + pdm.securePlayerData.powerupCloneCount.ToString() + "|" +
            "powrfscnt~" + pdm.securePlayerData.powerupRefreshCount.ToString() + "|" +
            "recordt~" + gameStats.highestTileValue + "|" +
            palette[0].getPaletteQueueAsSerializableString();

        // if this is a new game, override previous saved match data
        if(isWipeData) {
            pdm.securePlayerData.previousSavedGrid = string.Empty;

            if(forceSave) {
                pdm.savePlayerData();
            }
            
            return;
        }

        // save tile layout
        foreach (KeyValuePair<int, TouchTrigger> kvp in GridManager.Instance.triggerDict) {

            TouchTrigger trigger = kvp.Value;

            if(trigger.tile != null && trigger.tile.isPlaced) {
                s += trigger.triggerId + "~" + trigger.tile.tileValue + "|";
            }
        }

        // save the undo stack
        for(int i =0; i < previousMoveStack.Length; i++) {
            string undoString = "undo" + (i + 1) + "~" + previousMoveStack[i] + "|";
            s += undoString;
        }

        pdm.securePlayerData.previousSavedGrid = s;

        if(forceSave) {
            pdm.savePlayerData();
        }
    }

    public void updateUndoPalette() {

        if (!string.IsNullOrEmpty(pdm.securePlayerData.previousSavedGrid)) {

            /// copied over from GridStateInfo
            string saveData = pdm.securePlayerData.previousSavedGrid;
            string[] grandDelimiter = new string[] { "#", "%", ":" };

            string[] dataArray = saveData.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            string finalString = string.Empty;

            for (int i = 0; i < dataArray.Length; i++) {

                string[] data = dataArray[i].Split(new string[] { "~" }, System.StringSplitOptions.RemoveEmptyEntries);

                if (data.Length >= 2) {

                    string dataKey = data[0];
                    string dataValue = data[1];

                    if (dataKey.Equals("undo1") || dataKey.Equals("undo2") || dataKey.Equals("undo3")) {
                        continue;
                    }

                    if (dataKey.Equals("powbmbcnt") ||
                        dataKey.Equals("powclncnt") ||
                        dataKey.Equals("powrfscnt") ||
                        dataKey.Equals("prevtrig") ||
                        dataKey.Equals("lastpowused") ||
                        dataKey.Equals("mileid") ||
                        dataKey.Equals("mileval") ||
                        dataKey.Equals("recordt") ||
                        dataKey.Equals("score") ||
                        dataKey.Equals("highp") ||
                        dataKey.Equals("lowp")) {

                        finalString += dataKey + grandDelimiter[1] + dataValue + grandDelimiter[0];
                    } else if (dataKey.Equals("palette")) {
                        string[] paletteDataArray = dataValue.Split(new string[] { grandDelimiter[0] }, System.StringSplitOptions.RemoveEmptyEntries);
                        string paletteString = string.Empty;

                        for (int j = 0; j < paletteDataArray.Length; j++) {
                            paletteString += paletteDataArray[j];

                            if (j < paletteDataArray.Length - 1) {
                                paletteString += grandDelimiter[2];
                            }
                        }

                        finalString += dataKey + grandDelimiter[1] + paletteString + grandDelimiter[0];
                    } else {
                        finalString += dataKey + grandDelimiter[1] + dataValue + grandDelimiter[0];
                    }
                }
            }

            if (!string.IsNullOrEmpty(finalString)) {

                for (int i = previousMoveStack.Length - 1; i > 0; i--) {
                    previousMoveStack[i] = previousMoveStack[i - 1];
                }

                previousMoveStack[0] = finalString;
            }
        }
    }

    public Tile setTileAtGridSpace(int tileVal, int gridId) {
        // create tile
        Tile t = palette[0].createPuzzlePiece(tileVal);

        // check if we can get the trigger, remove cooresponding logic on tile queue, add to specified trigger to place
        TouchTrigger trigger = gridManager.getTriggerFromId(gridId);
        
        if (trigger != null) {
            t.gameObject.transform.parent = trigger.gameObject.transform;
            t.gameObject.transform.localPosition = Vector3.zero;
            t.gameObject.transform.localScale = Vector3.one;
            t.setType(TileType.NORMAL);
            t.isPlaced = true;
            trigger.tile = t;

        }

        return t;
    }

    public int getTileIdAtDirection(GameDirection dir, int originId) {
        int tileId = originId;

        switch (dir) {
            case GameDirection.NORTH:
                tileId = tileId - (int)gridManager.gridSize.x;
                break;
            case GameDirection.SOUTH:
                tileId = tileId + (int)gridManager.gridSize.x;
                break;
            case GameDirection.EAST:
                tileId = tileId + 1;
                break;
            case GameDirection.WEST:
                tileId = tileId - 1;
                break;
            case GameDirection.NORTHEAST:
                tileId = tileId - ((int)gridManager.gridSize.x - 1);
                break;
            case GameDirection.NORTHWEST:
                tileId = tileId - ((int)gridManager.gridSize.x + 1);
                break;
            case GameDirection.SOUTHEAST:
                tileId = tileId + ((int)gridManager.gridSize.x + 1);
                break;
            case GameDirection.SOUTHWEST:
                tileId = tileId + ((int)gridManager.gridSize.x - 1);
                break;
            default:
                tileId = -1;
                break;
        }

        return tileId;
    }

    public bool isTileIdAtDirectionValid(GameDirection dir, int originId, int targetId) {
        int tileId = targetId;
        int lastGridTileId = Mathf.FloorToInt(gridManager.gridSize.x * gridManager.gridSize.y);

        int targetRow = Mathf.FloorToInt(tileId / gridManager.gridSize.x);
        int originRow = Mathf.FloorToInt(originId / gridManager.gridSize.x);

        switch (dir) {
            case GameDirection.NORTH:
                if (tileId >= 0) { return true; } else { return false; }
            case GameDirection.SOUTH:
                if (tileId < lastGridTileId) { return true; } else { return false; }
            case GameDirection.EAST:
                if (targetRow == originRow) { return true; } else { return false; }
            case GameDirection.WEST:
                if (targetRow == originRow) { return true; } else { return false; }
            case GameDirection.NORTHEAST:
                if (tileId >= 0 && targetRow == (originRow - 1)) { return true; } else { return false; }
            case GameDirection.NORTHWEST:
                if (tileId >= 0 && targetRow == (originRow - 1)) { return true; } else { return false; }
            case GameDirection.SOUTHEAST:
                if (tileId < lastGridTileId && targetRow == (originRow + 1)) { return true; } else { return false; }
            case GameDirection.SOUTHWEST:
            if (tileId < lastGridTileId && targetRow == (originRow + 1)) { return true; } else { return false; }
        }

        return false;
    }

    /// <summary>
    /// returns an array of list of tile ids, in the following order
    /// -------------
    /// 0 = in range
    /// 1 = matching in range
    /// 2 = out of range 
    /// 3 = all affected tiles
    /// -------------
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="tileId"></param>
    /// <param name="tileTouched"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<int>[] getTileSampleInfoAtDirection(GameDirection dir, int tileId, Tile tileTouched, int range) {

        if(tileTouched == null) {
            return null;
        }

        int originTileId = tileId;
        int lastGridTileId = Mathf.FloorToInt(gridManager.gridSize.x * gridManager.gridSize.y);

        List<int> allTilesInProximity = new List<int>();
        List<int> inRange = new List<int>();
        List<int> outOfRange = new List<int>();
        List<int> sameTilesInRange = new List<int>();

        bool isFinished = false;
        int currentTileId = originTileId;

        int gridDistanceFromOrigin = 0;

        List<int> finalizedList = new List<int>();
        bool isAbortSeriesResolve = false;

        do {

            gridDistanceFromOrigin++;

            // try to get next tile
            int previousTileId = currentTileId;
            currentTileId = getTileIdAtDirection(dir, currentTileId);

            bool isValidId = isTileIdAtDirectionValid(dir, previousTileId, currentTileId);

            if (isValidId) {

                // its valid, add it to our list of ids
                if(gridDistanceFromOrigin <= range)
                    inRange.Add(currentTileId);

                // get the potential tile we just added
                TouchTrigger trigger = gridManager.getTriggerFromId(currentTileId);

                if (trigger.tile != null) {

                    // if we're in the proximity range, we can match up the see if the current tile is the same value as the original tile
                    if (gridDistanceFromOrigin <= range) {
                        if (trigger.tile.tileValue == tileTouched.tileValue && !isAbortSeriesResolve) {
                            finalizedList.Add(currentTileId);
                        } else {
                            isAbortSeriesResolve = true;
                        }
                    }

                    // add this tile to the out of range list, but only do this if we're alrady out of range
                    if(gridDistanceFromOrigin > range)
                        outOfRange.Add(currentTileId);

                } else {

                    // no tile? break series everything
                    if (gridDistanceFromOrigin <= range)
                        isAbortSeriesResolve = true;
                }

            } else {

                // its not valid, break series
                if(gridDistanceFromOrigin <= range) 
                    isAbortSeriesResolve = true;

                isFinished = true;
            }

        } while (!isFinished);

        sameTilesInRange = mergeIdListsWithoutDuplicates(sameTilesInRange, finalizedList);
        allTilesInProximity = mergeIdListsWithoutDuplicates(allTilesInProximity, finalizedList);

        // final array
        List<int>[] finalIdList = new List<int>[4];

        finalIdList[0] = inRange;
        finalIdList[1] = sameTilesInRange;
        finalIdList[2] = outOfRange;
        finalIdList[3] = allTilesInProximity;

        return finalIdList;
    }

    public List<int>[] getTileSampleInfo(int tileId, Tile tileTouched, int range) {

        if (tileTouched == null) {
            return null;
        }

        int originTileId = tileId;

        List<int> allInvolvedTiles = new List<int>();
        List<int> outOfRange = new List<int>();
        List<int> sameTilesInRange = new List<int>();
        List<int> allTilesInProximity = new List<int>();

        allInvolvedTiles.Add(originTileId);
        sameTilesInRange.Add(originTileId);
        allTilesInProximity.Add(originTileId);

        List<GameDirection[]> dirArrays = new List<GameDirection[]>();

        dirArrays.Add(new GameDirection[] { GameDirection.NORTH, GameDirection.SOUTH });
        dirArrays.Add(new GameDirection[] { GameDirection.EAST, GameDirection.WEST });
        dirArrays.Add(new GameDirection[] { GameDirection.NORTHEAST, GameDirection.SOUTHWEST });
        dirArrays.Add(new GameDirection[] { GameDirection.NORTHWEST, GameDirection.SOUTHEAST });

        for(int i = 0; i < dirArrays.Count; i++) {

            List<int>[] resultListA = getTileSampleInfoAtDirection(dirArrays[i][0], tileId, tileTouched, range);
            List<int>[] resultListB = getTileSampleInfoAtDirection(dirArrays[i][1], tileId, tileTouched, range);

            allInvolvedTiles = mergeIdListsWithoutDuplicates(allInvolvedTiles, resultListA[0]);
            allInvolvedTiles = mergeIdListsWithoutDuplicates(allInvolvedTiles, resultListB[0]);

            // test if the total tile count meets range
            if(resultListA[1].Count + resultListB[1].Count >= range) {

                sameTilesInRange = mergeIdListsWithoutDuplicates(sameTilesInRange, resultListA[1]);
                sameTilesInRange = mergeIdListsWithoutDuplicates(sameTilesInRange, resultListB[1]);

                outOfRange = mergeIdListsWithoutDuplicates(outOfRange, resultListA[2]);
                outOfRange = mergeIdListsWithoutDuplicates(outOfRange, resultListB[2]);

                allTilesInProximity = mergeIdListsWithoutDuplicates(allTilesInProximity, resultListA[3]);
                allTilesInProximity = mergeIdListsWithoutDuplicates(allTilesInProximity, resultListB[3]);
            }
        }

        List<int>[] finalIdList = new List<int>[4];

        finalIdList[0] = allInvolvedTiles;
        finalIdList[1] = sameTilesInRange;
        finalIdList[2] = outOfRange;
        finalIdList[3] = allTilesInProximity;

        return finalIdList;
    }

    public void highlightPotentialTiles(List<int> potentialTiles) {
        for (int i = 0; i < potentialTiles.Count; i++) {
            TouchTrigger t = gridManager.getTriggerFromId(potentialTiles[i]);

            if (t.tile != null) {
                t.tile.pulsate();
            }
        }
    }

    public void highlightAffectedTiles(List<int> affectedTiles, int originTriggerId = -1) {
        for (int i = 0; i < affectedTiles.Count; i++) {
            TouchTrigger t = gridManager.getTriggerFromId(affectedTiles[i]);

            if (t.tile != null) {
                t.tile.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
                t.tile.shake();
            }
        }
    }

    public void highlightSampledTiles(List<int> totalSampledTiles) {
        // revert back existing trigger scale if a previous sample tile isn't reverted back to normal scale
        if (sampledTileList != null) {
            revertHighlightSampleTiles();
        }

        sampledTileList = totalSampledTiles;

        if (sampledTileList != null) {
            // highlight sampled tiles
            for (int i = 0; i < sampledTileList.Count; i++) {
                TouchTrigger t = gridManager.getTriggerFromId(sampledTileList[i]);

                t.doShrinkTween();
            }
        }
    }

    public void revertHighlightSampleTiles() {
        if (sampledTileList != null) {
            for (int i = 0; i < sampledTileList.Count; i++) {
                TouchTrigger t = gridManager.getTriggerFromId(sampledTileList[i]);

                t.doEnlargeTween();
            }
        }

        sampledTileList = null;
    }

    public void resetAllTileEffects() {

        // do not execute this step if a powerup trigger is active
        if (currentPowerup != GamePowerUp.NONE) {
            return;
        }

        for (int i = 0; i < gridManager.triggerDict.Count; i++) {
            gridManager.triggerDict[i].isSampled = false;

            if (gridManager.triggerDict[i].tile != null) {
                gridManager.triggerDict[i].tile.stopShake();
                gridManager.triggerDict[i].tile.stopPulsate();
            }
        }
    }

    public void checkMatches(int tileId, Tile tileTouched, int range, List<int> tileIdsAffected, List<int> sameTilesInProximity) {

        // ok so this is untested above 3, but we should be able to loop the code step this way
        // while executeTouchCommandAtProximity was preferable, it's not significantly correct to do animation that way

        // html5 tuts on creating a match-3 tile game was also very helpful for this
        // http://tutorialzine.com/2014/09/creating-html5-match-3-game-in-20-minutes/#step-11---the-game

        int blastCount = 0;
        float animationDelay = 0f;
        scoreAddedThisMove = 0;

        float baseAudioPitch = 1.0f;

        bool isSuccessfulMatch = executeTileBlasts(tileId, tileIdsAffected, sameTilesInProximity, tileTouched, blastCount, 0, baseAudioPitch);

        while (isSuccessfulMatch) {
            List<int>[] totalSampledTiles = getTileSampleInfo(tileId, tileTouched, HIGHEST_GRID_DISTANCE);

            if (totalSampledTiles != null) {
                blastCount++;
                animationDelay += getAnimationVarTimeTillNextBlast(blastCount);
                isSuccessfulMatch = executeTileBlasts(tileId, totalSampledTiles[1], totalSampledTiles[3], tileTouched, blastCount, animationDelay, baseAudioPitch);
            } else {
                isSuccessfulMatch = false;
            }

            if (!isSuccessfulMatch) {
                break;
            }
        }

        DOVirtual.DelayedCall(animationDelay, delegate () {
            revertHighlightSampleTiles();
        });
    }

    public void showNotification() {

        Rect bannerRect = new Rect();
        float sizeOfBanner = 0f;

        if (Heyzap.HZBannerAd.GetCurrentBannerDimensions(ref bannerRect)) {
            
            RectTransform canvasRect = (RectTransform)mainUiCanvas.gameObject.transform;
            Vector2 windowSize = new Vector2(Screen.width, Screen.height);
            float bannerRatio = bannerRect.height / windowSize.y;
            float adjustedHeight = bannerRatio * canvasRect.rect.height;

            sizeOfBanner = adjustedHeight;
        }

        GameObject notifObj = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/UI/NotificationBar", mainUiCanvas.gameObject.transform);
        notifObj.transform.localScale = Vector3.one;
        RectTransform notifRect = (RectTransform)notifObj.transform;
        notifRect.anchoredPosition = new Vector2(0, 160);

        Text txt = notifObj.GetComponentInChildren<Text>();
        if(txt != null) {
            txt.text = LocalizationManager.Instance.getText("ThemeUnlocked");
        }

        // play
        Sequence s = DOTween.Sequence();
        s.Append(notifRect.DOAnchorPos(new Vector2(0, -sizeOfBanner), 0.5f));
        s.AppendInterval(3.0f);
        s.Append(notifRect.DOAnchorPos(new Vector2(0, 160), 0.5f));
        s.OnComplete(() => {
            Destroy(notifObj);
        });
        s.Play();
    }

    public bool executeTileBlasts(int triggerTileId, List<int> tileIdsAffected, List<int> sameTilesInProximity, Tile tileTouched, 
                                  int blastCount, float animationDelay, float audioPitchBaseline) {

        bool isSuccessfulMatch = false;
        Vector3 centroidPos = tileTouched.transform.position;

        // create the origin tile, since it's the trigger id... we need to take note on its trigger since the actual tile object is destroy at the end of the loop
        TouchTrigger originTrigger = gridManager.getTriggerFromId(triggerTileId);

        // selectively remove the tiles, including our origin tile, losing track of tileId whilst executing this loop will cause some tiles not destroyed properly
        for (int i = tileIdsAffected.Count - 1; i >= 0; i--) {
            TouchTrigger thatTrigger = gridManager.getTriggerFromId(tileIdsAffected[i]);

            // destroy this tile if it's not the origin tile here
            if (tileIdsAffected[i] != triggerTileId) {

                // override tile logic first
                Tile tileThatsBeingDestroyed = thatTrigger.tile;

                tileThatsBeingDestroyed.modifySpriteOrderByLayer(TileSpriteOrder.BELOW_DEFAULT_1);
                tileThatsBeingDestroyed.mergeAndDestroy(originTrigger.gameObject.transform.position, 
                                                        getAnimationVarTileMergeSpeed(blastCount), Ease.OutExpo, animationDelay);

                thatTrigger.tile = null;

                // we're going into success here
                isSuccessfulMatch = true;
            }
        }

        // now create a new tile with the new type at the destination and clean up
        // use the number of tiles merged to create the new value
        if (isSuccessfulMatch) {

            float audioPitch = audioPitchBaseline + (0.1f * blastCount);

            Tween audioTween = DOVirtual.DelayedCall(animationDelay, delegate () {
                AudioManager.playOneShot(audioBank.sfxCombineNormal, audioPitch);
            });

            // set new values
            int newlyMergedVal = originTrigger.tile.tileValue + 1;

            if (newlyMergedVal > highestTileValueOnGrid) { 
                highestTileValueOnGrid = newlyMergedVal; 
            }

            if (newlyMergedVal > gameStats.highestTileValue) {
                gameStats.highestTileValue = newlyMergedVal;
            }

            if (newlyMergedVal > 14 && !isUnlockableThemeOneOwned) {

                // add ownership to safe data
                pdm.addThemeToPlayerLibrary(2);

                isUnlockableThemeOneOwned = true;
                showNotification();
            } else if(newlyMergedVal > 20 && !isUnlockableThemeTwoOwned) {

                // add ownership to safe data
                pdm.addThemeToPlayerLibrary(7);

                isUnlockableThemeTwoOwned = true;
                showNotification();
            }

            originTrigger.tile.setValue(newlyMergedVal, false, false);

            lowestTileValueOnGrid = getLowestTileValueOnGrid();

            // try to run bulge and chip art transition right before the value is updated, 0.15f is arbitrary here, based of the tweening time in Tile.moveAndScalleAndDestroy

            Sequence s = DOTween.Sequence();
            s.AppendInterval(animationDelay + 0.12f);
            s.AppendCallback(() => {

                if (originTrigger.tile != null) {

                    originTrigger.tile.updateTileLivery(newlyMergedVal);
                    originTrigger.tile.updateLabel(newlyMergedVal);
                    originTrigger.tile.bulge();

                    if (newlyMergedVal > highestTileValueInCurrentGame) {
                        highestTileValueInCurrentGame = newlyMergedVal;

                        if (newlyMergedVal >= 14) {

                            if (audioTween != null) {
                                audioTween.Kill();
                            }

                            AudioManager.playOneShot(audioBank.sfxCombineSpecial2);
                            GameObject particleEffectTileMax = DrararioHelper.Instance.createGameObjectPrefabFromPool(pdm.securePlayerData.selectedThemeId + "_Efx_HighNumber2", "GamePool", originTrigger.gameObject.transform);
                            particleEffectTileMax.transform.localPosition = Vector3.zero;

                        } else if (newlyMergedVal >= 7) {

                            if (audioTween != null) {
                                audioTween.Kill();
                            }

                            AudioManager.playOneShot(audioBank.sfxCombineSpecial1);
                            GameObject particleEffectTileNear = DrararioHelper.Instance.createGameObjectPrefabFromPool(pdm.securePlayerData.selectedThemeId + "_Efx_HighNumber1", "GamePool", originTrigger.gameObject.transform);
                            particleEffectTileNear.transform.localPosition = Vector3.zero;
                        }

                        if (highestTileValueInCurrentGame >= 7) {
                            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.TILE_VALUE_1);
                        }

                        if (highestTileValueInCurrentGame > 14) {
                            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.TILE_VALUE_2);
                        }

                        if (highestTileValueInCurrentGame >= 21) {
                            DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.TILE_VALUE_3);
                        }
                    }
                }
            });

            s.Play();

            int scoreAdded = Mathf.CeilToInt(FRENZY_MODE_DURATION_SECS * (1 + ((newlyMergedVal - 1) * 0.30f)) * (1 + ((tileIdsAffected.Count - 3) * 0.30f)) * (1 + ((blastCount - 1) * 0.40f)));

            scoreAddedThisMove += scoreAdded;

            gameStats.score += scoreAdded;
            scoreLabel.text = gameStats.score.ToString();
                
        } else {

            // kind of a sloppy way of doing this, also iterate through the grid trigger checking the tile queue since the queue can contain bigger tiles than the grid over time
            highestTileValueOnGrid = getHighestTileValueOnGrid();
            lowestTileValueOnGrid = getLowestTileValueOnGrid();

            gameStats.highestTileValue = highestTileValueOnGrid > gameStats.highestTileValue ? highestTileValueOnGrid : gameStats.highestTileValue;
            originTrigger.tile.modifySpriteOrderByLayer(TileSpriteOrder.DEFAULT);

            // update high score if higher
            if(highestTileValueInCurrentGame > pdm.securePlayerData.hightile) {
                pdm.securePlayerData.hightile = highestTileValueInCurrentGame;
            }

            if (isGridCompletelyFilled()) {
                onGameOver();
            } else {

                // updates re match
 
                // update the palette tiles value and preserve values for undo
                updateUndoPalette();

                // this is for the charge rank system
                rewardMeter.updateMeter(scoreAddedThisMove);

                float finalAnimationDelay = animationDelay > 0 ? animationDelay : 0.15f;
                rewardMeter.animateUpdateMeter(finalAnimationDelay, 0.15f);

                // also lets save the game
                saveGridLayout(false, true);
            }

            if (blastCount >= 8) {
                DrararioHelper.Instance.awardAchievement(DrararioHelper.AchievementType.COMBO_CHAIN);
            }
        }

        return isSuccessfulMatch;
    }

    public int getHighestTileValueOnGrid() {
        int highestTileVal = 0;

        foreach (KeyValuePair<int, TouchTrigger> pair in gridManager.triggerDict) {

            TouchTrigger trigger = pair.Value;

            if (trigger.tile != null && trigger.tile.isPlaced) {

                if (trigger.tile.tileValue > highestTileVal) {
                    highestTileVal = trigger.tile.tileValue;
                }
            }
        }

        return highestTileVal;
    }

    public int getLowestTileValueOnGrid() {
        int lowestTileVal = 99999;

        foreach (KeyValuePair<int, TouchTrigger> pair in gridManager.triggerDict) {

            TouchTrigger trigger = pair.Value;

            if (trigger.tile != null && trigger.tile.isPlaced) {

                if (trigger.tile.tileValue < lowestTileVal) {
                    lowestTileVal = trigger.tile.tileValue;
                }
            }
        }

        return lowestTileVal;
    }

    public bool isGridCompletelyFilled() {
        foreach (KeyValuePair<int, TouchTrigger> pair in gridManager.triggerDict) {

            TouchTrigger trigger = pair.Value;

            if (trigger.tile == null) {
                return false;
            } else {
                if (!trigger.tile.isPlaced) {
                    return false;
                }
            }
        }

        return true;
    }

    public void placeRandomTileOnGrid() {
        List<int> keys = new List<int>();

        // build a list of available keys
        foreach (KeyValuePair<int, TouchTrigger> pair in GridManager.Instance.triggerDict) {

            TouchTrigger trigger = pair.Value;

            if (trigger.tile == null) {
                keys.Add(pair.Key);
            }
        }

        // get a random trigger on the grid and place a random tile on it
        if (keys.Count > 0) {

            int randomTriggerId = keys[Random.Range(0, keys.Count)];
            TouchTrigger t = gridManager.getTriggerFromId(randomTriggerId);

            // create tile
            Tile tile = palette[0].createPuzzlePiece(-1);

            tile.gameObject.transform.parent = t.gameObject.transform;
            tile.gameObject.transform.localPosition = Vector3.zero;
            tile.gameObject.transform.localScale = Vector3.one;
            tile.setType(TileType.NORMAL);
            tile.isPlaced = true;

            t.tile = tile;
        }
    }

    private IEnumerator captureScreenshot() {

        // hide out the background canvas stuff and the screenhot capture canvas as well
        shareBackgroundCanvasHidden.gameObject.SetActive(true);
        shareCanvasHidden.gameObject.SetActive(true);
        palette[0].gameObject.SetActive(false);

        // bump up normal tile size a little, tilt them abit and make sure our 2048 tile is at the bottom layer and scale properly
        foreach (KeyValuePair<int, TouchTrigger> pair in gridManager.triggerDict) {
            TouchTrigger trigger = pair.Value;

            if (trigger.tile != null && trigger.tile.tileValue >= gameStats.highestTileValue) {
                trigger.tile.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1);
                trigger.tile.gameObject.transform.Rotate(new Vector3(0, 0, -10.0f));
            }
        }

        shareScoreLabel.text = scoreLabel.text;
        shareBestScoreLabel.text = bestScoreLabel.text;

        yield return new WaitForEndOfFrame();

        shareCam.gameObject.SetActive(true);
        TakeScreenshot(Screen.width, Screen.width, shareCam);
        screenshotImage.texture = screenCaptureRenderTex;
        shareCam.gameObject.SetActive(false);

        // unhide things
        shareBackgroundCanvasHidden.gameObject.SetActive(false);
        shareCanvasHidden.gameObject.SetActive(false);
        palette[0].gameObject.SetActive(true);

        // set some sort of blurb thats associate with the highest tile obtained
        if (gameStats.highestTileValue > 14) {
            gameOverResultsBlurb.text = LocalizationManager.Instance.getText("LabelGoodGame2");
        } else {
            gameOverResultsBlurb.text = LocalizationManager.Instance.getText("LabelGoodGame1");
        }

        // set font size
        if(LocalizationManager.Instance.getLanguage() == LocalizationManager.Instance.AppLanguages[0]) {
            gameOverResultsBlurb.fontSize = 88;
        } else {
            gameOverResultsBlurb.fontSize = Mathf.RoundToInt(88 * 0.75f);
        }

        // show the panel
        gameOverPanel.gameObject.SetActive(true);
        gameOverPanel.anchoredPosition = Vector2.zero;

        yield return new WaitForSeconds(0.5f);

        // play corresponding animation and particle effects on the values
        // record 3072+ -> record_2048+
        if (gameStats.highestTileValue > 14) {
            gameOverCelebrationEfx2.Play();
            AudioManager.playOneShot(audioBank.uiResults2);
        } else {
            gameOverCelebrationEfx1.Play();
            AudioManager.playOneShot(audioBank.uiResults1);
        }

        // give a bit of wait before we let the player back in, this gives a chance to play the highest tile animation of the result menu
        yield return new WaitForSeconds(2.0f);

        // show rate me prompt if needed
        if(pdm.securePlayerData.roundsPlayed == 1 || pdm.securePlayerData.roundsPlayed % 3 == 0) {
            DrararioHelper.Instance.ShowRateMeDialog();
        }
    }

    // taken from http://wiki.unity3d.com/index.php?title=CameraScreenshot#Using_GrabPixels_.28Camera-Only.2C_No-Scripting-Version.2C_No_GUI.29
    private void TakeScreenshot(int width, int height, Camera screenshotCamera) {

        if (width <= 0 || height <= 0) {
            return;
        }

        // if we don't decide which armada to use, default to main camera
        if (screenshotCamera == null) {
            screenshotCamera = Camera.main;
        }

        if (screenCaptureRenderTex == null) {
            screenCaptureRenderTex = new RenderTexture(width, height, 24);
            screenCaptureRenderTex.filterMode = FilterMode.Point;
        }

        screenshotCamera.targetTexture = screenCaptureRenderTex;
        screenshotCamera.Render();
        screenshotCamera.targetTexture = null;
    }
}
