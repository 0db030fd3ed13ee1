/*
 * Multiplies a UI object's scale by scaleValue when the screen aspect ratio is at least 1.9. For
 * example, 2340x1080 gives 2.17, so a scale of 1 becomes 0.8. Portrait 1080x2340 gives 0.46, which
 * leaves the scale unchanged.
 */
using UnityEngine;

public class UIObjectScaleController : MonoBehaviour {

	Animation anim;
	float device_aspect;
	Vector3 originalScale;

	public float scaleValue = 0.8f;

	void Awake () {
		originalScale = this.transform.localScale;
		anim = GetComponent<Animation> ();
		// Any Animation component is disabled at startup.
		if (anim) {
			anim.enabled = false;
		}
	}

	void Start () {
		float screenX = 0f;	
		float screenY = 0f;
		screenX = Screen.width;
		screenY = Screen.height;
		device_aspect = screenX / screenY;
		if (device_aspect >= 1.9f) {
			this.transform.localScale *= scaleValue;
		}
	}
}
