using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// Keeps a stack of open modals where only the top one is active. Button handlers sit in two
/// separate last-in-first-out lists, one for single and one for dual modals, and are popped when a
/// modal closes.
/// </summary>
public class DialogManager : MonoBehaviour {
	
	/// <summary>
	/// This is static so secondary dialogs can register without the manager object existing. The
	/// back key closes them one at a time, newest first.
	/// </summary>
	private static List<SecondaryDialog> secondaryDialog = new List<SecondaryDialog>();
	
	private CanvasGroup dialogRootCanvasGroup, uiRootCanvasGroup;
	private Image dimmer;
	private Tweener dimmerTweener;
	
	#region Singleton Instantiation
	private static DialogManager _instance = null;
	
	
	// Instance
	public static DialogManager Instance {
		get
		{
			// If instance has NOT yet been instantiated ...
			if (_instance == null)
			{
				// AddComponent runs Awake immediately, while _instance is still null, so Awake
				// keeps this object. DontDestroyOnLoad keeps the dialog stack across scene loads.
				GameObject obj = new GameObject();
				_instance = obj.AddComponent<DialogManager>();
				obj.name = "singleton_dialogmanager";
				DontDestroyOnLoad(obj);
			}
			
			// Always determine if dialog dimmer should be hidden
			_instance.determineDimmerHideState();
			
			return _instance;
		}
	}

	void Awake() {
		// Although DialogManager is a singleton gameobject, however there should be ways
		// that it gets destroyed and re-instantiated during the lifetime of the app.
		// When this occurs, _instance will not be null, so this Awake() will destroy the newly
		// instantiated gameobject and rely on the old one (which is a singleton), instead.
		if(_instance) {
			Destroy(gameObject);
			return;
		}
		
		_instance = this;
	}
	#endregion
	/// <summary>
	/// List variable containing dialog modal instances (if any).
	/// </summary>
	public List<GameObject> dialogStack = new List<GameObject>();
	
	// Declare lists to hold function-callbacks for button clicks (from dialog modals).
	private List<Action> dialogBoxSingleEventList = new List<Action>();
	private List<Action<int, string>> dialogBoxDualEventList = new List<Action<int, string>>();//  Should ideally be a map<modalInstance, functionRef>
		
	/// <summary>
	/// Determines whether the dialog dimmer should be hidden or not.
	/// </summary>
	public void determineDimmerHideState() {
		
		// If no more active dialog modal, set dialog dimmer overlay to inactive (safe from null)
		if(getDialogCount() <= 0) {
			// Retrieve dimmer
			GameObject tmp = GameObject.FindGameObjectWithTag("DialogDimmer");
			// With no dialog open, the dimmer is looked up again by tag, so a dimmer from a newly
			// loaded scene replaces an old reference.
			if(tmp != null) {
				_instance.dimmer = tmp.GetComponent<Image>();
			}
			

			_instance.toggleDialogDimmer(false);
		}
	}

	/// <summary>
	/// Initialize
	/// </summary>
	void Start() {
		
	}

	/// <summary>
	/// Update - called every frame.
	/// </summary>
	void Update ()  {
		
	}

	/// <summary>
	/// Finds the CanvasGroup instance inside the Dialog Modal's root container. This allows
	/// us to toggle raycast if needed (i.e. turn it off when the dialog goes transluscent)
	/// </summary>
	void searchForCanvasGroup() {
		// Only the first CanvasGroup under each tagged root is used. If a tag is absent, the field
		// stays null and the next toggle searches again.
		GameObject tmp = GameObject.FindGameObjectWithTag("Dialog Root");
		if(tmp != null) {
			dialogRootCanvasGroup = tmp.GetComponentInChildren<CanvasGroup>();				
		}
		
		GameObject tmp2 = GameObject.FindGameObjectWithTag("UI Root");
		if(tmp2 != null) {
			uiRootCanvasGroup = tmp2.GetComponentInChildren<CanvasGroup>();				
		}
	}

