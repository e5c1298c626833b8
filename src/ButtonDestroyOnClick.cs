using UnityEngine;

/// <summary>
/// Removes, or only hides, a target object when clicked; with no target it acts on its own object.
/// </summary>
public class ButtonDestroyOnClick : MonoBehaviour
{
	public GameObject obj;
	public bool isDisableInstead;

	// Use this for initialization
	private void Start ()
	{
		if (obj == null)
		{
			obj = gameObject;
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
	
	}
	
	public void OnClick()
	{
		if (obj != null)
		{
			if (isDisableInstead == false)
				Destroy(obj);
		    else
		        obj.SetActive(false);
		}
	}
}
