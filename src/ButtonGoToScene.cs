using UnityEngine;

public class ButtonGoToScene : MonoBehaviour
{
	public AudioClip clip;
	public string goToScene;

	// Use this for initialization
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Plays the generic button sound, skipped when SFX is off, then requests the scene swap.
	/// Virtual so subclasses can override it.
	/// </summary>
	public virtual void OnClick()
	{
		AudioManager.playOneShot(AudioManager.Instance.getAudioBank().uiGenericButton);
		MainLoader.Instance.swapSceneWithTransition(goToScene);
	}
}
