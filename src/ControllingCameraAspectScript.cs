/*
 * At Start, letterboxes or pillarboxes the main camera's viewport so the visible area keeps a
 * 10:16 aspect.
 */
using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour {

	void Start () {
		float targetaspect = 10.0f / 16.0f;
		float windowaspect = (float)Screen.width / Screen.height;
		float scaleheight = windowaspect / targetaspect;
 
		// A screen narrower than 10:16 keeps full width and bars top and bottom: on a 9:16 screen,
		// 0.5625/0.625 = 0.9, so the height is 0.9 and y is 0.05.
		if(scaleheight < 1.0f){
			Rect rect = Camera.main.rect;
 
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
 
			Camera.main.rect = rect;
		} else {
			// A wider screen keeps full height and centres a narrower viewport: on a 3:4 screen,
			// 0.75/0.625 = 1.2, so the width is about 0.833 and x is about 0.083.
			float scalewidth = 1.0f / scaleheight;
 
			Rect rect = Camera.main.rect;
 
			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
 
			Camera.main.rect = rect;
		}
	}
}
