/*
 * Exercises dialogs and the system modal at startup. Start initializes DOTween, loads player data
 * and calls the helper's Update, then opens a two-button dialog. That dialog's close handler logs
 * the pressed button and opens a single-button tip dialog. Meanwhile a coroutine shows a modal
 * message after one second and removes it two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Test : MonoBehaviour
{
	
	// Use this for initialization
	private void Start ()
	{
        DOTween.Init();

		// PlayerDataManager
		PlayerDataManager lm_playerDataManager = PlayerDataManager.Instance;
		lm_playerDataManager.loadPlayerData();
		
		DrararioHelper.Instance.Update();
		
		DialogManager.Instance.showMessageDualButtons("Did You Know?",
		                                              "Did you can that or did we mowed the mat for the cat has yet to bag the leeks and I have to go water the papers now.\n\nYet another conundrum. Shall we?",
		                                              "Yes", "No", this.onDialogClose);
		StartCoroutine(co1());
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so these 1- and 2-second delays stretch or shrink with
	/// Time.timeScale.
	/// </summary>
	public IEnumerator co1()
	{
		yield return new WaitForSeconds(1);
		SystemModalManager.Instance.showMessage("Maximizing cuddly margins...\n\nPlease Wait...");
		yield return new WaitForSeconds(2);
		SystemModalManager.Instance.deleteMessage();
	}

	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	private void onDialogClose(int buttonIndex, string buttonText)
	{
		DrararioHelper.Log(" Button Index is " + buttonIndex +
		               " and text is '" + buttonText + "'");
		DialogManager.Instance.showMessage("Tip of the Day",
		                                   "Giraffes like to surf the moon waves while wearing iron pants. Haha!");
	}
	
	private void onDialogClose2()
	{
		DialogManager.Instance.showMessageDualButtons("ASD", "asddasda", "Yes", "No", null);
	}

}
