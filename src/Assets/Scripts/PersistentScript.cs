/*
 * Keeps one long-lived game object that holds player settings, saves them and reports fixed
 * platform traits. Awake marks the object to survive scene loads and stores it in a static
 * instance field, which the static helpers use to reach instance members. Start then measures the
 * screen and loads user options from PlayerPrefs. Integer game-state values pass through the
 * static GameStateSettings cache; reads of numeric dialogue addresses never go to storage, while
 * other keys are read from NCPlayerPrefs on a cache miss. Inventory, dialogue option lists and
 * language choices are kept as delimited strings, and writes are flushed with PlayerPrefs.Save
 * when the app loses focus, pauses or quits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class PersistentScript : MonoBehaviour {
	
	/// <summary>
	/// Compile-time platform switches; many platform properties below simply return one of these
	/// constants, so editing one changes behaviour everywhere without any runtime detection.
	/// </summary>
	private const bool mobileDevice = true;
	private const bool iOS = false;
	private const bool android = true;
	private const bool wsa = false;

	//Static variables
	//keep the more often needed settings here to cache them instead of getting from PlayerPrefs which is SLOW!
	//as those variables are static they don't survive a game restart!
	public static Dictionary<string,int> GameStateSettings = new Dictionary<string,int>();
	/// <summary>
	/// Static cache of the active inventory item, so it survives scene loads; it works together
	/// with activeInventorySet to decide whether storage must be read.
	/// </summary>
	public static string activeInventory = string.Empty;
	/// <summary>
	/// Three-state cache for AmazonKindle: -1 means the scene has not been searched yet, 0 means
	/// the object was not found and 1 means it was found.
	/// </summary>
	private static int gameCircleCache = -1;
	public static int AllowedPingTime = 2000;
	public static bool testMode = false;
	public static string otherBanner = string.Empty;
	public static string IxvatosAdress = "http://www.developer.example/";
	private static bool goTo60 = false;
	/// <summary>
	/// Filled lazily by IntToString with the strings for 0 to 99, so those values are formatted
	/// only once and then reused.
	/// </summary>
	private static string[] nos = new string[100];
	private static bool nosInitialized = false;
	/// <summary>
	/// Three-state cache for LowQualityDevice: -1 means not yet checked, 0 means not low memory and
	/// 1 means low memory.
	/// </summary>
	private static int LowMemoryCache = -1;



	//Instance variables
	public bool ReturnedFromGame
	{
		get;
		set;
    }
    public bool ShowRating
    {
        get;
        set;
    }
    /// <summary>
    /// Static and written by Start on every instance; DetermineScreenSize computes its own local
    /// copy and does not update this value.
    /// </summary>
    public static bool Tablet
    {
        get;
        set;
    }
    public ScreenOrientation OrientationAtStart
    {
        get;
        set;
    }
    public float ScreenW
    {
        get;
        set;
    }
    public float ScreenH
    {
        get;
        set;
    }
    /// <summary>
    /// Stored as the long side over the short side, so after Start it is at least 1 whatever the
    /// orientation.
    /// </summary>
    private float aspectRatio
    {
        get;
        set;
    }
    /// <summary>
    /// Start only ever sets at most one of these three flags to true and never clears them, so all
    /// three stay false for ratios of 1.3 or less.
    /// </summary>
    public bool AspectRatioiPhone5
    {
        get;
        set;
    }
    public bool AspectRatioiPhone4
    {
        get;
        set;
    }
    public bool AspectRatioiPad
    {
        get;
        set;
    }
    /// <summary>
    /// Two-letter language code. GetTheSystemLanguage treats any value that is not exactly two
    /// characters as unset and recomputes it.
    /// </summary>
    public static string theSystemLanguage
    {
        get;
        set;
    }
    public string theAudioLanguage
    {
    	get;
    	set;
    }
    public static bool UseVignette
    {
        get;
        set;
    }
    public static bool UseBloom
    {
        get;
        set;
    }
    /// <summary>
    /// Prefix used to qualify bare numeric setting keys: with ActiveDialogue "Baker", key "3"
    /// becomes "Baker.3". When it is null, bare keys are used unchanged.
    /// </summary>
    public string ActiveDialogue
    {
        get;
        set;
    }
    public bool SplashSeenAlready;
    public bool EnablePortrait = true;
    public static bool LowerQualityPlatform
{
      	  get
		  {
        
            return mobileDevice;
        }
    }
    public static bool TouchPlatform
{
      	  get
		  {
        
          return mobileDevice;
         	}
	}
    public static bool ScreenshotBugPlatform
    {
    	get
    	{
    		
    		return iOS;
    	}
    }
    /// <summary>
    /// Stored as 0 or 1 under "PowerSaver" and read from PlayerPrefs on every access without
    /// caching; any nonzero stored value counts as on.
    /// </summary>
    public static bool PowerSaverMode
    {
    	get
    	{
    		
    		if(PlayerPrefs.GetInt("PowerSaver",0) != 0)
    		{
    			return true;
    		}
    		else
    		{
    			return false;
    		}
   		}
   		set{
        
    		if(value)
    		{
    			PlayerPrefs.SetInt("PowerSaver",1);
    		}
    		else
    		{
    			PlayerPrefs.SetInt("PowerSaver",0);
    		}
   		}
    }
    /// <summary>
    /// Stored as 0 or 1 under "LargeButtons"; reading it always goes to PlayerPrefs. Start and
    /// DetermineScreenSize both force VerySmallScreen to true when it is on.
    /// </summary>
    public static bool LargeButtons
    {
    	get
    	{
    		
    		if(PlayerPrefs.GetInt("LargeButtons",0) != 0)
    		{
    			return true;
    		}
    		else
    		{
    			return false;
    		}
    	}
   		set{
        
    		if(value)
    		{
    			PlayerPrefs.SetInt("LargeButtons",1);
    		}
    		else
    		{
    			PlayerPrefs.SetInt("LargeButtons",0);
    		}
    		// Raises the rescale flag and reruns the screen classification, so VerySmallScreen
    		// reflects the new choice at once. The rerun is skipped when no instance has awakened
    		// yet.
    		RecheckFrameScaler = true;
    		if(me)
    		{
    			me.DetermineScreenSize();
    		}
   		}
    }
    public static bool SplashPlatform
{
      	  get
		  {
        
          return false;
         	}
	}
    public static bool MovieTexturePlatform
{
      	  get
		  {
        
          return true;
         	}
	}
    public static bool BannerPlatform
{
      	  get
		  {
        
          	return true;
         	}
	}

	internal static bool CanBannersBeLoaded ()
	{
		return false; //Not supported - effectively disabled permanently
	}
	
	public static bool NewsPlatform
{
      	  get
		  {
        
          return false;
         	}
	}
    public static bool MobilePlatform
{
      	  get
		  {
        
          return mobileDevice;
         	}
	}
    public static bool HasMousePlatform
{
      	  get
		  {
        
          return false;
         	}
	}
    public static bool LoadIntermediateLevelPlatform
{
      	  get
		  {
        
          return mobileDevice;
         	}
	}
    public static bool GamePadPlatform
{
      	  get
		  {
        
          return wsa;
         	}
	}
	public static bool KeyboardPlatform
{
		  get
		  {
		
		  return mobileDevice;
         	}
	}
    public static bool BlockingVideoPlatform
{
      	  get
		  {
        
          return mobileDevice;
         	}
	}
    public static bool NonLinearGammaPlatform
{
      	  get
		  {
        
          return mobileDevice;
         	}
	}	

	/// <summary>
	/// Follows LowerQualityPlatform, so both change together when mobileDevice changes.
	/// </summary>
	public static bool QualityChoicePlatform
{
      	  get
		  {
        
          return LowerQualityPlatform;
         	}
	}
	
    public static bool WindowsPlatformWithTouch
{
      	  get
		  {
        
          	return false;
         	}
	}
    public static bool NoExitPlatform
{
      	  get
		  {
        
          	return mobileDevice;
         	}
	}
    /// <summary>
    /// Comma separates the integer lists used for dialogue options; semicolon separates inventory
    /// item names.
    /// </summary>
    private char[] delimiterChars = { ',' };
    private char[] delimiterCharsForStrings = { ';' };
    public bool SteamBuild = false;
    /// <summary>
    /// The switch methods call TransitionTo on these snapshots and SetMusicVolTo and SetSoundVolTo
    /// use Mastermixer directly, so they must be assigned before those methods run; only
    /// SwitchToUnpausedSoundStatic checks for null.
    /// </summary>
    public AudioMixerSnapshot paused, unpaused, levelChange;
    public AudioMixer Mastermixer;

    public float UnitsPerSecond;

    /// <summary>
    /// Held in memory only, set by SetNellysCurrentSettings; nothing here writes them to storage.
    /// </summary>
    private Vector3 currentNellyPos = Vector3.zero  ;
    private Vector3 currentNellySize = Vector3.zero;




    //This is default and should be overwritten by the game!
    public static bool PersistentScriptInitialized = false;

    /// <summary>
    /// Once true, GetActiveInventory returns the static value without reading storage again. It is
    /// set both by SetActiveInventory and by the first GetActiveInventory call.
    /// </summary>
    public static bool activeInventorySet = false;

    /// <summary>
    /// Cleared whenever the settings cache is changed or filled from storage; nothing in this class
    /// sets it back to true.
    /// </summary>
    public bool unchangedPrefs = false;

    public float talkingSpeed;

    public static bool PickerOverridePlatformIsActive = false;
    public static bool AntiShake = false;
    /// <summary>
    /// Loaded in Start with a default of 10 when no stored value exists.
    /// </summary>
    public static int VolumeMusic; //0-10
    public static int VolumeSound;  //0-10
    /// <summary>
    /// Loaded in Start from the key "useReplacementFont", default 0.
    /// </summary>
    public static int UseReplacementFont = 0; //0 is off, 1 means turn on.
    public static bool EnableEnglishVoiceOver = false;
    public static bool EnablePickerOverride = false;
    public bool checkSerial = false;

    public bool OneClickPickerIsActive = false;
    public static bool WSATouchHasBeenUsed = false;

    public bool twoStoreysInQM = false;

    public static bool VerySmallScreen = false;

    /// <summary>
    /// Cached by GetAspectRatio on first use. A value below 0.1 means not read yet; once set, the
    /// screen is not queried again.
    /// </summary>
    private static float screenHeight = 0.0f;

    private static float screenWidth = 0.0f;
    public bool DeactivateGamePad = false;

    public static bool SlowInternet = false;
    public static bool NoInternet = false;

    public static bool IsHighQualityPlatform = false;

    /// <summary>
    /// Raised by the LargeButtons setter; nothing in this class lowers it.
    /// </summary>
    public static bool RecheckFrameScaler;
	public string startDate;
	public bool checkStartDate;
    //END GAME RELATED

//GENERAL GAME SETTINGS
    void Awake()
    {

        // Keeps this object alive across LoadScene calls, so GameStateSettings, the static
        // instance field and the audio snapshots stay valid while levels change.
        DontDestroyOnLoad(transform.gameObject);
        me = this;
        // Looks a scene object up by name and deactivates it if found; GameObject.Find only sees
        // active objects, so an already inactive one is left alone.
        GameObject SteamObject = GameObject.Find("SteamControllerObject");

        if (SteamObject)
                SteamObject.SetActive(false);
    }

    /// <summary>
    /// Instance used by the static helpers. It is set in Awake and again in Start, and those
    /// helpers return defaults or do nothing while it is null.
    /// </summary>
    private static PersistentScript me = null;

    /// <summary>
    /// Set only in Start, so AlreadyExists reports true only after the first Start has run, not
    /// right after Awake.
    /// </summary>
    private static  PersistentScript lastPersistantScript = null;

    // Use this for initialization
    void Start()
    {

        lastPersistantScript = this;

        ShowRating = false;


        ScreenW = UnityEngine.Screen.width;
        ScreenH = UnityEngine.Screen.height;
        // Example: 1920×1080 gives 1.777, which is above 1.7; 960×640 gives 1.5; 1024×768 gives
        // 1.333, which is above 1.3. A portrait screen is inverted first, so 1080×1920 also gives
        // 1.777.
        aspectRatio = ScreenW / ScreenH;
        if (aspectRatio < 1)
            aspectRatio = 1.0f / aspectRatio;
        if (aspectRatio > 1.7f)
            AspectRatioiPhone5 = true;
        else if (aspectRatio > 1.45f)
            AspectRatioiPhone4 = true;
        else if (aspectRatio > 1.3f)
            AspectRatioiPad = true;

        Tablet = false;
        bool hasFallbackValues = true;
        // Values outside 25–1000 are treated as unreliable and replaced by 150 dpi, and the flag
        // records that the size figures below are estimates.
        float dens = UnityEngine.Screen.dpi;
        if (dens < 25f || dens > 1000.0f)
        {
            dens = 150.0f;
        }
        else
        {
            hasFallbackValues = false;
        }

        // Short side in inches. Example: 1080 pixels at 400 dpi gives 2.7 inches.
        float shortSide = 0.0f;
        if (ScreenH < ScreenW)
        {
            shortSide = ScreenH / dens;
        }
        else
        {
            shortSide = ScreenW / dens;
        }

        // Float expressions evaluated left to right, so each term is (pixels / dpi)²; the square
        // root gives the diagonal in inches.
        double vertArea = ScreenH / dens * ScreenH / dens;
        double horArea = ScreenW / dens * ScreenW / dens;
        double sum = vertArea + horArea;
        double diagonal = Math.Sqrt(sum);






        // With a fallback dpi the diagonal decides: a 1280×800 screen at the assumed 150 dpi gives
        // about 8.53² + 5.33² ≈ 101.3, a diagonal of about 10.06, so it counts as a tablet. With a
        // real dpi, only a short side above 4 inches counts.
        if (hasFallbackValues && diagonal > 5.5)
        {
            Tablet = true;

        }
        else if (shortSide > 4f)
        {
            Tablet = true;
        }
        // A tablet is never very small. Otherwise, with a fallback dpi the screen counts as very
        // small only below a 4.1-inch diagonal, while with a real dpi every non-tablet counts as
        // very small; for example 1920×1080 at 400 dpi has a 2.7-inch short side and ends up very
        // small.
        if(Tablet)
        {
        	VerySmallScreen = false;
        	}
        else
        {
        	if(hasFallbackValues)
        	{
        		if(diagonal < 4.1f)
        		{
        		VerySmallScreen = true;
        		}
        		else
        		{
        			VerySmallScreen = false;
        		}
        	}
        	else
        	{
        		VerySmallScreen = true;
        	}
        	}
        // The large-buttons option overrides the size check, so the layout for very small screens
        // is used whatever the device reports.
        if(LargeButtons)
        {
        VerySmallScreen = true;
        	}
        // Fills the static code from storage or the device language before anything else asks for
        // it.
        theSystemLanguage = GetTheSystemLanguage();
        talkingSpeed = PlayerPrefs.GetFloat("talkingSpeed", 1.0f);
        AntiShake = PlayerPrefs.GetInt("AntiShake",0) == 1;
        EnableEnglishVoiceOver = PlayerPrefs.GetInt("EnableEnglishVoiceOver",0) == 1;
        VolumeMusic = PlayerPrefs.GetInt("VolumeMusic",10);
        VolumeSound = PlayerPrefs.GetInt("VolumeSound",10);
        UseReplacementFont = PlayerPrefs.GetInt("useReplacementFont",0);
        // Any stored value above 0 enables the override, so both 1 and larger values count.
        EnablePickerOverride = PlayerPrefs.GetInt("winPicker",0) > 0;
        PickerOverridePlatformIsActive = OneClickPickerIsActive;
        // NCGUI.bUsePickerFrame is only ever set to true here and never cleared, so an instance
        // started later with the picker inactive leaves it as it was.
        if(PickerOverridePlatformIsActive && EnablePickerOverride)
        {
            NCGUI.bUsePickerFrame = true;
        }

        // Set last, so this flag is raised only after the screen size and the stored options are
        // loaded.
        PersistentScriptInitialized = true;
        me = this;
    }

    /// <summary>
    /// Repeats Start's classification with local variables that hide the properties of the same
    /// names, so only the static VerySmallScreen changes; Tablet and the aspect flags keep their
    /// values from Start.
    /// </summary>
    private void DetermineScreenSize()
    {
    	float ScreenW = UnityEngine.Screen.width;
        float ScreenH = UnityEngine.Screen.height;
        float aspectRatio = ScreenW / ScreenH;
        bool AspectRatioiPhone5 = false;
        bool AspectRatioiPhone4 = false;
        bool AspectRatioiPad = false;
        if (aspectRatio < 1)
            aspectRatio = 1.0f / aspectRatio;
        if (aspectRatio > 1.7f)
            AspectRatioiPhone5 = true;
        else if (aspectRatio > 1.45f)
            AspectRatioiPhone4 = true;
        else if (aspectRatio > 1.3f)
            AspectRatioiPad = true;

        bool Tablet = false;
        bool hasFallbackValues = true;
        float dens = UnityEngine.Screen.dpi;
        if (dens < 25f || dens > 1000.0f)
        {
            dens = 150.0f;
        }
        else
        {
            hasFallbackValues = false;
        }

        float shortSide = 0.0f;
        if (ScreenH < ScreenW)
        {
            shortSide = ScreenH / dens;
        }
        else
        {
            shortSide = ScreenW / dens;
        }

        double vertArea = ScreenH / dens * ScreenH / dens;
        double horArea = ScreenW / dens * ScreenW / dens;
        double sum = vertArea + horArea;
        double diagonal = Math.Sqrt(sum);






        if (hasFallbackValues && diagonal > 5.5)
        {
            Tablet = true;

        }
        else if (shortSide > 4f)
        {
            Tablet = true;
        }
        if(Tablet)
        {
        	VerySmallScreen = false;
        	}
        else
        {
        	if(hasFallbackValues)
        	{
        		if(diagonal < 4.1f)
        		{
        		VerySmallScreen = true;
        		}
        		else
        		{
        			VerySmallScreen = false;
        		}
        	}
        	else
        	{
        		VerySmallScreen = true;
        	}
        	}
        	if(LargeButtons)
        {
        VerySmallScreen = true;
        	}
    }



    /// <summary>
    /// True only when an instance exists and its DeactivateGamePad field is false; without an
    /// instance it returns false.
    /// </summary>
    public static bool GamePadActivated()
    {
        if (me)
            return !(me.DeactivateGamePad);
        else
            return false; // gamePadplatform is determined by the platform the application is running on if the static script is not found

    }

    /// <summary>
    /// Returns the long side over the short side from the cached sizes. Example: 1080×1920 gives
    /// 1920 / 1080 ≈ 1.777. The factor of 10 on both sides cancels out.
    /// </summary>
    public static float GetAspectRatio()
    {
        if (screenWidth < 0.1f)
            screenWidth = UnityEngine.Screen.width;
        if (screenHeight < 0.1f)
            screenHeight = UnityEngine.Screen.height;
        if (screenWidth > screenHeight)
            return screenWidth * 10f / (screenHeight * 10f);
        return screenHeight * 10f / (screenWidth * 10f);


    }



    /// <summary>
    /// Lookup order: the static code if it has exactly two characters, then the stored
    /// "systemLanguage" preference, then the device language. A code derived from the device is
    /// cached in the static field but not written to PlayerPrefs.
    /// </summary>
    public string GetTheSystemLanguage()
    {
        if (string.IsNullOrEmpty(theSystemLanguage) || theSystemLanguage.Length != 2)
        {
            theSystemLanguage = PlayerPrefs.GetString("systemLanguage", string.Empty);
            if (string.IsNullOrEmpty(theSystemLanguage) || theSystemLanguage.Length != 2)
            {
                // Maps Unity's SystemLanguage enum name to a code; only five languages are
                // recognised, and every other language falls back to "EN".
                string lang = Application.systemLanguage.ToString();
                if (lang.Equals("English"))
                {
                    theSystemLanguage = "EN";
                }
                else if (lang.Equals("German"))
                {
                    theSystemLanguage = "DE";
                }
                else if (lang.Equals("French"))
                {
                    theSystemLanguage = "FR";
                }
                else if (lang.Equals("Spanish"))
                {
                    theSystemLanguage = "ES";
                }
                else if (lang.Equals("Italian"))
                {
                    theSystemLanguage = "IT";
                }
                else
                {
                    theSystemLanguage = "EN";
                }
            }



        }
        return theSystemLanguage;
    }
    /// <summary>
    /// Reads PlayerPrefs every time and neither reads nor updates the static theSystemLanguage, so
    /// it can be called before any instance exists.
    /// </summary>
    public static string GetStaticSystemLanguage()
    {
        string theSystemLanguage = PlayerPrefs.GetString("systemLanguage", string.Empty);
        if (string.IsNullOrEmpty(theSystemLanguage) || theSystemLanguage.Length != 2)
        {
            string lang = Application.systemLanguage.ToString();
            if (lang.Equals("English"))
            {
                theSystemLanguage = "EN";
            }
            else if (lang.Equals("German"))
            {
                theSystemLanguage = "DE";
            }
            else if (lang.Equals("French"))
            {
                theSystemLanguage = "FR";
            }
            else if (lang.Equals("Spanish"))
            {
                theSystemLanguage = "ES";
            }
            else if (lang.Equals("Italian"))
            {
                theSystemLanguage = "IT";
            }
            else
            {
                theSystemLanguage = "EN";
            }
        }
        return theSystemLanguage;
    }
    /// <summary>
    /// A value of two characters after trimming is stored (trimmed in PlayerPrefs, untrimmed in the
    /// static field) and triggers a full reload; an empty string resets to the device language. Any
    /// other length is ignored, and lang must not be null because Equals is called on it.
    /// </summary>
    public void SetTheSystemLanguage (string lang)
    {
    	bool isEmpty = (lang.Equals(string.Empty));
        if (! isEmpty && lang.Trim().Length == 2)
        {
            theSystemLanguage = lang;
            PlayerPrefs.SetString("systemLanguage",lang.Trim());
            // Needs a FileLoader component on this same GameObject; GetComponent returns null
            // without one and the reload call would then throw.
            FileLoader ThisFileLoader = gameObject.GetComponent<FileLoader> ();
            ThisFileLoader.ReloadItAll();
        }
        else if(isEmpty)
        {
            string lang2 = UnityEngine.Application.systemLanguage.ToString();
            if (lang2.Equals("English"))
            {
                theSystemLanguage = "EN";
            }
            else if (lang2.Equals("German"))
            {
                theSystemLanguage = "DE";
            }
            else if (lang2.Equals("French"))
            {
                theSystemLanguage = "FR";
            }
            else if (lang2.Equals("Spanish"))
            {
                theSystemLanguage = "ES";
            }
            else if (lang2.Equals("Italian"))
            {
                theSystemLanguage = "IT";
            }
            else
            {
                theSystemLanguage = "EN";
            }
            // Removing the key makes later lookups fall back to the device language instead of the
            // reset value being saved.
            PlayerPrefs.DeleteKey("systemLanguage");
            FileLoader ThisFileLoader = gameObject.GetComponent<FileLoader> ();
            ThisFileLoader.ReloadItAll();
        }
   }

   /// <summary>
   /// Caches in the instance property. On a miss it reads "audioLanguage" through NCPlayerPrefs
   /// and, if that is empty, uses the system language. A stored value that is not empty and not two
   /// characters is returned as is and read again on the next call.
   /// </summary>
   public string GetTheAudioLanguage()
    {
        if (theAudioLanguage == null || theAudioLanguage.Length != 2)
        {
            theAudioLanguage = GetSettingsString("audioLanguage");
            if(theAudioLanguage.Equals(string.Empty))
            {
                theAudioLanguage = GetTheSystemLanguage();
            }

        }
        return theAudioLanguage;
    }



    /// <summary>
    /// Reads the "audioLanguage" key straight from PlayerPrefs and falls back to
    /// GetStaticSystemLanguage when the value is not exactly two characters.
    /// </summary>
    public static string GetStaticAudioLanguage()
    {
         string theAudioLanguage = PlayerPrefs.GetString("audioLanguage", string.Empty);
        if (string.IsNullOrEmpty(theAudioLanguage) || theAudioLanguage.Length != 2)
        {
           theAudioLanguage = GetStaticSystemLanguage();

        }
        return theAudioLanguage;
    }
    /// <summary>
    /// Same acceptance rules as SetTheSystemLanguage, but writes PlayerPrefs directly and passes
    /// the code to the EffectsPlayer component on this GameObject, which must be present.
    /// </summary>
    public void SetTheAudioLanguage (string lang)
    {
    	bool isEmpty = (lang.Equals(string.Empty));
        
        if (!isEmpty && lang.Trim().Length == 2)
        {
            theAudioLanguage = lang;
            PlayerPrefs.SetString("audioLanguage",lang.Trim());
            EffectsPlayer effectsObject = gameObject.GetComponent<EffectsPlayer> ();
            // The untrimmed argument is passed on here, while the trimmed form is what gets
            // stored.
            effectsObject.language = lang;
        }
        else if(isEmpty)
        {
            string lang2 = Application.systemLanguage.ToString();
            if (lang2.Equals("English"))
            {
                theAudioLanguage = "EN";
            }
            else if (lang2.Equals("German"))
            {
                theAudioLanguage = "DE";
            }
            else if (lang2.Equals("French"))
            {
                theAudioLanguage = "FR";
            }
            else if (lang2.Equals("Spanish"))
            {
                theAudioLanguage = "ES";
            }
            else if (lang2.Equals("Italian"))
            {
                theAudioLanguage = "IT";
            }
            else
            {
                theAudioLanguage = "EN";
            }
            PlayerPrefs.DeleteKey("audioLanguage");
            EffectsPlayer effectsObject = gameObject.GetComponent<EffectsPlayer> ();
            effectsObject.language = theAudioLanguage;
        }
   }

   /// <summary>
   /// Picks the cross-promotion list address depending on AmazonKindle; calling this may trigger
   /// the one-time scene search behind that property.
   /// </summary>
   public static string GetBannerURL()
    {
    if(AmazonKindle)
    {
        return "https://www.publisher-de.example/nellycootalot/NCCrossPromoAmazon/CrossPromo.plist";
    }
    else
    {
    return "https://www.publisher-de.example/nellycootalot/NCCrossPromoAndroid/CrossPromo.plist";
            }
    }

    /// <summary>
    /// The default address is kept for AmazonKindle builds; all other builds choose by the stored
    /// language: DE, FR, or English for anything else.
    /// </summary>
    public static string GetNewsURL ()
    {
     string sys = GetStaticSystemLanguage();
    string toReturn = "http://www.publisher-uk.example/iOS_Info.en/news.plist";
    if(AmazonKindle)
    {
    }
    else
    {
        if(sys.Equals("DE"))
        {
            toReturn = "https://www.publisher-de.example/android_Info.de/news.plist";
        }
        else if(sys.Equals("FR"))
        {
            toReturn = "http://www.publisher-eu.example/android_Info.fr/news.plist";
        }
        else
        {
            toReturn = "http://www.publisher-uk.example/android_Info.en/news.plist";
        }
    }
    return toReturn;

    }

    /// <summary>
    /// Returns a store link prefix chosen by AmazonKindle; the string ends with a parameter name
    /// and carries no app identifier.
    /// </summary>
    public static string GetURLToLinkTo()
    {
    if(!AmazonKindle)
    {
    return "https://play.google.com/store/apps/details?id=";
    }
    else
    {
        if(AmazonKindle)
        {
        return "amzn://apps/android?p=";
        }
    }
    return string.Empty;
    }

    /// <summary>
    /// The local android flag is always true, so the result depends only on the language: DE, FR,
    /// or English for every other code.
    /// </summary>
    public static string GetInAppNewsURL ()
    {
    string sys = GetStaticSystemLanguage();
bool android = true;
    if(android)
    {
        if(sys.Equals("DE"))
        {
            return "https://www.publisher-de.example/nellycootalotandroid/inAppNews.shtml";
        }
        else if(sys.Equals("FR"))
        {
            return "http://www.publisher-eu.example/nellycootalotandroid/inAppNews.shtml";
        }
        else
        {
            return "http://www.publisher-uk.example/nellycootalotandroid/inAppNews.shtml";
        }
    }
        
    if(sys.Equals("DE"))
    {
        return "https://www.publisher-de.example/nellycootalot/inAppNews.shtml";
    }
    else if(sys.Equals("FR"))
    {
        return "http://www.publisher-eu.example/nellycootalot/inAppNews.shtml";
    }
        
    return "http://www.publisher-uk.example/nellycootalot/inAppNews.shtml";
    }

    /// <summary>
    /// Chooses the splash list address by AmazonKindle.
    /// </summary>
    public static string GetSplashURL ()
    {

    if(!AmazonKindle)
    {
    	return "https://www.publisher-de.example/nellycootalot/NCSplash/SplashAndroid.plist";
   	}
   	else
   	{
   		if(AmazonKindle)
   		{
   			return "https://www.publisher-de.example/nellycootalot/NCSplash/SplashAmazon.plist";
   		}
   	}

    	return "https://www.publisher-de.example/nellycootalot/NCSplash/Splash.plist";
    }

    /// <summary>
    /// Base site address chosen by the stored system language, with English for every code except
    /// DE and FR.
    /// </summary>
    public static string GetLocalizedURL ()
    {
     string sys = GetStaticSystemLanguage();
    
    if(sys.Equals("DE"))
    {
        return "https://www.publisher-de.example/";
    }
    else if(sys.Equals("FR"))
    {
        return "http://www.publisher-eu.example/";
    }
    else
    {
        return "http://www.publisher-uk.example/";
    }


    }

        /// <summary>
        /// Checks the cache with the key as given first; only then does it treat the key as a
        /// dialogue address and retry with the ActiveDialogue prefix. So a bare "3" that is already
        /// cached under "3" wins over "Baker.3".
        /// </summary>
        public int GetSettingNew (string settingsstring)
    {
        if(GameStateSettings.ContainsKey(settingsstring))
        {
            return GameStateSettings[settingsstring];
        }
        else
        {
            // Dialogue addresses that are not in the cache return 0 and are never loaded from
            // storage.
            if(IsDialogueAdress(settingsstring))
            {
                if(ActiveDialogue != null &&  settingsstring.IndexOf('.') < 0)
                {
                    settingsstring = ActiveDialogue + "." + settingsstring;
                    if(GameStateSettings.ContainsKey(settingsstring))
                    {
                        return GameStateSettings[settingsstring];
                    }
                }
                return 0;
            }
            else
            {
            	// On a cache miss for an ordinary key, the stored value (default 0) is loaded once
            	// and cached, so later reads skip NCPlayerPrefs.
            	unchangedPrefs = false;
                int toReturn = NCPlayerPrefs.GetInt (settingsstring, 0);
                GameStateSettings.Add(settingsstring,toReturn);
                return toReturn;
            }
        }
    }

    /// <summary>
    /// Unlike GetSettingNew, a bare numeric key is prefixed with ActiveDialogue before the cache
    /// lookup, so with ActiveDialogue "Baker", key "3" reads "Baker.3". An unknown dialogue address
    /// returns 0.
    /// </summary>
    public int GetSetting (string settingsstring)
    {
        if(IsDialogueAdress(settingsstring))
        {
            if(settingsstring.IndexOf('.') < 0 && ActiveDialogue != null)
            {
                settingsstring = ActiveDialogue + "." + settingsstring;
            }

            if(GameStateSettings.ContainsKey(settingsstring))
            {
                return GameStateSettings[settingsstring];
            }
            return 0;
        }
        else
        {
            if(GameStateSettings.ContainsKey(settingsstring))
            {
                return GameStateSettings[settingsstring];
            }
            else
            {
            	unchangedPrefs = false;
                int toReturn = NCPlayerPrefs.GetInt (settingsstring, 0);
                GameStateSettings.Add(settingsstring,toReturn);
                return toReturn;
            }
        }
    }


    /// <summary>
    /// Reads PlayerPrefs on each call and refreshes the field, so a speed saved elsewhere is picked
    /// up.
    /// </summary>
    public float GetTalkingSpeed ()
    {
        talkingSpeed = PlayerPrefs.GetFloat ("talkingSpeed", 1f);
        return talkingSpeed;
    }
	
	/// <summary>
	/// TransitionTo takes seconds; 0.001 switches the snapshot almost immediately, while level
	/// changes crossfade over one second.
	/// </summary>
	public void SwitchToPausedSound() {
		paused.TransitionTo (.001f); //immediately start paused sound-mix 
	}
	public void SwitchToLevelChangeSound() {
		levelChange.TransitionTo (1.0f); //1 second crossfade
	}
	public void SwitchToLevelChangeSoundQuickly() {
		levelChange.TransitionTo (.001f); //immediately
	}
	public void EndLevelChangeSound() {
		unpaused.TransitionTo (.2f);
	}
	
    /// <summary>
    /// Maps 0–1 to decibels as -40 + √mv·40: 0.25 gives -40 + 0.5·40 = -20 dB and 1 gives 0 dB.
    /// Values outside 0–1 are ignored and leave the mixer unchanged.
    /// </summary>
    public void SetMusicVolTo(float mv)
    {
        if (mv >= 0.0f && mv <= 1.0f)
        {
            float newVolume = -40f;
            newVolume += (float)Math.Sqrt(mv) * 40f;
            // At 0.01 or below, the curve would still give about -36 dB, so the value is forced to
            // -80 dB to mute the group.
            if (mv <= 0.01f)
            {
                newVolume = -80.0f;
            }
            // The mixer must expose a parameter with exactly this name.
            Mastermixer.SetFloat("MusicVolume", newVolume);
        }
    }

    /// <summary>
    /// Same curve as SetMusicVolTo, applied to the exposed parameter "EffectsVolume".
    /// </summary>
    public void SetSoundVolTo(float sv)
    {
        if (sv >= 0.0f && sv <= 1.0f)
        {
            float newVolume = -40f;
            newVolume += (float)Math.Sqrt(sv) * 40f;
            if (sv <= 0.01f)
            {
                newVolume = -80.0f;
            }
            Mastermixer.SetFloat("EffectsVolume", newVolume);
        }
    }
	public void SwitchToUnpausedSound() {
		unpaused.TransitionTo (.001f); // immediately start unpaused sound-mix
	}
	
	/// <summary>
	/// Static entry that does nothing when no instance or no unpaused snapshot is present.
	/// </summary>
	public static void SwitchToUnpausedSoundStatic() {
		if (me && me.unpaused) {
			me.unpaused.TransitionTo (.001f);
		}
	}
	
	/// <summary>
	/// Returns the build-settings index of the active scene, which LoadTheLevel accepts.
	/// </summary>
	public static int GetLoadedLevel()
	{
		return SceneManager.GetActiveScene().buildIndex;
	}

	public static int GetCountOfAllLevels()
	{
		return SceneManager.sceneCountInBuildSettings;
        }
	

	/// <summary>
	/// Single mode unloads the current scenes; this object survives because of DontDestroyOnLoad in
	/// Awake.
	/// </summary>
	public static void LoadTheLevel(int nextLevel)
	{
	
		SceneManager.LoadScene (nextLevel,LoadSceneMode.Single);
	
	}
	/// <summary>
	/// Invoke calls LoadZero by name after 0.01 s, so the string must match the method name;
	/// nothing happens when no instance exists.
	/// </summary>
	public static void InvokeLoadLevelZero() {
		if (me) {
			me.Invoke ("LoadZero",0.01f);
		}
		
	}
	
	public void LoadZero()
	{
	
		LoadTheLevel (0);
	
	}

    /// <summary>
    /// Updates the cache and returns early when the value is unchanged, so storage is written only
    /// on a real change. Unlike SetSetting, dialogue addresses are also written through
    /// NCPlayerPrefs under their prefixed key.
    /// </summary>
    public void SetSettingNew (string settingsstring, int value)
    {
        if(IsDialogueAdress(settingsstring))
        {
            if(settingsstring.IndexOf('.') < 0 && ActiveDialogue != null)
            {
                settingsstring = ActiveDialogue + "." + settingsstring;
            }

            if(GameStateSettings.ContainsKey(settingsstring))
            {
                if(GameStateSettings[settingsstring] == value)
                {
                    return;
                }
                GameStateSettings[settingsstring] = value;
                unchangedPrefs = false;
            }
            else
            {
                GameStateSettings.Add(settingsstring,value);
                unchangedPrefs = false;
            }
        }
        else
        {

                if(GameStateSettings.ContainsKey(settingsstring))
            {
                if(GameStateSettings[settingsstring] == value)
                {
                    return;
                }
                unchangedPrefs = false;
                GameStateSettings[settingsstring] = value;
            }
            else
            {
                GameStateSettings.Add(settingsstring,value);
                unchangedPrefs = false;
            }
        }

        // Reached for both kinds of key after a change; the key is the prefixed form when a
        // dialogue prefix was added.
        NCPlayerPrefs.SetInt (settingsstring, value);
    }

    /// <summary>
    /// For dialogue addresses the cache is updated first, so the GetSetting check below finds the
    /// new value and skips the storage write. For ordinary keys, GetSetting loads or reads the
    /// cached old value, NCPlayerPrefs is written only if it differs, and the cache is then
    /// updated.
    /// </summary>
    public void SetSetting (string settingsstring, int value)
    {
        if(IsDialogueAdress(settingsstring))
        {
            if(settingsstring.IndexOf('.') < 0 && ActiveDialogue != null)
            {
                settingsstring = ActiveDialogue + "." + settingsstring;
            }

            if(GameStateSettings.ContainsKey(settingsstring))
            {
                GameStateSettings[settingsstring] = value;
                unchangedPrefs = false;
            }
            else
            {
                GameStateSettings.Add(settingsstring,value);
                unchangedPrefs = false;
            }
        }

        // Example: an ordinary key stored as 2 and set to 5 makes GetSetting return 2, so 5 is
        // written; setting it to 2 again writes nothing.
        if (GetSetting (settingsstring)!= value)
        {
            NCPlayerPrefs.SetInt (settingsstring, value);
        }

               if(GameStateSettings.ContainsKey(settingsstring))
            {
                 unchangedPrefs = false;
                GameStateSettings[settingsstring] = value;
            }
            else
            {
                GameStateSettings.Add(settingsstring,value);
                unchangedPrefs = false;
            }
    }

    /// <summary>
    /// String settings bypass GameStateSettings and go straight to NCPlayerPrefs on every call.
    /// </summary>
    public void SetSettingsString(string settingsstring, string value)
    {

        NCPlayerPrefs.SetString (settingsstring, value);
    }

    /// <summary>
    /// A missing key returns an empty string, never null.
    /// </summary>
    public string GetSettingsString(string settingsstring)
    {
        return NCPlayerPrefs.GetString (settingsstring, string.Empty);
    }





    /// <summary>
    /// Any nonzero value counts as true; goes through GetSetting, so dialogue prefixing and caching
    /// apply.
    /// </summary>
    public bool Get (string settingsstring)
    {
        if (GetSetting (settingsstring) != 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Stores true as 1 and false as 0 through SetSetting.
    /// </summary>
    public void Set (string settingsstring, bool value)
    {
        if (value)
        {
            SetSetting (settingsstring, 1);
        }
        else
        {
            SetSetting (settingsstring, 0);
        }
    }
    /// <summary>
    /// PlayerPrefs.Save writes all pending preference changes to disk; without it, changes made
    /// since the last save can be lost if the process is killed.
    /// </summary>
    public static void SaveCurrentSettingsStatic()
    {
        PlayerPrefs.Save ();

    }
    public void SaveCurrentSettings()
    {
        PlayerPrefs.Save ();

    }



    /// <summary>
    /// Copies the mover's current position into memory, together with the x part of its size.
    /// </summary>
    public void SetNellysCurrentSettings(MoveObject nmo, int level)
    {
        //save this stuff for nelly loading in the next level - this is not to be saved there and then... just keep in mind so to say

        Vector3 cp = nmo.GetPosition();
        currentNellyPos.x = cp.x;
        currentNellyPos.y = cp.y;
        currentNellyPos.z = cp.z;
        Vector3 cs = nmo.GetSize();
        currentNellySize.x = cs.x;



    }
    /// <summary>
    /// Same as the overload above, but takes the values directly and also sets the z part of the
    /// size.
    /// </summary>
    public void SetNellysCurrentSettings(Vector3 cp,float sizex,float sizez, int level)
    {
        currentNellyPos.x = cp.x;
        currentNellyPos.y = cp.y;
        currentNellyPos.z = cp.z;
        currentNellySize.x = sizex;
        currentNellySize.z = sizez;

    }
    /// <summary>
    /// Reads keys built as the level number plus a suffix, so level 3 reads "3 nellyXPos" and so
    /// on; missing values default to 0. The stored size is used for both x and y with z fixed at 1,
    /// and the mover is unsuspended afterwards.
    /// </summary>
    public void InitializeNellysMover(MoveObject nmo, int level)
    {
        float nellyXPosTemp = NCPlayerPrefs.GetFloat(level + " nellyXPos", 0);
        float nellyYPosTemp = NCPlayerPrefs.GetFloat(level + " nellyYPos", 0);
        float nellyZPosTemp = NCPlayerPrefs.GetFloat(level + " nellyZPos", 0);

        float nellysSize = NCPlayerPrefs.GetFloat(level + " nellysSize", 0);

        Vector3 cp = new Vector3(nellyXPosTemp, nellyYPosTemp, nellyZPosTemp);
        nmo.SetTargetPosition(cp, true);
        nmo.SetTargetSize(new Vector3(nellysSize, nellysSize, 1f), true);
        nmo.Unsuspend();
    }
    /// <summary>
    /// Saving on focus loss, pause and quit covers the ways a mobile app is usually left, so cached
    /// preference writes reach disk.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
    	if(! focusStatus)
    	{
        SaveCurrentSettings();
    		}
    		}
    void OnApplicationPause(bool pauseStatus)
    {
    	if(pauseStatus)
    	{
        SaveCurrentSettings();
    		}
    		}
    void OnApplicationQuit()
    {
        SaveCurrentSettings();
    }



    /// <summary>
    /// A stored size with an absolute value above 0.01 marks a saved position;
    /// ResetNellysPositionInLevel writes 0, so after a reset this returns false.
    /// </summary>
    public bool NellysPositionInLevelDoesExist(int level)
    {
        float nellysSize = NCPlayerPrefs.GetFloat(level + " nellysSize", 0);

        if (Math.Abs(nellysSize) > 0.01f)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Writes zeros rather than deleting the keys, which is what NellysPositionInLevelDoesExist
    /// relies on.
    /// </summary>
    public void ResetNellysPositionInLevel(int level)
    {
        NCPlayerPrefs.SetFloat(level + " nellyXPos", 0);
        NCPlayerPrefs.SetFloat(level + " nellyYPos", 0);
        NCPlayerPrefs.SetFloat(level + " nellyZPos", 0);
        NCPlayerPrefs.SetFloat(level + " nellysSize", 0);
    }

    /// <summary>
    /// Empties the shared static cache. Ordinary keys are reloaded from storage on their next read,
    /// but dialogue values that were only cached are gone and read as 0.
    /// </summary>
    public void ClearGameSettings()
    {
        GameStateSettings.Clear();
    }

    public static void ClearGameSettingsStatic()
    {
        GameStateSettings.Clear();
    }

    /// <summary>
    /// Joins the list with commas, so [1, 4, 7] becomes "1,4,7", and stores it under the dialogue
    /// name itself with no prefix.
    /// </summary>
    public void SetValidForDialogue (string dialogueName, List<int> validParts)
    {
        string setThis = string.Empty;
        bool firstoptiontoShow = true;
        foreach(int i in validParts)
        {
            if(! firstoptiontoShow)
            {
                setThis = setThis + "," + i;
            }
            else
            {
                setThis = i.ToString();
                firstoptiontoShow = false;
            }
        }
        // An empty list writes nothing, so a previous value under that key stays in place.
        if(! setThis.Equals(string.Empty))
        {
            NCPlayerPrefs.SetString(dialogueName, setThis);
        }
    }

    /// <summary>
    /// Returns null for a null name, otherwise a list that may be empty. Names that contain a space
    /// are trimmed before the "disabledFor" prefix is added.
    /// </summary>
    public List<int> GetDisabledForDialogueName (string dialogueName)
    {
    	if(dialogueName == null)
    	{
    		return null;
    	}
    	if(dialogueName.IndexOf(' ') > -1)
    	{
    		dialogueName = dialogueName.Trim();
    	}
            return GetListItemsForKey("disabledFor" + dialogueName);
    }

    public List<int> GetEnabledForDialogueName (string dialogueName)
    {
    	if(dialogueName == null)
    	{
    		return null;
    	}
    	if(dialogueName.IndexOf(' ') > -1)
    	{
    		dialogueName = dialogueName.Trim();
    	}
    return GetListItemsForKey("enabledFor" + dialogueName);
    }

     public List<int> GetAlwaysDisabledForDialogueName (string dialogueName)
    {
    	if(dialogueName == null)
    	{
    		return null;
    	}
    	if(dialogueName.IndexOf(' ') > -1)
    	{
    		dialogueName = dialogueName.Trim();
    	}
    return GetListItemsForKey("disabledForAlways" + dialogueName);
    }

    public List<int> GetAlwaysEnabledForDialogueName (string dialogueName)
    {
    	if(dialogueName == null)
    	{
    		return null;
    	}
    	if(dialogueName.IndexOf(' ') > -1)
    	{
    		dialogueName = dialogueName.Trim();
    	}
    return GetListItemsForKey("enabledForAlways" + dialogueName);
    }

    /// <summary>
    /// Parses a comma list from storage: "2,5" gives [2, 5], "3" gives [3], empty gives an empty
    /// list, and empty parts such as in "2,,5" are skipped. int.Parse throws on any part that is
    /// not a whole number.
    /// </summary>
    public List<int> GetListItemsForKey (string key)
    {
        string toCalc = NCPlayerPrefs.GetString(key, string.Empty);
        if(toCalc.IndexOf(' ') > -1)
        {
            toCalc = toCalc.Trim();
        }
        if (toCalc.Equals(string.Empty))
        {
            return new List<int>();
        }
        List<int> toReturn = new List<int>();
        if (toCalc.IndexOf(',') > -1)
        {
            string[] stringArray = toCalc.Split(delimiterChars);
            foreach (string disablePrefsString in stringArray)
            {
                if(!string.IsNullOrEmpty(disablePrefsString))
                {
                toReturn.Add (int.Parse(disablePrefsString));
            }
                }
        }
            else
            {
                toReturn.Add (int.Parse(toCalc));
            }
        
        return toReturn;
    }
    /// <summary>
    /// Determines whether this instance already exists.
    /// </summary>
    /// <returns><c>true</c> if this instance already exists; otherwise, <c>false</c>.</returns>
    internal static bool AlreadyExists()
    {
        return lastPersistantScript != null;
    }

    /// <summary>
    /// The second call turns the name into "Always" + name, so the option lands under
    /// "disabledForAlways" + name, the key that GetAlwaysDisabledForDialogueName reads, as well as
    /// under the normal key.
    /// </summary>
    public void AlwaysDisableNumberInDialogue (string dialogueName, int optionToTurnOff)
    {
        DisableNumberInDialogue(dialogueName, optionToTurnOff);
        DisableNumberInDialogue("Always" + dialogueName, optionToTurnOff);
    }

    /// <summary>
    /// Same pairing as AlwaysDisableNumberInDialogue, for the "enabledFor" and "enabledForAlways"
    /// keys.
    /// </summary>
    public void AlwaysEnableNumberInDialogue (string dialogueName, int optionToTurnOn)
    {
        EnableNumberInDialogue(dialogueName, optionToTurnOn);
        EnableNumberInDialogue("Always" + dialogueName, optionToTurnOn);
    }

    /// <summary>
    /// Appends an option number to the "disabledFor" list of a trimmed dialogue name unless it is
    /// already there, so repeated calls do not add duplicates. It does not touch the matching
    /// "enabledFor" list.
    /// </summary>
    public void DisableNumberInDialogue (string dialogueName, int optionToTurnOff)
    {
        if(dialogueName == null)
        {
            return;
        }
        else
        {
            dialogueName = dialogueName.Trim();
        }
        List<int> currentDisabled = GetDisabledForDialogueName(dialogueName);
        if(currentDisabled.Contains(optionToTurnOff))
        {
            return;
        }
        string toSet = "disabledFor" + dialogueName;

        string current = NCPlayerPrefs.GetString(toSet, string.Empty);
        if (!current.Equals(string.Empty))
        {
            // Uses the cached strings for 0–99, so option numbers must not be negative.
            current = current + "," + IntToString (optionToTurnOff);
        }
        else
        {
            current = optionToTurnOff.ToString();
        }

        if(!string.IsNullOrEmpty(current))
        {
        NCPlayerPrefs.SetString(toSet, current);
        }


    }

    /// <summary>
    /// Mirror of DisableNumberInDialogue for the "enabledFor" list; it neither reads nor changes
    /// the disabled list.
    /// </summary>
    public void EnableNumberInDialogue (string dialogueName, int optionToTurnOn)
    {
        if(dialogueName == null)
        {
            return;
        }
        else
        {
            dialogueName = dialogueName.Trim();
        }
        List<int> currentEnabled = GetEnabledForDialogueName(dialogueName);
        if(currentEnabled.Contains(optionToTurnOn))
        {
            return;
        }
        string toSet = "enabledFor" + dialogueName;
        string current = NCPlayerPrefs.GetString(toSet, string.Empty);
        if (!current.Equals(string.Empty))
        {
            current = current + "," + IntToString (optionToTurnOn);
        }
        else
        {
            current = optionToTurnOn.ToString();
        }

        if(!string.IsNullOrEmpty(current))
        {

        NCPlayerPrefs.SetString(toSet, current);
        }
    }

    /// <summary>
    /// Rebuilds the list without every entry that matches itemName ignoring case. The first check
    /// is case-sensitive, so the removal runs only when an exact match exists.
    /// </summary>
    public void RemoveFromInventory (string itemName)
    {
    	if( ! IsInInventory (itemName))
    	{
    		return;
    		}
        List<string> currentInventory = GetInventoryAsList();
        List<string> toSet = new List<string>();
        if(currentInventory == null || currentInventory.Count == 0)
        {
            return;
        }
        foreach(string toCheck in currentInventory)
        {
            if(!toCheck.Equals(itemName, StringComparison.OrdinalIgnoreCase))
            {
                toSet.Add(toCheck);
            }
        }
        SetListAsInventory(toSet);
        // The active item is cleared only on an exact, case-sensitive match with the removed name.
        if(GetActiveInventory().Equals(itemName))
        {
        	SetActiveInventory (string.Empty);
        	}
    }

    /// <summary>
    /// Joins trimmed names with ";" between entries, so ["Key", " Map "] becomes "Key;Map". An
    /// empty list stores an empty string, which GetInventoryAsList reads as null.
    /// </summary>
    public void SetListAsInventory (List<string> toSet)
    {
        string toWrite = string.Empty;
        int counter = 1;
        int _count = toSet.Count;
        for(int i = 0; i < _count; i++)
        {
            string addThis = toSet[i];
            toWrite += addThis.Trim();
            if (counter < _count)
            {
                toWrite += ";";
            }
            counter++;
        }
        NCPlayerPrefs.SetString ("InInventory", toWrite);
    }

    /// <summary>
    /// Adds to inventory.
    /// </summary>
    /// <param name="toSet">String added to inventory</param>
    public void AddToInventory (string toSet)
    {
    	// Names are trimmed before the duplicate check, so " Key" and "Key" count as the same
    	// item; the first item is stored without a separator.
    	toSet = toSet.Trim();
        if (!IsInInventory (toSet))
        {
            string current = NCPlayerPrefs.GetString("InInventory", string.Empty);
            if (string.IsNullOrEmpty(current))
            {
                current = toSet;
            }
            else
            {
                current = current + ";" + toSet;
            }
            NCPlayerPrefs.SetString ("InInventory", current);
        }
    }

    /// <summary>
    /// Case-sensitive match against the parsed list; an empty inventory returns false before any
    /// parsing.
    /// </summary>
    public bool IsInInventory (string toCheck)
    {
		string allInventory = NCPlayerPrefs.GetString ("InInventory", string.Empty);

		if (!string.IsNullOrEmpty (allInventory) && GetInventoryAsList ().Contains (toCheck))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns null, not an empty list, when nothing is stored, so callers must check for null.
    /// Split entries are trimmed and empty ones dropped; a single stored item is returned as
    /// stored.
    /// </summary>
    public List<string> GetInventoryAsList ()
    {
        string current = NCPlayerPrefs.GetString("InInventory", string.Empty);
        if (string.IsNullOrEmpty(current))
        {
        	return null;
        }

        List<string> toReturn = new List<string>();
        if (current.IndexOf(';') > -1)
        {
           string[] stringArray = current.Split(delimiterCharsForStrings);
            if(stringArray.Length > 0)
            {
            foreach(string val in stringArray)
            {
                string val2 = val.Trim();
                if (!string.IsNullOrEmpty(val2))
                {
                    toReturn.Add(val2);
                }
            }
            }
            return toReturn;
        }
        toReturn.Add(current);
        return toReturn;
    }

    /// <summary>
    /// A dialogue address is either a whole number or text followed by a dot and a whole number:
    /// "3" and "Baker.3" qualify, "Baker", "Baker." and "a.b.3" do not. The argument must not be
    /// null.
    /// </summary>
    public bool IsDialogueAdress (string toDetermine)
    {
        int dotPos = toDetermine.IndexOf('.');
        if (dotPos > -1)
        {
            if(dotPos + 1 < toDetermine.Length )
            {
                string restString = toDetermine.Substring (dotPos + 1, toDetermine.Length - (dotPos + 1));
                return IsNumber (restString);
            }
            return false;
        }

        return IsNumber (toDetermine);
    }

    /// <summary>
    /// Uses int.TryParse, so signed values such as "-5" count, while values outside the int range
    /// do not.
    /// </summary>
    public bool IsNumber (string toDetermine)
    {
        int test;
        return int.TryParse (toDetermine, out test);
    }

    /// <summary>
    /// Writes storage and the static cache together and raises the flag, so later reads skip
    /// storage.
    /// </summary>
    public void SetActiveInventory (string inv)
    {
        NCPlayerPrefs.SetString ("ActiveInventory", inv);
        activeInventory = inv;
        activeInventorySet = true;
    }

    /// <summary>
    /// The first call loads from storage only if the static value is still empty; after that the
    /// static value is returned unchanged until SetActiveInventory changes it.
    /// </summary>
    public string GetActiveInventory()
    {
        if (activeInventorySet)
        {
            return activeInventory;
        }
        else
        {
            activeInventorySet = true;
	        if (!activeInventory.Equals(string.Empty))
	        {
	           return activeInventory;
	        }
	        activeInventory = NCPlayerPrefs.GetString ("ActiveInventory", string.Empty);
	        return activeInventory;
        }
    }


    public void SetBlinkNews (bool blink)
    {
        if (blink)
        {
            PlayerPrefs.SetInt ("blinkNews", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("blinkNews", 0);
        }
    }

    public void SetRatingDone ()
    {
        PlayerPrefs.SetInt ("ratingDone", 1);
    }

    public bool GetRatingDone ()
    {
        if (PlayerPrefs.GetInt ("ratingDone", 0) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Defaults to true when no value has been stored yet.
    /// </summary>
    public bool GetBlinkNews ()
    {
        if (PlayerPrefs.GetInt ("blinkNews", 1) != 0)
        {
            return true;
        }
        return false;
    }

    public void SetBestPreviousScore (int score)
    {
        NCPlayerPrefs.SetInt ("BestPreviousScore", score);
    }

    /// <summary>
    /// Defaults to 1 when nothing is stored; the value is read with PlayerPrefs, while
    /// SetBestPreviousScore writes through NCPlayerPrefs.
    /// </summary>
    public int GetBestPreviousScore ()
    {
        return PlayerPrefs.GetInt ("BestPreviousScore", 1);
    }

    /// <summary>
    /// Defaults to active; only an explicitly stored 0 turns it off.
    /// </summary>
    public bool IsGameCenterActivated ()
    {
        if (PlayerPrefs.GetInt ("gcActivated", 1) != 0)
        {
            return true;
        }
        return false;
    }


    public static bool IsGameCenterActivatedStatic ()
    {
        if (PlayerPrefs.GetInt ("gcActivated", 1) != 0)
        {
            return true;
        }
        return false;
    }


    public void SetGameCenterActive (bool gc)
    {
        if (gc)
        {
            PlayerPrefs.SetInt ("gcActivated", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("gcActivated", 0);
        }
    }

    public static void SetGameCenterActiveStatic (bool gc)
    {
        if (gc)
        {
            PlayerPrefs.SetInt ("gcActivated", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("gcActivated", 0);
        }
    }



    /// <summary>
    /// Read, increment and write back; the new count reaches disk on the next PlayerPrefs.Save.
    /// </summary>
    public void AddToNoOfGames()
    {
        int currentNo = PlayerPrefs.GetInt("noOfGames", 0);
        currentNo++;
        PlayerPrefs.SetInt("noOfGames", currentNo);
    }

    public int GetNoOfGames()
    {


        return PlayerPrefs.GetInt("noOfGames", 0);
    }

    public void AddToNoOfWins()
    {
        int currentNo = PlayerPrefs.GetInt("noOfWins", 0);
        currentNo++;
        PlayerPrefs.SetInt("noOfWins", currentNo);
    }

    public int GetNoOfWins()
    {


        return PlayerPrefs.GetInt("noOfWins", 0);
    }

    /// <summary>
    /// Returns true once and clears the flag at the same time, so a second call returns false until
    /// SetFirstGame sets it again.
    /// </summary>
    public bool IsFirstGame ()
    {
        if (PlayerPrefs.GetInt ("firstGame", 1) != 0)
        {
            PlayerPrefs.SetInt ("firstGame", 0);
            return true;
        }
        return false;
    }

    public void SetFirstGame ()
    {
        PlayerPrefs.SetInt ("firstGame", 1);
    }

    public int GetQualityLevel ()
    {
        return PlayerPrefs.GetInt ("qualityLevel", 4);
    }

    public int GetTutorial ()
    {
        return PlayerPrefs.GetInt ("tutorialLevel", 1);
    }

    public void SetTutorial (int tut)
    {
        PlayerPrefs.SetInt ("tutorialLevel", tut);
    }

    public void SetQualityLevel (int q)
    {
        PlayerPrefs.SetInt ("qualityLevel", q);
    }

    public void SetLastDifficultyLevel (int diff)
    {
        PlayerPrefs.SetInt ("difficulty", diff);
    }

    public int GetLastDifficultyLevel ()
    {
        return PlayerPrefs.GetInt ("difficulty", 2);
    }

    /// <summary>
    /// One-shot check: the first call stores 1 and returns true, and every later call returns
    /// false.
    /// </summary>
    public bool FirstStartOfApp()
    {
        if(PlayerPrefs.GetInt ("StartedSeveralTimesBefore", 0) == 0)
        {
            PlayerPrefs.SetInt ("StartedSeveralTimesBefore", 1);
            return true;
        }
        return false;
    }

    public void SetLastGameWasQuickGame(bool quick)
    {
        if(quick)
        {
            PlayerPrefs.SetInt ("lastGameWasQuickGame", 1);
        }
        else
        {
            PlayerPrefs.SetInt ("lastGameWasQuickGame", 0);
        }
    }

    /// <summary>
    /// Defaults to true when nothing has been stored.
    /// </summary>
    public bool GetLastGameWasQuickGame()
    {
        if(PlayerPrefs.GetInt ("lastGameWasQuickGame", 1) != 0)
        {
            return true;
        }
        return false;
    }

    //ONLY USER SETTINGS GO HERE BELOW

    public bool GetEnablePortrait ()
    {
        return EnablePortrait;
    }

    public void SetSplashSeenAlready ()
    {
        SplashSeenAlready = true;
    }

    public bool GetSplashSeenAlready ()
    {
        return SplashSeenAlready;
    }
    /// <summary>
    /// Stored as whole tenths with truncation: 0.75 becomes 7 and reads back as 0.7.
    /// </summary>
    public void SetLoudnessMusic(float loud)
    {
        PlayerPrefs.SetInt("loudnessMusic", (int)(loud*10f));
    }

    public float GetLoudnessMusic()
    {
        return (PlayerPrefs.GetInt("loudnessMusic", 10) / 10.0f);
    }

    public void SetLoudnessEffects(float loud)
    {
        PlayerPrefs.SetInt("loudnessEffects", (int)(loud * 10f));
    }

    public float GetLoudnessEffects()
    {
        return (PlayerPrefs.GetInt("loudnessEffects", 10) / 10.0f);
    }
    public bool GetMobileDevice()
    {
        return mobileDevice;
    }
    public bool GetiOS()
    {
        return iOS;
    }
    public bool GetAndroid()
    {
        return android;
    }
    internal static bool isBannerReady(int BannerIndex)
	{
    
    return false;
	}
    internal static Texture2D GetBannerTexture(int BannerIndex)
	{
       return null;
	}
    internal static void FollowBanner(int BannerIndex)
	{
	}
    internal static void GoToNewsPage()
	{
	}
    internal static void GoToTwitter()
	{
		
	}
    internal static void GoToFacebook()
	{
	}
	internal static void GoToStorePage()
	{
    }

    public static void SetPreviousNewsCounter(int c)
    {
        PlayerPrefs.SetInt("PreviousNewsCounter", c);
    }
    public static int GetPreviousNewsCounter()
    {
        return PlayerPrefs.GetInt("PreviousNewsCounter", 0);
    }

    public static void SetCurrentNewsCounter(int c)
    {
        PlayerPrefs.SetInt("CurrentNewsCounter", c);
    }
    public static int GetCurrentNewsCounter()
    {
        return PlayerPrefs.GetInt("CurrentNewsCounter", 0);
    }

	/// <summary>
	/// Values above 99 are formatted each time; 0–99 come from the lazily built table. A negative
	/// argument indexes outside the table and throws.
	/// </summary>
	public static string IntToString(int no)
	{
		if(no > 99)
		{
			return no.ToString();
		}
		if(! nosInitialized)
		{
			for(int i = 0; i < 100; i++)
			{
				nos [i] = i.ToString();
			}
			nosInitialized = true;
		}
		return nos [no];

		}
	public static bool IsWindows10UserInteractionModeTouch
	{
		get{
			bool toReturn = false;
			if(toReturn)
			{
				WSATouchHasBeenUsed = true;
			}
			return toReturn;
		}
	}
    public static bool IsWindowsMobile
    {
        get{
            return false;
		}
	}

    /// <summary>
    /// Runs the memory check once and caches the result in LowMemoryCache, so later calls skip
    /// SystemInfo.
    /// </summary>
    public static bool LowQualityDevice
    {
        get {
            if(LowMemoryCache == 0)
            {
                return false;
            }
            else if(LowMemoryCache == 1)
            {
                return true;
            }
            
            bool b = LowMemoryDevice;
            if(b)
            {
                LowMemoryCache = 1;
                return true;
            }
            LowMemoryCache = 0;
            return false;
        }
        }

    /// <summary>
    /// SystemInfo reports sizes in megabytes; a value strictly between 5 and 512 for either
    /// graphics or system memory marks the device as low-memory, for example 384 MB of graphics
    /// memory. Values of 5 or less do not count.
    /// </summary>
    public static bool LowMemoryDevice
    {
        get {
            float gMem = SystemInfo.graphicsMemorySize;
            float sysMem = SystemInfo.systemMemorySize;
            if(gMem > 5 && gMem < 512)
            {
                return true;
            }

            if(sysMem > 5 && sysMem < 512)
            {
                return true;
            }

            return false;
        }
        }

    /// <summary>
    /// Searches the scene by object name once and caches the result in gameCircleCache.
    /// GameObject.Find only sees active objects, so the answer from the first call sticks even if
    /// that object appears later.
    /// </summary>
    public static bool AmazonKindle
    {
        get{
            if(gameCircleCache == -1)
            {
                GameObject gameCircleObj = GameObject.Find ("GameCircleManager");
                if(gameCircleObj != null)
                {
                    gameCircleCache = 1;
                    return true;
                }
                else
                {
                    gameCircleCache = 0;
                    return false;
                }
                }
            else if(gameCircleCache == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
