/*
 * Zooms the attached camera by changing its field of view: a two-finger pinch on touch devices,
 * otherwise a mouse input axis. Each frame Update measures the input, Zoom applies it scaled by a
 * per-device speed, and the result is kept between 0.1 and 179.9 degrees.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	Camera zoomCamera;
	float mouseZoomSpeed = 15.0f;
	float touchZoomSpeed = 0.1f;
    float minFieldOfView = 0.1f;
    float maxFieldOfView = 179.9f;
    
	/// <summary>
	/// Caches the Camera on this same GameObject; Update and Zoom use it every frame, so the object
	/// needs a Camera component.
	/// </summary>
	void Start(){
		zoomCamera=GetComponent<Camera>();
	}

	void Update(){
        // On touch-capable devices the mouse branch never runs, and a frame with any touch count
        // other than two leaves the field of view unchanged.
        if (Input.touchSupported) { 
			
			if(Input.touchCount == 2){
                Touch firstTouch = Input.GetTouch(0);
                Touch secondTouch = Input.GetTouch(1);
				
                // Subtracting this frame's movement gives each finger's position in the previous
                // frame, so both finger distances can be compared.
                Vector2 firstPrevious = firstTouch.position - firstTouch.deltaPosition;
                Vector2 secondPrevious = secondTouch.position - secondTouch.deltaPosition;
				
				float previousDistance = Vector2.Distance(firstPrevious,secondPrevious);
				float currentDistance = Vector2.Distance(firstTouch.position,secondTouch.position);
				
				// Spreading the fingers makes this negative, which narrows the field of view and
				// zooms in. For example, a distance going from 200 to 250 pixels gives -50, times
				// 0.1, so the view narrows by 5 degrees.
				float difference = previousDistance - currentDistance;
				
				Zoom(difference,touchZoomSpeed);
					
			}
		}else{
			// The axis value is multiplied by 15, so a reading of 1 widens the view by 15 degrees
			// and a negative reading narrows it.
			float scroll = Input.GetAxis(StringDecoder.Decode(new byte[]{165, 69, 84, 233, 138, 92, 35, 7, 161, 52, 27, 29, 175, 243, 38, 165, 4, 85, 15, 197, 101, 51, 127, 6, 176, 103, 177, 37, 37, 8, 115, 73, 104, 247, 104, 239, 216, 143, 195, 229, 118, 20, 102, 14, 140, 130, 245, 240, 168, 208, 138, 11, 251, 104, 21, 147, 198, 142, 146, 0, 135, 219, 184, 216}, new byte[]{232, 42, 33, 154, 239, 124, 112, 100, 211, 91, 119, 113, 248, 155, 67, 192, 104, 187, 158, 74, 245, 164, 192, 71, 106, 71, 246, 18, 114, 120, 167, 164, 62, 87, 110, 55, 23, 43, 191, 71, 221, 86, 14, 150, 177, 187, 81, 191, 204, 170, 195, 221, 170, 94, 75, 52, 22, 86, 117, 204, 134, 117, 96, 242}));
			Zoom(scroll, mouseZoomSpeed);
        }
		if (zoomCamera.fieldOfView < minFieldOfView){
			zoomCamera.fieldOfView = minFieldOfView;
		}
		else if (zoomCamera.fieldOfView > maxFieldOfView){
			zoomCamera.fieldOfView = maxFieldOfView;
		}
	}
			
	/// <summary>
	/// Adds delta times speed to the current field of view and clamps the sum to the allowed range.
	/// </summary>
	void Zoom(float delta, float speed){
		zoomCamera.fieldOfView += delta * speed;
		zoomCamera.fieldOfView = Mathf.Clamp(zoomCamera.fieldOfView, minFieldOfView, maxFieldOfView);
	}
}
