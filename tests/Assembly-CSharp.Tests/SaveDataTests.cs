/*
 * Checks that the persistent settings store game state, inventory and dialogue choices, keep them
 * over a save and a NewStart, and handle the purge hidden behind the version button in the extras.
 * ps is set by Start, which begins each game on an English system; a new start is NewStart then
 * Start again, so state seen afterwards came back from disk. Extras loads scene 0 and builds the
 * switcher, and Settings builds the settings screen, both through EngineHost.Build, which leaves a
 * component unstarted until a frame runs. The language and voice tests then check that one toggle
 * sets the line file, the audio language and the effects player together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class SaveDataTests : EngineTest
	{
		/// <summary>
		/// Replaced on every Start, so it always refers to the current game's settings.
		/// </summary>
		PersistentScript ps;

		// the game started on an English device
		void Start()
		{
			Application.systemLanguage = SystemLanguage.English;
			ps = StartGame();
		}

		// the extras overlay in scene 0 (reached through HexEntry), with its version text
		ExtrasMobileSwitcher Extras()
		{
			LoadScene(0);
			EngineHost.Run(0.5f);
			// Level 0 confirms the loading scene is active before the switcher is built.
			Assert.Equal(0, PersistentScript.GetLoadedLevel());
			ExtrasMobileSwitcher extras = null;
			// VersionText is set inside the build, before the switcher's first frame, so the
			// switcher starts with "1.0." as its text.
			EngineHost.Build(() => { extras = Add<ExtrasMobileSwitcher>("Extras"); extras.VersionText = Add<Text>("Version"); extras.VersionText.text = "1.0."; });
			EngineHost.Frame(1f / 60f);
			return extras;
		}

		static void Click(ExtrasMobileSwitcher extras, int times)
		{
			for (int i = 0; i < times; i++) extras.VersionButtonClicked();
		}

		void AssertGameState()
		{
			// These values match the calls in the first test: the duplicate Rope and duplicate 3
			// are kept once, and " Map " is stored as "Map".
			Assert.Equal(3, ps.GetSetting("metFisherman"));
			Assert.True(ps.Get("boatFixed"));
			Assert.Equal(7, ps.GetSettingNew("coins"));
			Assert.True(ps.IsInInventory("Rope"));
			Assert.Equal(new List<string> { "Rope", "Map" }, ps.GetInventoryAsList());
			Assert.Equal("Map", ps.GetActiveInventory());
			Assert.Equal("Map", ps.GetActiveInventory()); // asked again, it answers the same
			Assert.Equal(new List<int> { 3, 5 }, ps.GetDisabledForDialogueName("Harbour"));
			Assert.Equal(new List<int> { 4 }, ps.GetAlwaysEnabledForDialogueName("Harbour"));
			Assert.Equal(new List<int> { 4 }, ps.GetEnabledForDialogueName("Harbour"));
			Assert.Equal(new List<int> { 1, 2, 6 }, ps.GetListItemsForKey("Harbour"));
			// Level 5 counts as having a saved position from its size key alone.
			Assert.True(ps.NellysPositionInLevelDoesExist(5));
			Assert.False(ps.NellysPositionInLevelDoesExist(6));
			Assert.Equal(2, ps.GetNoOfGames());
			Assert.Equal(42, ps.GetBestPreviousScore());
			Assert.Equal(3, ps.GetLastDifficultyLevel());
			Assert.Equal("FR", ps.GetTheAudioLanguage());
			// IsFirstGame returned true before this check, so the first call is what clears it.
			Assert.False(ps.IsFirstGame());
		}

		[Fact]
		public void GameStateComesBackAndAfterSaveComesBackInANewStart()
		{
			Start();
			ps.SetSetting("metFisherman", 3);
			ps.Set("boatFixed", true);
			ps.SetSettingNew("coins", 7);
			ps.AddToInventory("Rope");
			ps.AddToInventory(" Map ");
			ps.AddToInventory("Rope");
			ps.SetActiveInventory("Map");
			ps.DisableNumberInDialogue("Harbour", 3);
			ps.DisableNumberInDialogue("Harbour", 5);
			ps.DisableNumberInDialogue("Harbour", 3);
			ps.AlwaysEnableNumberInDialogue("Harbour", 4);
			ps.SetValidForDialogue("Harbour", new List<int> { 1, 2, 6 });
			NCPlayerPrefs.SetFloat("5 nellysSize", 0.8f);
			ps.AddToNoOfGames();
			ps.AddToNoOfGames();
			ps.SetBestPreviousScore(42);
			ps.SetLastDifficultyLevel(3);
			ps.SetTheAudioLanguage("FR");
			Assert.True(ps.IsFirstGame());
			AssertGameState();
			// Saving is needed for the state to survive NewStart, which keeps only what is on
			// disk.
			ps.SaveCurrentSettings();

			NewStart();
			Start();
			AssertGameState();
			// Resetting removes the saved position for level 5 only.
			ps.ResetNellysPositionInLevel(5);
			Assert.False(ps.NellysPositionInLevelDoesExist(5));

			NewStart();
			Start();
			ps.RemoveFromInventory("Map");
			// Removing the active item also clears the active item.
			Assert.Equal(string.Empty, ps.GetActiveInventory());
		}

		[Fact]
		public void DialogueAddressesLiveUnderTheActiveDialogue()
		{
			Start();
			ps.ActiveDialogue = "Dlg";
			// With an active dialogue a bare key like "12" is stored under it, as "Dlg.12", and
			// GetSettingNew reads what SetSetting wrote.
			ps.SetSetting("12", 2);
			ps.SetSettingNew("Dlg.3", 1);
			Assert.Equal(2, ps.GetSetting("Dlg.12"));
			Assert.Equal(1, ps.GetSettingNew("3"));
			Assert.True(ps.Get("12"));
			ps.ActiveDialogue = "Other";
			// Under another dialogue the same bare keys read as 0, while the full address still
			// finds the value.
			Assert.Equal(0, ps.GetSetting("12"));
			Assert.Equal(0, ps.GetSettingNew("3"));
			Assert.Equal(2, ps.GetSettingNew("Dlg.12"));
		}

		[Fact]
		public void RemovingFromTheInventoryDropsTheItemAndUnsetsItWhenActive()
		{
			Start();
			ps.AddToInventory("Ropeladder");
			ps.AddToInventory("Rope");
			ps.AddToInventory("Map");
			ps.SetActiveInventory("Map");
			// Removing an item not held changes nothing.
			ps.RemoveFromInventory("Knife");
			ps.RemoveFromInventory("Map");
			Assert.Equal(new List<string> { "Ropeladder", "Rope" }, ps.GetInventoryAsList());
			Assert.Equal(string.Empty, ps.GetActiveInventory());
			ps.RemoveFromInventory("Rope");
			Assert.False(ps.IsInInventory("Rope"));
			Assert.Equal(new List<string> { "Ropeladder" }, ps.GetInventoryAsList());
			ps.RemoveFromInventory("Ropeladder");
			// Once the last item is gone the list comes back as null rather than empty.
			Assert.Null(ps.GetInventoryAsList());
		}

		[Fact]
		public void TwelveVersionClicksInSceneZeroPurgeTheGameAndTheLoaderLoadsLevelTwo()
		{
			Start();
			ps.Set("boatFixed", true);
			ps.AddToInventory("Rope");
			ps.SetQualityLevel(1);
			ps.SetTheSystemLanguage("DE");
			ExtrasMobileSwitcher extras = Extras();
			Click(extras, 12);
			// After twelve clicks the version text reads "1.0.1".
			Assert.Equal("1.0.1", extras.VersionText.text);
			// The purge clears game state and the inventory but keeps the quality level and
			// language, and sets the level to 2.
			extras.SetNewLevel();
			Assert.False(ps.Get("boatFixed"));
			Assert.Null(ps.GetInventoryAsList());
			Assert.Equal(1, ps.GetQualityLevel());
			Assert.Equal("DE", PersistentScript.GetStaticSystemLanguage());
			Assert.Equal(2, NCPlayerPrefs.GetInt("currentLevel", 0));
			UnityEngine.Object.FindObjectOfType<LoadingSceneScript>().Loader();
			EngineHost.Run(1.2f);
			Assert.Equal("02 Level", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ElevenClicksJumpNowhereThirteenPurgeWhatWasSavedBeforeARestartAndJumpToSix()
		{
			Start();
			ps.Set("boatFixed", true);
			NCPlayerPrefs.SetInt("currentLevel", 9);
			PlayerPrefs.SetInt("VolumeMusic", 4);
			// Saving before the restart puts boatFixed and level 9 on disk, so the purge must
			// clear what came back from it.
			ps.SaveCurrentSettings();
			NewStart();
			Game.RegisterScenes();
			Start();
			ExtrasMobileSwitcher extras = Extras();
			// Eleven clicks are not enough: the flag and level 9 stay.
			Click(extras, 11);
			extras.SetNewLevel();
			Assert.True(ps.Get("boatFixed"));
			Assert.Equal(9, NCPlayerPrefs.GetInt("currentLevel", 0));
			// Two more clicks, thirteen in all, purge the flag and set level 6 but keep the saved
			// music volume.
			Click(extras, 2);
			extras.SetNewLevel();
			Assert.False(ps.Get("boatFixed"));
			Assert.Equal(4, PlayerPrefs.GetInt("VolumeMusic", 10));
			Assert.Equal(6, NCPlayerPrefs.GetInt("currentLevel", 0));
		}

		// the settings screen with its voice-over toggle; started unless asked not to
		SettingsScript Settings(bool started = true)
		{
			SettingsScript settings = null;
			// The toggle named ToggleVO is built with the screen so the screen can find it.
			EngineHost.Build(() => { settings = Add<SettingsScript>("SettingsMenu"); Add<Toggle>("ToggleVO"); });
			// Without the frame the screen stays unstarted, as the test of early language changes
			// needs.
			if (started) EngineHost.Frame(1f / 60f);
			return settings;
		}

		[Fact]
		public void ChangingTheDisplayLanguageReloadsTheLinesSetsTheVoiceAndShowsTheVoiceOverToggleForTheOthers()
		{
			Start();
			SettingsScript settings = Settings();
			EffectsPlayer effects = GameObject.Find("PersistentSettings").GetComponent<EffectsPlayer>();
			Assert.Equal("That won't work.", FileLoader.GetLineContent(2498));
			Assert.False(settings.VOToggle.activeSelf);
			var languages = new (Action toggle, string lang, string line, bool voToggle)[] {
				(settings.ToggleLanguageToGerman, "DE", "Das klappt nicht.", false),
				(settings.ToggleLanguageToFrench, "FR", "Ça ne marchera pas.", true),
				(settings.ToggleLanguageToSpanish, "ES", "Eso no funcionará.", true),
				(settings.ToggleLanguageToItalian, "IT", "Non funzionerà.", true),
				(settings.ToggleLanguageToEnglish, "EN", "That won't work.", false) };
			foreach (var l in languages)
			{
				// The mark is cleared before each toggle so every change must set it again.
				BackgroundEventsClass.JustChangedLanguage = false;
				effects.voice.Play();
				l.toggle();
				Assert.Equal(l.lang, PersistentScript.GetStaticSystemLanguage());
				Assert.Equal(l.line, FileLoader.GetLineContent(2498));
				Assert.Equal(l.lang, ps.GetTheAudioLanguage());
				Assert.Equal(l.lang, effects.language);
				Assert.Equal(l.voToggle, settings.VOToggle.activeSelf);
				Assert.True(BackgroundEventsClass.JustChangedLanguage);
				Assert.False(effects.voice.isPlaying);
			}
			Assert.Equal(string.Empty, FileLoader.GetLineContent(1));
		}

		[Fact]
		public void ALanguageChangedBeforeTheSettingsScreenStartsIsNotMarkedAndTheLoadingSceneTakesTheMark()
		{
			Start();
			SettingsScript settings = Settings(false);
			// A change before the screen's first frame leaves the mark unset; after a frame it is
			// set.
			settings.ToggleLanguageToFrench();
			Assert.False(BackgroundEventsClass.JustChangedLanguage);
			EngineHost.Frame(1f / 60f);
			settings.ToggleLanguageToGerman();
			Assert.True(BackgroundEventsClass.JustChangedLanguage);
			// Loading the loading scene clears the mark, and Blackout2's renderer is off.
			LoadScene(0);
			Assert.False(BackgroundEventsClass.JustChangedLanguage);
			Assert.False(GameObject.Find("Blackout2").GetComponent<SpriteRenderer>().enabled);
		}

		[Fact]
		public void TheVoiceTogglesSetTheVoiceLanguageAndStopTheLinePlaying()
		{
			Start();
			SettingsScript settings = Settings();
			EffectsPlayer effects = GameObject.Find("PersistentSettings").GetComponent<EffectsPlayer>();
			var voices = new (Action toggle, string lang)[] {
				(settings.ToggleAudioToEnglish, "EN"), (settings.ToggleAudioToGerman, "DE"), (settings.ToggleAudioToFrench, "FR"),
				(settings.ToggleAudioToSpanish, "ES"), (settings.ToggleAudioToItalian, "IT"), (settings.ToggleAudioOff, "ZZ") };
			foreach (var v in voices)
			{
				effects.voice.Play();
				v.toggle();
				Assert.Equal(v.lang, ps.GetTheAudioLanguage());
				Assert.Equal(v.lang, effects.language);
				Assert.False(effects.voice.isPlaying);
			}
			// The voice toggles leave the display language as it was.
			Assert.Equal("EN", PersistentScript.GetStaticSystemLanguage());
			ps.SaveCurrentSettings();
			NewStart();
			Start();
			// The voice setting read after the restart comes from the save before it.
			Assert.Equal("ZZ", GameObject.Find("PersistentSettings").GetComponent<EffectsPlayer>().language);
		}
	}
}
