/*
 * Drives a slider that tracks progress toward reward milestones and grants powerups when one is
 * reached. initMeter loads the saved milestone id and value. updateMeter recomputes progress from
 * the game state and stores it, and animateUpdateMeter then shows that progress, so updateMeter
 * must run first for the bar to change. A fill of 1 or more raises
 * isMeterMilestoneAnimationInProcess and calls doMeterFilledAnimation. The callbacks below reveal
 * the reward, restore the star and bounce the powerup buttons, and onAnimationComplete finally
 * clears the flag and the input block.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public partial class RewardMeter : MonoBehaviour {

	public enum MeterType {
		TILE_VALUE,
		SCORE
	}

	/// <summary>
	/// These are milestone caps. In milestone 1, updateMeter subtracts MILESTONE_MAX_VAL_1 from the
	/// highest tile value, so its progress counts on from where milestone 0 ended.
	/// </summary>
	public const float MILESTONE_MAX_VAL_1 = 7f;
	public const float MILESTONE_MAX_VAL_2 = 14f;
	public const float MILESTONE_MAX_VAL_3 = 3000f;

	public MeterType meterType;

	public Slider meter;
	public Image starIcon;
	public Sprite altStarIconHiRes;
	public List<Image> rewardIcon;
	public Image dimmer;
	public Canvas parentCanvas;

	/// <summary>
	/// Captured in Start and put back by onStarReset.
	/// </summary>
	private Sprite originalStarIconLowRes;

	private Tweener meterTween;
	private Sequence rewardGetSequence;
	private Vector3 originalStarPos;

	public List<GamePowerUp> rewardedPowerup;
	public List<PowerupButton> targetPowerupButton;

	// State Vars
	private PuzzleGameManager gameManager;
	private PlayerDataManager pdm;
	private AudioBank audioBank;

	private int currentMilestoneId;
	private float currentMilestoneVal;
	private float currentMilestoneMaxVal;

	/// <summary>
	/// Display copies kept apart from the live values. updateMeter resets currentMilestoneVal to 0
	/// on a milestone, while these keep the full value so the bar can animate to 1.
	/// </summary>
	private float uiCurrentMilestoneVal;
	private float uiCurrentMilestoneMaxVal;

	/// <summary>
	/// Set whenever a fill of 1 or more is requested. While it is set, setMeter does not kill the
	/// running tween, and only onAnimationComplete clears it.
	/// </summary>
	private bool isMeterMilestoneAnimationInProcess;

	private bool isInitialized = false;

	// Use this for initialization
	void Start () {
		// Meter Icon init
		originalStarIconLowRes = starIcon.sprite;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Caches the star position and the manager singletons on the first call only. Later calls
	/// change nothing, so originalStarPos stays the position seen at that first call.
	/// </summary>
	private void init(){
		if (!isInitialized) {
			originalStarPos = starIcon.gameObject.transform.position;

			gameManager = PuzzleGameManager.Instance;
			pdm = PlayerDataManager.Instance;

			audioBank = AudioManager.Instance.getAudioBank();
		}
		isInitialized = true;
	}

	/// <summary>
	/// Restores saved progress without granting rewards. For example, a saved value of 3 in
	/// milestone 0 gives 3 / 7, about 0.43 on the slider.
	/// </summary>
	public void initMeter(bool isAnimated = false){
		init ();

		currentMilestoneId = (int)PlayerDataManager.Instance.securePlayerData.currentMilestoneId;
		currentMilestoneVal = PlayerDataManager.Instance.securePlayerData.currentMilestoneVal;
		// Initialize the current milestone's value/max value
		uiCurrentMilestoneVal = currentMilestoneVal;
		uiCurrentMilestoneMaxVal = getMilestoneMaxValue(currentMilestoneId);

		// Update the meter
		setMeter(uiCurrentMilestoneVal / uiCurrentMilestoneMaxVal, isAnimated, 0.25f, 0f);
	}

	public void setMeter(float val, bool isAnimated = true, float animationDuration = 0.25f, float animationDelay = 0f){

		// A running milestone fill is left to finish, so a later call cannot cut the reward
		// sequence short.
		if (meterTween != null && !isMeterMilestoneAnimationInProcess) {
			meterTween.Kill ();
		}

		if (val >= 1) {
			isMeterMilestoneAnimationInProcess = true;
		}

		if (isAnimated) {
			meterTween = meter.DOValue (val, animationDuration).
				SetDelay (animationDelay).
				OnComplete (() => {

					// The fill check uses the slider value reached when the tween ends, not val
					// itself.
					if(meter.value >= 1){
						doMeterFilledAnimation();
					}

				});
		} else {
			meter.value = val;

			if(meter.value >= 1){
				doMeterFilledAnimation();
			}
		}
	}

	/// <summary>
	/// Ids 0 and 1 both return MILESTONE_MAX_VAL_1 (7), and every other id returns
	/// MILESTONE_MAX_VAL_3 (3000).
	/// </summary>
	private float getMilestoneMaxValue(int milestoneId){
		if (milestoneId == 0) {
			return MILESTONE_MAX_VAL_1;
		} else if (milestoneId == 1) {
			return MILESTONE_MAX_VAL_1;
		} else {
			return MILESTONE_MAX_VAL_3;
		}
	}

	/// <summary>
	/// Milestones 0 and 1 take progress from the highest tile on the board; later milestones add
	/// scoreIncrement to the stored total. Example: in milestone 0 with a highest tile of 7, 7
	/// &gt;= 7, so the milestone-1 reward is granted, the id becomes 1 and the stored value becomes
	/// 0, while uiCurrentMilestoneVal stays 7 for a full bar.
	/// </summary>
	public void updateMeter(float scoreIncrement){
		if (currentMilestoneId == 0) {
			currentMilestoneVal = gameManager.gameStats.highestTileValue;
		} else if (currentMilestoneId == 1) {
            currentMilestoneVal = gameManager.gameStats.highestTileValue - MILESTONE_MAX_VAL_1;
		} else {
			currentMilestoneVal = pdm.securePlayerData.currentMilestoneVal + scoreIncrement;
		}

		// Update the current milestone's value/max value
		currentMilestoneMaxVal = getMilestoneMaxValue(currentMilestoneId);

		// Update the UI Values
		uiCurrentMilestoneVal = currentMilestoneVal;
		uiCurrentMilestoneMaxVal = currentMilestoneMaxVal;

		// Check if milestone is reached, if yes, increment stage id, and reset the stage val to 0
		if (currentMilestoneVal >= currentMilestoneMaxVal) {
			// Called with the id being entered, so leaving milestone 0 grants the three-powerup
			// reward of milestone 1.
			getRandomReward (currentMilestoneId + 1);
			currentMilestoneId++;
			currentMilestoneVal = 0;


		}

		// Update values on the player's storage
		pdm.securePlayerData.currentMilestoneId = currentMilestoneId;
		pdm.securePlayerData.currentMilestoneVal = currentMilestoneVal;
	}

	/// <summary>
	/// Shows the values from the last updateMeter call. A ratio of 1 or more blocks input before
	/// the tween starts, and onAnimationComplete undoes that block.
	/// </summary>
	public void animateUpdateMeter(float animationDuration, float animationDelay){
		float relativeVal = uiCurrentMilestoneVal / uiCurrentMilestoneMaxVal;

		if (relativeVal >= 1) {
			preventInput (true);
		}

		setMeter (relativeVal, true, animationDuration, animationDelay);
	}

	/// <summary>
	/// Last step of the reward sequence. It returns the canvas to Background1, re-enables input and
	/// lets setMeter kill tweens again. It then parks each reward icon at x 8000, at scale one and
	/// inactive, and puts the star back at its cached position.
	/// </summary>
	private void onAnimationComplete(){
		setMeterSortingLayer (false);
		preventInput (false);
		isMeterMilestoneAnimationInProcess = false;

		for (int i = 0; i < rewardIcon.Count; i++) {
			rewardIcon [i].gameObject.transform.position = new Vector3 (8000, 0, 0);
			rewardIcon [i].gameObject.transform.localScale = Vector3.one;
			rewardIcon [i].gameObject.SetActive (false);
		}

		starIcon.gameObject.transform.position = originalStarPos;
	}

	/// <summary>
	/// Both branches use order 1; only the layer name switches between UI and Background1.
	/// </summary>
	private void setMeterSortingLayer(bool isFrontOfUiCanvas){
		if (isFrontOfUiCanvas) {
			parentCanvas.sortingLayerName = "UI";
			parentCanvas.sortingOrder = 1;
		} else {
			parentCanvas.sortingLayerName = "Background1";
			parentCanvas.sortingOrder = 1;
		}
	}

	/// <summary>
	/// Maps each powerup to its button on the game manager and copies that button's sprite onto the
	/// reward icon with the same index. Indexes beyond the icon list get no sprite.
	/// </summary>
	private void setReward(List<GamePowerUp> powerup){
		targetPowerupButton = new List<PowerupButton>();
		for (int i = 0; i < powerup.Count; i++) {
			PowerupButton powerupButton = null;
			switch (powerup [i]) {
			case GamePowerUp.BOMB:
				powerupButton = PuzzleGameManager.Instance.powerupButtonBomb;
				break;
			case GamePowerUp.CLONE:
				powerupButton = PuzzleGameManager.Instance.powerupButtonClone;
				break;
			case GamePowerUp.REFRESH:
				powerupButton = PuzzleGameManager.Instance.powerupButtonRefresh;
				break;
			case GamePowerUp.UNDO:
				powerupButton = PuzzleGameManager.Instance.powerupButtonUndo;
				break;
			}

			if (powerupButton != null) {
				targetPowerupButton.Add (powerupButton);

				if (i < rewardIcon.Count) {
					rewardIcon [i].sprite = powerupButton.icon.sprite;
				}
			}
		}

		rewardedPowerup = powerup;
	}

	/// <summary>
	/// Milestone 1 grants one each of bomb, clone and refresh; any other milestone grants one of
	/// the three, picked at random. The player's counts are raised here, before any animation
	/// plays.
	/// </summary>
	private void getRandomReward(int milestoneId){

		List<GamePowerUp> rewardGroup = new List<GamePowerUp> ();

		if (milestoneId == 1) {		
			pdm.securePlayerData.powerupBombCount += 1;
			pdm.securePlayerData.powerupCloneCount += 1;
			pdm.securePlayerData.powerupRefreshCount += 1;

			rewardGroup.Add (GamePowerUp.BOMB);
			rewardGroup.Add (GamePowerUp.CLONE);
			rewardGroup.Add (GamePowerUp.REFRESH);

		} else {
			// 0 to include bound(n-1), 1 to exclude bound
			int rndm = UnityEngine.Random.Range (0, 3);

			GamePowerUp reward = GamePowerUp.NONE;

			if (rndm == 0) {
				reward = GamePowerUp.BOMB;
				pdm.securePlayerData.powerupBombCount += 1;
			} else if (rndm == 1) {
				reward = GamePowerUp.CLONE;
				pdm.securePlayerData.powerupCloneCount += 1;
			} else if (rndm == 2) {
				reward = GamePowerUp.REFRESH;
				pdm.securePlayerData.powerupRefreshCount += 1;
			}

			rewardGroup.Add (reward);
		}

		setReward (rewardGroup);
	}

	/// <summary>
	/// true sets the game manager's match-resolving flag and shows the dimmer at alpha 0.01, which
	/// is nearly invisible. false clears the flag and hides the dimmer.
	/// </summary>
	private void preventInput(bool stopInput){
		if (stopInput) {
			PuzzleGameManager.Instance.isMatchResolvingInProgress = true;
			dimmer.color = new Color (0,0,0, 0.01f);
			dimmer.gameObject.SetActive (true);
		} else {
			PuzzleGameManager.Instance.isMatchResolvingInProgress = false;
			dimmer.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Takes a pooled effect whose prefab name starts with the selected theme id and parents it
	/// beside the meter. It places the effect on the star and sorts it at UI order 2, above the
	/// canvas order 1 set by setMeterSortingLayer.
	/// </summary>
	private void playParticleEffect(){
		GameObject particleObj = DrararioHelper.Instance.createGameObjectPrefabFromPool (pdm.securePlayerData.selectedThemeId + "_Efx_DotExplode1", "GamePool", this.gameObject.transform.parent);
		particleObj.transform.localScale = Vector3.one;
		particleObj.transform.position = starIcon.transform.position;

		particleObj.layer = LayerMask.NameToLayer ("UI");
		ParticleSortingLayer particleSortingLayer = particleObj.GetComponent<ParticleSortingLayer> ();
		particleSortingLayer.sortLayerName = "UI";
		particleSortingLayer.sortLayerOrder = 2;
		particleSortingLayer.updateSorting ();
	}

	// For Tweening
	private void onStarBurst(){
		playParticleEffect ();

		AudioManager.playOneShot (audioBank.sfxCombineSpecial1);
	}

	/// <summary>
	/// Stacks each shown reward icon on the star, fully transparent and at native size. With three
	/// rewards, icons 0 and 2 move to anchored x -230 and 230 at their own y, while icon 1 stays
	/// centred on the star.
	/// </summary>
	private void onRewardReveal(){
		playParticleEffect ();

		AudioManager.playOneShot (audioBank.sfxCombineSpecial2);

		for(int i = 0; i < rewardedPowerup.Count; i++){
			if (i < rewardIcon.Count) {
				rewardIcon [i].color = new Color (1, 1, 1, 0);
				rewardIcon [i].SetNativeSize ();
				rewardIcon [i].gameObject.transform.position = starIcon.gameObject.transform.position;
			}
		}

		if (rewardedPowerup.Count == 3) {
			RectTransform rewardIcon1Pos = (RectTransform)rewardIcon [0].gameObject.transform;
			RectTransform rewardIcon2Pos = (RectTransform)rewardIcon [2].gameObject.transform;
			
			rewardIcon1Pos.anchoredPosition = new Vector2 (-230f, rewardIcon1Pos.anchoredPosition.y);			
			rewardIcon2Pos.anchoredPosition = new Vector2 (230f, rewardIcon2Pos.anchoredPosition.y);
		}
	}

	/// <summary>
	/// Puts the low-res sprite back and leaves the star white at scale zero.
	/// </summary>
	private void onStarReset(){
		starIcon.sprite = originalStarIconLowRes;
		starIcon.gameObject.transform.position = originalStarPos;
		starIcon.gameObject.transform.localScale = Vector3.zero;
		starIcon.color = Color.white;
	}

	/// <summary>
	/// Refreshes the button status, hides the icons, bounces each rewarded button and animates the
	/// bar back to 0. Because 0 is below 1, the milestone flag is not raised again.
	/// </summary>
	private void onRewardDelivered(){
		PuzzleGameManager.Instance.updatePowerupButtonStatus ();
		AudioManager.playOneShot (audioBank.uiGenericButton);

		// Cleanup the icon code
		for (int i = 0; i < rewardIcon.Count; i++) {
			rewardIcon [i].gameObject.SetActive (false);
		}

		for (int i = 0; i < rewardedPowerup.Count; i++) {
			targetPowerupButton [i].bounce ();
		}

		setMeter (0.0f, true, 0.25f, 0f);
	}
}
