/*
 * Holds the ordered tile colour list and serves entries by index, as a singleton created on first
 * access.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileColourBank : MonoBehaviour {

	public List<TileColor> colorList;
	private Dictionary<int, TileColor> colorDict;

	public float innerWidth = 0.87f;
	
	// SINGLETON
	private static TileColourBank instance = null;
	/// <summary>
	/// Creating the prefab runs its Awake, which sets instance before it is returned; the object
	/// then persists across scene loads.
	/// </summary>
	public static TileColourBank Instance {
		get {
			if(instance == null){
				GameObject bankObj = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/Game/Puzzles/TileColourBank");
				bankObj.name = "singleton_tilecolorbank";
				DontDestroyOnLoad (bankObj);
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}
	
	void OnDestroy() {
		instance = null;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Builds the index map on first use, so later changes to colorList are not seen. An index
	/// outside the list returns null.
	/// </summary>
	public TileColor getTileColorByValue(int val){
		if (colorDict == null) {
			colorDict = new Dictionary<int, TileColor> ();
			for (int i = 0; i < colorList.Count; i++) {
				colorDict.Add (i, colorList [i]);
			}
		}

		if (colorDict.ContainsKey (val)) {
			return colorDict [val];
		}

		return null;
	}

	public int getColorQuantity(){
		return colorList.Count;
	}

}