	/// <summary>
	/// Instantiates a visual prefab and assigns callback's events and set the prefab as
	/// a child of "Dialog Root".
	/// </summary>
	/// <returns>
	/// The single modal.
	/// </returns>
	/// <param name='prefabName'>
	///	The GameObject prefab to load.
	/// </param name='parentAnchorObjectTag'>
	/// An active GameObject in a scene, that the prefab will attach itself to as child.
	/// </param>
	/// <param name='eventHandler'>
	/// Function handler for the button click.
	/// </param>
	GameObject createSingleModal(string prefabName, string parentAnchorObjectTag, Action eventHandler = null) {
		// Bet you thought this code could omit the try-catch block ...
		// well it can't ... so uber-safe still !
		try {
			GameObject dialogUIRoot = GameObject.FindGameObjectWithTag(parentAnchorObjectTag);
			
			// When the anchor tag is not in the scene, nothing is pushed and null is returned, so
			// callers must check the result.
			if(dialogUIRoot == null) return null;
			
			GameObject dialogModalInstance = DrararioHelper.Instance.createGameObjectPrefab ("Prefabs/DialogModals/" + prefabName, dialogUIRoot.transform);
			dialogModalInstance.transform.localScale = Vector3.one;

			
			// Register delegate function to handle callback processing after button is clicked in dialog box
			// For single-button modals, this will gracefully destroy the said modal.
            DialogButton dbButton = dialogModalInstance.GetComponentInChildren<DialogButton>();
			// Index 0 marks the button that the back key presses in closeTopMostDialog.
			dbButton.buttonIndex = 0;
			dbButton.callback = new onDialogButtonClick( onSingleButtonDialogClose );
									

			// Register event handler, will be handling button click from visual prefab.
			dialogBoxSingleEventList.Add(eventHandler);

			// Older dialogs are hidden but kept on the stack. The dimmer is left alone because the
			// caller turns it on right after.
			hideAllDialogs(false);
			dialogStack.Add (dialogModalInstance);
			
			return dialogModalInstance;		
		}
		catch(Exception ex) {
			DrararioHelper.LogError("SingleModalException: " + ex.ToString());			
			return null;
		}
	}

	/// <summary>
	/// Create a dual modal and assign callbacks. This is safe in instances
	/// where dialog box has less than two buttons (as long as prefab has a button at index 0)
	/// </summary>
	/// <param name='prefabName'>
	/// Prefab name.
	/// </param>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='buttonLabel1'>
	/// Button label1.
	/// </param>
	/// <param name='buttonLabel2'>
	/// Button label2.
	/// </param>
	/// <param name='eventHandler'>
	/// Event handler.
	/// </param>
	GameObject createDualModal(string prefabName, string title, string body, string buttonLabel1, string buttonLabel2, Action<int , string> eventHandler, string parentAnchorObjectTag = "Dialog Root") {
		// Bet you thought this code could omit the try-catch block ...
		// well it can't ... so uber-safe still !
		try {
			GameObject dialogUIRoot = GameObject.FindGameObjectWithTag(parentAnchorObjectTag);
			
			if(dialogUIRoot == null) return null;	
			
			GameObject dialogModalInstance = DrararioHelper.Instance.createGameObjectPrefab ("Prefabs/DialogModals/" + prefabName, dialogUIRoot.transform);	
			dialogModalInstance.transform.localScale = Vector3.one;

			
			// Buttons are numbered in the order GetComponentsInChildren returns them. The first
			// gets buttonLabel1, every later one gets buttonLabel2, and the index is passed to the
			// handler.
			DialogButton[] dbButton = dialogModalInstance.GetComponentsInChildren<DialogButton>();
			
			try {
				// Register delegate function to handle callback processing after button is clicked in dialog box
				for(int i = 0; i < dbButton.Length; i++) {
				     if(i == 0) {
				     	dbButton[i].buttonText = buttonLabel1;
				     }
				     else {
				     	dbButton[i].buttonText = buttonLabel2;
					 }
					 
				     dbButton[i].buttonIndex = i;
				     dbButton[i].callback = new onDialogButtonClick( onDualButtonDialogClose );
				}
			}
			
			catch(NullReferenceException) {
				// Dialog box does NOT have the required number of buttons !
				DrararioHelper.LogError("9001: An error occur in initializing buttons for the dialog box.");			
			}
			
			
			// Register event handler, will be handling button click from visual prefab.
			dialogBoxDualEventList.Add(eventHandler);

			hideAllDialogs(false);
			dialogStack.Add(dialogModalInstance);
			
			return dialogModalInstance;		
		}
		catch(Exception ex) {
			DrararioHelper.LogError("DualModalException: " + ex.ToString());
			return null;
		}
	}

