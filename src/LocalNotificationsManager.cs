/*
 * Schedules Android local notifications through EtceteraAndroid and stores each returned id in the
 * player's saved data, so removeAllNotifications can later cancel every stored id and empty the
 * list. The manager is a singleton that the accessor creates on first use and that survives scene
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class LocalNotificationsManager : MonoBehaviour {

	// Singleton instance
	private static	LocalNotificationsManager	instance			= null;
	
	// Singleton instance accessor
	public static LocalNotificationsManager Instance {
		get
		{
			// If instance has NOT yet been instantiated ...
			if (instance == null)
			{
				GameObject obj = new GameObject();
				instance = obj.AddComponent<LocalNotificationsManager>();
				obj.name = "singleton_localnotificationsmanager";
				DontDestroyOnLoad(obj);
			}		
			
			return instance;
		}
	}

	void Awake() {
		// this instance is already initialized by accessing the singleton.
		// just need to destroy the gameobject that the awake() is attached to.
		if(instance) {
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	void OnEnable() {
		
	}

	void Start() {
		
	}

	void Update() {
		
	}
	
// Local notification methods
	public int scheduleNotification(string title, string subtitle, string tickerText, long secondsFromNow) {
		AndroidNotificationConfiguration config = new AndroidNotificationConfiguration(secondsFromNow, title, subtitle, tickerText);
		config.smallIcon = "notif_icon_white_lollipop";
		
		int localNotificationId = EtceteraAndroid.scheduleNotification(config);
		
		PlayerDataManager pdm = PlayerDataManager.Instance;
		// Player data may not hold a list yet, so one is created before the first id is added.
		if(pdm.playerData.localReminderNotificationId == null) {
			pdm.playerData.localReminderNotificationId = new List<int>();
		}
		
		pdm.playerData.localReminderNotificationId.Add(localNotificationId);
		// The new id is saved right after it is added, not left only in memory.
		pdm.savePlayerData();
		return localNotificationId;
	}

	public void removeAllNotifications() {		
		PlayerDataManager pdm = PlayerDataManager.Instance;
		if(pdm.playerData.localReminderNotificationId != null) {
			for(int i = 0; i < pdm.playerData.localReminderNotificationId.Count; i++) {
				EtceteraAndroid.cancelNotification(pdm.playerData.localReminderNotificationId[i]);
			}			
			// The list is emptied rather than set to null, so a later scheduleNotification adds to
			// it directly.
			pdm.playerData.localReminderNotificationId.Clear();
		}
	}
}
