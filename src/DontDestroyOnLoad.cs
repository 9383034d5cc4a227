/*
 * Keeps one object per GameObject name alive across scene loads. A later object with the same
 * name, such as one from a reloaded scene, is destroyed immediately in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class DontDestroyOnLoad : MonoBehaviour
{
    static Dictionary<string, DontDestroyOnLoad> instances = new Dictionary<string, DontDestroyOnLoad>();

    void Awake()
    {
        if (instances.ContainsKey(name))
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instances.Add(name, GetComponent<DontDestroyOnLoad>());
            DontDestroyOnLoad(gameObject);
        }
    }
}
