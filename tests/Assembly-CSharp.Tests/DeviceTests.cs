/*
 * Tests how the game fits itself to the screen, input, memory and language. StartOn restarts with
 * a chosen screen size and dpi. With builds a UI object carrying a Text in the Regular font, a
 * LayoutElement, a Button and the script under test. Each test runs a few frames and checks font
 * sizes, scales, colours, positions or whether objects are active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class DeviceTests : EngineTest
	{
		// a new start of the game on a device with this screen
		PersistentScript StartOn(int width, int height, float dpi)
		{
			// An exception left from the previous start fails the test here, before the restart
			// hides it.
			Assert.Empty(EngineHost.Exceptions);
			NewStart();
			// The screen is set between NewStart and StartGame, so that the start sorts this
			// screen.
			Screen.width = width; Screen.height = height; Screen.dpi = dpi;
			return StartGame();
		}

		static GameObject With<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Text>().font = new Font("Regular");
			go.AddComponent<LayoutElement>(); go.AddComponent<Button>(); go.AddComponent<T>();
			return go;
		}

		[Fact]
		public void TheStartSortsTheScreenIntoPhoneOrTabletAndAnAspectClass()
		{
			// Long side over short, the screens are 2.17, 1.78, 1.33 and 1.5. The two dpi-0
			// screens are expected to sort differently, 1920 by 1080 as a tablet and 480 by 320 as
			// a phone.
			Assert.True(StartOn(2340, 1080, 440f).AspectRatioiPhone5);
			Assert.False(PersistentScript.Tablet); Assert.True(PersistentScript.VerySmallScreen);
			StartOn(1920, 1080, 0f);
			Assert.True(PersistentScript.Tablet); Assert.False(PersistentScript.VerySmallScreen);
			Assert.True(StartOn(1536, 2048, 264f).AspectRatioiPad);
			Assert.True(PersistentScript.Tablet);
			Assert.True(StartOn(480, 320, 0f).AspectRatioiPhone4);
			Assert.False(PersistentScript.Tablet); Assert.True(PersistentScript.VerySmallScreen);
		}

		[Fact]
		public void LargeButtonsMakeTheScreenVerySmallAndRescaleTheFramesUntilTurnedOff()
		{
			StartGame();
			FrameScaler frame = null; LargeButtonScaler button = null;
			EngineHost.Build(() => {
				frame = With<FrameScaler>("Frame").GetComponent<FrameScaler>();
				frame.transform.position = new Vector3(100f, 0f, 0f);
				frame.Factor = 0.8f; frame.ChangeXPos = 10f; frame.FactorOnEnableLargeButtons = 1.2f; frame.ChangeXPosOnLargeButtons = 30;
				button = Add<LargeButtonScaler>("Button");
				button.transform.localScale = new Vector3(2f, 2f, 1f);
				button.Factor = 1.5f;
			});
			// Passes 0, 1 and 2 turn large buttons off, on and off again, so the last pass checks
			// that everything goes back.
			for (int on = 0; on < 3; on++)
			{
				PersistentScript.LargeButtons = on == 1;
				Assert.Equal(on == 1, PersistentScript.VerySmallScreen);
				EngineHost.Run(0.05f);
				// The frame gets scale 0.8 and x 100 + 10 = 110 normally, and 1.2 and 100 + 30 =
				// 130 with large buttons. The button's (2, 2, 1) is multiplied by 1.5 on all three
				// axes, giving (3, 3, 1.5).
				float scale = on == 1 ? 1.2f : 0.8f;
				Assert.Equal(new Vector3(scale, scale, 1f), frame.transform.localScale);
				Assert.Equal(on == 1 ? 130f : 110f, frame.transform.position.x, 3);
				Assert.Equal(on == 1 ? new Vector3(3f, 3f, 1.5f) : new Vector3(2f, 2f, 1f), button.transform.localScale);
			}
			Assert.False(PersistentScript.RecheckFrameScaler);
		}

		// the mobile scripts on the objects of a scene loaded after the start
		static GameObject[] BuildMobileObjects()
		{
			GameObject[] o = null;
			EngineHost.Build(() => {
				// The order is the one the size tables below index: phone-only text, text with a
				// very-small-screen size, phone-only button, font replacement, font changer and
				// dialogue choice.
				o = new[] { With<MobileTextScaler>("PhoneText"), With<MobileTextScaler>("Text"), With<MobileButtonScaler>("Scaled"),
					With<ReplaceFontOnSmallScreens>("Font"), With<FontChangerScript>("Changer"), With<ReformatDialogueChoiceForMobileScript>("Choice") };
				MobileTextScaler t = o[0].GetComponent<MobileTextScaler>(); t.NewSize = 30; t.OnlyForPhones = true; t.DeactivateOutlineOnMobile = true;
				o[0].AddComponent<Outline>();
				t = o[1].GetComponent<MobileTextScaler>(); t.NewSize = 30; t.SizeVerySmallScreenSize = 36;
				o[2].GetComponent<MobileButtonScaler>().NewScale = 1.3f; o[2].GetComponent<MobileButtonScaler>().OnlyForPhones = true;
				o[3].GetComponent<ReplaceFontOnSmallScreens>().replacementFont = new Font("Small");
			});
			EngineHost.Run(0.1f);
			return o;
		}

		[Fact]
		public void MobileScriptsEnlargeTextAndButtonsOnPhonesMoreThanOnTablets()
		{
			StartGame();
			GameObject[] o = BuildMobileObjects();
			// The first start is expected to count as a tablet. The phone-only text and button
			// keep 14 and scale 1, and the plain text takes its 30, yet the phone-only text's
			// outline is expected off anyway.
			int[] tablet = { 14, 30, 14, 14, 14, 40 };
			for (int i = 0; i < o.Length; i++) Assert.Equal(tablet[i], o[i].GetComponent<Text>().fontSize);
			Assert.Equal(Vector3.one, o[2].transform.localScale);
			Assert.Equal("Regular", o[3].GetComponent<Text>().font.name);
			Assert.False(o[0].GetComponent<Outline>().enabled);
			Assert.Equal(Color.white, o[5].GetComponent<Button>().colors.highlightedColor);
			Assert.Equal(60f, o[5].GetComponent<LayoutElement>().preferredHeight);

			StartOn(2340, 1080, 440f);
			o = BuildMobileObjects();
			// On the very small 2340 by 1080 phone, the text takes 36 rather than 30, the
			// phone-only text and button grow, and the changer and choice reach 15 and 50.
			int[] phone = { 30, 36, 14, 14, 15, 50 };
			for (int i = 0; i < o.Length; i++) Assert.Equal(phone[i], o[i].GetComponent<Text>().fontSize);
			Assert.Equal(new Vector3(1.3f, 1.3f, 1f), o[2].transform.localScale);
			Assert.Equal("Small", o[3].GetComponent<Text>().font.name);
		}

		[Fact]
		public void MobileScriptsRecolourMoveAndHideButNotForPadsOrEnoughMemory()
		{
			// Wide is added before the start and before the screen becomes 1680 by 1050, and is
			// expected to stay at the origin. Down, built afterwards, moves to y -52.5.
			InterfaceMoverScript wide = Add<InterfaceMoverScript>("Wide");
			StartGame();
			Screen.width = 1680; Screen.height = 1050;
			InterfaceMoverScript down = null, pivot = null;
			GameObject parent = null, colour = null, sprite = null, mesh = null, gone = null, pad = null, kept = null;
			EngineHost.Build(() => {
				parent = new GameObject("Choices");
				new GameObject("Choice").AddComponent<Button>().transform.SetParent(parent.transform);
				parent.AddComponent<ReformatChildButtonsForMobileScript>();
				colour = With<ChangeColorOnMobile>("Colour"); colour.GetComponent<ChangeColorOnMobile>().ToChangeTo = new Color(1f, 0f, 0f);
				sprite = new GameObject("Sprite"); sprite.AddComponent<SpriteRenderer>(); sprite.AddComponent<ChangeAlphaValueOnMobile>();
				mesh = new GameObject("Mesh"); mesh.AddComponent<Renderer>(); mesh.AddComponent<ChangeAlphaValueOnMobile>().ValueToChangeTo = 100f;
				gone = new GameObject("Gone"); gone.AddComponent<DeactivateOnMobile>();
				pad = With<ReformatDialogueChoiceForGamePad>("Pad");
				kept = new GameObject("Kept"); kept.AddComponent<DisableOnLowQuality>();
				down = Add<InterfaceMoverScript>("Down"); pivot = With<InterfaceMoverScript>("Pivot").GetComponent<InterfaceMoverScript>();
				pivot.usePivot = true;
			});
			EngineHost.Frame(1f / 60f);
			ColorBlock c = parent.transform.GetChild(0).GetComponent<Button>().colors;
			Assert.Equal(new Color(0.96f, 0.96f, 0.96f), c.pressedColor); Assert.Equal(Color.white, c.highlightedColor);
			Assert.Equal(new Color(1f, 0f, 0f), colour.GetComponent<Button>().colors.normalColor);
			// Color32 turns the 0 to 1 alpha into 0 to 255. The sprite, left at the script's
			// default, gets 180; the mesh gets the 100 it was given.
			Assert.Equal(180, ((Color32)sprite.GetComponent<SpriteRenderer>().color).a);
			Assert.Equal(100, ((Color32)mesh.GetComponent<Renderer>().material.color).a);
			Assert.False(gone.activeSelf);
			Assert.Equal(new Color(0.96f, 0.96f, 0.96f), pad.GetComponent<Button>().colors.highlightedColor);
			Assert.True(kept.activeSelf);
			Assert.Equal(Vector3.zero, wide.transform.position);
			Assert.Equal(new Vector3(0f, -52.5f, 0f), down.transform.position);
			Assert.Equal(new Vector2(0.5f, 0.59f), ((RectTransform)pivot.transform).pivot);
			StartOn(1920, 1080, 0f);
			SystemInfo.systemMemorySize = 500;
			EngineHost.Build(() => { kept = new GameObject("Dropped"); kept.AddComponent<DisableOnLowQuality>(); });
			// This is checked straight after Build with no frame run. With systemMemorySize 500,
			// the new object is expected to turn itself off at once, while the one from the
			// earlier start stayed on.
			Assert.False(kept.activeSelf);
		}

		[Fact]
		public void LanguageObjectsShowTheSetAndShipOfTheLanguage()
		{
			GameObject en = new GameObject("EN"), de = new GameObject("DE");
			// Italian has no set of its own and is expected to show the English one. After its
			// frame the group is expected to be destroyed, so it tests false.
			foreach (SystemLanguage language in new[] { SystemLanguage.Italian, SystemLanguage.German })
			{
				Application.systemLanguage = language;
				LanguageObjectGroup g = Add<LanguageObjectGroup>("Group");
				g.Configurations = new[] {
					new LanguageObjectGroup.GameObjectLanguageSet { Setting = SystemLanguage.English, Targets = new[] { en } },
					new LanguageObjectGroup.GameObjectLanguageSet { Setting = SystemLanguage.German, Targets = new[] { de } } };
				EngineHost.Frame(1f / 60f);
				Assert.False(g);
				Assert.Equal(language == SystemLanguage.German, de.activeSelf); Assert.NotEqual(de.activeSelf, en.activeSelf);
			}
			// The loop leaves the system language at German, which is why ship_de, built disabled,
			// is expected to be the ship shown.
			SpriteRenderer shipEN = Add<SpriteRenderer>("ship_en"), shipDE = Add<SpriteRenderer>("ship_de");
			shipDE.enabled = false;
			Add<IntroShipLocalizerScript>("Intro");
			EngineHost.Frame(1f / 60f);
			Assert.False(shipEN.enabled); Assert.True(shipDE.enabled);
		}

		[Fact]
		public void SmallUiBehavioursTurnFadeLeaveTheFieldExitTheButtonAndWarnOfDestruction()
		{
			Image spinner = Add<Image>("Spinner");
			spinner.gameObject.AddComponent<TurnerScript>();
			FadeInAndOutObject fade = Add<FadeInAndOutObject>("Fade");
			fade.TimeToFadeIn = 1f; fade.TimeToStay = 1f; fade.TimeToDisappear = 1f;
			CanvasGroup group = fade.gameObject.AddComponent<CanvasGroup>();
			InputField field = Add<InputField>("Name");
			field.gameObject.AddComponent<InputFieldHelperScript>();
			field.ActivateInputField();
			EngineHost.Frame(1f / 60f);
			// The spinner is expected to turn 20 degrees in the half second, compared in whole
			// degrees.
			float start = spinner.transform.eulerAngles.z;
			Assert.True(field.isFocused);
			EngineHost.ReleaseButton("Submit");
			EngineHost.Run(0.5f);
			Assert.False(field.isFocused);
			Assert.Equal(start + 20f, spinner.transform.eulerAngles.z, 0);
			// The fade started one frame before the half second, so the checks fall at about 0.52,
			// 1.52, 2.52 and 3.52 s: halfway in, staying, halfway out and gone. Comparing at one
			// decimal absorbs the extra frame.
			foreach (float a in new[] { 0.5f, 1f, 0.5f, 0f })
			{
				Assert.Equal(a, group.alpha, 1);
				EngineHost.Run(1f);
			}

			Button button = Add<Button>("Button");
			button.OnPointerEnter(null);
			button.gameObject.AddComponent<CleanButtonMess>().Clean();
			Assert.False(button.isPointerInside);
			// Destroying a DestroyWarner object is expected to log a line containing destroy
			// within a frame.
			Object.Destroy(Add<DestroyWarner>("Warned").gameObject);
			EngineHost.Frame(1f / 60f);
			Assert.Contains("destroy", EngineHost.Log);
		}
	}
}
