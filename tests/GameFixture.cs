using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Base of every test: a fresh PlayerPrefs file, a fresh engine and a fresh game profile.
public abstract class GameTest : IDisposable {
	protected readonly string prefsFile;

	protected GameTest() {
		prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Engine.LogWriter = null;
		Engine.Reset();
		RenewProfile();
	}

	/// Drops the GameSetting singleton, so the next GetInstance() builds it from PlayerPrefs again.
	protected static void RenewProfile() {
		typeof(GameSetting).GetField("mGameSetting", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	public void Dispose() {
		Engine.Reset();
		if(File.Exists(prefsFile)) {
			File.Delete(prefsFile);
		}
	}
}
