using UnityEngine;
using UnityEngine.SocialPlatforms;
#if UNITY_STANDALONE_WIN || UNITY_WINRT || UNITY_ANDROID
using GooglePlayGames;
#endif
#if UNITY_IOS || UNITY_STANDALONE_OSX
using UnityEngine.SocialPlatforms.GameCenter;
#endif
using System.Collections.Generic;
using System;

public class GameCenterController : MonoBehaviour {
	static bool GameCenterActivated = false;
	public bool AchievementsLoaded{ set; get;}
	public static bool AuthenticationWorked{ set; get;}
	IAchievement[] theAchievements;
	PersistentScript theAppInfos;

	Dictionary<string, string> nameCacheAndroid = new Dictionary<string, string> {
		{"Crate Idea", "YOUR_ACHIEVEMENT_ID_CRATE_IDEA"},
		{"Local Colour", "YOUR_ACHIEVEMENT_ID_LOCAL_COLOUR"},
		{"Hedge Your Bets", "YOUR_ACHIEVEMENT_ID_HEDGE_YOUR_BETS"},
		{"Sell Out", "YOUR_ACHIEVEMENT_ID_SELL_OUT"},
		{"Tug of War", "YOUR_ACHIEVEMENT_ID_TUG_OF_WAR"},
		{"Folk Hero", "YOUR_ACHIEVEMENT_ID_FOLK_HERO"},
		{"Hidden Object", "YOUR_ACHIEVEMENT_ID_HIDDEN_OBJECT"},
		{"Great Gamer of the Sea", "YOUR_ACHIEVEMENT_ID_GREAT_GAMER_OF_THE_SEA"},
		{"Feedback Loop", "YOUR_ACHIEVEMENT_ID_FEEDBACK_LOOP"},
		{"Junk Junkie", "YOUR_ACHIEVEMENT_ID_JUNK_JUNKIE"},
		{"Mood Swings", "YOUR_ACHIEVEMENT_ID_MOOD_SWINGS"},
		{"Borrower", "YOUR_ACHIEVEMENT_ID_BORROWER"},
		{"Take Flight", "YOUR_ACHIEVEMENT_ID_TAKE_FLIGHT"},
		{"Bang! Bang!", "YOUR_ACHIEVEMENT_ID_BANG_BANG"},
		{"Man Perch", "YOUR_ACHIEVEMENT_ID_MAN_PERCH"},
		{"Headstones", "YOUR_ACHIEVEMENT_ID_HEADSTONES"},
		{"Old Geyser", "YOUR_ACHIEVEMENT_ID_OLD_GEYSER"},
		{"Conversationalist", "YOUR_ACHIEVEMENT_ID_CONVERSATIONALIST"},
		{"New Navigator", "YOUR_ACHIEVEMENT_ID_NEW_NAVIGATOR"},
		{"Timewaster", "YOUR_ACHIEVEMENT_ID_TIMEWASTER"}
	};
			

	private bool IsKindle()
	{
		if (Application.platform != RuntimePlatform.Android) {
			return false;
		}
		AndroidJavaClass clazz = new AndroidJavaClass ("android.os.Build");
		string manufacturer = clazz.GetStatic<string>("MANUFACTURER").ToLower();
		if (manufacturer.Contains ("amazon")) {
			return true;
		}
		return false;
	}

	void Start()
	{
		GameObject steamControllerObject = GameObject.Find ("SteamControllerObject");
		if (steamControllerObject) {
			steamControllerObject.SetActive (false);
		}

		GameObject persistentSettings = GameObject.Find ("PersistentSettings");
		if (persistentSettings) {
			theAppInfos = persistentSettings.GetComponent<PersistentScript>();
		}

		GameCenterActivated = PersistentScript.IsGameCenterActivatedStatic ();
		// Activate the Google Play Games platform
		GooglePlayGames.PlayGamesPlatform.Activate ();
		if (GameCenterActivated) {
			DoLogin ();
		} 
	}

	void Awake() {
		// don't destroy on load
		DontDestroyOnLoad(transform.gameObject);
	}

