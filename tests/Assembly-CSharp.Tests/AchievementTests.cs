/*
 * Checks GameCenterController against PlayGamesService. Each test seeds the service's achievement
 * progress and the saved reportAchievement_ flags in PlayerPrefs. StartServices then starts the
 * game, adds the controller and a status logo, and runs one frame. The asserts that follow expect
 * sign-in and the re-reporting of saved achievements to be done by then, so the seeding has to
 * come first.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
	public class AchievementTests : EngineTest
	{
		/// <summary>
		/// Service ids are YOUR_ACHIEVEMENT_ID_ plus the upper-case name, while the saved flags use
		/// the display name, as in reportAchievement_Crate Idea.
		/// </summary>
		const string CrateIdea = "YOUR_ACHIEVEMENT_ID_CRATE_IDEA";
		const string LocalColour = "YOUR_ACHIEVEMENT_ID_LOCAL_COLOUR";
		const string SellOut = "YOUR_ACHIEVEMENT_ID_SELL_OUT";

		/// <summary>
		/// The logo is returned through the out parameter from a local set inside the lambda,
		/// because a lambda cannot assign an out parameter.
		/// </summary>
		GameCenterController StartServices(out Image logo)
		{
			StartGame();
			GameCenterController controller = null;
			Image image = null;
			EngineHost.Build(() => {
				controller = Add<GameCenterController>("GameCenterController");
				image = Add<Image>("GameCenterLogo");
				image.gameObject.AddComponent<CheckGameCenterStatus>().ToEnOrDisable = image;
			});
			EngineHost.Frame(1f / 60f);
			logo = image;
			return controller;
		}

		[Fact]
		public void SignInReReportsWhatWasSavedAndReportsUnderTheAndroidId()
		{
			// Crate Idea is saved as earned but is at 0 on the service, so it alone is expected to
			// be re-reported and reach 100. Local Colour is saved but already at 100, and Sell Out
			// is not saved, so neither is reported at start.
			PlayGamesService.Achievements[CrateIdea] = 0;
			PlayGamesService.Achievements[LocalColour] = 100;
			PlayGamesService.Achievements[SellOut] = 0;
			PlayerPrefs.SetInt("reportAchievement_Crate Idea", 1);
			PlayerPrefs.SetInt("reportAchievement_Local Colour", 1);
			Image logo;
			GameCenterController controller = StartServices(out logo);

			Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
			Assert.True(GameCenterController.IsGameCenterActive());
			Assert.Equal(new[] { CrateIdea }, PlayGamesService.Reported);
			Assert.Equal(100, PlayGamesService.Achievements[CrateIdea]);

			controller.ReportAchievement("Sell Out");
			controller.ReportAchievement("No Such Achievement");
			Assert.Equal(new[] { CrateIdea, SellOut }, PlayGamesService.Reported);
			EngineHost.Run(0.5f);
			Assert.Equal(1f, logo.color.a);
		}

		[Fact]
		public void TheLastMissingAchievementBringsTimewaster()
		{
			// i++ < 19 holds for i from 0 to 18, so the first 19 ids are at 100 and only
			// TIMEWASTER is at 0. The 19 display names below mark those same ones as saved.
			int i = 0;
			foreach (string name in new[] { "CRATE_IDEA", "LOCAL_COLOUR", "HEDGE_YOUR_BETS", "SELL_OUT", "TUG_OF_WAR", "FOLK_HERO",
				"HIDDEN_OBJECT", "GREAT_GAMER_OF_THE_SEA", "FEEDBACK_LOOP", "JUNK_JUNKIE", "MOOD_SWINGS", "BORROWER", "TAKE_FLIGHT",
				"BANG_BANG", "MAN_PERCH", "HEADSTONES", "OLD_GEYSER", "CONVERSATIONALIST", "NEW_NAVIGATOR", "TIMEWASTER" })
				PlayGamesService.Achievements["YOUR_ACHIEVEMENT_ID_" + name] = i++ < 19 ? 100 : 0;
			foreach (string name in new[] { "Crate Idea", "Local Colour", "Hedge Your Bets", "Sell Out", "Tug of War", "Folk Hero",
				"Hidden Object", "Great Gamer of the Sea", "Feedback Loop", "Junk Junkie", "Mood Swings", "Borrower", "Take Flight",
				"Bang! Bang!", "Man Perch", "Headstones", "Old Geyser", "Conversationalist", "New Navigator" })
				PlayerPrefs.SetInt("reportAchievement_" + name, 1);
			Image logo;
			StartServices(out logo);
			Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_TIMEWASTER" }, PlayGamesService.Reported);
			Assert.Equal(1, PlayerPrefs.GetInt("reportAchievement_Timewaster", 0));
		}

		[Fact]
		public void AFailedSignInTurnsTheGameServicesOff()
		{
			PlayGamesService.SignInFails = true;
			PlayGamesService.Achievements[SellOut] = 0;
			Image logo;
			GameCenterController controller = StartServices(out logo);

			Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
			// With a default of 1, a 0 here can only be a value stored by the failed sign-in.
			Assert.Equal(0, PlayerPrefs.GetInt("gcActivated", 1));
			Assert.False(GameCenterController.IsGameCenterActive());
			controller.ReportAchievement("Sell Out");
			Assert.Empty(PlayGamesService.Reported);
			Assert.Equal(0.5f, logo.color.a);
			EngineHost.Run(0.5f);
			Assert.Equal(1f, logo.color.a);
		}
	}
}
