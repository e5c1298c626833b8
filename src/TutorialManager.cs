/*
 * Runs the scripted tutorial as a numbered sequence of steps. init slows DOTween to 0.3, seeds the
 * palette queue and two grid tiles, then calls nextStep. Unless a step is still fading in, each
 * nextStep performs the action for currentStep by simulating a grid touch or powerup button, and
 * may flash a cut-out mask. It then increments currentStep, shows the matching TutorialStep and
 * hides the others. Steps flagged isAuto advance on their own. Step 15 saves completion, disables
 * this object and restores DOTween's time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
	public PuzzleGameManager gameManager;
	/// <summary>
	/// Set when a step starts showing and cleared in onStepComplete; while it is true, nextStep is
	/// ignored, so a step still fading in cannot be skipped.
	/// </summary>
	private bool isAnimating;
	public int currentStep;
	public TutorialStep[] tutorialSteps;
	
	public Image cutOutRect;
	public Image[] cutOutImages;	// top, left, right, bottom
	private const float MASK_MAX_ALPHA = 0.42f;
	
	private Sequence maskSeq;
	
	// Singleton pattern
	public static TutorialManager Instance
	{
		get { return instance; }
	}
	static TutorialManager instance = null;
	private void Awake()
	{
		instance = this;
	}
	private void OnDestroy()
	{
		instance = null;
	}

	
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}	
	
	public void init()
	{
		gameManager = PuzzleGameManager.Instance;
		DOTween.timeScale = 0.3f;
        gameManager.palette[0].init(new int[] { 1, 1, 2, 2, 2, 1, 2 });

		gameManager.setTileAtGridSpace(1,0);
		gameManager.setTileAtGridSpace(4,11);
		
		nextStep();
	}
	
	public void displayStep(int step)
	{
		// Steps are numbered from 1, so step n is at index n-1; for example, step 3 shows
		// tutorialSteps[2].
		for (int i = 0; i < tutorialSteps.Length; i++)
		{
			if (i == step-1)
			{
				isAnimating = true;
				tutorialSteps[i].showStep(onStepComplete);
			}
			else
			{
				if (tutorialSteps[i].gameObject.activeInHierarchy)
					tutorialSteps[i].hideStep();
			}
		}
	}
	
	TutorialStep getTutorialStep(int step)
	{
		// Returns null for step 0 and for any step past the end of the array.
		if (step <= tutorialSteps.Length)
		{
			int index = step-1;
			if (index >= 0)
			{
				return tutorialSteps[index];
			}
		}
		return null;
	}
	
	public void nextStep()
	{
		if (!isAnimating)
		{
			// Runs the action of the step now on screen before moving on; step 0 matches no case
			// in the switch.
			executeStepAction(currentStep);
			
			TutorialStep tsCurrent = getTutorialStep(currentStep);
			if (tsCurrent != null)
			{
				if (tsCurrent.showMask == true)
					showMask(tsCurrent.maskLingerTime, tsCurrent.maskPos, tsCurrent.maskSize);
			}
			currentStep++;
			displayStep(currentStep);
		}
	}

	private void onStepComplete()
	{
		isAnimating = false;
		
		// Clamped to 0 so that a completion while currentStep is 0 still reads the first step.
		int curIndex = Mathf.Max(0, currentStep-1);
		if (tutorialSteps[curIndex].isAuto)
			nextStep();
	}
	
	private void executeStepAction(int step)
	{
		// Most of these steps are done through direct tile manipulation,
		// This method is used for the steps where we need to imitate
		// By imitate, its as though the touch input was really touched
		switch(step)
		{
		case 1: // left
			imitateUserInputGrid(6);
			break;
		case 2: // down
			imitateUserInputGrid(9);
			break;
		case 3: // up
			imitateUserInputGrid(3);
			break;
		case 4: // up
			imitateUserInputGrid(2);
			break;
		case 5: // left
			imitateUserInputGrid(6);
			break;
		case 6: // bomb button
			imitateUserInputPowerupButton(GamePowerUp.BOMB);
			break;
		case 7: // down-right
			imitateUserInputGrid(0);
			break;
		case 8: // refresh button
			imitateUserInputPowerupButton(GamePowerUp.REFRESH);
			break;
		// There is no case 9, so leaving step 9 simulates nothing.
		case 10: // up-right
			imitateUserInputGrid(5);
			break;
		case 11: // down-left
			imitateUserInputGrid(9);
			break;
		case 12: // clone button
			imitateUserInputPowerupButton(GamePowerUp.CLONE);
			break;
		case 13: // down-left
			imitateUserInputGrid(9);
			break;
		case 14: // up-right
			imitateUserInputGrid(5);
			break;
		case 15:
			// hide whole tutorial
			StartCoroutine(doEndTutorial());
			break;
		}
	}
	
	private void showMask(float lingerTime, Vector2 maskPos, Vector2 maskSize)
	{
		if (maskSeq != null)
			maskSeq.Kill(false);
		cutOutRect.rectTransform.sizeDelta = maskSize;
		cutOutRect.rectTransform.anchoredPosition = maskPos;
        cutOutRect.gameObject.SetActive(true);
		maskSeq = DOTween.Sequence();
		// Scaling by 1/timeScale cancels the tutorial's global slowdown, so the mask runs at real
		// speed: 0.2 s fade in, lingerTime held, then 0.2 s fade out.
		maskSeq.timeScale = 1/DOTween.timeScale;
		float fadeInTime = 0.2f;
		float fadeOutStart = fadeInTime + lingerTime;
		for (int i = 0; i < cutOutImages.Length; i++)
		{
			maskSeq.Insert(0, cutOutImages[i].DOFade(MASK_MAX_ALPHA, fadeInTime));
			maskSeq.Insert(fadeOutStart, cutOutImages[i].DOFade(0, fadeInTime));
		}
		maskSeq.OnComplete( ()=>{
			cutOutRect.gameObject.SetActive(false);
		});
	}
	
	private void imitateUserInputGrid(int tileId)
	{
		TouchTrigger tt = GridManager.Instance.getTriggerFromId(tileId);
		tt.MtOnPressBegin();
	}
	
	private void imitateUserInputPowerupButton(GamePowerUp powerup)
	{
		switch (powerup)
		{
		case GamePowerUp.BOMB:
			gameManager.powerupButtonBomb.OnClick();
			break;
		case GamePowerUp.CLONE:
			gameManager.powerupButtonClone.OnClick();
			break;
		case GamePowerUp.REFRESH:
			gameManager.powerupButtonRefresh.OnButtonClick(true);
			break;
		}
	}
	
	private IEnumerator doEndTutorial()
	{
		if (!PlayerDataManager.Instance.playerData.isTutorialComplete)
		{
			Analytics.CustomEvent("Tutorial Complete");
		}

		PlayerDataManager.Instance.playerData.isTutorialComplete = true;
		PlayerDataManager.Instance.savePlayerData();
		yield return new WaitForSeconds(0.7f);
		gameObject.SetActive(false);
		DOTween.timeScale = 1.0f;
	}
	
	private void hideMask()
	{
		cutOutRect.gameObject.SetActive(false);
	}
}
