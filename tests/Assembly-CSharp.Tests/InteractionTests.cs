/*
 * Walks Nelly through clicks in loaded scenes and checks where she ends, which animation she
 * plays, what she says and when touch input is blocked. Catcher gives the common setup: the
 * persistent settings and GUI, a scene loaded by index and a ClickcatcherScript that has run one
 * frame. Clicks are built by hand: a RaycastHit holding only a point, and event arguments named
 * Clickcatcher. BackgroundEventsClass.AnythingIsBlocked carries the blocking state shared between
 * the catcher, the background and the menu buttons, and the tests check when it turns on and off
 * around each walk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class InteractionTests : EngineTest
	{
		// a clickable object that only notes how it was touched
		class Sign : ObjectInteractive
		{
			/// <summary>
			/// Each Interact call adds its arguments here, so the tests can count and inspect every
			/// touch.
			/// </summary>
			public List<PositionAndNameEventArgs> taps = new List<PositionAndNameEventArgs>();
			public Vector3 point;
			public override void Interact(RaycastHit hit, PositionAndNameEventArgs args) { taps.Add(args); point = hit.point; }
		}

		static Transform Nelly { get { return GameObject.Find("Nelly").transform; } }
		/// <summary>
		/// Only animator layer 0 is checked.
		/// </summary>
		static bool Playing(string state) { return Nelly.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
		static string Speech { get { return GameObject.Find("NellysText").GetComponent<Text>().text; } }

		static RaycastHit Hit(float x, float y, float z)
		{
			// Only the point is set; the other fields of the hit keep their defaults.
			RaycastHit hit = new RaycastHit();
			hit.point = new Vector3(x, y, z);
			return hit;
		}

		static PositionAndNameEventArgs Click() { return new PositionAndNameEventArgs { Name = "Clickcatcher" }; }

		static void Near(Vector3 expected, Vector3 actual)
		{
			// Positions are compared within 0.01 units so float drift from walking does not fail a
			// test.
			Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
		}

		ClickcatcherScript Catcher(int level)
		{
			StartGame();
			LoadScene(level);
			ClickcatcherScript catcher = Add<ClickcatcherScript>("Clickcatcher");
			// One frame lets the catcher start before it is touched.
			EngineHost.Frame(1f / 60f);
			return catcher;
		}

		[Fact]
		public void AClickInSceneSixteenWalksNellyToTheStairsThenTurnsHerRightUpwardAndARightClickGoesToTheBackground()
		{
			ClickcatcherScript catcher = Catcher(16);
			// A click at x 3 in scene 16 sends Nelly on to the stairs: after 1 s she is between x
			// 2 and 5 and not yet turned, and after 2.6 s in all she stands at the stairs facing
			// right upward.
			catcher.Touched(Hit(3f, -4f, 21.8f), Click());
			EngineHost.Run(1f);
			Assert.InRange(Nelly.position.x, 2f, 5f);
			Assert.False(Playing("RightUpward"));
			EngineHost.Run(1.6f);
			Near(new Vector3(7.201129f, -4.547727f, 21.8f), Nelly.position);
			Assert.True(Playing("RightUpward"));
			PositionAndNameEventArgs rightClick = Click();
			rightClick.RightClick = true;
			// A right click is expected to go to the background, so she walks to the clicked point
			// itself.
			catcher.Touched(Hit(3f, -4.5f, 21.8f), rightClick);
			EngineHost.Run(1.6f);
			Near(new Vector3(3f, -4.5f, 21.8f), Nelly.position);
		}

		[Fact]
		public void AClickInTheClearingGoesToTheVillageThenToTheBackgroundAndDropsAnActiveItem()
		{
			ClickcatcherScript catcher = Catcher(32);
			PersistentScript settings = GameObject.Find("PersistentSettings").GetComponent<PersistentScript>();
			BackgroundClassInteractive background = GameObject.Find("Background").GetComponent<BackgroundClassInteractive>();
			// The catcher's first touch blocks input until the background takes it; the
			// background's touch walks her to the Village object's position and lifts the block.
			catcher.Touched(Hit(5f, -4.5f, 21.8f), Click());
			Assert.True(BackgroundEventsClass.AnythingIsBlocked());
			background.Touched(Hit(5f, -4.5f, 21.8f), Click());
			EngineHost.Run(1.2f);
			Near(GameObject.Find("Village").transform.position, Nelly.position);
			Assert.False(BackgroundEventsClass.AnythingIsBlocked());

			settings.Set("snowbirdAttacked", true);
			settings.Set("snowbirdHealed", true);
			// Once the snowbird has been attacked and healed, a click walks straight to the point,
			// with nothing blocked.
			catcher.Touched(Hit(2f, -4.5f, 21.8f), Click());
			EngineHost.Run(2f);
			Near(new Vector3(2f, -4.5f, 21.8f), Nelly.position);
			Assert.False(BackgroundEventsClass.AnythingIsBlocked());

			Gui gui = settings.GetComponent<Gui>();
			// With Rope active and the left pointer showing, a click only drops the item and sets
			// the regular cursor; Nelly stays where she was.
			settings.SetActiveInventory("Rope");
			gui.SetPointerLeft();
			catcher.Touched(Hit(-5f, -4.5f, 21.8f), Click());
			EngineHost.Run(0.5f);
			Assert.Equal(string.Empty, settings.GetActiveInventory());
			Assert.Same(gui.regularCursor, EngineHost.CursorTexture);
			Near(new Vector3(2f, -4.5f, 21.8f), Nelly.position);
		}

		[Fact]
		public void AClickInTheClearingAfterTheSnowbirdAttackStopsNellyStepsHerBackAndSaysItIsHurt()
		{
			ClickcatcherScript catcher = Catcher(32);
			GameObject.Find("PersistentSettings").GetComponent<PersistentScript>().Set("snowbirdAttacked", true);
			// The background touch at x 9 takes her past x 1.86 before the attacked-only case is
			// tried.
			GameObject.Find("Background").GetComponent<BackgroundClassInteractive>().Touched(Hit(9f, -4.5f, 21.8f), Click());
			EngineHost.Run(2f);
			float x = Nelly.position.x;
			Assert.True(x > 1.86f);
			catcher.Touched(Hit(5f, -4.5f, 21.8f), Click());
			// The click blocks input at once, and within one frame she has stopped moving on.
			Assert.True(BackgroundEventsClass.AnythingIsBlocked());
			EngineHost.Frame(1f / 60f);
			Assert.True(Nelly.position.x <= x);
			EngineHost.Run(0.55f);
			// About 0.55 s later she is stepped back to x 1.86 at scale 0.75.
			Near(new Vector3(1.86f, -4.96f, 21.99f), Nelly.position);
			Near(new Vector3(0.75f, 0.75f, 1f), Nelly.localScale);
			Assert.False(Playing("Right"));
			EngineHost.Run(0.5f);
			Assert.True(Playing("Right"));
			Assert.Equal(string.Empty, Speech);
			Assert.True(BackgroundEventsClass.AnythingIsBlocked());
			EngineHost.Run(0.5f);
			Assert.Equal(FileLoader.GetLineContent(4312), Speech);
			Assert.False(BackgroundEventsClass.AnythingIsBlocked());
			Assert.Equal(1.86f, Nelly.position.x);
			// Clicked again while standing at x 1.86, no block is raised.
			catcher.Touched(Hit(5f, -4.5f, 21.8f), Click());
			EngineHost.Run(2f / 60f);
			Assert.False(BackgroundEventsClass.AnythingIsBlocked());
		}

		[Fact]
		public void AnInventoryItemAnswersExamineAndUseWithTheFiveQuips()
		{
			StartGame();
			GeneralInventoryScript rope = Add<GeneralInventoryScript>("Rope");
			EngineHost.Frame(1f / 60f);
			HashSet<string> quips = new HashSet<string>();
			foreach (int n in new[] { 4635, 4636, 2498, 4637, 4638 }) quips.Add(FileLoader.GetLineContent(n));
			HashSet<string> examined = new HashSet<string>(), used = new HashSet<string>();
			// Thirty rounds of each call must between them have produced every one of the five
			// lines and no other.
			for (int i = 0; i < 30; i++)
			{
				rope.Examine();
				examined.Add(Speech);
				rope.InteractInventory("Fish");
				used.Add(Speech);
			}
			Assert.Equal(quips, examined);
			Assert.Equal(quips, used);
		}

		[Fact]
		public void EscapeTouchesAnObjectOnceOrClicksItsButtonOnce()
		{
			StartGame();
			Sign sign = Add<Sign>("Sign");
			sign.transform.position = new Vector3(1f, 2f, 3f);
			sign.gameObject.AddComponent<EscKeyChecker>();
			Button button = Add<Button>("Back");
			button.gameObject.AddComponent<EscKeyChecker>();
			int clicks = 0;
			button.onClick.AddListener(() => clicks++);
			EngineHost.Frame(1f / 60f);
			// Escape is pressed in two separate frames, yet the button and the sign must each
			// react only once.
			for (int i = 0; i < 2; i++)
			{
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Frame(1f / 60f);
			}
			Assert.Equal(1, clicks);
			PositionAndNameEventArgs tap = Assert.Single(sign.taps);
			Assert.Equal("Sign", tap.Name);
			// The tap reports its object's name, a button press, and the object's own position as
			// the hit point.
			Assert.True(tap.ButtonPressed);
			Near(new Vector3(1f, 2f, 3f), sign.point);
		}

		[Fact]
		public void MenuButtonsAreDisabledWhileTouchIsBlocked()
		{
			ClickcatcherScript catcher = Catcher(32);
			Button button = Add<Button>("MenuButton");
			button.gameObject.AddComponent<MenuButtonDisabler>();
			EngineHost.Frame(1f / 60f);
			Assert.True(button.interactable);
			// A walk blocks touch, which disables the button by the next frame; after the 1.2 s
			// walk the button is enabled again.
			catcher.Touched(Hit(0f, -4.5f, 21.8f), Click());
			EngineHost.Frame(1f / 60f);
			Assert.False(button.interactable);
			EngineHost.Run(1.2f);
			Assert.True(button.interactable);
		}

		[Fact]
		public void GraphicsQualityAndPowerSaverSetLevelFrameRateAndTheBackgroundsEffects()
		{
			PersistentScript settings = StartGame();
			BackgroundClassInteractive background = null;
			// The handler runs when scene 3 loads and gives the background two plain Behaviours on
			// the camera as vignette and bloom, so their enabled flags show what the settings did.
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => {
				background = GameObject.Find("Background").GetComponent<BackgroundClassInteractive>();
				GameObject camera = GameObject.Find("Main Camera");
				background.vignette = camera.AddComponent<Behaviour>();
				background.bloom = camera.AddComponent<Behaviour>();
			};
			LoadScene(3);
			Assert.False(background.vignette.enabled || background.bloom.enabled);
			SettingsScript menu = Add<SettingsScript>("SettingsMenu");
			void Check(int quality, int fps, bool effects)
			{
				Assert.Equal(quality, QualitySettings.GetQualityLevel());
				Assert.Equal(quality, settings.GetQualityLevel());
				Assert.Equal(fps, Application.targetFrameRate);
				Assert.Equal(effects, background.vignette.enabled);
				Assert.Equal(effects, background.bloom.enabled);
			}
			// Best is level 2 at 60 fps with effects, Better is 1 at 30 fps without, and Good is 0
			// at 30 fps without, even when the effects were on before.
			menu.ToggleDisplayToBest();
			Check(2, 60, true);
			menu.ToggleDisplayToBetter();
			Check(1, 30, false);
			background.vignette.enabled = background.bloom.enabled = true;
			menu.ToggleDisplayToGood();
			Check(0, 30, false);

			menu.ToggleDisplayToBest();
			// On a high-quality platform the power saver at Best keeps level 2 and the effects but
			// drops to 30 fps; turning it off brings back 60 fps.
			PersistentScript.IsHighQualityPlatform = true;
			Toggle power = Add<Toggle>("TogglePower");
			power.isOn = true;
			background.vignette.enabled = background.bloom.enabled = false;
			menu.TogglePowerSaver();
			Check(2, 30, true);
			Assert.True(PersistentScript.PowerSaverMode);
			power.isOn = false;
			menu.TogglePowerSaver();
			Check(2, 60, true);
		}

		[Fact]
		public void TheLoadingSceneHandsTheSavedLevelOnAndLoadsItAfterTheFade()
		{
			PersistentScript settings = StartGame();
			LoadScene(0);
			// The first pass through scene 0 is run out before a level is saved.
			EngineHost.Run(0.2f);
			NCPlayerPrefs.SetInt("currentLevel", 5);
			settings.GetComponent<Gui>().DisplayString("Off we go.");
			LoadScene(0);
			// Reloading the loading scene switches the mixer to the levelChange snapshot and
			// clears Nelly's line at once.
			Assert.Same(settings.levelChange, settings.Mastermixer.currentSnapshot);
			Assert.Equal(string.Empty, Speech);
			EngineHost.Run(0.9f);
			// The saved level is not loaded before 0.9 s but is by 1.1 s, with the unpaused
			// snapshot back.
			Assert.Equal(0, PersistentScript.GetLoadedLevel());
			EngineHost.Run(0.2f);
			Assert.Equal(5, PersistentScript.GetLoadedLevel());
			Assert.Same(settings.unpaused, settings.Mastermixer.currentSnapshot);

			// With no saved level the loading scene goes to level 1 and also saves 1 as
			// currentLevel.
			PlayerPrefs.DeleteKey("currentLevel");
			LoadScene(0);
			EngineHost.Run(1.1f);
			Assert.Equal(1, PersistentScript.GetLoadedLevel());
			Assert.Equal(1, NCPlayerPrefs.GetInt("currentLevel", 0));
		}

		[Fact]
		public void NellyIsPlacedWhereTheLevelSavedHer()
		{
			PersistentScript settings = StartGame();
			LoadScene(5);
			MoveObject mover = Nelly.GetComponent<MoveObject>();
			// Saved positions are keyed by level number first, here "5 nellyXPos" and the like.
			NCPlayerPrefs.SetFloat("5 nellyXPos", 2.5f);
			NCPlayerPrefs.SetFloat("5 nellyYPos", -4.2f);
			NCPlayerPrefs.SetFloat("5 nellyZPos", 21.7f);
			NCPlayerPrefs.SetFloat("5 nellysSize", 0.8f);
			settings.InitializeNellysMover(mover, 5);
			EngineHost.Run(0.5f);
			Near(new Vector3(2.5f, -4.2f, 21.7f), Nelly.position);
			Near(new Vector3(0.8f, 0.8f, 1f), Nelly.localScale);
		}

		[Fact]
		public void QueuedStepsStartInOrderAfterTheirWaits()
		{
			PersistentScript settings = StartGame();
			List<string> started = new List<string>();
			List<float> times = new List<float>();
			foreach (string name in new[] { "A", "B", "C" })
			{
				AnimationStep step = settings.gameObject.AddComponent<AnimationStep>();
				// A runs at once and holds the queue 0.5 s, B waits 0.25 s more, so B starts about
				// 0.75 s after A, and C, with no waits, starts in B's frame.
				step.TimeBeforeStart = name == "B" ? 0.25f : 0f;
				step.TimeAfterStart = name == "A" ? 0.5f : 0f;
				step.action = () => { started.Add(name); times.Add(Time.time); };
				settings.GetComponent<GeneralGameQueue>().AddToQueue(step);
			}
			EngineHost.Run(1f);
			Assert.Equal(new[] { "A", "B", "C" }, started);
			Assert.InRange(times[1] - times[0], 0.749f, 0.77f);
			Assert.Equal(times[1], times[2]);
		}
	}
}
