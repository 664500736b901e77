using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
	// Each test begins from a clean engine, with the game's static state as at a new start
	// and PlayerPrefs in a fresh temporary folder.
	public abstract class EngineTest : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own folder, so PlayerPrefs never carry over between tests.
		/// </summary>
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "nelly-tests-" + Guid.NewGuid().ToString("N"));

		protected EngineTest()
		{
			NewStart();
			Application.persistentDataPath = dataPath;
			// Scenes are registered after the reset. A later NewStart must repeat this before a
			// scene is loaded.
			Game.RegisterScenes();
		}

		// a new start of the engine and the game, keeping what was saved to disk
		protected void NewStart()
		{
			EngineHost.Reset();
			foreach (Type t in typeof(PersistentScript).Assembly.GetTypes())
			{
				// The static fields of an open generic type cannot be set through reflection.
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				// Defaults are applied first, so that initializer values win.
				if (t.TypeInitializer == null) continue;
				// run the type's static initializer again, as a new start of the game would
				DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
			Application.persistentDataPath = dataPath;
		}

		// the persistent settings and the GUI, as the first scene holds them, awake and started
		protected PersistentScript StartGame()
		{
			PersistentScript persistent = null;
			EngineHost.Build(() => { persistent = Game.BuildPersistentSettings(); Game.BuildGUI(); });
			EngineHost.Frame(1f / 60f);
			return persistent;
		}

		protected static void LoadScene(int index)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(index);
			EngineHost.Frame(1f / 60f);
		}

		protected static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		public void Dispose()
		{
			// The folder is removed before the assertion, so it goes even when the test left
			// exceptions behind.
			if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
