// Plain stand-in of Stan's Android Native GooglePlaySavedGamesManager: snapshots are written as files under Application.persistentDataPath/snapshots.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

public class GP_SpanshotLoadResult {
	public bool isSuccess { get; private set; }
	public GP_SpanshotLoadResult(bool success) { isSuccess = success; }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

	/// <summary>Writes data to snapshots/&lt;name&gt;.txt; the result is reported on the next frame.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime) {
		bool ok = true;
		try {
			string folder = Path.Combine(Application.persistentDataPath, "snapshots");
			Directory.CreateDirectory(folder);
			foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
			File.WriteAllText(Path.Combine(folder, name + ".txt"), data ?? string.Empty);
		} catch (Exception e) {
			Debug.LogWarning("snapshot not saved: " + e.Message);
			ok = false;
		}
		Engine.RunOnMainThread(() => { if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult(ok)); });
	}
}
