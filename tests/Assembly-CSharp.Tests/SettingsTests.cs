/*
 * Drives the settings screen, the shared audio and language state, the promo banners and the
 * extras screen through an engine host that builds scene objects and steps frames, then checks
 * what they show and store. Each test first seeds PlayerPrefs or engine state. It then calls
 * StartGame, whose returned PersistentScript supplies the mixer and snapshots that are checked,
 * and only then builds the screen under test. OpenSettings fills the toggle map that later asserts
 * read by short name, so it must run before any toggle lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class SettingsTests : EngineTest
	{
		/// <summary>
		/// Maps each short name to its toggle and is filled by OpenSettings. xUnit makes a new
		/// class instance for each test, so the map starts empty every time.
		/// </summary>
		readonly Dictionary<string, Toggle> toggle = new Dictionary<string, Toggle>();

		// the settings screen as its overlay holds it, started
		SettingsScript OpenSettings()
		{
			SettingsScript settings = null;
			EngineHost.Build(() => {
				settings = new GameObject("Settings").AddComponent<SettingsScript>();
				foreach (string name in "VO EN FR Good Better Best Click Shake Dyslexic Touch Large".Split(' '))
					toggle[name] = new GameObject("Toggle" + name).AddComponent<Toggle>();
				// The sound rows are built here too, so the first test can show that starting the
				// screen removes them.
				foreach (string name in "CurrentMusicValue CurrentSoundValue Sound ButtonPlusS ButtonMinusS".Split(' ')) Add<Text>(name);
				settings.LargeToggle = toggle["Large"].gameObject;
				settings.LanguageWarning = new GameObject("LanguageWarning");
				settings.LanguageWarning.SetActive(false);
			});
			// Because of this frame, the asserts can read toggle states and labels as soon as the
			// method returns.
			EngineHost.Frame(1f / 60f);
			return settings;
		}

		/// <summary>
		/// GameObject.Find returns only active objects, so this throws if the label was hidden
		/// instead of returning empty text.
		/// </summary>
		static string Shown(string value) { return GameObject.Find(value).GetComponent<Text>().text; }
		/// <summary>
		/// GetFloat returns false for a name the mixer doesn't expose, so a missing parameter fails
		/// here instead of reading 0.
		/// </summary>
		static float Db(AudioMixer mixer, string name) { float db; Assert.True(mixer.GetFloat(name, out db)); return db; }

		[Fact]
		public void TheSettingsScreenShowsTheSavedSettings()
		{
			PlayerPrefs.SetString("systemLanguage", "FR");
			PlayerPrefs.SetFloat("talkingSpeed", 10f);
			foreach (string key in new[] { "AntiShake", "EnableEnglishVoiceOver", "useReplacementFont", "LargeButtons" }) PlayerPrefs.SetInt(key, 1);
			PlayerPrefs.SetInt("VolumeMusic", 4);
			// Level 1 is the middle quality, so Better is expected on while Good and Best are off.
			QualitySettings.SetQualityLevel(1, true);
			StartGame();
			OpenSettings();
			foreach (KeyValuePair<string, Toggle> t in toggle)
				Assert.True(t.Value.isOn == !"EN Good Best Touch".Contains(t.Key), t.Key);
			Assert.False(toggle["Touch"].gameObject.activeSelf);
			Assert.Equal("4", Shown("CurrentMusicValue"));
			foreach (string hidden in new[] { "Sound", "ButtonPlusS", "ButtonMinusS", "CurrentSoundValue" }) Assert.Null(GameObject.Find(hidden));
		}

		[Fact]
		public void TheVolumeButtonsStepFromZeroToTenSaveShowAndSetTheMixer()
		{
			PlayerPrefs.SetInt("VolumeMusic", 9);
			PlayerPrefs.SetInt("VolumeSound", 1);
			AudioMixer mixer = StartGame().Mastermixer;
			SettingsScript settings = OpenSettings();
			Assert.False(toggle["VO"].gameObject.activeSelf);
			settings.IncreaseMusicVolume();
			Assert.Equal("10", Shown("CurrentMusicValue"));
			// Level 10 is full volume, 0 dB.
			Assert.Equal(0f, Db(mixer, "MusicVolume"), 3);
			// Setting the mixer by hand shows that plus at the maximum leaves the mixer alone and
			// keeps the level at 10.
			mixer.SetFloat("MusicVolume", 5f);
			settings.IncreaseMusicVolume();
			Assert.Equal(10, PersistentScript.VolumeMusic); Assert.Equal(5f, Db(mixer, "MusicVolume"));
			settings.DecreaseMusicVolume();
			// A level v from 1 to 10 maps to -40 + 40·sqrt(v/10) dB. For 9 that is about -40 +
			// 37.95 = -2.05 dB, and the lowered level is saved.
			Assert.Equal(-40f + 40f * Mathf.Sqrt(0.9f), Db(mixer, "MusicVolume"), 3);
			Assert.Equal(9, PlayerPrefs.GetInt("VolumeMusic"));
			settings.DecreaseSoundVolume();
			// This second press at 0 must not go below 0.
			settings.DecreaseSoundVolume();
			Assert.Equal("0", Shown("CurrentSoundValue")); Assert.Equal(0, PlayerPrefs.GetInt("VolumeSound"));
			// Level 0 gets -80 dB rather than the formula's -40.
			Assert.Equal(-80f, Db(mixer, "EffectsVolume"));
			settings.IncreaseSoundVolume();
			Assert.Equal(1, PersistentScript.VolumeSound);
			// Level 1 gives about -40 + 12.65 = -27.35 dB.
			Assert.Equal(-40f + 40f * Mathf.Sqrt(0.1f), Db(mixer, "EffectsVolume"), 3);
		}

		[Fact]
		public void TheTogglesStoreTheirStateAndVoiceOverWarnsFirst()
		{
			PlayerPrefs.SetString("systemLanguage", "IT");
			StartGame();
			SettingsScript settings = OpenSettings();
			// Touch starts inactive, so it is activated before the handlers run.
			toggle["Touch"].gameObject.SetActive(true);
			foreach (Toggle t in toggle.Values) t.isOn = true;
			// With every toggle on, each of these three handlers stores 1 in PlayerPrefs and sets
			// its static flags.
			settings.ToggleAntiShake(); settings.TouchScreen(); settings.ToggleLargeButtons();
			foreach (string key in new[] { "AntiShake", "winPicker", "LargeButtons" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
			Assert.True(PersistentScript.AntiShake && PersistentScript.EnablePickerOverride && NCGUI.bUsePickerFrame);
			Assert.True(PersistentScript.RecheckFrameScaler && PersistentScript.VerySmallScreen);

			// With the toggle on, the handler only opens the warning, and voice-over stays off
			// until it is accepted.
			settings.EnableEnglishVoiceOver();
			Assert.True(settings.LanguageWarning.activeSelf); Assert.False(PersistentScript.EnableEnglishVoiceOver);
			settings.HideLanguageWarning();
			Assert.False(settings.LanguageWarning.activeSelf || toggle["VO"].isOn || PersistentScript.EnableEnglishVoiceOver);
			settings.LanguageWarning.SetActive(true);
			settings.AcceptLanguageWarning();
			Assert.False(settings.LanguageWarning.activeSelf);
			Assert.True(toggle["VO"].isOn && PersistentScript.EnableEnglishVoiceOver);
			// With the toggle off, the handler skips the warning and saves 0.
			toggle["VO"].isOn = false;
			settings.EnableEnglishVoiceOver();
			Assert.False(settings.LanguageWarning.activeSelf || PersistentScript.EnableEnglishVoiceOver);
			Assert.Equal(0, PlayerPrefs.GetInt("EnableEnglishVoiceOver"));
		}

		[Fact]
		public void TheSoundMixesMoveTheMixerToTheirSnapshots()
		{
			PersistentScript p = StartGame();
			// Pairs each switch with the snapshot it must leave current. No two neighbouring pairs
			// share a snapshot, so every call is a real change.
			foreach ((System.Action switchTo, AudioMixerSnapshot snapshot) in new (System.Action, AudioMixerSnapshot)[] {
				(p.SwitchToPausedSound, p.paused), (p.SwitchToUnpausedSound, p.unpaused), (p.SwitchToLevelChangeSound, p.levelChange),
				(PersistentScript.SwitchToUnpausedSoundStatic, p.unpaused), (p.SwitchToLevelChangeSoundQuickly, p.levelChange), (p.EndLevelChangeSound, p.unpaused) })
			{
				switchTo();
				// Same compares references, so the mixer must hold the very snapshot object that
				// PersistentScript owns.
				Assert.Same(snapshot, p.Mastermixer.currentSnapshot);
			}
		}

		[Fact]
		public void BannersNewsAndAddressesFollowTheDisplayLanguage()
		{
			Application.systemLanguage = SystemLanguage.German;
			PersistentScript persistent = StartGame();
			foreach (string language in new[] { "DE", "FR", "IT" })
			{
				// DE is never set here, because it comes from the German system language set
				// before StartGame.
				if (language != "DE") persistent.SetTheSystemLanguage(language);
				string site = language == "DE" ? "https://www.publisher-de" : (language == "FR" ? "http://www.publisher-eu" : "http://www.publisher-uk");
				Assert.Equal(site + ".example/", PersistentScript.GetLocalizedURL());
				Assert.Equal(site + ".example/nellycootalotandroid/inAppNews.shtml", PersistentScript.GetInAppNewsURL());
				// The news file uses the lower-case language code, except IT, which falls back to
				// "en".
				Assert.Equal(site + ".example/android_Info." + (language == "IT" ? "en" : language.ToLower()) + "/news.plist", PersistentScript.GetNewsURL());
				PromoBanner b = null;
				EngineHost.Build(() => {
					b = Add<PromoBanner>("Banner");
					b.LoadingObject = new GameObject("Loading");
					b.PlaceHolderDEAndroid = new GameObject("PlaceHolderDE"); b.PlaceHolderIDDEAndroid = "de.example.nelly";
					b.PlaceHolderAndroid = new GameObject("PlaceHolder"); b.PlaceHolderIDAndroid = "com.example.nelly";
					b.PlaceHolderDEAndroid.SetActive(false); b.PlaceHolderAndroid.SetActive(false);
				});
				EngineHost.Frame(1f / 60f);
				DownloadStopper stopper = Add<DownloadStopper>("Stopper");
				// The list includes a null entry, so StopDownloads must skip it.
				stopper.downloadingBanners = new[] { null, b.LoadingObject, b.gameObject };
				stopper.StopDownloads();
				Assert.False(b.LoadingObject.activeSelf);
				// Only DE shows the German placeholder, and every other language shows the general
				// one.
				Assert.Equal(language == "DE", b.PlaceHolderDEAndroid.activeSelf); Assert.NotEqual(language == "DE", b.PlaceHolderAndroid.activeSelf);
				b.BannerClicked();
			}
			string store = "https://play.google.com/store/apps/details?id=";
			// Each click opens the store page for its placeholder's id: the German id for DE, then
			// the general id for FR and for IT.
			Assert.Equal(new[] { store + "de.example.nelly", store + "com.example.nelly", store + "com.example.nelly" }, EngineHost.OpenedURLs);
		}

		[Fact]
		public void TheNewsStarHidesAndTheExtrasShowTheMobileObjectsWithoutOtherServicesLogos()
		{
			StartGame();
			GameObject star = null, mobile = null, desktop = null;
			EngineHost.Build(() => {
				star = Add<SpriteRenderer>("NewsStar").gameObject; star.AddComponent<NewsStarScript>();
				mobile = new GameObject("Mobile"); mobile.SetActive(false);
				desktop = new GameObject("Desktop");
				foreach (string logo in new[] { "GameCenterLogo", "GameCircleLogo", "GooglePlayGamesLogo" }) new GameObject(logo);
				ExtrasMobileSwitcher extras = Add<ExtrasMobileSwitcher>("Extras");
				extras.EnableOnMobile = mobile; extras.DisableOnMobile = desktop;
			});
			EngineHost.Frame(1f / 60f);
			// After one frame the star is hidden and the mobile switch has swapped the two
			// objects; of the three logos, only GooglePlayGamesLogo remains.
			Assert.False(star.activeSelf || desktop.activeSelf);
			Assert.True(mobile.activeSelf);
			Assert.Null(GameObject.Find("GameCenterLogo")); Assert.Null(GameObject.Find("GameCircleLogo"));
			Assert.NotNull(GameObject.Find("GooglePlayGamesLogo"));
		}
	}
}
