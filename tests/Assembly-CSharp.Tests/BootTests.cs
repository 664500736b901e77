/*
 * Follows the start from the first scene. The Logos object shows for 4.9 s with no scene loaded.
 * By 5.4 s the loading scene, HexEntry and the loading scene again have loaded, and the intro
 * sequence is up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
	public class BootTests : EngineTest
	{
		[Fact]
		public void TheStartShowsTheLogosThenLoadsSceneZeroHexEntryAndTheIntro()
		{
			List<string> loads = new List<string>();
			SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name + "@" + (Time.time >= 5f));
			Game.BuildFirstScene();
			EngineHost.Frame(1f / 60f);
			Assert.NotNull(GameObject.Find("Logos"));
			EngineHost.Run(4.9f);
			Assert.Empty(loads);
			EngineHost.Run(0.5f);
			Assert.Null(GameObject.Find("Logos"));
			Assert.Equal(new[] { "00 LoadingScene@True", "HexEntry@True", "00 LoadingScene@True" }, loads);
			Assert.NotNull(GameObject.Find("SequenceHandlerFor:IntroSequence"));
			Assert.NotNull(GameObject.Find("IntroSequence"));
		}
	}
}
