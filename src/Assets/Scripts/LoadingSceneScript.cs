/*
 * Runs when the loading scene opens. Start applies the saved music and sound volumes and a quality
 * level, then does one of three things: sends the first start-menu visit to the HexEntry scene,
 * plays the intro sequence, or loads the saved level through Loader and LoadLevelForApp. The
 * static flags keep their values across scene reloads, so each visit's path depends on earlier
 * visits. One-shot PlayerPrefs flags set elsewhere are read once here and cleared. Update fades
 * the scene's AudioSource in or out over about one second after StartMusic or StopMusic arms it,
 * and on keyboard platforms turns Escape into closing an overlay or quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneScript : MonoBehaviour 
{
	
	private GameObject settingsObject;
	private PersistentScript preferences;
	/// <summary>
	/// Static, so it outlives scene reloads; ResetScene, a language change or the goToStartMenu
	/// flag set it back to true so the next Start plays the intro again.
	/// </summary>
	private static bool notSeenStart = true;
	private static bool setResolution;
	/// <summary>
	/// Set just before HexEntry is loaded, so that scene is shown at most once per run of the app.
	/// </summary>
	private static bool seenHex;
	private static bool justFinishedGame;
	private bool appCrashed;
	private bool stopMusic;
	private bool startMusic;
	/// <summary>
	/// startVol, targetVol and currentTime are shared by StopMusic, StartMusic and Update;
	/// currentTime is the Lerp factor and runs from 0 up to 1.
	/// </summary>
	private float startVol;
	private float targetVol;
	private float currentTime;
	private AudioSource ts;
	/// <summary>
	/// Taken from the AudioSource's volume in Awake, before the source is disabled; StartMusic
	/// fades up to this value.
	/// </summary>
	private static float tsVolume;
	/// <summary>
	/// Passed to StreamAndSpawnSequence; it is false only after a language change, so the intro
	/// replays without its fade.
	/// </summary>
	private static bool doFade;
	/// <summary>
	/// Set by Loader so Update stops fading and handling Escape once a level load is under way;
	/// Start clears it again.
	/// </summary>
	private bool stopUpdate;
	private bool gamePadPresent;
	private GameObject NCG;

	/// <summary>
	/// Cursor position recorded when a pad hid the cursor; any mouse move away from it makes the
	/// cursor visible again.
	/// </summary>
	private Vector3 mouse = Vector3.zero;

	public static void ResetScene() 
	{
		notSeenStart = true;
	}

	void Awake() {

		stopUpdate = false;

		// After a language change the intro replays at once: the Blackout2 sprite is reset to
		// opaque white and hidden instead of being faded.
		if ( BackgroundEventsClass.JustChangedLanguage )
		{
			BackgroundEventsClass.JustChangedLanguage = false;
			notSeenStart = true;
			doFade = false;
			GameObject fadey = GameObject.Find("Blackout2");
			if (fadey) {
				SpriteRenderer fader = fadey.GetComponent<SpriteRenderer>();
				if (fader) {
					fader.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					fader.enabled = false;
				}
			}
		}
		else
		{
			doFade = true;
		}
		NCGUI.SetPullTabsActiveState( false );

		// The music source is disabled here so nothing plays before Start decides whether this
		// visit should have music.
		AudioSource ap = gameObject.GetComponent<AudioSource>();
		if (ap) 
		{
			tsVolume = ap.volume;
			ap.enabled = false;
		}
	}

	void SetFrameRateTo60()
	{
		PersistentScript.IsHighQualityPlatform = true;

		// In power saver mode the target frame rate is left as it is, even though the platform is
		// still marked high quality.
		if ( !PersistentScript.PowerSaverMode )
		{
			Application.targetFrameRate = 60;
		}
	}

	void Start () {

		stopUpdate = false;
		Caching.CleanCache();

		stopMusic = false;
		
		if ( PlayerPrefs.GetInt( "goToStartMenu" ) != 0 )
		{
			PlayerPrefs.SetInt( "goToStartMenu", 0 );

			Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
			notSeenStart = true;
		}
		// justFinishedGame is static and nothing in this class sets it back to false, so for the
		// rest of the run music is enabled on each visit and HexEntry is skipped.
		if ( PlayerPrefs.GetInt( "justFinishedGame", 0 ) != 0 )
		{
			PlayerPrefs.SetInt( "justFinishedGame", 0 );
			PlayerPrefs.SetInt( "ContinueGamePossible", 0 );
			justFinishedGame = true;
		}
		// Each flag is read and then cleared, so it affects only this one Start.
		bool justQuit = PlayerPrefs.GetInt( "justQuitGame" ) != 0;
		PlayerPrefs.SetInt( "justQuitGame", 0 );
		bool justRestart = PlayerPrefs.GetInt( "doingRestart" ) != 0;
		PlayerPrefs.SetInt( "doingRestart" , 0 );
		bool justLoading = PlayerPrefs.GetInt( "justLoading" ) != 0;
		PlayerPrefs.SetInt( "justLoading", 0 );

		if (!ts)
		{
			ts = gameObject.GetComponent<AudioSource>();
		}
		// Loading or restarting keeps the music off. The start menu, or a return after finishing,
		// enables it. Any other case leaves it disabled as Awake left it.
		if ( justLoading || justRestart )
		{
			if (!ts)
			{
				ts = gameObject.GetComponent<AudioSource>();
			}
			if (ts)
			{
				ts.enabled = false;
			}
		}
		else if ( notSeenStart || justFinishedGame )
		{
			if (!ts)
			{
				ts = gameObject.GetComponent<AudioSource>();
			}
			if (ts) 
			{
				ts.enabled = true;
			}
		}

		settingsObject = GameObject.Find("PersistentSettings");

		if (settingsObject) 
		{
			preferences = settingsObject.GetComponent<PersistentScript>();
		}


		if (preferences != null) {

			// Volumes are stored as whole steps from 0 to 10, defaulting to 10; for example, a
			// stored 7 becomes 0.7.
			int rawsetting = PlayerPrefs.GetInt( "VolumeMusic", 10 );
			float forsetting = rawsetting;

			forsetting /= 10f;

			preferences.SetMusicVolTo( forsetting );

			rawsetting = PlayerPrefs.GetInt( "VolumeSound", 10 );
			forsetting = rawsetting;

			forsetting /= 10f;

			preferences.SetSoundVolTo( forsetting );

			bool showHexEntry = false;

			if ( notSeenStart && !justFinishedGame && !seenHex )
			{
				showHexEntry = true;
			}

			// Returning here skips the quality setup and the intro. When HexEntry later leads back
			// to this scene, seenHex is true and Start falls through.
			if ( showHexEntry && !seenHex )
			{
				seenHex = true;
				showHexEntry = false;
				SceneManager.LoadScene("HexEntry");
				return;
			}

			int currentQuality = QualitySettings.GetQualityLevel();
			int theQuality = preferences.GetQualityLevel();

			// Levels above 2 are resolved from graphics memory and saved for next time. For
			// example, 2048 MB gives 1 and 1024 MB gives 0.
			if ( theQuality > 2)
			{
				if ( SystemInfo.graphicsMemorySize > 1200 ) // 1.2 GB of texture memory available
				{
					theQuality = 1; // High Quality
				}
				else
				{
					theQuality = 0; // Low Quality
				}

				if (preferences != null)
				{
					preferences.SetQualityLevel(theQuality);
				}
			}

			// only change if it's different than the current quality setting

			if ( currentQuality != theQuality)
			{
				// The true argument also applies the expensive quality changes.
				QualitySettings.SetQualityLevel(theQuality, true);
			}

			// Only level 2 gets vignette, bloom and 60 fps; levels 0 and 1 both run at 30 fps.
			if (theQuality == 2) 
			{
				PersistentScript.UseVignette = true;
				PersistentScript.UseBloom = true;
				SetFrameRateTo60();
			} 
			else 
			{
				// Turns it down for non-graphic card machines
				PersistentScript.UseVignette = false;
				PersistentScript.UseBloom = false;

				Application.targetFrameRate = 30; 
			}

			// A startMenuSeen value of 0, as on the very first launch, also forces the intro.
			if ( notSeenStart || PlayerPrefs.GetInt("startMenuSeen") == 0 )
			{
				notSeenStart = false;
				PlayerPrefs.SetInt("startMenuSeen", 1);

				if ( settingsObject )
				{
					Gui controller = settingsObject.GetComponent<Gui>();

					if ( controller )
					{
						if ( !PersistentScript.TouchPlatform )
						{
							controller.ChangeToRegularCursor(true);
						}
						else
						{
							controller.MakeCursorInvisible();
						}
					}
				}
				SequenceManager.StreamAndSpawnSequence("IntroSequence", doFade);
			}
			else
			{
				Loader();
			}
		}
	}

#region app-stop-start
	
	/// <summary>
	/// Stops at once, with no fade; Loader uses this before switching levels.
	/// </summary>
	public void StopMusicNow()
	{
		if (!ts)
		{
			ts = gameObject.GetComponent<AudioSource>();
		}
		if (ts) {
			if ( ts.isPlaying ) {
				ts.Stop();
			}
		}
	}

	/// <summary>
	/// Only arms a fade-out, which Update carries out; it does nothing if the music is not playing.
	/// If a fade-in is also armed, Update handles the stop first.
	/// </summary>
	public void StopMusic()
	{
		if (!ts)
		{
			ts = gameObject.GetComponent<AudioSource>();
		}
		if (ts) {
			if ( ts.isPlaying ) 
			{
				currentTime = 0.0f;
				stopMusic = true;
				startVol = ts.volume;
				targetVol = 0.0f;
			}
		}
	}

	/// <summary>
	/// Starts playback at volume 0 and arms a fade up to tsVolume; it does nothing if the music is
	/// already playing.
	/// </summary>
	public void StartMusic()
	{
		if (!ts)
		{
			ts = gameObject.GetComponent<AudioSource>();
		}
		if (ts) {
			if ( ts.isPlaying == false )
			{
				currentTime = 0.0f;
				startMusic = true;
				startVol = 0.0f;
				targetVol = tsVolume;
				ts.volume = 0.0f;
				ts.Play();
			}
		}
	}
#endregion

	// Update is called once per frame
	void Update () 
	{
		if ( stopUpdate )
		{
			return;
		}

		if ( stopMusic ) 
		{
			if (!ts)
			{
				ts = gameObject.GetComponent<AudioSource>();
			}
			if (ts) 
			{
				if ( ts.isPlaying ) {
					// currentTime grows by deltaTime each frame, so the fade takes about one
					// second; at 0.5 s the volume is halfway between startVol and targetVol. The
					// source stops on the first frame after currentTime reaches 1.
					ts.volume = Mathf.Lerp(startVol, targetVol, currentTime);
					if ( currentTime >= 1.0f )
					{
						ts.Stop();
						stopMusic = false;
					}

					currentTime += Time.deltaTime / 1.0f;
				}
			}
		
		}
		else if ( startMusic )
		{
			if (!ts)
			{
				ts = gameObject.GetComponent<AudioSource>();
			}
			if (ts) 
			{
				ts.volume = Mathf.Lerp(startVol, targetVol, currentTime);
			}

			// Mathf.Lerp clamps its factor, so the frame that ends the fade has already set the
			// volume to exactly targetVol.
			if ( currentTime >= 1.0f )
			{
				startMusic = false;
			}

			currentTime += Time.deltaTime / 1.0f;
		}

		if ( gamePadPresent )
		{
			// Pad use hides the cursor and records where the mouse was; moving the mouse shows the
			// cursor again.
			if ( NCConsoleInputModule.RecentlyUsedPad() && Cursor.visible )
			{
				Cursor.visible = false;
				mouse = Input.mousePosition;
			}
			else if (Input.mousePosition != mouse)
			{
				Cursor.visible = true;
				mouse = Vector3.zero;
			}
		}

		// Escape closes the pause menu first if it is open. Otherwise it looks for the file panel,
		// extras, rogues gallery, settings and credits overlays in that order and pops the first
		// one found. With none open, it quits the app.
		if ( PersistentScript.KeyboardPlatform && Input.GetKeyDown(KeyCode.Escape) )
		{
			if ( !NCG )
			{
				NCG = GameObject.Find("NCootalotGUI");
			}

			if ( NCG )
			{
				NCGUI controller = NCG.GetComponent<NCGUI>();
				if ( controller )
				{
					GameObject pauseer = GameObject.Find("PauseMenuOverlay");
					if ( pauseer )
					{
						PersistentScript.SwitchToUnpausedSoundStatic();

						controller.TrashOverlay();
					}
					else
					{
						GameObject overlayObject = GameObject.Find("FilePanelOverlay");
						if ( overlayObject )
						{
							// The file panel frees its image memory before it is popped below.
							NCGUIDialogWindow overlay = overlayObject.GetComponent<NCGUIDialogWindow>();
							if ( overlay )
							{
								overlay.FreeImageMemory();
							}
						}
						
						if ( !overlayObject )
						{
							overlayObject = GameObject.Find("ExtrasMenuOverlay");
							if ( overlayObject )
							{
								NCGUIOverlay overlay = overlayObject.GetComponent<NCGUIOverlay>();
								if ( overlay )
								{
									overlay.AndroidExitExtras();
								}
							}
						}

						if ( !overlayObject )
						{
							overlayObject = GameObject.Find("RoguesGalleryOverlay");
						}

						if ( !overlayObject )
						{
							overlayObject = GameObject.Find("SettingsMenuOverlay");
						}

						if ( !overlayObject )
						{
							overlayObject = GameObject.Find("CreditsOverlay");
						}

						if ( overlayObject )
						{
							NCGUIOverlay overlay = overlayObject.GetComponent<NCGUIOverlay>();
							if ( overlay )
							{
								overlay.TryPopOverlay();
							}
						}

						if ( !overlayObject )
						{
							SequenceFunctions.QuitApp();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A saved currentLevel of 0 is turned into level 1, so Loader never reloads level 0.
	/// </summary>
	public void Loader()
	{
		stopUpdate = true;

		StopMusicNow();

		int level = 0;

		level = NCPlayerPrefs.GetInt("currentLevel", 0);

		if ( level == 0)
		{
			LoadLevelForApp(1);
		}
		else
		{
			LoadLevelForApp(level);
		}
	}
	
	public void LoadLevelForApp(int level)
	{
		// Levels outside 0 to GetCountOfAllLevels minus 1 are ignored without any effect.
		if (level < PersistentScript.GetCountOfAllLevels() && level >= 0)
		{
			// Pull tabs are hidden for level 0, for levels from 34 up except 37, and for level 1
			// when no level has been saved yet.
			if ( level == 0 || (level >= 34 && level != 37) // puzzles 
							|| (level == 1 && NCPlayerPrefs.GetInt("currentLevel", 0) == 0 )) // going to beginning
			{
				NCGUI.SetPullTabsActiveState(false);
			}

			// The BackgroundEventsClass on the settings object is preferred. Without it, the
			// object tagged PersistentTag has its Gui reset before PersistentScript loads the
			// level directly.
			BackgroundEventsClass controller = settingsObject.GetComponent<BackgroundEventsClass>();
			if (controller != null)
			{
				controller.LoadLevelForApp(level, false, 1.0f);
			}
			else
			{
				settingsObject = GameObject.FindGameObjectWithTag("PersistentTag");
				Gui controller0 = null;			
				if (settingsObject != null)
				{
					if (controller0 == null)
					{
						controller0 = settingsObject.GetComponent<Gui>();
					}
					
					if (controller0 != null) 
					{
						if ( controller0.GetActiveMode() != Gui.activeMode.Nothing) 
						{
							controller0.StopDisplayOfAnything();
						}
						controller0.HideTutorialNote();
						controller0.NewLevelLoaded();
					}
				}		
						
				PersistentScript.LoadTheLevel(level);
			}
		}
	}

}
