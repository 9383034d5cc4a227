/*
 * Caches Unity objects in one static dictionary keyed by resource path or by URL, and every method
 * shares it. Load fills a missing entry from Resources, and the two-argument Load caches every
 * asset in a folder at once. SetBundle seeds sprites from an asset bundle under Resources-style
 * paths so that Load finds them without reaching Resources. DownloadSprite fetches a texture by
 * URL in a coroutine and caches the sprite built from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ResourceCache {
	public delegate void OnDownloadComplete(Sprite sprite);
	static Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        // An entry holding null or a destroyed object is loaded again, because Unity's == treats
        // destroyed objects as null.
        if (!resourceCache.ContainsKey(path) || resourceCache[path] == null)
            resourceCache[path] = Resources.Load<T>(path);
        if (resourceCache[path] == null)
        {
            Debug.LogWarning(path);
            return null;
        }
        // The cast throws if the object cached under this path is not a T.
        return (T)resourceCache[path];
    }

    public static T Load<T>(string path, string name) where T : UnityEngine.Object
    {
        string key = string.Format("{0}/{1}", path, name);
        // On a miss, the whole folder is loaded and each asset is cached as path/name; where names
        // repeat, the last asset wins.
        if (!resourceCache.ContainsKey(key))
        {
            T[] result = Resources.LoadAll<T>(path);
            foreach (T item in result) 
                resourceCache[string.Format("{0}/{1}", path, item.name)] = item;
        }
        if (!resourceCache.ContainsKey(key))
        {
            Debug.LogWarning(key);
            return null;
        }
        return (T)resourceCache[key];
    }

	public static void DownloadSprite(string url, MonoBehaviour obj, OnDownloadComplete callback) {
		// When the URL is cached, the callback runs at once; as Sprite yields null if that entry
		// is not a sprite.
		if (!resourceCache.ContainsKey(url))
			obj.StartCoroutine(AsyncDownload(url, callback));
		else if (callback != null)
			callback(resourceCache[url] as Sprite);
		return;
	}

    public static void SetBundle(AssetBundle bundle)
    {
        string path = string.Empty;
        string name = string.Empty;
        Object[] obj = bundle.LoadAllAssets(typeof(Sprite));
        for (int i = 0, n=obj.Length; i < n; i++)
        {
            
            name = obj[i].name;
            Debug.Log(name);
            // "Real" is checked first, so a name containing both words goes to the Real folder.
            if (name.Contains("Real"))
            {
                path = string.Format("Sprites/Girls/Real/{0}",name);
                resourceCache[path] = obj[i] as Sprite;
                
            }
            else if (name.Contains("Girl"))
            {
                // Example: "Girl_01" is stored as "Sprites/Girls/Girl01/Girl_01".
                path = string.Format("Sprites/Girls/{0}/{1}", name.Replace("_", string.Empty), name);
                resourceCache[path] = obj[i] as Sprite;
            }
        }
    }

    static IEnumerator AsyncDownload(string url, OnDownloadComplete callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download is neither cached nor handed on as a sprite, so a later call tries again.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            if (callback != null)
                callback(null);
            yield break;
        }
        // Uses the whole texture with the pivot at its centre.
        Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * 0.5f);
        resourceCache[url] = sprite;
        www.Dispose();
        www = null;
        if (callback != null)
            callback(sprite);
    }
}
