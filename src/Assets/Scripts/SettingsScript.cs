/*
 * Runs the options screen: each public method serves a UI toggle, button or slider, and Start
 * syncs those controls to the stored settings. Most handlers locate the "PersistentSettings"
 * object by name, read or write its PersistentScript, and save the choice to PlayerPrefs so it
 * survives restarts. Language handlers share one sequence: store the display language, show or
 * hide the voice-over toggle, force the audio language to match, relabel the GUI, then stop speech
 * through EffectsPlayer. Quality handlers set a Unity quality level and then rebuild background
 * effects through FunctionCalls. The static starting flag is true only while Start runs, so
 * language changes made during setup are not reported to BackgroundEventsClass.
 */
using UnityEngine;
using System; // For String
using UnityEngine.UI;
                              
/// <summary>
/// Settings handler that holds no settings of its own: every value is kept as PersistentScript
/// statics or instance fields, or in PlayerPrefs, and this component only moves values between
/// those stores and the UI controls.
/// </summary>
public class SettingsScript : MonoBehaviour {
  /// <summary>
  /// Looked up again by the name "ToggleVO" whenever it is unset, so leaving it empty in the
  /// inspector still works as long as that object is active in the scene.
  /// </summary>
  public GameObject VOToggle;
  /// <summary>
  /// Dialog shown the first time the English voice-over toggle is used. It has no lookup by name,
  /// so it must be assigned in the inspector before EnableEnglishVoiceOver, AcceptLanguageWarning
  /// or HideLanguageWarning run.
  /// </summary>
  public GameObject LanguageWarning;
  public GameObject PowerToggle;
  /// <summary>
  /// Only shown and synced in Start, and only when assigned in the inspector.
  /// </summary>
  public GameObject LargeToggle;
  
