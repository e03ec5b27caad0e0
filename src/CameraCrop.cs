/*
 * Shrinks or grows the orthographic camera size once at Start so the view fits a 10:16 target
 * aspect on the current screen.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraCrop : MonoBehaviour {
	private Camera _camera;
	public Vector2 targetAspect = new Vector2(10, 16);

    void Start() {
        _camera = GetComponent<Camera>();
        
        UpdateCrop();
    }

	public void UpdateCrop() {
		float screenAspect = (float)Screen.width / Screen.height;
  		float normalizedAspect = screenAspect / (targetAspect.x / targetAspect.y);
       // Divides the current size, so each call compounds: on a 9:16 screen 0.5625/0.625 = 0.9,
       // and a size of 5 becomes about 5.56.
       _camera.orthographicSize = _camera.orthographicSize / normalizedAspect;  		
    }
}   
