/*
 * Shows a promotional banner in TargetImage, or a language-specific placeholder when banners are
 * disallowed, the network is not on a local area connection, the ping fails or is too slow, or
 * parsing fails. Start calls CheckForBanner, which pings a fixed host, and a fast enough reply
 * starts checkBanner along with a timeout coroutine that calls StopDownloads. checkBanner parses
 * an XML list and picks a URL other than PersistentScript.otherBanner. DownloadImage then fetches
 * or reads a cached copy of that image. Update turns the texture into a sprite once, and
 * BannerClicked opens a link built from BannerIndex.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;


public class PromoBanner : MonoBehaviour {

	public string BannerIndex;
	public GameObject LoadingObject;
	/// <summary>
	/// Stays true until Update has assigned the sprite, so the sprite is created only once.
	/// </summary>
	private bool loading = true;
	private Texture2D BannerImage;
	/// <summary>
	/// Set by DownloadImage once BannerImage holds a texture; Update and StopDownloads both read
	/// it.
	/// </summary>
	private bool bannerReady;

	public Image TargetImage;
	private bool loadBanners;
	private string otherBanner;

	public GameObject PlaceHolderDE;
	public string PlaceHolderIDDE;
	public GameObject PlaceHolder;
	public string PlaceHolderID;
	public GameObject PlaceHolderDEAndroid;
	public string PlaceHolderIDDEAndroid;
	public GameObject PlaceHolderAndroid;
	public string PlaceHolderIDAndroid;
	/// <summary>
	/// StopDownloads sets these to null, which ends the wait loops in checkBanner and DownloadImage
	/// and makes their result checks fail.
	/// </summary>
	private WWW textDownload;
	private WWW imageDownload;
	private string LinkNumberInStore = string.Empty;

	/// <summary>
	/// Recorded in Start, so the download waits measure elapsed time from the start of the whole
	/// sequence rather than from each request.
	/// </summary>
	private float startTime;
	private float timeOutTime = 6f;

	void Start () {
		if (!PersistentScript.CanBannersBeLoaded ()) {
			DisplayPlaceholder ();
		} else {
			startTime = Time.time;
			CheckForBanner ();
			loadBanners = true;
		}
	}

	public void CheckPing(string ip){
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			StartCoroutine (StartPing (ip));
		} else {
			DisplayPlaceholder ();
		}
	}

	private IEnumerator StartPing(string ip){
		// Polls in real time every 0.1 seconds, so a paused timeScale does not stall the ping.
		WaitForSecondsRealtime waitForShorterFrame = new WaitForSecondsRealtime (0.1f);
		Ping p = new Ping(ip);
		while (!p.isDone){
			yield return waitForShorterFrame;
		}
		PingFinished (p);
	}

	public void PingFinished(Ping p){
		Debug.Log ("ping " + p.time);
		// A time of -1 means no reply and flags no internet, and a reply no faster than
		// AllowedPingTime flags slow internet; both show the placeholder.
		if (p.time == -1) {
			PersistentScript.NoInternet = true;
			DisplayPlaceholder ();
		} else if (p.time < PersistentScript.AllowedPingTime) {
			// The timeout runs alongside the banner check and cancels any download still held
			// after timeOutTime seconds.
			StartCoroutine(StartTimeOut(timeOutTime));
			StartCoroutine("checkBanner",0.01f);
		} else {
			PersistentScript.SlowInternet = true;
			DisplayPlaceholder ();
		}
	}

	public void Update () {
		if(loadBanners && loading && TargetImage && bannerReady && BannerImage){
			// The sprite covers the whole texture with its pivot at the bottom-left corner.
			Sprite sprite = Sprite.Create(BannerImage,new Rect(0, 0, BannerImage.width, BannerImage.height),Vector2.zero);
			TargetImage.overrideSprite = sprite;
			loading = false;
			if(LoadingObject){
				LoadingObject.SetActive(false);
			}
		}
	}

	public void BannerClicked () {
		FollowBanner (BannerIndex);
	}

	public void StopDownloads() {
		if (textDownload != null) {
			textDownload = null;
			Debug.Log ("stopped Download");
			// Cancelling shows the placeholder only if no banner image has arrived.
			if (!bannerReady) {
				DisplayPlaceholder ();
			}
		}

		if (imageDownload != null) {
			imageDownload = null;
			Debug.Log ("stopped Download");
			if (!bannerReady) {
				DisplayPlaceholder ();
			}
		}
	}

	internal void FollowBanner(string theBannerIndex) {
		string urlToLinkTo = PersistentScript.GetURLToLinkTo ();
		// The index is appended to the base link with no separator.
		Application.OpenURL(urlToLinkTo + theBannerIndex);
	}

	public void CheckForBanner() {
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			CheckPing ("203.0.113.10");
		} else {
			DisplayPlaceholder ();
		}
	}
	public IEnumerator StartTimeOut(float timeout)
	{
		yield return new WaitForSecondsRealtime(timeout);
		StopDownloads ();
	}

	IEnumerator checkBanner() {

		string BannerURL = PersistentScript.GetBannerURL();

		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork  && !string.IsNullOrEmpty(BannerURL)) {
			
			Dictionary<string, string> UrlToNumber = new Dictionary<string, string> ();
			
			bool activeLanguage = false;
			bool numberFound = false;
			string recentNumber = "0";
			
			string systemLanguage = PersistentScript.GetStaticSystemLanguage ().ToLower ();
			textDownload = new WWW(BannerURL);
			float currentDuration = Time.time - startTime;
			while(textDownload != null && !textDownload.isDone && currentDuration < timeOutTime){
				yield return null;
			}

			if (currentDuration < timeOutTime && textDownload != null && string.IsNullOrEmpty (textDownload.error) && !textDownload.text.ToUpper().Contains("<HTML>"))  {
				try {		      
					MemoryStream mStrm = new MemoryStream(Encoding.UTF8.GetBytes (textDownload.text));
					XmlTextReader reader = new XmlTextReader (mStrm);
					while (reader.Read ()) {

						List<string> supportedLanguages = new List<string>{"de", "en"};

						string maybeUrl = reader.ReadString (); 

						if (systemLanguage.Equals (maybeUrl)) {
							activeLanguage = true;
						} else if (supportedLanguages.Contains (maybeUrl)) {
							activeLanguage = false;
						}

						// Leaving the active language clears the number, so URLs under other
						// languages are never mapped.
						if (!activeLanguage && numberFound) {
							numberFound = false;
						}

						bool urlContainsHttp = maybeUrl.Contains ("http://") || maybeUrl.Contains ("https://");

						if (activeLanguage && maybeUrl.Length >= 9 && !string.IsNullOrEmpty (maybeUrl) && !urlContainsHttp && maybeUrl != "\n" && maybeUrl != "\r" && !maybeUrl.Equals ("de") && !maybeUrl.Equals ("en") && !maybeUrl.Equals (recentNumber)) {
							recentNumber = maybeUrl;                 
							numberFound = true;
						} 

						if (activeLanguage && numberFound && urlContainsHttp) {						
							// A URL repeated under the active language makes Add throw, and the
							// catch below then shows the placeholder.
							UrlToNumber.Add (maybeUrl, recentNumber);
						}

					}
					List<string> toRemove = new List<string> ();
					foreach (KeyValuePair<string, string> found in UrlToNumber) {
						if (found.Key.Contains (".del")) {
							toRemove.Add (found.Key);	
						}
					}
					// (4) Bisher angezeigtes Banner ausschließen:
					string otherBanner = PersistentScript.otherBanner;

					// The banner shown last time is excluded, so the same one is not picked twice
					// in a row.
					if (!string.IsNullOrEmpty (otherBanner)) {
						toRemove.Add (otherBanner);
					}

					foreach (string stringToRemove in toRemove) {
						UrlToNumber.Remove (stringToRemove);
					}


					// (5) Banner in eine Liste stecken, danach werden diese zufaellig ausgesucht:

					List<string> toDisplay = new List<string> ();

					foreach (string hasBeenDisplayed in UrlToNumber.Keys) {
						toDisplay.Add (hasBeenDisplayed);
					}


					// (7) Banner ist gefunden, setze alles, damit ein download gestartet wird:
					string displayNow = string.Empty;
					int cardAtIndex = -1;
					// With two or more candidates, the integer Range picks an index below Count; a
					// single candidate is taken directly, and none leaves displayNow empty.
					if (toDisplay.Count > 1) {

						cardAtIndex = UnityEngine.Random.Range (0, toDisplay.Count);
						displayNow = toDisplay [cardAtIndex];
					} else if(toDisplay.Count == 1){
						displayNow = toDisplay [0];
					}

					if(cardAtIndex != -1){
						toDisplay.RemoveAt (cardAtIndex);
						cardAtIndex = UnityEngine.Random.Range (0, toDisplay.Count - 1);
					}

					// The number mapped to the chosen URL becomes BannerIndex, which is used for
					// the click link.
					foreach(KeyValuePair<string,string> found in UrlToNumber){
						if(found.Key.Equals(displayNow)){
							BannerIndex = found.Value;
						}
					}

					reader.Close ();

					// When nothing was chosen, no download starts and no placeholder is shown
					// here.
					if (!displayNow.Equals(string.Empty) && !BannerIndex.Equals(string.Empty)) {
						
						if (!PersistentScript.otherBanner.Equals (displayNow)) {							
							// The pick is stored before the download so that the next check
							// excludes it.
							PersistentScript.otherBanner = displayNow;
							StartCoroutine(DownloadImage (displayNow));										
						}
						else{
							StartCoroutine("checkBanner",0.1f);
						}
					} 
					
				}
				catch {
					Debug.Log ("no Internet");
					DisplayPlaceholder ();
				}
			}
			
		} else {
			DisplayPlaceholder ();
		}
	}

	void DisplayPlaceholder(){
		string language = PersistentScript.GetStaticSystemLanguage();
		// Only the Android placeholders are used: the German one when the language string is
		// exactly "DE", otherwise the generic one, and each copies its ID into BannerIndex when
		// that ID is non-empty.
		if (language.Equals("DE") && PlaceHolderDEAndroid) {
			PlaceHolderDEAndroid.SetActive (true);
			if (PlaceHolderIDDEAndroid != null && PlaceHolderIDDEAndroid != string.Empty) {
				BannerIndex = PlaceHolderIDDEAndroid;
			}
		} else if(PlaceHolderAndroid) {
			PlaceHolderAndroid.SetActive (true);
			if (PlaceHolderIDAndroid != null && PlaceHolderIDAndroid != string.Empty) {
				BannerIndex = PlaceHolderIDAndroid;
			}
		}
		if(LoadingObject){
			LoadingObject.SetActive(false);
		}
	}

	IEnumerator DownloadImage(string url) {
		string endOfUrl = Path.GetFileName(new Uri(url).LocalPath);
		if(!File.Exists(Application.persistentDataPath + "/" + endOfUrl)) {
			imageDownload = new WWW(url);
			float currentDuration = Time.time - startTime;
			while(imageDownload != null && !imageDownload.isDone && currentDuration < timeOutTime){
				yield return null;
			}
			// Only an error-free, non-HTML response is kept, and it is re-encoded as PNG for the
			// cache.
			if (currentDuration < timeOutTime && imageDownload != null && string.IsNullOrEmpty (imageDownload.error) && !imageDownload.text.ToUpper().Contains("<HTML>"))  {
				BannerImage = imageDownload.texture;
				byte[] bytes = imageDownload.texture.EncodeToPNG();
				File.WriteAllBytes(Application.persistentDataPath + "/" + endOfUrl, bytes);
				bannerReady = true;
			}
		} else {			
			// Cached images load through a file URL with no timeout check.
			imageDownload = new WWW("file://"+Application.persistentDataPath + "/" + endOfUrl);
			yield return imageDownload;
			BannerImage = imageDownload.texture;
			bannerReady = true;
		}
	}
}
