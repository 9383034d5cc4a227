/*
 * Sets the Text once at Start to the localized string for key. When isFormat is set, param fills
 * the string's {0} slot.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    public string key;

    public bool isFormat = false;
    public string param;

	// Use this for initialization
	void Start ()
    {
        this.GetComponent<Text>().text = isFormat == false? GoogleDocsLocalization.Instance.Get(key) : string.Format(GoogleDocsLocalization.Instance.Get(key), param);
	}
}
