/*
 * Drives a two-state headstart drawer button: the first click expands it, and the next click plays
 * a rewarded video ad or reports no fill and requests another. It hides itself until the tutorial
 * is complete. It shows an alert badge once the player has gone five or more rounds without
 * opening it, and opening resets that count. Losing UI selection collapses the drawer. Kept arrow
 * tweens let a new click stop them midway.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using DG.Tweening;
using Heyzap;

public class ButtonHeadstart : MonoBehaviour, IDeselectHandler
{
	// large image and small image hangers
	public RectTransform large;
	public RectTransform small;
	
	public CanvasGroup largeCanvasGroup;
	public CanvasGroup smallCanvasGroup;
	
	// the image band
	public RectTransform imageBandRectTransform;
	
	// the text band
	public RectTransform textBandRectTransform;
	public CanvasGroup textBandCanvasGroup;
	
	/// <summary>
	/// Set by the click that expands the drawer and cleared only by OnDeselect; a click while it is
	/// true shows the ad instead of expanding.
	/// </summary>
	private bool isDrawerOpened;
	
	public RectTransform smallArrow;
	public RectTransform largeArrow;
	
	private Tweener smallArrowTweener;
	private Tweener largeArrowTweener;
	
	public Image alertBadge;
	
	public bool isMiniVersion;
	
	private void OnEnable()
	{
		// Hide if not a headstart user
		if (PlayerDataManager.Instance.playerData.isTutorialComplete == false)
		{
			gameObject.SetActive(false);
			return;
		}
			
		// Show badge if wait too long.
		if (PlayerDataManager.Instance.playerData.headstartRoundsWithout >= 5)
		{
			showBadge(true);
		}
		else
		{
			showBadge(false);
		}
	}
	
	// Use this for initialization
	private void Start ()
	{
		
	}
	
	// Update is called once per frame
	private void Update ()
	{
		
	}
	
	public void OnDeselect(BaseEventData eventData)
	{
		if (isDrawerOpened == true)
		{
			animateButton(false);
			isDrawerOpened = false;
		}
	}
	
	public void OnClick()
	{
		// Stops any arrow slide still running, so the new tweens do not compete with the old ones
		// over the same anchored positions.
		if (smallArrowTweener != null)
			smallArrowTweener.Kill(false);
		if (largeArrowTweener != null)
			largeArrowTweener.Kill(false);

		if (isDrawerOpened == true)
		{
			if (HZIncentivizedAd.IsAvailable())
			{
				HZIncentivizedAd.Show();
				string where = isMiniVersion ? "Results" : "Main";
				Analytics.CustomEvent("View Headstart Ad", new Dictionary<string, object>
				{
                    { "Location", where }
				});
			}
			else
			{
				DialogManager.Instance.showMessage("Oops!", LocalizationManager.Instance.getText("DiagNoAdFill"));
				HZIncentivizedAd.Fetch();
			}
		}
		else
		{
			showBadge(false);
			animateButton(true);
			isDrawerOpened = true;
			// Reset the headstart counter
			PlayerDataManager.Instance.playerData.headstartRoundsWithout = 0;
		}
	}
	
	public void animateButton(bool isToggledOn)
	{
		// main button
		if (isToggledOn)			
		{
			// show the image
			largeArrow.anchoredPosition = new Vector2(-270, largeArrow.anchoredPosition.y);
			RectTransform rT = (RectTransform)gameObject.transform;
			// The open height is 198 for the mini version and 250 otherwise, while closing always
			// returns to 128. The image band grows from 107 to 176.
			if (isMiniVersion)
			{
				rT.DOSizeDelta(new Vector2(rT.sizeDelta.x, 198), 0.25f);
			}
			else
			{
				rT.DOSizeDelta(new Vector2(rT.sizeDelta.x, 250), 0.25f);
			}
			imageBandRectTransform.DOSizeDelta(new Vector2(imageBandRectTransform.sizeDelta.x, 176), 0.25f);
			// The arrows swap roles: the outgoing arrow slides out to x 270 while the incoming
			// one, first placed at x -270, slides to 0 over twice the time.
			smallArrowTweener = smallArrow.DOAnchorPos(new Vector2(270, 0), 0.25f).SetEase(Ease.InOutBack);
			largeArrowTweener = largeArrow.DOAnchorPos(new Vector2(0, 0), 0.5f).SetEase(Ease.InOutBack);
			
			largeCanvasGroup.DOFade(1, 0.15f);
			// The mini version never fades its text band in, though collapsing fades it out in
			// both versions.
			if (!isMiniVersion)
				textBandCanvasGroup.DOFade(1, 0.15f);
		}
		else
		{
			// hide the image
			smallArrow.anchoredPosition = new Vector2(-270, smallArrow.anchoredPosition.y);
			RectTransform rT = (RectTransform)gameObject.transform;
			rT.DOSizeDelta(new Vector2(rT.sizeDelta.x, 128), 0.25f);
			imageBandRectTransform.DOSizeDelta(new Vector2(imageBandRectTransform.sizeDelta.x, 107), 0.25f);
			largeArrowTweener = largeArrow.DOAnchorPos(new Vector2(270, 0), 0.25f).SetEase(Ease.InOutBack);
			smallArrowTweener = smallArrow.DOAnchorPos(new Vector2(0, 0), 0.5f).SetEase(Ease.InOutBack);
			largeCanvasGroup.DOFade(0, 0.25f);			
			textBandCanvasGroup.DOFade(0, 0.15f);
		}
	}

	
	public void showBadge(bool isVisible)
	{
		alertBadge.gameObject.SetActive(isVisible);
	}
}
