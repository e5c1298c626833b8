using UnityEngine;

public class IconSpinner : MonoBehaviour {
	
	public GameObject spinIcon;
	public Vector3 to = Vector3.zero;
	public bool isLoop;
	public float duration;
	private float timer;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isLoop || timer < duration) {
			// Angles grow as timer × to, so to is degrees per second; for example, to.z = 90 turns
			// 90° after 1 s.
			spinIcon.transform.localRotation = Quaternion.Euler(timer * to.x, timer * to.y, timer * to.z);
		}
		
		timer += Time.deltaTime;
		if(duration == 0 && timer > 1.0f) timer = 0;
	}
}
