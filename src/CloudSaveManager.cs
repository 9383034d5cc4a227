/*
 * Uploads a Google Play saved-game snapshot holding the app's stored preference values, a
 * screenshot and the play time. Save does nothing while not connected. Otherwise its coroutine
 * collects every non-empty raw value under AppData.Keys into a JSON dictionary and captures the
 * screen. It then subscribes a result handler that removes itself on the first result.
 */
using ANMiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudSaveManager : MonoBehaviour
{
    public static CloudSaveManager Instance { get; private set; }
    string data;
    List<string> keys = new List<string>();

    private bool Connected
    {
        get
        {
            return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    public void Save(float delay = 0f)
    {
        if (Connected == false) return;
        StartCoroutine(ActionNewGameSaveRequest(delay));
    }

    private IEnumerator ActionNewGameSaveRequest(float delay)
    {
        // A delay of 0 or less still defers the work to the end of the current frame.
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        else
            yield return new WaitForEndOfFrame();

        var dict = new Dictionary<string, string>();
        foreach (var key in AppData.Keys.ToArray())
        {
            var value = SecurityPlayerPrefs.GetRawValue(key);
            if (value.Length > 0)
                dict.Add(key, value);
        }
        data = Json.Serialize(dict);

        // ReadPixels copies from the frame being rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        Screenshot.Apply();

        string currentSaveName = UserDataManager.PlayTime.ToString();
        string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        // The snapshot is named after the play time, and the play time times 1000 is passed as its
        // played time.
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(currentSaveName, description, Screenshot, data, UserDataManager.PlayTime * 1000L);
        Destroy(Screenshot);
    }

    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        if (result.isSuccess)
        {
        }
    }
}
