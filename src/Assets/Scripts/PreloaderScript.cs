/*
 * Shows the logos overlay for five seconds, then loads level 0, optionally first showing a
 * serial-entry panel or a downloaded splash image. On splash platforms a ping starts checkSplash
 * when the reply is fast enough. checkSplash downloads an XML list and picks one not-yet-shown
 * image link for the system language, and DownloadImage fetches that image. LoadGame, fired by a
 * timer, decides whether to load now, wait one more second, or show the splash, whose buttons lead
 * to DismissSplash or LoadSplash and then ReallyLoadGame. Poor or missing network is reported
 * through PersistentScript's static flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class PreloaderScript : MonoBehaviour 
{

	/// <summary>
	/// Delay before LoadGame or ShowSerial; the download deadlines below are measured against it.
	/// </summary>
	private const float timeToLoadGame = 5f;
	private const float timeToWaitIfNotFinished = 1f;

	public GameObject serialEntry = null;

	private MoveObject ash = null;
	private MoveObject abk;
	private float timer;

	private bool changed;
	private bool downloadingImage;
	private bool overtime;

	public GameObject SplashStuff;
	public GameObject SplashButton;

	private string SplashUrl = null;
	/// <summary>
	/// Language codes that mark sections in the splash XML; a code other than the system language
	/// ends the active section.
	/// </summary>
	private List<string> supportedLanguages = new List<string>() { "de", "en" };
	/// <summary>
	/// Text that precedes the chosen image URL in the XML; it is appended to URLToLinkTo when the
	/// image arrives.
	/// </summary>
	private string LinkNumberInStore = string.Empty;
	private string URLToLinkTo = string.Empty;
	private Texture SplashImage;
	private bool splashReady;

	/// <summary>
	/// StopDownloads sets both of these to null, which ends the wait loops in checkSplash and
	/// DownloadImage.
	/// </summary>
	private WWW textDownload;
	private WWW imageDownload;

	private float startTime;

	void Awake()
	{
		NCGUI.SetPullTabsActiveState( false );
	}

	void Start ()
	{
		startTime = Time.time;

		NCGUI.LoadAndShowOverlayFromResources( "Logos", null);

		if ( PersistentScript.SplashPlatform ) 
		{
			int howManyTimesChecked = PlayerPrefs.GetInt("SplashCheckedBefore", 0);
			// The count is read before it is incremented, so starting from 0 the ping first runs
			// on the fourth launch, when the stored value is 3.
			if (howManyTimesChecked >= 3 && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) // LAN = WiFi
			{
				CheckPing("203.0.113.10");
			}
			PlayerPrefs.SetInt("SplashCheckedBefore", howManyTimesChecked+1);
		}

		GameObject settingsObject = GameObject.Find("PersistentSettings");
		if (settingsObject) 
		{
			PersistentScript preferences = settingsObject.GetComponent<PersistentScript>();

			

			if ( preferences )
			{
				if ( preferences.checkSerial )
				{
					string serial = PlayerPrefs.GetString("cpw", string.Empty);
					
					Serial checker = new Serial( "SERIAL_KEY_PLACEHOLDER" );
					// An empty or failing stored serial shows the entry panel after the same delay
					// instead of loading.
					if ( serial.Equals( string.Empty ) || !checker.Check(serial) )
					{
						Invoke("ShowSerial", PreloaderScript.timeToLoadGame);
					}
					else
					{
						Invoke("LoadGame", PreloaderScript.timeToLoadGame);
					}
				}
				else
				{
					Invoke("LoadGame", PreloaderScript.timeToLoadGame);
				}

				// Base link; DownloadImage appends the chosen number to it.
				URLToLinkTo = PersistentScript.GetURLToLinkTo();
			}
			else
			{
				Invoke("LoadGame", PreloaderScript.timeToLoadGame);
			}
		}
		else
		{
			Invoke("LoadGame", PreloaderScript.timeToLoadGame);
		}
	}

	public void StopDownloads()
	{
		if ( textDownload != null ) 
		{
			textDownload = null;
		}

		if (imageDownload != null) 
		{
			if ( imageDownload.isDone == false )
			{
				PersistentScript.SlowInternet = true;
			}
			imageDownload = null;
		}
	}

	private string SystemLanguageToShortcut()
	{
		string fullLang = PersistentScript.GetStaticSystemLanguage();

		// Only "DE" maps to German; every other system language uses the English section.
		if ( fullLang.Equals( "DE" ) )
		{
			return "de";
		}

		return "en";
	}

	public IEnumerator StartTimeOut(float timeout)
	{
		// Uses real time, so a changed timeScale does not move the cutoff.
		yield return new WaitForSecondsRealtime(timeout);
		StopDownloads();
	}

	public void CheckPing(string ip) 
	{
		if ( Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
		{
			StartCoroutine(StartPing(ip));
		}
	}

	private IEnumerator StartPing(string ip) 
	{
		WaitForSecondsRealtime shortAmount = new WaitForSecondsRealtime(0.1f);
		
		Ping ping = new Ping(ip);

		// Polled every 0.1 s of real time until the ping completes.
		while (!ping.isDone)
		{
			yield return shortAmount;
		}
		
		PingFinished(ping);

	}

	public void PingFinished(Ping p)
	{
		Debug.Log (  "ping " + p.time  );
		
		// A time of -1 is treated as no internet; a reply at or above AllowedPingTime counts as
		// slow and skips the splash.
		if (p.time == -1)
		{
			PersistentScript.NoInternet = true;
		}
		else if ( p.time < PersistentScript.AllowedPingTime )
		{
			// The timeout ends 0.3 s before the five-second LoadGame; for example, a ping
			// finishing 1.2 s after Start gives 5 − 1.2 − 0.3 = 3.5 s.
			StartCoroutine(StartTimeOut(PreloaderScript.timeToLoadGame - (Time.time - startTime) - 0.3f) );
			StartCoroutine(checkSplash());
		}
		else
		{
			PersistentScript.SlowInternet = true;
		}
	}

	private IEnumerator checkSplash() 
	{
		if ( Application.internetReachability != NetworkReachability.NotReachable )
		{
			Dictionary<string, string> UrlToNumber = new Dictionary<string, string>();
			string systemLanguage = SystemLanguageToShortcut();
			if ( string.IsNullOrEmpty(SplashUrl) )
			{
				SplashUrl = PersistentScript.GetSplashURL();
			}

			if ( !string.IsNullOrEmpty(SplashUrl) )
			{

				textDownload = new WWW(SplashUrl);

				float currentDuration = Time.time - startTime;

				// Waits a frame at a time until the text arrives or StopDownloads drops it.
				while ( textDownload != null && textDownload.isDone != true )
				{
					yield return null;
				}

				if ( textDownload != null )
				{
					if ( textDownload.error == null || textDownload.error.Equals( string.Empty ) )
					{
						// A response containing "HTML" anywhere is treated as an error page and
						// falls through to the slow-internet flag below.
						if ( textDownload.text.IndexOf("HTML", System.StringComparison.OrdinalIgnoreCase) < 0 ) 
						{
							string recentNumber = "0";
							bool numberFound = false;
							bool activeLanguage = false;

							try
							{
								MemoryStream mStrm = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(textDownload.text));
								XmlTextReader reader = new XmlTextReader( mStrm ); 
								reader.XmlResolver = null;

								// Each node's text is checked in turn. A language code switches
								// the active section. Non-URL text of at least 9 characters inside
								// it becomes the current number, and a following URL is mapped to
								// that number. For example, "en", then a 9-digit string, then an
								// https URL maps that URL to the digits.
								while (reader.Read())          
								{
									string maybeUrl = reader.ReadString();

									if ( systemLanguage.Equals(maybeUrl) )
									{
										activeLanguage = true;
									}
									else if ( supportedLanguages.Contains(maybeUrl) )
									{
										activeLanguage = false;
									}

									// Leaving the section drops the number so URLs from another
									// language are not paired with it.
									if ( !activeLanguage && numberFound ) // clean if other language
									{
										numberFound = false;
									}

									bool containsHTTP = maybeUrl.Contains("http://") || maybeUrl.Contains("https://");

									if ( maybeUrl != null && !containsHTTP  && activeLanguage && 
											!maybeUrl.Equals(string.Empty) && 
											maybeUrl.Length >= 9 && maybeUrl != "\n" && maybeUrl != "\r" 
											&& !maybeUrl.Equals("de") && !maybeUrl.Equals("en")
											&& !maybeUrl.Equals( recentNumber ) 
											) 
									{
										recentNumber = maybeUrl;
										numberFound = true;
									}

									if (activeLanguage && numberFound && containsHTTP)
									{
										// A URL that appears twice makes Add throw, which the
										// catch below reports as slow internet.
										UrlToNumber.Add( maybeUrl, recentNumber );
									}
								}

								// clean for removed ones
								List<string> toRemove = new List<string>();
								foreach ( KeyValuePair<string,string> found in UrlToNumber )
								{
									// Entries whose URL contains ".del" are withdrawn and never
									// shown.
									if ( found.Key.Contains(".del") )
									{
										toRemove.Add(found.Key);
									}
								}

								foreach ( string stringToRemove in toRemove )
								{
									UrlToNumber.Remove(stringToRemove);
								}
								
								List<string> toDisplay = new List<string>();
								foreach ( string hasBeenDisplayed in UrlToNumber.Keys )
								{
									// DownloadImage stores a value under each URL it fetches, so
									// only URLs with no stored value are offered.
									if ( PlayerPrefs.GetString(hasBeenDisplayed, string.Empty).Equals(string.Empty) )
									{
										toDisplay.Add(hasBeenDisplayed);
									}
								}


								string displayNow = string.Empty;
								if ( toDisplay.Count > 1 ) // pick a random one
								{
									// The upper bound is exclusive, so every index from 0 to Count
									// − 1 can be picked.
									int cardAtIndex = Random.Range(0, toDisplay.Count); // get a random number

									displayNow = toDisplay[cardAtIndex];
								}
								else if ( toDisplay.Count == 1 ) // pick first one
								{
									displayNow = toDisplay[0];
								}

								foreach ( KeyValuePair<string,string> found in UrlToNumber )
								{
									if ( found.Key.Equals( displayNow ) )
									{
										LinkNumberInStore = found.Value;
									}
								}

								// No image is fetched when every URL was shown before or the
								// chosen one has no number.
								if ( !displayNow.Equals(string.Empty) && !LinkNumberInStore.Equals( string.Empty) )
								{
									StartCoroutine(DownloadImage(displayNow));
								}
								
								reader.Close();
							}
							catch
							{
								Debug.Log("no Internet");
								PersistentScript.SlowInternet = true;
							}
							yield break;
						}
					}
				}

				PersistentScript.SlowInternet = true;
			}
		}
	}

	private IEnumerator DownloadImage(string url) 
	{
		downloadingImage = true;
		// The URL is marked as shown before downloading, so it is not offered again even if the
		// download fails.
		PlayerPrefs.SetString(url, LinkNumberInStore);

		imageDownload = new WWW(url);
		
		float currentDuration = Time.time - startTime;
		// Waits until the image is done or 4.7 s have passed since Start, just ahead of the
		// five-second LoadGame.
		while ( imageDownload != null && (imageDownload.isDone == false && currentDuration < 4.7f)) 
		{
			yield return null;
			currentDuration = Time.time - startTime;
		}

		if (imageDownload != null) 
		{
			if ( imageDownload.error == null ||  imageDownload.error.Equals( string.Empty ) ) 
			{
				if ( imageDownload.text.IndexOf("HTML", System.StringComparison.OrdinalIgnoreCase) < 0 ) 
				{
					SplashImage = imageDownload.texture;
					URLToLinkTo = URLToLinkTo + LinkNumberInStore;

					splashReady = true;
				}
			}
		}
	}

	public void DismissSplash()
	{
		NCGUI.TrashTheOverlay();
		NCGUI.PurgeOverlayLimbo();
		ReallyLoadGame();
	}

	public void LoadSplash( )
	{
		// Opens the store link, then loads the game one second later.
		NCGUI.TrashTheOverlay();
		NCGUI.PurgeOverlayLimbo();
		
		Application.OpenURL(URLToLinkTo);
		Invoke("ReallyLoadGame",  1f );
	}

	private void LoadGame() 
	{
		NCGUI.TrashTheOverlay();
		NCGUI.PurgeOverlayLimbo();

		if ( PersistentScript.SplashPlatform )
		{
			if ( !splashReady )
			{
				if ( !downloadingImage )
				{
					ReallyLoadGame();
				}
				else // downloadingImage
				{
					// The first call during a download reschedules once, one second later; the
					// second call drops the download and loads anyway.
					if ( overtime ) // downloadingImage
					{
						PersistentScript.SlowInternet = true;
							
						StopDownloads();
						ReallyLoadGame();
					}
					else // downloadingImage
					{
						overtime = true;
						Invoke("LoadGame", PreloaderScript.timeToWaitIfNotFinished);
					}
				}
			}
			else
			{
				SplashStuff.SetActive(true);
				Image i = SplashButton.GetComponent<Image>();
				if ( i )
				{
					if ( SplashImage )
					{
						Sprite sp = Sprite.Create( (Texture2D) SplashImage, new Rect(0, 0, SplashImage.width, SplashImage.height), new Vector2(0.5f, 0.5f));
						// Resets the launch count to 1 after a splash is shown, so the ping is
						// skipped on the next two launches.
						PlayerPrefs.SetInt("SplashCheckedBefore", 1);
						i.overrideSprite = sp;
					}
					else
					{
						ReallyLoadGame();
					}
				}
				else
				{
					ReallyLoadGame();
				}
			}
		}
		else 
		{
			// no advertising -> just load game
			ReallyLoadGame();
		}
	}

	private void ReallyLoadGame()
	{
		// A start that took more than ten seconds in total is flagged as slow internet.
		if ( PersistentScript.SplashPlatform && Time.time - startTime > 10f )
		{
			PersistentScript.SlowInternet = true;
		}

		if ( splashReady )
		{
			StopDownloads();
		}

		// Ends any pending ping, timeout or download coroutine before the level switch.
		StopAllCoroutines();

		PersistentScript.LoadTheLevel(0);
	}
	
	private void ShowSerial()
	{
		// Mobile platforms skip serial entry and go straight to LoadGame.
		if ( !PersistentScript.MobilePlatform )
		{
			NCGUI.TrashTheOverlay();
			NCGUI.PurgeOverlayLimbo();

			if ( serialEntry ) {
				serialEntry.SetActive(true);
			}
		}
		else
		{
			LoadGame();
		}
	}
}
