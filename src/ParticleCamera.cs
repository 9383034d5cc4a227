using UnityEngine;

// The purpose of this script is to generate a texture that can be used to display
// the particles inside of UGUI.
//
// Source : http://wiki.unity3d.com/index.php?title=RenderTextureOffscreenUI
[RequireComponent(typeof(Camera))]
public class ParticleCamera : MonoBehaviour
{
    private RenderTexture _renderTexture;

    public int width = 128;
    public int height = 128;

    // Use this for initialization
    void Awake()
    {
        // There's a check to makes sure the camera is orthographic.
        if (!GetComponent<Camera>().orthographic)
        {
            // This only logs, and setup goes on.
            Debug.LogError("The particle camera must be orthographic in order to work.");
        }
        // Render Texture setup.
        _renderTexture = new RenderTexture(width, height, 16);
        GetComponent<Camera>().targetTexture = _renderTexture;
    }

    void OnDestroy()
    {
        _renderTexture.Release();
        Destroy(_renderTexture);
    }

    System.Collections.IEnumerator RenderParticles()
    {
        while(true)
        {
            // The previous active render texture is restored, so other rendering is left
            // unaffected. The loop renders once at the end of each frame, indefinitely.
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = GetComponent<Camera>().targetTexture;
            
            GetComponent<Camera>().Render();
    
            RenderTexture.active = currentRT;

            yield return new WaitForEndOfFrame();
        }
    }
}
