/*
 * Each frame, projects two world-space corner transforms through the source camera and sets this
 * camera's normalized viewport rect to the box between them. Its orthographic size follows that
 * box's height, so the window shows a part of the world.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]

public class UIViewport : MonoBehaviour {


	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	
	void Start() {
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate() {
		if (topLeft != null && bottomRight != null) {
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so the bottom-right corner gives y. Example on 800x600 with
			// corners at (100,300) and (300,100): rect (0.125, 0.167, 0.25, 0.333).
			Rect rect = new Rect(v0.x / Screen.width, 
			                     v1.y / Screen.height,
			                     (v1.x - v0.x) / Screen.width,
			                     (v0.y - v1.y) / Screen.height);
			float size = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