	/// <summary>
	/// Displays the message, fires a function handler after close.
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	public void showMessage(string title, string body)
	{
		showMessage(title, body, "Dialog Root", null);
	}
	
	/// <summary>
	/// Displays the message with a fnction handler for close event
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='eventHandler'>
	/// Event handler.
	/// </param>
	public void showMessage(string title, string body, Action eventHandler) {
		showMessage(title, body, "Dialog Root", eventHandler);
	}

	/// <summary>
	/// Displays the message.
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='eventHandler'>
	/// Event handler.
	/// </param>
	public void showMessage(string title, string body, string parentAnchorObjectTag, Action eventHandler = null) {
		GameObject dialogModalInstance = createSingleModal("DialogModal_Single", parentAnchorObjectTag, eventHandler);
		
		if(dialogModalInstance != null) {
			DialogBox dbx = dialogModalInstance.GetComponentInChildren<DialogBox>();
			dbx.updateInfo(title, body);
			
			toggleDialogDimmer(true);           
            
            StartCoroutine(animateBounce(dialogModalInstance.transform as RectTransform));
		}
		
	}
	
	/// <summary>
	/// Displays a modal with two buttons options.
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='buttonLabel1'>
	/// Button label1.
	/// </param>
	/// <param name='buttonLabel2'>
	/// Button label2.
	/// </param>
	/// <param name='eventHandler'>
	/// Event handler.
	/// </param>
	public void showMessageDualButtons(string title, string body, string buttonLabel1, string buttonLabel2, Action<int, string> eventHandler) {		
		showMessageDualButtons(title, body, buttonLabel1, buttonLabel2, "Dialog Root", eventHandler);
	}
	
	/// <summary>
	/// Displays a modal with two buttons options.
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='body'>
	/// Body.
	/// </param>
	/// <param name='buttonLabel1'>
	/// Button label1.
	/// </param>
	/// <param name='buttonLabel2'>
	/// Button label2.
	/// </param>
	/// <param name='eventHandler'>
	/// Event handler.
	/// </param>
	public void showMessageDualButtons(string title, string body, string buttonLabel1, string buttonLabel2, string parentAnchorObjectTag, Action<int, string> eventHandler) {		
		GameObject dialogModalInstance = createDualModal("DialogModal_Dual", title, body, buttonLabel1, buttonLabel2, eventHandler, parentAnchorObjectTag);
		
		if(dialogModalInstance != null) {
			DialogBox dbx = dialogModalInstance.GetComponentInChildren<DialogBox>();
			dbx.updateInfo(title, body);
			
			toggleDialogDimmer(true);
            StartCoroutine(animateBounce(dialogModalInstance.transform as RectTransform));
		}		
	}
	
	/// <summary>
	/// Order is: destroy the top modal, reveal the one below, then run the handler. A handler that
	/// opens another dialog therefore pushes it above the revealed one, which hideAllDialogs hides
	/// again.
	/// </summary>
	private void onSingleButtonDialogClose(int buttonIndex, string buttonText) {
		if(dialogStack.Count > 0) {
			// DestroyImmediate removes the object within this frame, before showRemainingDialogs
			// and the handler run.
			GameObject.DestroyImmediate(dialogStack[dialogStack.Count - 1]);
			dialogStack.RemoveAt(dialogStack.Count - 1);
	
			// This starts a fade-out. If a dialog remains, showRemainingDialogs kills this tween
			// and fades back in.
			toggleDialogDimmer(false);
			
			// Reveal previous modal instance (if any)
			showRemainingDialogs();
		}
		
		// Single and dual handlers come from separate lists, so this pops the newest single
		// handler even when a dual modal was opened later.
		if(dialogBoxSingleEventList.Count > 0) {
			Action clickButtonEvent = dialogBoxSingleEventList[(dialogBoxSingleEventList.Count - 1)];
			dialogBoxSingleEventList.RemoveAt(dialogBoxSingleEventList.Count - 1);
            if(clickButtonEvent != null)
			    clickButtonEvent();
		}
	}
	