	public bool GameCenterStillActive()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();
	}

	public static bool GameCenterStillActiveStatic()
	{
		return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();
	}

	public void SetGameCenterActivated(bool active) {
		GameCenterActivated = active;
		theAppInfos.SetGameCenterActive (active);
		if (active && !AuthenticationWorked) {
			DoLogin ();
		}
	}

	public bool GetGameCenterActive()
	{
		GameCenterActivated = PersistentScript.IsGameCenterActivatedStatic ();
		return GameCenterActivated;
	}
	public static bool GetGameCenterActiveStatic()
	{
		return PersistentScript.IsGameCenterActivatedStatic ();
	}

	// not active and don't want to be
	public void DeactivateGameCenter()
	{
		theAppInfos.SetGameCenterActive (false);
		GameCenterActivated = false;
		AuthenticationWorked = false;
	}


	public static bool IsGameCenterActive()
	{
		return GameCenterActivated && AuthenticationWorked;
	}

	public void DoLogin()
	{
		Debug.Log ("Logging into Game-Services");
		if (!IsKindle() && GameCenterActivated) {
			Social.localUser.Authenticate(ProcessAuthentication);
		}
	}

	void ProcessAuthentication (bool success) {
		if(success) {
			Debug.Log ("Authenticated, checking achievements");
			AuthenticationWorked = true;
			Social.LoadAchievements(ProcessLoadedAchievements);
		} else {    
			Debug.Log ("Failed to authenticate");
			if (theAppInfos) {
				theAppInfos.SetGameCenterActive (false);
				GameCenterActivated = false;
				AuthenticationWorked = false;
			}
		}
	}

	void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		} else {
			int numAchievementsGot = 0;
			bool includeTimewaster = true;
			theAchievements = achievements;
			AchievementsLoaded = true;
			Debug.Log ("Got " + theAchievements.Length + " achievements");

			List<string> reportMeAchName = new List<string> ();
			foreach (IAchievement ach in theAchievements) {
				string achName = ach.id;
				achName = SearchAchievementAndroid (achName);
				if (achName.Contains ("_")) {
					// didn't get string, so send it default
					achName = achName.Replace ("_", " ");
				}
				bool iShouldReportMe = PlayerPrefs.GetInt ("reportAchievement_" + achName, 0) == 1;
				if (iShouldReportMe) {
					numAchievementsGot++;
				}
				if (achName.Contains ("imewast")) {
					if (!iShouldReportMe) {
						includeTimewaster = false;
					}
				}
				// if we haven't reported this yet, then we should report it now
				if (!ach.completed && iShouldReportMe) {
					reportMeAchName.Add (achName);
				}
			}
			// if we got them all already
			if (numAchievementsGot >= 19 && !includeTimewaster) {
				reportMeAchName.Add ("Timewaster");
				PlayerPrefs.SetInt ("reportAchievement_Timewaster", 1);
			}
			if (reportMeAchName.Count > 0) {
				foreach (string reportedAch in reportMeAchName) {
					ReportAchievement (reportedAch);
					Debug.Log ("post-reporting " + reportedAch);
				}
			}
		}
	}

	void ProcessAchievementDescriptions (IAchievementDescription[] achievements)
	{
		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		} else {
			AchievementsLoaded = true;
			List<string> reportMeAchName = new List<string> ();
			foreach (IAchievementDescription ach in achievements) {
				string achName = ach.id;
				if (achName.Contains ("_")) {
					// didn't get string, so send it default
					achName = achName.Replace ("_", " ");
				}
				achName = SearchAchievementAndroid (achName);
				Debug.Log ("Desc: " + ach.id + " " + achName);

				int foundContains = 0;
				bool iShouldReportMe = PlayerPrefs.GetInt ("reportAchievement_" + achName, 0) == 1;
				Debug.Log ("got " + achName + " " + iShouldReportMe);
				if (iShouldReportMe) {
					if (theAchievements == null || theAchievements.Length == 0) {
						reportMeAchName.Add (achName);
					} else {
						foreach (IAchievement doneAch in theAchievements) {
							if (doneAch.id.Equals (achName) || doneAch.id.Equals (ach.id)) {
								foundContains++;
							}
						}
						if (foundContains == 0) {
							reportMeAchName.Add (achName);
						}
					}
				}

			}
			if (reportMeAchName.Count > 0) {
				foreach (string reportedAch in reportMeAchName) {
					ReportAchievement (reportedAch);
					Debug.Log ("post-reporting " + reportedAch);
				}
			}
		}
	}

	public void ShowAchievementUI()
	{
		if (GameCenterActivated) {
			Social.ShowAchievementsUI ();
		}
	}

	public void ReportAchievement(string achievementName, bool localizedName = false)
	{
		Debug.Log ("reporting " + achievementName+ " " + AuthenticationWorked + " " + GameCenterActivated);
		if (AuthenticationWorked && GameCenterActivated) {
			// only report if we don't have it yet
			bool foundIt = false;
			if (theAchievements != null && theAchievements.Length > 0) {
				foreach (IAchievement ach in theAchievements) {
					if (ach.id.Equals (achievementName)) {
						if (ach.completed) {
							foundIt = true;
						}
					}
				}
			}

			if (!foundIt) {
				achievementName = ReplaceAchievementiOSToAndroid(achievementName);
				if (achievementName.Equals(string.Empty)) {
					return;
				}

				if (achievementName.Contains (" ")) {
					achievementName = achievementName.Replace (" ", "_");
				}
				Social.ReportProgress (achievementName, 100.0, (bool result) => {
					if (result) {
						Debug.Log ("Successfully reported achievement progress: "+achievementName);
					} else {
						Debug.Log ("Failed to report achievement");
					}
				});
			}
		}
	}

	string ReplaceAchievementiOSToAndroid(string achievementName)
	{
		if (nameCacheAndroid.ContainsKey (achievementName)) {
			return nameCacheAndroid [achievementName];
		}
		return string.Empty;
	}

	string SearchAchievementAndroid(string achievementName)
	{
		foreach (string a in nameCacheAndroid.Keys) {
			string b = nameCacheAndroid [a];
			if (b.Equals (achievementName)) {
				return a;
			}
		}
		return achievementName;
	}
}
