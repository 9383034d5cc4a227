/*
 * Loads localized text from a sheet read through the SA.GoogleDoc API into a key-to-text
 * dictionary, taking the column that matches the device language. Instance finds the scene object
 * and loads its data on first use, and Get and Format serve text from that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.GoogleDoc;
using SoldeFen;

public class GoogleDocsLocalization : MonoBehaviour {

    static GoogleDocsLocalization instance = null;
    /// <summary>
    /// The first read finds the GameObject named Localization and loads its data, so that object
    /// must exist before any caller asks for text.
    /// </summary>
    public static GoogleDocsLocalization Instance {
        get {
            if (instance == null) {
                instance = GameObject.Find("Localization").GetComponent<GoogleDocsLocalization>();
                instance.UpdateData();
            }
            return instance;
        }
    }

    int currentLanguage = 0; // 내부 언어셋
    public List<string> languages = new List<string>(); // 언어 목록
    public Dictionary<string, string> values = new Dictionary<string, string>(); // 키-문구

    // 언어 교체할 때도 쓰임
    public void UpdateData() {
        // If the system language name is at index 0 of languages, column 1 is read. If the name is
        // not found, or sits at an index above 2, index 1 is used and column 2 is read.
        currentLanguage = languages.IndexOf(Application.systemLanguage.ToString());
        if (currentLanguage == -1 || currentLanguage > 2) {
            currentLanguage = 1;
        }
        values = API.GetDictionary<string, string>(AppData.DOCS_LOCALIZATION, new CellDictionaryRange(new CellRange("A2", RanageDirection.Collumn), currentLanguage + 1, 0), 0);
    }

    public bool IsKorean {
        get {
            return currentLanguage == 0;
        }
    }

    void Start() {
    }

    /// <summary>
    /// An unknown key returns the key itself, so missing text shows up as its key instead of
    /// throwing.
    /// </summary>
    public string Get(string key) {
        return values.ContainsKey(key) == false ? key : values[key];
    }

    public string Format(string key, params object[] param) {
        return string.Format(Get(key), param);
    }

    /// <summary>
    /// Fetches every configured sheet again, then rebuilds values for the current language.
    /// </summary>
    void Refresh() {
        foreach (DocTemplate doc in Settings.Instance.docs) {
            Reader.RetivePublicSheetData(doc, false);
        }

        UpdateData();
    }

    public void Quit() {
        Application.Quit();
    }

}
