/*
 * Drives the game's menus, overlays, audio, subtitles and settings screens through EngineHost,
 * each test starting from the clean engine EngineTest gives. BootToIntro is the usual entry:
 * StartGame builds the persistent settings and GUI, scene 0 is loaded, and a tenth of a second is
 * run until the intro's sequence handler exists. Overlays are prefabs from Resources that
 * ShowOverlay fits with a root component before the GUI shows them. Escape presses the key and
 * runs one frame so the game sees it. Time moves on only where a test calls EngineHost.Frame or
 * EngineHost.Run, so every wait and fade below is an explicit step.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class GuiTests : EngineTest
	{
		// the loading scene after the first pass through HexEntry, with the intro spawned
		PersistentScript BootToIntro()
		{
			// StartGame comes first so the persistent settings and GUI exist before scene 0 looks
			// for them.
			PersistentScript persistent = StartGame();
			LoadScene(0);
			EngineHost.Run(0.1f);
			// The handler's object name ties it to the IntroSequence it runs, so its presence
			// shows the loading scene reached the intro.
			Assert.NotNull(GameObject.Find("SequenceHandlerFor:IntroSequence"));
			return persistent;
		}

		// an overlay prefab in Resources with its root component, shown by the GUI
		static GameObject ShowOverlay<T>(string name) where T : NCGUIOverlay
		{
			// The component is added to the loaded prefab itself, so each instance the GUI makes
			// from it carries the root component; it stays on the prefab for the rest of the test.
			Resources.Load<GameObject>(name).AddComponent<T>();
			NCGUI.LoadAndShowOverlayFromResources(name, null);
			// The lookup expects the shown instance to carry the prefab's name; a null here means
			// the overlay was never shown.
			return GameObject.Find(name);
		}

		static void Escape()
		{
			// One frame after the press lets the back handling run once; a second Escape needs its
			// own press and frame.
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Frame(1f / 60f);
		}

		[Fact]
		public void WithCheckSerialTheSerialIsRefusedAndTheMobileBuildStillLoadsTheGame()
		{
			// BuildFirstScene is used instead of StartGame so the preloader runs its own start-up
			// path.
			Game.BuildFirstScene();
			GameObject entry = new GameObject("SerialEntry");
			// The entry object starts inactive, so activeSelf afterwards shows whether the
			// preloader ever switched it on.
			entry.SetActive(false);
			GameObject.Find("Preloader").GetComponent<PreloaderScript>().serialEntry = entry;
			GameObject.Find("PersistentSettings").GetComponent<PersistentScript>().checkSerial = true;
			// After 5.2 s with checkSerial on, the preloader has still gone on to IntroSequence
			// without activating the entry.
			EngineHost.Run(5.2f);
			Assert.NotNull(GameObject.Find("IntroSequence"));
			Assert.False(entry.activeSelf);
			// The Serial built from this key string must refuse this number.
			Assert.False(new Serial("SERIAL_KEY_PLACEHOLDER").Check("NC-2009-0001"));
		}

		[Fact]
		public void SceneZeroSetsTheMixerFromTheSavedVolumesAndTheQualityByGraphicsMemory()
		{
			// With VolumeMusic 4 the music level is expected as the tenth 0.4, then -40 +
			// sqrt(0.4) × 40 ≈ -40 + 25.3 = -14.7 dB; VolumeSound 0 must reach the -80 dB floor.
			PlayerPrefs.SetInt("VolumeMusic", 4);
			PlayerPrefs.SetInt("VolumeSound", 0);
			// With 2048 of graphics memory the boot is expected to choose quality level 1 at 30
			// frames per second.
			SystemInfo.graphicsMemorySize = 2048;
			AudioMixer mixer = BootToIntro().Mastermixer;
			float music, sound;
			Assert.True(mixer.GetFloat("MusicVolume", out music));
			Assert.True(mixer.GetFloat("EffectsVolume", out sound));
			Assert.Equal(-40f + Mathf.Sqrt(0.4f) * 40f, music, 3);
			Assert.Equal(-80f, sound);
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.Equal(30, Application.targetFrameRate);
			// NewStart is followed by RegisterScenes as in the constructor, so the second boot has
			// scenes to load; the stored qualityLevel is expected to be 0 after it.
			NewStart();
			Game.RegisterScenes();
			BootToIntro();
			Assert.Equal(0, PlayerPrefs.GetInt("qualityLevel"));
		}

		[Fact]
		public void TheBackKeyInSceneZeroClosesTheOpenOverlayAndWithNoneQuits()
		{
			PersistentScript persistent = BootToIntro();
			ShowOverlay<NCGUIOverlay>("PauseMenuOverlay");
			// Switching to the paused sound first lets the test show that closing the overlay
			// brings back the unpaused snapshot.
			persistent.SwitchToPausedSound();
			Escape();
			Assert.Null(GameObject.Find("PauseMenuOverlay"));
			Assert.Same(persistent.unpaused, persistent.Mastermixer.currentSnapshot);

			Image slot = Add<Image>("Slot1");
			slot.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			NCGUIDialogWindow filePanel = ShowOverlay<NCGUIDialogWindow>("FilePanelOverlay").GetComponent<NCGUIDialogWindow>();
			slot.transform.SetParent(filePanel.transform);
			// The file panel only knows its slots through slotImages, so the slot must be listed
			// there for the back key to clear its sprite.
			filePanel.slotImages = new[] { slot };
			Escape();
			Assert.Null(slot.sprite);
			Assert.Null(GameObject.Find("FilePanelOverlay"));

			PromoBanner banner = Add<PromoBanner>("Banner");
			EngineHost.Frame(1f / 60f);
			// a banner download in progress (only the network starts one)
			typeof(PromoBanner).GetField("textDownload", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(banner, new WWW("file://" + typeof(GuiTests).Assembly.Location));
			// DownloadStopper goes on the extras prefab before it is shown, with the banner in its
			// list, so the back key finds the running download and logs that it stopped.
			Resources.Load<GameObject>("ExtrasMenuOverlay").AddComponent<DownloadStopper>().downloadingBanners = new[] { banner.gameObject };
			ShowOverlay<NCGUIOverlay>("ExtrasMenuOverlay");
			Escape();
			Assert.Contains("stopped Download", EngineHost.Log);
			Assert.Null(GameObject.Find("ExtrasMenuOverlay"));

			// Each of these overlays is expected to close on one back press, like the pause menu.
			foreach (string name in new[] { "RoguesGalleryOverlay", "SettingsMenuOverlay", "CreditsOverlay" })
			{
				ShowOverlay<NCGUIOverlay>(name);
				Escape();
				Assert.Null(GameObject.Find(name));
			}
			// Only with no overlay left open does the back key ask to quit.
			Assert.False(EngineHost.QuitRequested);
			Escape();
			Assert.True(EngineHost.QuitRequested);
			// The PlayerPrefs file in the test's data folder shows the settings were written to
			// disk on the way out.
			Assert.True(File.Exists(Path.Combine(dataPath, "PlayerPrefs.json")));
		}

		[Fact]
		public void TheLoadingSceneMusicFadesOutOverASecondAndBackIn()
		{
			BootToIntro();
			LoadingSceneScript scene = GameObject.Find("Background").GetComponent<LoadingSceneScript>();
			AudioSource music = scene.GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			// StopMusic fades over about a second: halfway, at 0.5 s, the volume must be between
			// 0.4 and 0.6, and after 1.1 s in all the source has stopped.
			scene.StopMusic();
			EngineHost.Run(0.5f);
			Assert.InRange(music.volume, 0.4f, 0.6f);
			EngineHost.Run(0.6f);
			Assert.False(music.isPlaying);
			// StartMusic plays again and rises along the same curve, reaching full volume after
			// 1.1 s.
			scene.StartMusic();
			EngineHost.Run(0.5f);
			Assert.InRange(music.volume, 0.4f, 0.6f);
			EngineHost.Run(0.6f);
			Assert.True(music.isPlaying);
			Assert.InRange(music.volume, 0.999f, 1f);
		}

		[Fact]
		public void ShowHelpEndsNellysLineHidesTheTutorialNoteAndShowsTheOverlay()
		{
			Gui gui = StartGame().GetComponent<Gui>();
			// A line is put up first so ShowHelp has speech to end and a mode to clear.
			gui.DisplayString("Ahoy!");
			HelpOverlayManager.ShowHelp("HelpOverlayInventory");
			Assert.Equal(Gui.activeMode.Nothing, gui.GetActiveMode());
			Assert.Equal(string.Empty, gui.speechText.text);
			Assert.False(gui.tutorialNote.activeSelf);
			Assert.NotNull(GameObject.Find("HelpOverlayInventory"));
		}

		[Fact]
		public void TheIntroSubtitlesShowOneAfterAnotherInSpanishAndInEnglishOnlyOnANonEnglishSystem()
		{
			// The saved language ES is what the intro subtitles follow.
			PlayerPrefs.SetString("systemLanguage", "ES");
			PersistentScript persistent = BootToIntro();
			GameObject gui = NCGUI.GetGUIObject();
			Text subtitles = gui.GetComponent<NCGUI>().subtitleText;
			// Both the GUI and the subtitle object are switched off so the test can see Localize
			// switch them back on.
			gui.SetActive(false);
			subtitles.gameObject.SetActive(false);
			LocalizeIntroSubtitle intro = Add<LocalizeIntroSubtitle>("IntroSubtitles");
			intro.Localize();
			Assert.True(gui.activeSelf && subtitles.gameObject.activeSelf);
			string[] expected = { " ", FileLoader.GetLineContent(4639), FileLoader.GetLineContent(4640),
				FileLoader.GetLineContent(4641), FileLoader.GetLineContent(4642), string.Empty };
			// Waits between checks: a single space after 0.1 s, the next lines at 5.1, 10.1 and
			// 15.1 s, the fourth line held 10 s until 25.1 s, and empty at 32.1 s.
			float[] seconds = { 0.1f, 5f, 5f, 5f, 10f, 7f };
			for (int i = 0; i < expected.Length; i++)
			{
				EngineHost.Run(seconds[i]);
				Assert.Equal(expected[i], subtitles.text);
			}
			Assert.Equal("Y así comenzó una nueva aventura.", expected[4]);
			Assert.False(GameObject.Find("Background").GetComponent<AudioSource>().isPlaying);

			// With English chosen on an English system no subtitle appears, while English chosen
			// on a German system gets the English first line.
			persistent.SetTheSystemLanguage("EN");
			Application.systemLanguage = SystemLanguage.English;
			intro.Localize();
			EngineHost.Run(5.1f);
			Assert.Equal(string.Empty, subtitles.text);
			Application.systemLanguage = SystemLanguage.German;
			intro.Localize();
			EngineHost.Run(5.1f);
			Assert.Equal("Nelly Cootalot, the bravest pirate on the seven seas...", subtitles.text);
		}

		[Fact]
		public void ALanguageChangeRenamesTheLabelsAndTheDyslexicToggleSwitchesTheFontsAndBack()
		{
			PlayerPrefs.SetString("systemLanguage", "EN");
			StartGame();
			Text label = Add<Text>("QuitLabel");
			label.gameObject.AddComponent<NCGUILocalisedText>().lineNumber = 4635;
			Text caption = Add<Text>("Caption");
			caption.font = new Font("Regular");
			caption.fontSize = 20;
			caption.gameObject.AddComponent<FontChangerScript>().replacementFontDys = new Font("OpenDyslexic");
			EngineHost.Frame(1f / 60f);
			Assert.Equal("I don't think so.", label.text);
			SettingsScript settings = Add<SettingsScript>("SettingsMenu");
			// The language switch relabels the text at once, with no frame between.
			settings.ToggleLanguageToSpanish();
			Assert.Equal("No lo creo.", label.text);
			Toggle dyslexic = Add<Toggle>("ToggleDyslexic");
			dyslexic.isOn = true;
			// The dyslexic toggle's state is read from the Toggle named ToggleDyslexic, so that
			// object must exist and be set before the call.
			settings.ToggleDyslexic();
			Assert.Equal("OpenDyslexic", caption.font.name);
			// Here the dyslexic font brings size 20 down to 16, and turning it off restores the
			// earlier font and size.
			Assert.Equal(16, caption.fontSize);
			dyslexic.isOn = false;
			settings.ToggleDyslexic();
			Assert.Equal("Regular", caption.font.name);
			Assert.Equal(20, caption.fontSize);
		}

		[Fact]
		public void TheReadingSpeedFromTheSettingsKeepsNellysLineUpLongerInProportion()
		{
			PersistentScript persistent = StartGame();
			Gui gui = persistent.GetComponent<Gui>();
			SettingsScript settings = Add<SettingsScript>("SettingsMenu");
			gui.DisplayString("Ahoy!"); // 1.8 s at the normal speed
			// At the normal speed the line is still up at 1.7 s and gone by 1.9 s.
			EngineHost.Run(1.7f);
			Assert.NotEqual(Gui.activeMode.Nothing, gui.GetActiveMode());
			EngineHost.Run(0.2f);
			Assert.Equal(Gui.activeMode.Nothing, gui.GetActiveMode());
			// Reading speed 2 doubles the display time: about 3.6 s for the same line, so it is up
			// at 3.5 s and gone by 3.7 s.
			settings.SetDurationOfDisplayOfTexts(2f);
			Assert.Equal(2f, persistent.talkingSpeed);
			gui.DisplayString("Ahoy!");
			EngineHost.Run(3.5f);
			Assert.NotEqual(Gui.activeMode.Nothing, gui.GetActiveMode());
			EngineHost.Run(0.2f);
			Assert.Equal(Gui.activeMode.Nothing, gui.GetActiveMode());
			Toggle click = Add<Toggle>("ToggleClick");
			click.isOn = true;
			// ClickToContinue reads the Toggle named ToggleClick: on sets timeScaler to 10, off
			// sets it back to 1.
			settings.ClickToContinue();
			Assert.Equal(10f, gui.timeScaler);
			click.isOn = false;
			settings.ClickToContinue();
			Assert.Equal(1f, gui.timeScaler);
		}

		[Fact]
		public void TheSideSliderSetsTheLeftRightAndRegularCursor()
		{
			Gui gui = StartGame().GetComponent<Gui>();
			SideSliderFunctions slider = Add<SideSliderFunctions>("SideSlider");
			// One frame lets the slider start before its pointer handlers are called.
			EngineHost.Frame(1f / 60f);
			slider.PointerLeft();
			Assert.Same(gui.leftCursor, EngineHost.CursorTexture);
			slider.PointerRight();
			Assert.Same(gui.rightCursor, EngineHost.CursorTexture);
			// The cursor is hidden first to show that PointerNormal also makes it visible again.
			Cursor.visible = false;
			slider.PointerNormal();
			Assert.Same(gui.regularCursor, EngineHost.CursorTexture);
			Assert.True(Cursor.visible);
		}

		[Fact]
		public void OverwriteWarningNewGameStartsTheIntroAndNoNewGameGoesBackToTheStart()
		{
			// The intro prefab gets a disabled Animator, so its enabled state shows whether
			// NewGame started the intro.
			Resources.Load<GameObject>("IntroSequence").AddComponent<Animator>().enabled = false;
			BootToIntro();
			GameObject title = new GameObject("Title");
			title.SetActive(false);
			OverwriteWarningNewGame panel = Add<OverwriteWarningNewGame>("OverwriteWarningPanel");
			panel.title = title;
			// Time is frozen before each choice to check that both paths set timeScale back to 1.
			Time.timeScale = 0f;
			panel.NewGame();
			Assert.False(panel.gameObject.activeSelf);
			Assert.True(title.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameObject.Find("IntroSequence").GetComponent<Animator>().enabled);
			Time.timeScale = 0f;
			panel.NoNewGame();
			// NoNewGame reloads scene 0, which completes during the next frame; the new
			// IntroSequence comes from the prefab with its Animator still disabled.
			EngineHost.Frame(1f / 60f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
			Assert.False(GameObject.Find("IntroSequence").GetComponent<Animator>().enabled);
		}

		[Fact]
		public void ThePrefabSpawnerSpawnsNoSecondGUI()
		{
			GameObject prefab = Resources.Load<GameObject>("NCootalotGUI");
			prefab.AddComponent<NCGUI>();
			// Two spawners are run one after the other; the second finds the first GUI and spawns
			// nothing.
			for (int i = 0; i < 2; i++)
			{
				PrefabSpawner spawner = Add<PrefabSpawner>("GUISpawner");
				spawner.toSpawn = prefab;
				spawner.NoSpawnIfAlreadyGUI = true;
				EngineHost.Frame(1f / 60f);
			}
			Assert.Single(Object.FindObjectsOfType<NCGUI>());
			// The spawners are expected to have removed themselves as well.
			Assert.Null(GameObject.Find("GUISpawner"));
		}

		[Fact]
		public void TheDebugInjectorShowsItsTestOverlayOrStoresTheLevelAndLoadsTheLoadingScene()
		{
			BootToIntro();
			NCGUIOverlay overlay = Resources.Load<GameObject>("TestOverlay").AddComponent<NCGUIOverlay>();
			DebugScriptInjector tester = Add<DebugScriptInjector>("GUITester");
			tester.GUITestMode = true;
			tester.OverlayTestTarget = overlay;
			EngineHost.Frame(1f / 60f);
			Assert.NotNull(GameObject.Find("TestOverlay"));
			// A level saved before the injector runs is replaced by the injector's
			// initialSceneIndex.
			NCPlayerPrefs.SetInt("currentLevel", 7);
			Add<DebugScriptInjector>("Injector").initialSceneIndex = 5;
			// Two frames are enough for the injector to load the loading scene, which hands level
			// 5 on after about a second.
			EngineHost.Run(2f / 60f);
			Assert.Equal("00 LoadingScene", SceneManager.GetActiveScene().name);
			EngineHost.Run(1.1f);
			Assert.Equal(5, PersistentScript.GetLoadedLevel());
		}

		[Fact]
		public void MakeButtonActiveSelectsItsButtonWithCheckForJoysticksOnlyWhenAPadIsConnected()
		{
			StartGame();
			GameObject play = Add<MakeButtonActive>("PlayButton").gameObject;
			Assert.Same(play, EventSystem.current.currentSelectedGameObject);
			// A single empty joystick name must not count as a connected pad.
			EngineHost.Joysticks = new[] { string.Empty }; // a pad that was unplugged leaves an empty name
			GameObject pad = new GameObject("PadButton");
			pad.SetActive(false);
			pad.AddComponent<MakeButtonActive>().CheckForJoysticks = true;
			pad.SetActive(true);
			// The pad button does not take the selection, so the play button stays selected.
			EngineHost.Frame(1f / 60f);
			Assert.Same(play, EventSystem.current.currentSelectedGameObject);
			EngineHost.Joysticks = new[] { "Wireless Controller" };
			pad.SetActive(false);
			// Re-enabling with a named pad selects the button at once, with no frame run in
			// between.
			pad.SetActive(true);
			Assert.Same(pad, EventSystem.current.currentSelectedGameObject);
		}
	}
}
