using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh world with the build's scenes registered and its own data folder.
public abstract class GameTest : IDisposable
{
	protected readonly string m_dataDir;

	// a program starts from scene 0, whose sound files Grid's static constructor looks for once per process
	static GameTest()
	{
		Program.BuildHoldAll();
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Grid).TypeHandle);
		Host.Reset();
	}

	protected GameTest()
	{
		m_dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_dataDir);
		AppVersion.BUILD_MODE = AppVersion.DEBUG_MODE.MASTER_MODE;
		Host.Reset();
		SaveGame.DeleteAll();
		SaveGame.SetSavegameDelegate(null);
		LanguageManager.CurrentLanguage = null;
		UnityEngine.Random.InitState(0);
		Program.RegisterScenes();
	}

	// Grid finds this world's sound files, as a new program's would: the runtime runs a static constructor once
	protected static void NewGrid()
	{
		foreach (FieldInfo f in typeof(Grid).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(null, null);
		DynamicMethod init = new DynamicMethod("InitGrid", null, Type.EmptyTypes, typeof(Grid).Module, true);
		ILGenerator il = init.GetILGenerator();
		il.Emit(OpCodes.Call, typeof(Grid).TypeInitializer);
		il.Emit(OpCodes.Ret);
		init.Invoke(null, null);
	}

	// a press and a release of a mouse button over the object, as the player clicks it
	protected static void Click(GameObject go, int button = 0)
	{
		Host.MousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		Host.SetMouseButton(button, true);
		Host.Frame();
		Host.SetMouseButton(button, false);
		Host.Frame();
	}

	public virtual void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_dataDir)) Directory.Delete(m_dataDir, true);
	}
}
