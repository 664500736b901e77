// The start: does the host's part that Unity does for the game's scripts and no more. It registers the scenes
// that the scripts name in build order, builds the first scene as the game holds it, and runs frames until the
// game quits or a minute of game time has passed, printing the log and each scene change.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	// the highest scene index that the scripts name (LoadingSceneScript: level 37)
	public const int HighestLevel = 37;

	public static void RegisterScenes()
	{
		EngineHost.AddScene("00 LoadingScene", BuildLoadingScene);
		for (int i = 1; i <= HighestLevel; i++)
		{
			int level = i;
			EngineHost.AddScene(level.ToString("00") + " Level", () => BuildLevel(level));
		}
		// HexEntry's content is not in the sources: it returns to the loading scene
		EngineHost.AddScene("HexEntry", PersistentScript.InvokeLoadLevelZero);
	}

	// the first scene: the persistent settings, the GUI, the game services and the preloader
	public static void BuildFirstScene()
	{
		EngineHost.Build(() => {
			BuildPersistentSettings();
			BuildGUI();
			new GameObject("GameCenterController").AddComponent<GameCenterController>();
			new GameObject("Preloader").AddComponent<PreloaderScript>();
		});
	}

	public static PersistentScript BuildPersistentSettings()
	{
		GameObject settings = new GameObject("PersistentSettings");
		settings.tag = "PersistentTag";
		PersistentScript persistent = settings.AddComponent<PersistentScript>();
		AudioMixer mixer = new AudioMixer { name = "Mastermixer" };
		persistent.Mastermixer = mixer;
		persistent.paused = new AudioMixerSnapshot(mixer, "Paused");
		persistent.unpaused = new AudioMixerSnapshot(mixer, "Unpaused");
		persistent.levelChange = new AudioMixerSnapshot(mixer, "LevelChange");
		persistent.UnitsPerSecond = 3f;
		Gui gui = settings.AddComponent<Gui>();
		gui.regularCursor = new Texture2D(32, 32) { name = "RegularCursor" };
		gui.leftCursor = new Texture2D(32, 32) { name = "LeftCursor" };
		gui.rightCursor = new Texture2D(32, 32) { name = "RightCursor" };
		gui.speechText = Child(settings, "NellysText").AddComponent<Text>();
		gui.tutorialNote = Child(settings, "TutorialNote");
		settings.AddComponent<FileLoader>();
		EffectsPlayer effects = settings.AddComponent<EffectsPlayer>();
		effects.voice = Child(settings, "Voice").AddComponent<AudioSource>();
		effects.voice.playOnAwake = false;
		settings.AddComponent<FunctionCalls>();
		settings.AddComponent<BackgroundEventsClass>();
		settings.AddComponent<GeneralGameQueue>();
		return persistent;
	}

	public static NCGUI BuildGUI()
	{
		GameObject guiObject = new GameObject("NCootalotGUI");
		NCGUI gui = guiObject.AddComponent<NCGUI>();
		gui.subtitleText = Child(guiObject, "Subtitles").AddComponent<Text>();
		gui.pullTabs = Child(guiObject, "PullTabs");
		GameObject events = Child(guiObject, "EventSystem");
		events.AddComponent<EventSystem>();
		events.AddComponent<NCConsoleInputModule>();
		return gui;
	}

	static void BuildLoadingScene()
	{
		GameObject background = new GameObject("Background");
		background.AddComponent<AudioSource>();
		background.AddComponent<LoadingSceneScript>();
		Child(background, "Blackout2").AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
		MainCamera();
	}

	static void BuildLevel(int level)
	{
		GameObject background = new GameObject("Background");
		background.AddComponent<BoxCollider>().size = new Vector3(20f, 10f, 1f);
		background.AddComponent<BackgroundClassInteractive>();
		GameObject nelly = new GameObject("Nelly");
		nelly.transform.position = new Vector3(0f, -4.5f, 21.8f);
		nelly.AddComponent<MoveObject>();
		nelly.AddComponent<Animator>();
		if (level == 32)
		{
			GameObject village = new GameObject("Village");
			village.transform.position = new Vector3(-3f, -4f, 21.9f);
			village.AddComponent<ClearingVillageScript>();
		}
		MainCamera();
	}

	static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, 0f);
		camera.AddComponent<Camera>();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}

static class Program
{
	static void Main()
	{
		Game.RegisterScenes();
		Game.BuildFirstScene();
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[" + Time.time.ToString("F2") + " s] scene " + scene.buildIndex + ": " + scene.name);
		while (!EngineHost.QuitRequested && Time.time < 60f)
		{
			EngineHost.Frame(1f / 60f);
		}
		Console.WriteLine("[" + Time.time.ToString("F2") + " s] " + (EngineHost.QuitRequested ? "the game quit" : "a minute has passed"));
	}
}
