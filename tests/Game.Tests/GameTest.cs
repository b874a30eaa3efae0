using System;
using System.IO;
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
		Program.RegisterScenes();
	}

	public virtual void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_dataDir)) Directory.Delete(m_dataDir, true);
	}
}