	/// <summary>
	/// Same order as the single close. Here the handler receives the clicked button's index and
	/// label.
	/// </summary>
	private void onDualButtonDialogClose(int buttonIndex, string buttonText) {
		if(dialogStack.Count > 0) {
			GameObject.DestroyImmediate(dialogStack[dialogStack.Count - 1]);
			dialogStack.RemoveAt(dialogStack.Count - 1);
	
			toggleDialogDimmer(false);
			
			// Reveal previous modal instance (if any)
			showRemainingDialogs();
		}
		if(dialogBoxDualEventList.Count > 0) {
			Action<int, string> clickButtonEvent = dialogBoxDualEventList[(dialogBoxDualEventList.Count - 1)];
			dialogBoxDualEventList.RemoveAt(dialogBoxDualEventList.Count - 1);
            if (clickButtonEvent != null)
			    clickButtonEvent(buttonIndex, buttonText);
		}
	}

	/// <summary>
	/// Toggles the dialog dimmer and fades it out of view.
	/// </summary>
	public void toggleDialogDimmer(bool isVisible) {
		if(dimmer == null) {
			GameObject tmp = GameObject.FindGameObjectWithTag("DialogDimmer");
			if(tmp != null) {
				dimmer = tmp.GetComponent<Image>();
			}
		}

		if(isVisible) {   
			Debug.Log("dim and show dialog");

			if(dialogRootCanvasGroup == null) searchForCanvasGroup();
			if(dialogRootCanvasGroup != null) { 
				dialogRootCanvasGroup.blocksRaycasts = true;
			}

			// Killing the running tween stops a pending fade-out's OnComplete from deactivating
			// the dimmer after it is shown again.
			if(dimmerTweener != null) dimmerTweener.Kill();
			if(dimmer == null) return;
			dimmer.gameObject.SetActive(true);	
			// Fades to black at 78% opacity over 0.5 s.
			dimmerTweener = dimmer.DOColor(new Color(0f, 0f, 0f, .78f), 0.5f);
			
		}
		else {   	
			Debug.Log("fade out dialog now");

			if(dialogRootCanvasGroup == null) searchForCanvasGroup();
			if(dialogRootCanvasGroup != null) {
				// With raycasts off, touches pass through the dialog root to the UI beneath.
				dialogRootCanvasGroup.blocksRaycasts = false;
			}
			
			if(dimmerTweener != null) dimmerTweener.Kill();
			if(dimmer == null) return;
			// The dimmer is deactivated only once the 0.5 s fade reaches alpha 0.
			dimmerTweener = dimmer.DOColor(new Color(0f, 0f, 0f, 0f), 0.5f).OnComplete(()=>{
																				dimmer.gameObject.SetActive(false);});
			
			
		}
	}
	
	/// <summary>
	/// Gets the number of dialogs in the manager [memory].
	/// </summary>
	/// <returns>
	/// The dialog count.
	/// </returns>
	public int getDialogCount() {
		return dialogStack.Count;
	}
	
	/// <summary>
	/// Hides all dialog instance (if any). Does not alter the reference list.
	/// </summary>
	public void hideAllDialogs(bool affectDimmer = true) {
		// With affectDimmer set, the dimmer is toggled once per hidden dialog. Each call kills the
		// previous fade, so only the last fade-out runs.
		if(dialogStack.Count > 0) {
			foreach (GameObject dGameObject in dialogStack) {
				try {
					if(dGameObject != null) {
						dGameObject.SetActive(false);
						if(affectDimmer) toggleDialogDimmer(false);
					}
				}
				catch(Exception ex) {
					Debug.Log("Dialog Stack (Error 9002)");
				}
			}
		}
	}
	
	/// <summary>
	/// Re/shows remaining dialogs after closing one.
	/// </summary>
	public void showRemainingDialogs() {
		// Only the top entry is reactivated and lower ones stay hidden. A destroyed top entry
		// compares equal to null and is skipped.
		if((dialogStack.Count > 0) && (dialogStack[dialogStack.Count - 1] != null)) {
			dialogStack[dialogStack.Count - 1].SetActive(true);
			toggleDialogDimmer(true);
				
	        StartCoroutine(animateBounce(dialogStack[dialogStack.Count - 1].transform as RectTransform));
		}
	}
	
