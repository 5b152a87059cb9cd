/*
 * Fits this camera's viewport to the screen area between two world markers, as seen by a source
 * camera, and scales its orthographic size to match.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	private void Start()
	{
		this.mCam = base.GetComponent<Camera>();
		if (this.sourceCamera == null)
		{
			this.sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (this.topLeft != null && this.bottomRight != null)
		{
			if (this.topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftScreen = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
				Vector3 bottomRightScreen = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
				// Screen y grows upward, so the bottom-right marker gives the rect's lower edge;
				// dividing by the screen size turns pixels into 0 to 1 viewport units.
				Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
				// With fullSize 1 and a rect half the screen tall, the size is 0.5.
				float size = this.fullSize * rect.height;
				if (rect != this.mCam.rect)
				{
					this.mCam.rect = rect;
				}
				if (this.mCam.orthographicSize != size)
				{
					this.mCam.orthographicSize = size;
				}
				this.mCam.enabled = true;
			}
			else
			{
				// The camera is switched off while the top-left marker is inactive.
				this.mCam.enabled = false;
			}
		}
	}

	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	public float fullSize = 1f;

	private Camera mCam;
}
