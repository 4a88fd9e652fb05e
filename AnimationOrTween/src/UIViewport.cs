/*
 * Each frame, projects two world transforms through the source camera into a normalized rectangle,
 * then sets this camera's viewport rect to it and its orthographic size to fullSize times its
 * height.
 */
using UnityEngine;

/// <summary>
/// Add this script to any camera you want to be used as an orthographic viewport.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft, bottomRight;
    public float fullSize = 1f;
    
    Camera mCam;
	
	void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;		
	}
	
	void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
	        var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

	        // The rect is anchored at the bottom-left. On an 800×600 screen, corners at (100,400)
	        // and (300,200) give x 0.125, y 0.333, width 0.25 and height 0.333.
	        var rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
		        (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

	        var size = fullSize * rect.height;

	        if (rect != mCam.rect) mCam.rect = rect;
	        if (mCam.orthographicSize != size) mCam.orthographicSize = size;   
        }
    }
}
