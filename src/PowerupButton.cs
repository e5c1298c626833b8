/*
 * Drives one power-up button in a row of sibling buttons under the same parent. A click toggles
 * power-up mode. Turning it on switches off any toggled sibling, dims the rest, raises this button
 * and tells PuzzleGameManager to enter the mode; turning it off reverses each step. Theme colours
 * are loaded from GameTheme on Start and on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PowerupButton : MonoBehaviour, IDeselectHandler, IThemeable
{
	public GamePowerUp powerup;
	public bool isToggledOn { get; private set; }
	public Button button;
	public Image icon;
	public Text counter;
    public Color expendedButtonImageColor;
    public Color normalButtonColor;
  
	/// <summary>
	/// Captured in Start and restored by setInteractableState(true), so that call relies on Start
	/// having run.
	/// </summary>
	private Sprite defaultButtonImage;
	private RectTransform rectTransform;
	private Tweener buttonTween = null;

	#region BUILT_IN_CALLS
	// Use this for initialization
	void Start () 
	{
        defaultButtonImage = button.image.sprite;
        LoadTheme();
	}

  private void OnEnable()
  {
    LoadTheme();
  }

  // Update is called once per frame
  void Update () 
	{
	}

  public void LoadTheme()
  {
    normalButtonColor = GameTheme.Instance.powerupButtonAvailable;
    expendedButtonImageColor = GameTheme.Instance.powerupButtonUnavailable;
    // An interactable button tints its background; an unavailable one tints only the icon and
    // leaves the background colour as it is.
    if (button.interactable)
    {
      button.image.color = normalButtonColor;
    }
    else
    {
      icon.color = expendedButtonImageColor;
    }
    if (counter != null)
    {
      counter.color = normalButtonColor;
    }
  }

  RectTransform getRectTransform()
  {
    if(rectTransform == null)
    {
      // The cast expects a UI object whose transform is a RectTransform; the result is cached
      // after first use.
      rectTransform = (RectTransform)gameObject.transform;
    }
    return rectTransform;
  }

  #endregion

  #region CALLBACKS


	/** When button is clicked, toggle whether in special input mode (not normal block placement / touch)
	and adjust ui button state
	**/
	public void OnClick()
	{
    // Clicks are ignored while a match is still resolving; callers of OnButtonClick bypass this
    // check.
    if(PuzzleGameManager.Instance.isMatchResolvingInProgress)
    {
      return;
    }
		OnButtonClick(false);
	}


	public void OnButtonClick(bool isTutorialMode)
	{
		if(!isToggledOn)
		{
			if(powerup != GamePowerUp.REFRESH)
			{
				AudioManager.playOneShot(AudioManager.Instance.getAudioBank().sfxPowerupModeEntered);
			}

			//deselect all other powerups
			deselectAllPowerupButtons();
			// Dimming comes after deselection because turning a sibling off runs its
			// unDimAllOtherButtons, which would restore full alpha on buttons dimmed here.
			dimAllOtherButtons();
			Vector2 btnPos = getRectTransform().anchoredPosition;
			// Raised 15 units while active; the exit branch and setInteractableState put it back
			// to 0.
			btnPos.y = 15f;
			getRectTransform().anchoredPosition = btnPos;
			PuzzleGameManager.Instance.enterPowerupMode(this.powerup, isTutorialMode);
			button.image.color = normalButtonColor;
		}
		else
		{
      if (powerup != GamePowerUp.REFRESH)
      {
        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
      }
			//re-enable all other powerup buttons
			unDimAllOtherButtons();
			PuzzleGameManager.Instance.exitPowerupMode();
      button.image.color = normalButtonColor;
      Vector2 btnPos = getRectTransform().anchoredPosition;
			btnPos.y = 0f;
			getRectTransform().anchoredPosition = btnPos;
		}
		// The flip comes last so that both branches test the state from before the click.
		isToggledOn = !isToggledOn;
	}

	void deselectAllPowerupButtons()
	{
		// The siblings found here include this button, which is skipped because it is not yet
		// toggled on.
		PowerupButton[] siblingPButtons = transform.parent.gameObject.GetComponentsInChildren<PowerupButton>();
		for(int i=0;i< siblingPButtons.Length; i++)
		{
			if(siblingPButtons[i].button.IsInteractable() && siblingPButtons[i].isToggledOn)
			{
				siblingPButtons[i].OnClick();
			}
		}
	}

	void dimAllOtherButtons()
	{
		PowerupButton[] siblingPButtons = transform.parent.gameObject.GetComponentsInChildren<PowerupButton>();
		for(int i=0;i< siblingPButtons.Length; i++)
		{
			if(siblingPButtons[i] != this)
			{
				siblingPButtons[i].dimButton(true);
			}
		}
	}

	void unDimAllOtherButtons()
	{
		PowerupButton[] siblingPButtons = transform.parent.gameObject.GetComponentsInChildren<PowerupButton>();
		for(int i=0;i< siblingPButtons.Length; i++)
		{
			if(siblingPButtons[i] != this)
			{
				siblingPButtons[i].dimButton(false);
			}
		}
	}

	/// <summary>
	/// Changes only alpha (0.5 when dimmed, 1 when restored) and keeps the current colour.
	/// </summary>
	public void dimButton(bool isDim)
	{
		Color c = button.image.color;
		c.a = isDim ? 0.5f : 1.0f;
		button.image.color = c;
	}

	public void OnDeselect(BaseEventData eventData)
	{
	}
	#endregion

	/// <summary>
	/// Resets the toggle and raised position without calling exitPowerupMode or undimming siblings.
	/// An unavailable button only gets the dim icon colour, while an interactable one also gets its
	/// sprite, background and counter colours back.
	/// </summary>
	public void setInteractableState(bool isInteractable)
	{
		if(isInteractable)
		{
			button.image.sprite = defaultButtonImage;
      button.image.color = normalButtonColor;
      icon.color = Color.white;
            if (counter != null)
            {
              counter.color = normalButtonColor;
            }
		}
		else
		{
            icon.color = expendedButtonImageColor;
        }
        isToggledOn = false;
    Vector2 btnPos = getRectTransform().anchoredPosition;
    btnPos.y = 0f;
    getRectTransform().anchoredPosition = btnPos;
    button.interactable = isInteractable;
	}

	public void setCounter(int count)
	{
		if(counter == null)
		{
			return;
		}
		// The counter shows only for counts above one: 3 shows x3, while 1 or 0 hides it.
		if(count > 1)
		{
			counter.text = "x" + count;
			counter.gameObject.SetActive(true);
		}
		else
		{
			counter.gameObject.SetActive(false);
		}
	}

	public void bounce()
	{
		// Completing the running punch first returns the button to its rest position, so repeated
		// bounces don't start from a mid-punch offset.
		if(buttonTween != null)
		{
			buttonTween.Complete();
		}
		buttonTween = transform.DOPunchPosition(new Vector3(0, 28f, 0f), 0.35f, 10, 0.25f);
	}
}
