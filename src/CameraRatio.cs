/*
 * Sets the main camera's orthographic size from the screen's aspect ratio at start.
 */
using UnityEngine;

public class CameraRatio : MonoBehaviour {

	const float RATIO = 0.5625f;

	void Start () {
		float ratio = (float)Screen.height / (float)Screen.width;
		// Portrait 1080×1920: 1.778 × 0.5625 ≈ 1, so the size stays 5; taller screens get a larger
		// size.
		Camera.main.orthographicSize = 5f * ratio * RATIO;
	}
}
