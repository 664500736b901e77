/*
 * Shows a hidden news star when a downloaded XML feed reports more news items than the stored
 * counter. It checks at most once per run, only after the splash has been seen three times, and
 * only over LAN reachability. A 2.5 s real-time timeout abandons the download, and the star
 * appears 1.5 s after a new count is found.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewsStarScript : MonoBehaviour {
	public Text numberOfNewItems;
	private bool iOS;
	private bool wrt;
	private bool android;
	private int newsItems;
  /// <summary>
  /// Static, so only the first instance in a run checks; later ones deactivate themselves.
  /// </summary>
  private static bool checkedNewsBefore = false;
	private WWW wwwNews;

	void Start () {
		if ((!PersistentScript.NewsPlatform) || checkedNewsBefore) {
			gameObject.SetActive (false);
		} else {
			checkedNewsBefore = true;
			// The star stays invisible until EnableNewsStar confirms there is new news.
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
			int splashShown = PlayerPrefs.GetInt("SplashCheckedBefore",0);
			if (splashShown >= 3) {
	      // Both coroutines start together, so the timeout races the download.
	      StartCoroutine(StartTimeOut(2.5f));
	      StartCoroutine(checkNews());
			}
		}
	}

	public IEnumerator StartTimeOut(float timeout)
	{
		yield return new WaitForSecondsRealtime(timeout);
		StopDownloads ();
	}

	public void StopDownloads() {
		if (wwwNews != null) {
			// Clearing the reference ends the wait loop in checkNews and skips parsing, leaving
			// newsItems at 0 so no star is shown.
			wwwNews = null;
		}
	}

	private IEnumerator checkNews(){
	    // Runs only when reachability is ReachableViaLocalAreaNetwork, so carrier data connections
	    // never trigger a download.
	    if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && !PersistentScript.SlowInternet && !PersistentScript.NoInternet) {

			string newsURL = PersistentScript.GetNewsURL();

			if(!string.IsNullOrEmpty(newsURL)){

				wwwNews = new WWW(newsURL);
				while(wwwNews != null && !wwwNews.isDone){
					yield return null;
				}

				// A body containing "<HTML>" is rejected as a page rather than the feed.
				if (wwwNews != null && string.IsNullOrEmpty (wwwNews.error) && !wwwNews.text.ToUpper().Contains("<HTML>")) {
					
					bool correctTag = false;
					bool correctNumber = false;
					
					try{
						MemoryStream mStrm = new MemoryStream(Encoding.UTF8.GetBytes (wwwNews.text));
						XmlTextReader reader = new XmlTextReader (mStrm);

						while (reader.Read ()) {
							switch (reader.NodeType) {
				            // After a text node equal to a news-* key sets correctNumber, the next
				            // integer or string element marks its text as the count.
				            case XmlNodeType.Element: // The node is an element.
							if (correctNumber && (reader.Name.Equals ("integer") || reader.Name.Equals ("string"))) {
									correctTag = true;
									correctNumber = false;
								}
								break;
							case XmlNodeType.Text:
								if (correctTag) {					
									// A value that is not an integer throws here and is caught
									// below, leaving the count unchanged.
									newsItems = int.Parse (reader.Value);		
									correctTag = false;
								} else if (reader.Value.Equals ("news-ios") || reader.Value.Equals("news-android") || reader.Value.Equals ("news-macos") || reader.Value.Equals ("news-windows")) {
									correctNumber = true;
								}
								break;
							}
						}
						reader.Close ();
					}
					catch{
						Debug.Log ("no Internet 2");
					}
				}
				
				int previousNewsItems = PersistentScript.GetPreviousNewsCounter ();        
				// Zero means no count was parsed. An equal count means nothing new.
				if (newsItems != 0 && newsItems != previousNewsItems) {
					Invoke ("EnableNewsStar", 1.5f);
				}

			}
		}
	}

	public void EnableNewsStar () {
		int previousNewsItems = PersistentScript.GetPreviousNewsCounter ();
		// Shows the star only if the count grew. For example, previous 4 and new 6 shows it, while
		// previous 6 and new 4 does not. Only then is the new count stored.
		if ((newsItems - previousNewsItems) > 0) {
			PersistentScript.SetCurrentNewsCounter (newsItems);          
			FunAnimator addToMe = gameObject.GetComponent<FunAnimator> ();
			if (addToMe) {
				addToMe.RepeatRepeatMove ();
			}
			gameObject.GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
