using UnityEngine;

/// <summary>
/// If you add UIViewport to a camera, it will determine its center and then set
/// the camera's orthographic size such that it displays the specified transform attached to the
/// top left as well as the bottom right corners of the target object.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Makes a normalized viewport rect. Screen y grows upward, so the bottom edge comes
			// from bottomRight and the height is tl.y - br.y.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// For example, a target covering half the screen height with fullSize 1 gives an
			// orthographic size of 0.5.
			float size = fullSize * rect.height;

			// The camera is only written when a value changed.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