	/// <summary>
	/// Iterates through the dialog stack and remove any empty references. Safeguard against
	/// dialogs that have been destroyed through other means without going through the usual
	/// button-click callback sequence.
	/// </summary>
	public void trimNullsFromDialogStack() {
		// Walks backwards so RemoveAt does not shift entries not yet visited. Destroyed
		// GameObjects compare equal to null here.
		for(int i = dialogStack.Count - 1; i >= 0; i--) {
			GameObject dialogInstance = dialogStack[i];
			if(dialogInstance == null) {
				DrararioHelper.Log("   >> DialogManager.trimNullsFromDialogStack(). Trimmed reference to empty dialog at index " + i);
				dialogStack.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Closes the top-most dialog in the dialog stack. Called only in BackKey.
	/// </summary>
	public bool closeTopMostDialog() {
		bool found = false;
		
		if(getDialogCount() > 0) {
			GameObject dialogInstance = dialogStack[dialogStack.Count - 1];
			
			if(dialogInstance != null) {
				DialogButton[] dialogButtons = dialogInstance.GetComponentsInChildren<DialogButton>();
				
				if(dialogButtons != null) {
					for(int i = 0; i < dialogButtons.Length; i++) {
						// The back key acts like pressing button 0. Its callback is a close
						// handler, which pops the stack and the matching event handler.
						if(dialogButtons[i] != null && dialogButtons[i].buttonIndex == 0 && dialogButtons[i].callback != null) { 
							dialogButtons[i].callback(dialogButtons[i].buttonIndex, dialogButtons[i].buttonText);
							found = true;
						}
					}
				}
			}
			
			// With no usable button, the entry is dropped from the stack without destroying the
			// object or popping a handler.
			if(!found) {
				DrararioHelper.Log("   >> DialogManager.closeTopMostDialog(). Found & removed reference to empty dialog forcefully.");
				dialogStack.RemoveAt(dialogStack.Count - 1);
			}
		}
		
		return found;
	}
	
	public IEnumerator animateBounce(RectTransform modalRectTransform) {
		// The modal starts at quarter size and waits one frame before tweening.
		modalRectTransform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        yield return null;
        Sequence wheeee = DOTween.Sequence();
        // Runs in late update, independent of Time.timeScale, so the bounce plays while the game
        // is paused.
        wheeee.SetUpdate(UpdateType.Late, true);
		// Timeline: from 0.01 to 0.11 s it grows to 1.1 with overshoot, then from 0.10 to 0.18 s
		// it settles to 1.0.
		wheeee.Insert(0.01f, modalRectTransform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f).SetEase(Ease.OutBack));
		wheeee.Insert(0.1f, modalRectTransform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.08f).SetEase(Ease.OutSine));

        AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
	}

	#region Secondary Dialog Management

	/// <summary>
	/// Hook for the android BACK KEY
	/// </summary>	
	public static bool resolveSecondaryDialogs() {		
		if(secondaryDialog != null && secondaryDialog.Count > 0) {
			// Only the newest live entry closes per call, and null entries above it are dropped on
			// the way. It is removed before closeDialog, so an unregister from inside finds
			// nothing to remove.
			for(int i = secondaryDialog.Count - 1; i >= 0; i--) {
				if(secondaryDialog[i] == null) {
                    secondaryDialog.RemoveAt(i);
				}
				else {
					SecondaryDialog sd = secondaryDialog[i];
					secondaryDialog.RemoveAt(i);
					sd.closeDialog();
					// Returning true tells the back-key caller that a dialog was consumed.
					return true;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Registers secondary dialog
	/// </summary>
	/// <param name='diag'>
	/// Diag.
	/// </param>
	public static void registerSecondaryDialog(SecondaryDialog diag) {
		if(secondaryDialog == null) secondaryDialog = new List<SecondaryDialog>();
		secondaryDialog.Add(diag);
	}

	/// <summary>
	/// Unregisters secondary dialog
	/// </summary>
	/// <param name='diag'>
	/// Diag.
	/// </param>
	public static void unregisterSecondaryDialog(SecondaryDialog diag) {
		if(secondaryDialog == null) secondaryDialog = new List<SecondaryDialog>();
		secondaryDialog.Remove (diag);
	}
	
	#endregion

	private void hideDimmer() {
		dimmer.gameObject.SetActive(false);
	}
}