  /// <summary>
  /// Static, so the flag is shared by every instance. Start sets it to true on entry and false on
  /// exit, so language toggles fired while Start sets Toggle.isOn do not count as a user change in
  /// SetLanguageChangedInBGEvents.
  /// </summary>
  private static bool starting = true;
  /// <summary>
  /// Switches the display language to German and forces the audio to German too. All later steps
  /// are skipped unless PersistentSettings exists and already reports a non-empty system language.
  /// </summary>
  public void ToggleLanguageToGerman() {
    string plang = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        plang = ps.GetTheSystemLanguage();
        // An empty language string means the language is not set up yet, so the method does
        // nothing rather than pick German too early.
        if(plang!=String.Empty) {
          // The setters run only on a real change, but the relabel and reset steps below run even
          // when German was already selected, so pressing the toggle again still refreshes the
          // labels.
          if(plang!="DE") {
            ps.SetTheSystemLanguage("DE"); 
            // Force audio to German on language change as otherwise all lines spoken will be from old selection
            ps.SetTheAudioLanguage("DE"); 
          }
          // German counts as a language with native voice-over, so this hides the English
          // voice-over toggle.
          EnableOrDisableVOToggle("DE");
          // Force audio to German on language change as otherwise all lines spoken will be from old selection
          ToggleAudioToGerman();
          // Called after the language is stored, because RenameLabels presumably reads the new
          // language to pick the label text.
          NCGUI.RenameLabels();
          // Marks the change for background events (unless Start is running) and stops any speech
          // in progress. ToggleAudioToGerman has already done the stop once.
          SetLanguageChangedInBGEvents();
        }
      }
    } 
  }

	/// <summary>
	/// Picks the lowest of the three quality tiers. Desktop uses quality levels 3/4/5 and mobile
	/// uses 0/1/2 for Good/Better/Best, and the same mapping is used by Start to tick the matching
	/// toggle.
	/// </summary>
	public void ToggleDisplayToGood () { 
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        int qLevel = QualitySettings.GetQualityLevel();    
        // Both tier indices are tested so that choosing Good while already on Good does nothing on
        // either platform. The ps!=null test repeats the check just above it.
        if( (qLevel!= 3) && (qLevel!= 0) && (ps!=null)) {
          int desiredQualitySetting = 3;
          // On mobile the level is 0, so the mobile branch below always takes its else path:
          // effects off and a 30 fps target.
          if(PersistentScript.MobilePlatform) {desiredQualitySetting = 0;}
          QualitySettings.SetQualityLevel(desiredQualitySetting,true);
          ps.SetQualityLevel(desiredQualitySetting);
          // Vignette and Bloom Status affected by Graphics Quality:
          PersistentScript.UseVignette = false;
          // On desktop, Good leaves vignette and bloom off and does not change the frame rate.
          PersistentScript.UseBloom = false;
          // On mobile the effect flags and frame rate depend only on the level: level 2 (Best)
          // gives effects on at 60 fps, and any other level gives effects off at 30 fps.
          if(PersistentScript.MobilePlatform) {
            if(desiredQualitySetting == 2) {
              PersistentScript.UseVignette = true;
              PersistentScript.UseBloom = true;
              Application.targetFrameRate = 60; // Reset to smooth frame rate
            } else {
              PersistentScript.UseVignette = false;
              PersistentScript.UseBloom = false;
              Application.targetFrameRate = 30; // Change to "reduced" frame rate
            }
          }          
          // Make Changes
          FunctionCalls fc = g.GetComponent<FunctionCalls>();
          // The background has to rebuild its effects to pick up the new UseVignette/UseBloom
          // values. If FunctionCalls or the background is missing, the flags are still stored and
          // apply whenever SetEffects next runs.
          if(fc) {
            BackgroundClassInteractive bg = fc.FindBackgroundClassInteractive();
            if(bg) {
              bg.SetEffects();
            }
          }
        }    
      }
    }
  }
	
  /// <summary>
  /// Middle tier: level 4 on desktop, level 1 on mobile. Otherwise it follows the same steps as
  /// ToggleDisplayToGood.
  /// </summary>
  public void ToggleDisplayToBetter () { 
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        int qLevel = QualitySettings.GetQualityLevel();    
        // Does nothing if the current level is already 4 or 1.
        if( (qLevel != 4) && (qLevel != 1) && (ps!=null)) {
          int desiredQualitySetting = 4;
          if(PersistentScript.MobilePlatform) {desiredQualitySetting = 1;}
          QualitySettings.SetQualityLevel(desiredQualitySetting,true);
          ps.SetQualityLevel(desiredQualitySetting);
          // Vignette and Bloom Status affected by Graphics Quality:
          PersistentScript.UseVignette = true;
          PersistentScript.UseBloom = true;
          // On mobile the desired level is 1, so the else path runs and turns off the vignette and
          // bloom enabled just above, and sets 30 fps. Only desktop keeps the effects on for this
          // tier.
          if(PersistentScript.MobilePlatform) {
            if(desiredQualitySetting == 2) {
              PersistentScript.UseVignette = true;
              PersistentScript.UseBloom = true;
              Application.targetFrameRate = 60; // Reset to smooth frame rate
            } else {
              PersistentScript.UseVignette = false;
              PersistentScript.UseBloom = false;
              Application.targetFrameRate = 30; // Change to "reduced" frame rate
            }
          }
          // Make Changes
          FunctionCalls fc = g.GetComponent<FunctionCalls>();
          if(fc) {
            BackgroundClassInteractive bg = fc.FindBackgroundClassInteractive();
            if(bg) {
              bg.SetEffects();
            }
          }
        }    
      }
    }
  }	
	
  /// <summary>
  /// Top tier: level 5 on desktop, level 2 on mobile.
  /// </summary>
  public void ToggleDisplayToBest () { 
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        int qLevel = QualitySettings.GetQualityLevel();
        if( (qLevel != 5) && (qLevel != 2) && (ps!=null)) {
          int desiredQualitySetting = 5;
          if(PersistentScript.MobilePlatform) {desiredQualitySetting = 2;}
          QualitySettings.SetQualityLevel(desiredQualitySetting,true);
          ps.SetQualityLevel(desiredQualitySetting);
          // Vignette and Bloom Status affected by Graphics Quality:
          PersistentScript.UseVignette = true;
          PersistentScript.UseBloom = true;
          // Mobile Best is level 2, so this branch takes the first path: effects on and a 60 fps
          // target.
          if(PersistentScript.MobilePlatform) {
            if(desiredQualitySetting == 2) {
              PersistentScript.UseVignette = true;
              PersistentScript.UseBloom = true;
              Application.targetFrameRate = 60; // Reset to smooth frame rate
            } else {
              PersistentScript.UseVignette = false;
              PersistentScript.UseBloom = false;
              Application.targetFrameRate = 30; // Change to "reduced" frame rate
            }
          }
          // Make Changes
          FunctionCalls fc = g.GetComponent<FunctionCalls>();
          if(fc) {
            BackgroundClassInteractive bg = fc.FindBackgroundClassInteractive();
            if(bg) {
              bg.SetEffects();
            }
          }
        }    
      }
    }
  }	
  
  /// <summary>
  /// Shared tail of every language change, covering both speech and background state.
  /// </summary>
  private void SetLanguageChangedInBGEvents() {
    // The flag is set only after Start has finished, so the initial toggle sync does not read as a
    // user change of language.
    if(!starting) {
      BackgroundEventsClass.JustChangedLanguage = true;
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// Sets the audio language to German. As with the other ToggleAudioTo methods, speech is stopped
  /// even when PersistentSettings is missing or the language is empty, so pressing the button
  /// always stops speech.
  /// </summary>
  public void ToggleAudioToGerman() {
    string pls = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        pls = ps.GetTheAudioLanguage();
        // An empty audio language leaves the setting untouched, same rule as for the system
        // language.
        if(pls!=String.Empty) {
          if(pls!="DE") {
            ps.SetTheAudioLanguage("DE");
          }
        }
      }
    } 
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// Unlike the other audio toggles, this writes "ZZ" without first checking the current audio
  /// language and without an empty-string guard.
  /// </summary>
  public void ToggleAudioOff() {                              
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        ps.SetTheAudioLanguage("ZZ");
      }
    } 
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// English variant of the audio-language setter. Same steps as ToggleAudioToGerman with the code
  /// "EN".
  /// </summary>
  public void ToggleAudioToEnglish() {
    string pls = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        pls = ps.GetTheAudioLanguage();
        if(pls!=String.Empty) {
          if(pls!="EN") {
            ps.SetTheAudioLanguage("EN");
          }
        }
      }
    } 
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// Spanish variant, code "ES".
  /// </summary>
  public void ToggleAudioToSpanish() {
    string pls = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        pls = ps.GetTheAudioLanguage();
        if(pls!=String.Empty) {
          if(pls!="ES") {
            ps.SetTheAudioLanguage("ES");
          }
        }
      }
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// French variant, code "FR".
  /// </summary>
  public void ToggleAudioToFrench() {
    string pls = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        pls = ps.GetTheAudioLanguage();
        if(pls!=String.Empty) {
          if(pls!="FR") {
            ps.SetTheAudioLanguage("FR");
          }
        }
      }
    } 
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }
  
  /// <summary>
  /// Italian variant, code "IT".
  /// </summary>
  public void ToggleAudioToItalian() {
    string pls = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        pls = ps.GetTheAudioLanguage();
        if(pls!=String.Empty) {
          if(pls!="IT") {
            ps.SetTheAudioLanguage("IT");
          }
        }
      }
    }       
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// Same sequence as ToggleLanguageToGerman, plus a final speech reset outside the guards, so
  /// speech stops even if PersistentSettings cannot be found.
  /// </summary>
  public void ToggleLanguageToEnglish() {
    string plang = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        plang = ps.GetTheSystemLanguage();
        if(plang!=String.Empty) {
          if(plang!="EN") {
            ps.SetTheSystemLanguage("EN");
          }
          // English is treated like German here: the voice-over toggle is hidden.
          EnableOrDisableVOToggle("EN");
          // Force audio to English on language change as otherwise all lines spoken will be from old selection
          ToggleAudioToEnglish();
          NCGUI.RenameLabels();
          SetLanguageChangedInBGEvents();
        }
      }
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }
  
  /// <summary>
  /// Italian sequence. The voice-over toggle is shown, because only "EN" and "DE" hide it.
  /// </summary>
  public void ToggleLanguageToItalian() {
    string plang = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        plang = ps.GetTheSystemLanguage();
        if(plang!=String.Empty) {
          if(plang!="IT") {
            ps.SetTheSystemLanguage("IT");
          }
          EnableOrDisableVOToggle("IT");
          // Force audio to Italian on language change as otherwise all lines spoken will be from old selection
          ToggleAudioToItalian();
          NCGUI.RenameLabels();
          SetLanguageChangedInBGEvents();
        }
      }
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// Spanish sequence, with the voice-over toggle shown.
  /// </summary>
  public void ToggleLanguageToSpanish() {
    string plang = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        plang = ps.GetTheSystemLanguage();
        if(plang!=String.Empty) {
          if(plang!="ES") {
            ps.SetTheSystemLanguage("ES");
          }
          EnableOrDisableVOToggle("ES");
          // Force audio to Spanish on language change as otherwise all lines spoken will be from old selection
          ToggleAudioToSpanish();
          NCGUI.RenameLabels();
          SetLanguageChangedInBGEvents();
        }
      }
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }

  /// <summary>
  /// French sequence, with the voice-over toggle shown.
  /// </summary>
  public void ToggleLanguageToFrench() {
    string plang = String.Empty;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        plang = ps.GetTheSystemLanguage();
        if(plang!=String.Empty) {
          if(plang!="FR") {
            ps.SetTheSystemLanguage("FR");
          }
          EnableOrDisableVOToggle("FR");
          // Force audio to French on language change as otherwise all lines spoken will be from old selection
          ToggleAudioToFrench();
          NCGUI.RenameLabels();
          SetLanguageChangedInBGEvents();
        }
      }
    }
    // Stop any speech in progress:
    EffectsPlayer.ResetForLanguageChange();  
  }
  
  /// <summary>
  /// Maps the "ToggleClick" checkbox to one of two reading speeds: on gives 10.0, off gives 1.0.
  /// Start and GetClickToContinue read any speed above 1.1 as on, so these two values decode back
  /// to the same toggle state.
  /// </summary>
  public void ClickToContinue() {
    // If the toggle object or component is missing, this stays false and the speed is reset to
    // 1.0.
    bool isSelected = false;
    GameObject gt = GameObject.Find("ToggleClick");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        // The speed is written to three places (PersistentScript, PlayerPrefs and the Gui
        // timeScaler) so that the running scene and later launches agree.
        if(isSelected) {
          ps.talkingSpeed = 10.0f;
          PlayerPrefs.SetFloat("talkingSpeed",10.0f);
          // Assumes a Gui component on PersistentSettings, because GetComponent is dereferenced
          // without a check.
          g.GetComponent<Gui>().timeScaler = 10.0f;
        } else {
          ps.talkingSpeed = 1.0f;
          PlayerPrefs.SetFloat("talkingSpeed",1.0f);
          g.GetComponent<Gui>().timeScaler = 1.0f;
        }
      }              
    }    
  }

  /// <summary>
  /// Copies the "ToggleShake" state into the static AntiShake flag and stores 1 or 0 under
  /// "AntiShake". A missing toggle counts as off.
  /// </summary>
  public void ToggleAntiShake() {
    bool isSelected = false;
    GameObject gt = GameObject.Find("ToggleShake");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    if(isSelected) {
      PersistentScript.AntiShake = true;
      PlayerPrefs.SetInt("AntiShake",1);
    } else {
      PersistentScript.AntiShake = false;
      PlayerPrefs.SetInt("AntiShake",0);
    }
  }

  /// <summary>
  /// The first call only shows the warning dialog and records that it has been seen, so the flag is
  /// left unchanged that time. Later calls copy the toggle state into EnableEnglishVoiceOver.
  /// </summary>
  public void EnableEnglishVoiceOver() {
    // "SeenLanguageWarning" defaults to 0, so on a fresh install the else branch runs.
    if(PlayerPrefs.GetInt("SeenLanguageWarning",0)>0) {
	    bool isSelected = false;
      if(!VOToggle) {
        VOToggle = GameObject.Find("ToggleVO");
      }
	    if(VOToggle) {
	      Toggle t = VOToggle.GetComponent<Toggle>();
	      if(t) {
	        isSelected = t.isOn;
	      }
	    }  
	    if(isSelected) {
	      PersistentScript.EnableEnglishVoiceOver = true;
	      PlayerPrefs.SetInt("EnableEnglishVoiceOver",1);
	    } else {
	      PersistentScript.EnableEnglishVoiceOver = false;
	      PlayerPrefs.SetInt("EnableEnglishVoiceOver",0);
	    }
    } else {
      // The flag is saved before the dialog is shown, so closing the app without answering still
      // skips the warning next time.
      PlayerPrefs.SetInt("SeenLanguageWarning",1);
      LanguageWarning.SetActive(true);
    }
  }
  
  /// <summary>
  /// Dialog confirm button: turns English voice-over on and sets the toggle to match. Setting isOn
  /// may trigger the toggle's change event again, which now takes the first branch of
  /// EnableEnglishVoiceOver because the warning is marked as seen.
  /// </summary>
  public void AcceptLanguageWarning() {
    PersistentScript.EnableEnglishVoiceOver = true;
    PlayerPrefs.SetInt("EnableEnglishVoiceOver",1);
    if(!VOToggle) {
      VOToggle = GameObject.Find("ToggleVO");
    }
    if(VOToggle) {
      Toggle t = VOToggle.GetComponent<Toggle>();
      if(t) {
        t.isOn = true;
      }
    }
    LanguageWarning.SetActive(false);
  }
  
  /// <summary>
  /// Dialog cancel button: the mirror of AcceptLanguageWarning, turning voice-over off and
  /// unticking the toggle.
  /// </summary>
  public void HideLanguageWarning() {
    PersistentScript.EnableEnglishVoiceOver = false;
    PlayerPrefs.SetInt("EnableEnglishVoiceOver",0);
    if(!VOToggle) {
      VOToggle = GameObject.Find("ToggleVO");
    }
    if(VOToggle) {
      Toggle t = VOToggle.GetComponent<Toggle>();
      if(t) {
        t.isOn = false;
      }
    }
    LanguageWarning.SetActive(false);
  }
  
  /// <summary>
  /// Stores the replacement-font choice as 1 or 0, both in PlayerPrefs and in the static field that
  /// Start reads back.
  /// </summary>
  public void ToggleDyslexic() {
    bool isSelected = false;
    GameObject gt = GameObject.Find("ToggleDyslexic");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    if(isSelected) {
      PlayerPrefs.SetInt("useReplacementFont",1);
      PersistentScript.UseReplacementFont = 1;
    } else {
      PlayerPrefs.SetInt("useReplacementFont",0);
      PersistentScript.UseReplacementFont = 0;
    }
    // Applied right away, after the static is updated, so NCGUI restyles text using the new value.
    NCGUI.ChangeFontStyleDyslexic();
  }

  /// <summary>
  /// Sets the picker override in three places at once. Start deactivates "ToggleTouch", so this
  /// runs only if the toggle is triggered before Start or from another object.
  /// </summary>
  public void TouchScreen() {
    bool isSelected = false;
    GameObject gt = GameObject.Find("ToggleTouch");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    if(isSelected) {
      PersistentScript.EnablePickerOverride = true;
      PlayerPrefs.SetInt("winPicker",1);
      NCGUI.bUsePickerFrame = true;
    } else {
      PersistentScript.EnablePickerOverride = false;
      PlayerPrefs.SetInt("winPicker",0);
      NCGUI.bUsePickerFrame = false;
    }
  }

  /// <summary>
  /// Switches between 30 and 60 fps on high-quality platforms. The threshold of 40 makes the change
  /// happen only when the current target is on the other side, so repeated presses do nothing.
  /// </summary>
  public void TogglePowerSaver() {
    if(!PersistentScript.IsHighQualityPlatform) {
      return; // Only active on fast devices
    }
    bool isSelected = false;
    GameObject gt = GameObject.Find("TogglePower");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    if(isSelected) {
      // The mode flag is stored even when the frame rate is already 40 or below. It is not written
      // to PlayerPrefs.
      PersistentScript.PowerSaverMode = true;
      // Normally set to 60. Check new setting:
	    if(Application.targetFrameRate >40 ) {
	      // Example: a target of 60 is above 40, so it becomes 30 and the background effects are
	      // rebuilt for the lower rate.
	      Application.targetFrameRate = 30; // Change to "reduced" frame rate
        GameObject g = GameObject.Find("PersistentSettings");
        if(g) {
          FunctionCalls fc = g.GetComponent<FunctionCalls>();
	        if(fc) {
	          BackgroundClassInteractive bg = fc.FindBackgroundClassInteractive();
	          if(bg) {
	            bg.SetEffects();
	          }
	        }
        }
	    }      
    } else {
      // Example: a target of 30 is below 40, so it becomes 60 and the effects are rebuilt. A
      // target of exactly 40 is left as it is in both branches.
      PersistentScript.PowerSaverMode = false;
      // Normally set to 60. Check new setting:
	    if(Application.targetFrameRate <40 ) {
	      Application.targetFrameRate = 60;
        GameObject g = GameObject.Find("PersistentSettings");
        if(g) {
          FunctionCalls fc = g.GetComponent<FunctionCalls>();
	        if(fc) {
	          BackgroundClassInteractive bg = fc.FindBackgroundClassInteractive();
	          if(bg) {
	            bg.SetEffects();
	          }
	        }
        }
	    }      
    } 
  }
  
  
  /// <summary>
  /// Copies "ToggleLarge" into LargeButtons. Only the static changes: nothing is saved here and no
  /// layout is refreshed.
  /// </summary>
  public void ToggleLargeButtons() {
    bool isSelected = false;
    GameObject gt = GameObject.Find("ToggleLarge");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        isSelected = tt.isOn;
      }
    }  
    if(isSelected) {
      PersistentScript.LargeButtons = true;
    } else {
      PersistentScript.LargeButtons = false;
    }
  } 
  
  /// <summary>
  /// Slider handler. The value is stored without clamping, so any value above 1.1 makes Start and
  /// GetClickToContinue report click-to-continue as on.
  /// </summary>
  public void SetDurationOfDisplayOfTexts(float value) {
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        ps.talkingSpeed = value;
	      PlayerPrefs.SetFloat("talkingSpeed",value);
        g.GetComponent<Gui>().timeScaler = value;
      }              
    }
  }
  
  /// <summary>
  /// Returns the system language from PersistentScript's static state, so it works without finding
  /// the PersistentSettings object.
  /// </summary>
  public string GetLang() {
     return PersistentScript.GetStaticSystemLanguage(); 
  }
  
  /// <summary>
  /// Brings every control into line with the stored settings. It runs with starting set to true, so
  /// toggle events raised by these isOn writes do not mark a language change.
  /// </summary>
  public void Start() {
    starting = true;
    string lang = GetLang();
    bool isEng = PersistentScript.EnableEnglishVoiceOver;
    VOToggle = GameObject.Find("ToggleVO");
    if(VOToggle) {
      Toggle t = VOToggle.GetComponent<Toggle>();
      if(t) {
        t.isOn = isEng;
      }      
      // Called only when the voice-over toggle exists, and after its isOn is set, so a hidden
      // toggle still holds the right value.
      EnableOrDisableVOToggle(lang); // "EN" or "DE" set to NOT ACTIVE
    }
    // Toggle objects are named "Toggle" plus the language code, for example "ToggleFR". Ticking it
    // may fire ToggleLanguageToFrench, which is why starting must still be true at this point.
    GameObject o = GameObject.Find("Toggle"+lang);
    if(o) {
      Toggle t = o.GetComponent<Toggle>();
      if(o) {
        t.isOn = true;
      }
    }
    // On platforms that offer a quality choice, the ticked toggle comes from the current level,
    // matching the pairs used by ToggleDisplayToGood/Better/Best.
    if(PersistentScript.QualityChoicePlatform) {
      GameObject gg = GameObject.Find("ToggleGood");
      GameObject gb = GameObject.Find("ToggleBetter");
      GameObject gbe = GameObject.Find("ToggleBest");
      if(gg && gb && gbe) {
        Toggle tg = gg.GetComponent<Toggle>();
        Toggle tgb = gb.GetComponent<Toggle>();
        Toggle tgbe = gbe.GetComponent<Toggle>();
        if(tg && tgb && tgbe) {
          int qLevel = QualitySettings.GetQualityLevel();       
          // A level outside 0–5 matches none of these branches and leaves all three toggles as
          // they were.
          if((qLevel == 3)||(qLevel == 0)) {
            tg.isOn = true;
            tgb.isOn = false;
            tgbe.isOn = false;
          } else if((qLevel == 4)||(qLevel == 1)) {
            tg.isOn = false;
            tgb.isOn = true;
            tgbe.isOn = false;
          } else if((qLevel == 5)||(qLevel == 2)) {
            tg.isOn = false;
            tgb.isOn = false;
            tgbe.isOn = true;
          }
        }
      }
    } else {
      // DISABLE SETTINGS QUALITY OPTION
      GameObject gq = GameObject.Find("OptionGroupQ");
      // Without a quality choice the quality group is hidden and an image is shown in its place.
      if(gq) {
        gq.SetActive(false);
      }
      GameObject gni = GameObject.Find("NellyImage");
      if(gni) {
        Image ii = gni.GetComponent<Image>();
        if(ii) {
          ii.enabled = true;
        }
      }      
    }
    
    // Both flags default to false, so a missing PersistentSettings leaves their toggles off.
    bool isPickerOverrideActive = false;
    bool isCTC = false;
    GameObject g = GameObject.Find("PersistentSettings");
    if(g) {
      PersistentScript ps = g.GetComponent<PersistentScript>();
      if(ps!=null) {
        float tSpeed = ps.GetTalkingSpeed();
        // 1.1 is the cut-off between the two speeds ClickToContinue writes (1.0 and 10.0).
        if(tSpeed>1.1f) {
          isCTC = true;
        } else {
          isCTC = false;
        }
      }
      // isPickerOverrideActive is computed but never applied to any control below.
      if((PersistentScript.PickerOverridePlatformIsActive)&&(PersistentScript.EnablePickerOverride)) {
        isPickerOverrideActive = true;
      }
    }    
    GameObject gt = GameObject.Find("ToggleClick");
    if(gt) {
      Toggle tt = gt.GetComponent<Toggle>();
      if(tt) {
        tt.isOn = isCTC;
      }      
    }
    
    bool isAntiShake = PersistentScript.AntiShake;
    GameObject gts = GameObject.Find("ToggleShake");
    if(gts) {
      Toggle tts = gts.GetComponent<Toggle>();
      if(tts) {
        tts.isOn = isAntiShake;
      }      
    }
    
    bool isDyslexic = false;
    if(PersistentScript.UseReplacementFont==1) {
       isDyslexic = true;
    }
    GameObject gdd = GameObject.Find("ToggleDyslexic");
    if(gdd) {
      Toggle tdd = gdd.GetComponent<Toggle>();
      if(tdd) {
        tdd.isOn = isDyslexic;
      }      
    }
    
    GameObject gtv = GameObject.Find("ToggleTouch");
    if(gtv) {
      // The touch toggle is always hidden. It is found by name, and GameObject.Find does not
      // return inactive objects, so later lookups of "ToggleTouch" in TouchScreen find nothing.
      gtv.SetActive(false); 
      // No longer an option
    }    
        
    // LargeToggle is activated before it is read, so it shows even if it was saved inactive in the
    // scene.
    if(LargeToggle) {
      LargeToggle.SetActive(true);
      Toggle tgl = LargeToggle.GetComponent<Toggle>();
      if(tgl) {
        tgl.isOn = PersistentScript.LargeButtons;
      }
    }
    
    // Volumes are integer steps from 0 to 10, shown here as plain numbers.
    int volMusic = PersistentScript.VolumeMusic;
    int volSound = PersistentScript.VolumeSound;
    
    GameObject gmusic = GameObject.Find("CurrentMusicValue");
    GameObject gsound = GameObject.Find("CurrentSoundValue");
    if(gmusic) {
      gmusic.GetComponent<Text>().text = volMusic.ToString();
    }
    if(gsound) {
      gsound.GetComponent<Text>().text = volSound.ToString();
    }
    // When sound is at the maximum of 10 on a movie-texture platform, the sound row and its +/-
    // buttons are hidden. Once hidden, GameObject.Find can no longer reach "CurrentSoundValue", so
    // the volume handlers skip the label.
    if( (volSound == 10) && (PersistentScript.MovieTexturePlatform)) {
      GameObject g1 = GameObject.Find("Sound");
      if(g1) {
        g1.SetActive(false);
      }
      GameObject g2 = GameObject.Find("ButtonPlusS");
      if(g2) {
        g2.SetActive(false);
      }
      GameObject g3 = GameObject.Find("ButtonMinusS");
      if(g3) {
        g3.SetActive(false);
      }
      GameObject g4 = GameObject.Find("CurrentSoundValue");
      if(g4) {
        g4.SetActive(false);
      }
    }
    // Cleared last, so only toggle events raised after setup count as user changes.
    starting = false;
  }

  /// <summary>
  /// Hides the voice-over toggle for "EN" and "DE". For any other code it either shows the toggle
  /// or, if it is already active, relocalizes its label for the new language.
  /// </summary>
  public void EnableOrDisableVOToggle(String lang) {
    // After the toggle has been hidden, GameObject.Find cannot return it, so the reference cached
    // here is what allows it to be shown again later.
    if(!VOToggle) { VOToggle = GameObject.Find("ToggleVO"); }
    if(VOToggle) {
      if(lang.Equals("EN")||lang.Equals("DE")) {
        VOToggle.SetActive(false);
      } else {
        // When the toggle is already visible, only its label text is refreshed. When it was
        // hidden, it is activated and the label is not relocalized here.
        if(VOToggle.activeSelf) {
          GameObject go = GameObject.Find("VOToggleLabel");
          if(go) {
            NCGUILocalisedText nt = go.GetComponent<NCGUILocalisedText>();
            if(nt) {
              nt.Localize();
            }
          }
        } else {
          VOToggle.SetActive(true);   
        }
      }
    }
  }

  /// <summary>
  /// Reads the audio language from PersistentScript's static state, not from the instance.
  /// </summary>
  public string GetAudioLang() {
    return PersistentScript.GetStaticAudioLanguage(); 
  }
    
	/// <summary>
	/// Reads PlayerPrefs directly, not PersistentScript, and defaults to 1.0 (off) when nothing is
	/// stored. Example: a stored 10.0 returns true and 1.0 returns false.
	/// </summary>
	public bool GetClickToContinue() {  
    float readingSpeed = PlayerPrefs.GetFloat("talkingSpeed",1.0f);
	  if(readingSpeed>1.1f) {
	    return true;
	  }
  	return false;
	}
  
  
  /// <summary>
  /// Raises music by one step, up to 10, keeping the static value, PlayerPrefs and the on-screen
  /// label in step.
  /// </summary>
  public void IncreaseMusicVolume() {
    int vMusic = PersistentScript.VolumeMusic;
    // At 10 nothing happens, including no label update.
    if(vMusic<10) {
      PersistentScript.VolumeMusic = vMusic+1;
      PlayerPrefs.SetInt("VolumeMusic",vMusic+1);
      GameObject gmusic = GameObject.Find("CurrentMusicValue");
      if(gmusic) {
        gmusic.GetComponent<Text>().text = ""+(vMusic+1); 
      }
	    // The integer step becomes a fraction by converting to float before dividing. Example:
	    // step 6 becomes 6.0/10 = 0.6. Integer division would give 0.
	    float volumeFraction = vMusic+1; volumeFraction/=10;
      GameObject g = GameObject.Find("PersistentSettings");
      if(g) {
        PersistentScript ps = g.GetComponent<PersistentScript>();
        if(ps) {
		      ps.SetMusicVolTo(volumeFraction);
        }
      }
    }      
  }
  
  /// <summary>
  /// Lowers music by one step, down to 0. Example: step 1 becomes 0, giving a volume fraction of
  /// 0.0.
  /// </summary>
  public void DecreaseMusicVolume() {
    int vMusic = PersistentScript.VolumeMusic;
    if(vMusic>0) {
      PersistentScript.VolumeMusic = vMusic-1;
      PlayerPrefs.SetInt("VolumeMusic",vMusic-1);
      GameObject gmusic = GameObject.Find("CurrentMusicValue");
      if(gmusic) {
        gmusic.GetComponent<Text>().text = ""+(vMusic-1); 
      }
	    float volumeFraction = vMusic-1; volumeFraction/=10;
      GameObject g = GameObject.Find("PersistentSettings");
      if(g) {
        PersistentScript ps = g.GetComponent<PersistentScript>();
        if(ps) {
		      ps.SetMusicVolTo(volumeFraction);
        }
      }
    }      
  }
  
  /// <summary>
  /// Raises the sound volume by one step, up to 10, and passes the new fraction to SetSoundVolTo.
  /// Reaching 10 here does not hide the sound row: Start handles that only on the next launch of
  /// this screen.
  /// </summary>
  public void IncreaseSoundVolume() {
    int vSound = PersistentScript.VolumeSound;
    if(vSound<10) {
      PersistentScript.VolumeSound = vSound+1;
      PlayerPrefs.SetInt("VolumeSound",vSound+1);
      GameObject gsound = GameObject.Find("CurrentSoundValue");
      if(gsound) {
        gsound.GetComponent<Text>().text = ""+(vSound+1); 
      }
	    float volumeFraction = vSound+1; volumeFraction/=10;
      GameObject g = GameObject.Find("PersistentSettings");
      if(g) {
        PersistentScript ps = g.GetComponent<PersistentScript>();
        if(ps) {
		      ps.SetSoundVolTo(volumeFraction);
        }
      }
    }      
  }
  
  /// <summary>
  /// Lowers the sound volume by one step, down to 0. It follows the same steps as
  /// DecreaseMusicVolume, using "VolumeSound" and SetSoundVolTo.
  /// </summary>
  public void DecreaseSoundVolume() {
    int vSound = PersistentScript.VolumeSound;
    if(vSound>0) {
      PersistentScript.VolumeSound = vSound-1;
      PlayerPrefs.SetInt("VolumeSound",vSound-1);
      GameObject gsound = GameObject.Find("CurrentSoundValue");
      if(gsound) {
        gsound.GetComponent<Text>().text = ""+(vSound-1); 
      }
	    float volumeFraction = vSound-1; volumeFraction/=10;
      GameObject g = GameObject.Find("PersistentSettings");
      if(g) {
        PersistentScript ps = g.GetComponent<PersistentScript>();
        if(ps) {
		      ps.SetSoundVolTo(volumeFraction);
        }
      }
    }      
  }  
}
