using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Centralized player saved and Transient playerdata in a non Monobehaviour
///   class
/// </summary>
public class PlayerData{

	//---------------------------------------------------
	// Serialized Game State Data
	//---------------------------------------------------
	public int trackerLifetimeVidAds = 0;
	public int powerupUsageBomb = 0;
	public int powerupUsageClone = 0;
	public int powerupUsageRefresh = 0;
	//used for notifications
	public int headstartRoundsWithout = 5;
	public bool isTutorialComplete = false;
	/// <summary>
	/// Stays null until something assigns it, so check for null before reading it.
	/// </summary>
	public List<int> localReminderNotificationId{get;set;}
	/// <summary>
	/// Starts empty rather than null, unlike the two fields below it, which start null.
	/// </summary>
	public string facebookName = string.Empty;
	public string facebookID;
	public string settingLanguage;
	public bool settingBGM = true;
	public bool settingSFX = true;
	//is this a New Player
	public bool isNewPlayer = true;
	//do we have a queued banner ad to show on the next Post Game Row
	public bool isPostGameAdQueued = false;
	public string miscMetaDataFlag = null;	

	/// <summary>
	/// Does nothing, so a new instance holds only the field defaults above; none of these fields
	/// are loaded here.
	/// </summary>
	public PlayerData(){

	}

}
