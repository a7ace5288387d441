using UnityEngine;

public class MarkerTracer : MonoBehaviour {
	private tk2dSprite _sprite;
	private float timeLeft;
	private float alphaStep;
	
	// Use this for initialization
	private void Start() {
		_sprite = GetComponent<tk2dSprite>();
	}
	
	// Note that Start() is skipped when re-enabling objects in an object pool
	private void SafeStart() {
		// reset lifetime
		DestroyObjectAfterElapsedTime destroyer = GetComponent<DestroyObjectAfterElapsedTime>();
		// Restarted by hand because pooled reuse skips Start.
		destroyer.Start();
		timeLeft = destroyer.timeToLive;
		// reset scale
		gameObject.transform.localScale = Vector3.one;
		// reset rotation
		gameObject.transform.rotation = Quaternion.identity;
		// reset alpha; Start has not run yet on the first use
		_sprite = GetComponent<tk2dSprite>();
		Color opaque = _sprite.color;
		opaque.a = 1f;
		_sprite.color = opaque;
		// calculate fadeout step
		alphaStep = TimeManager.deltaTime / timeLeft;
		// flash camera
		Camera.main.GetComponent<CameraWhiteFlash>().FlashWhite(0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		// fade out before destroying
		Color temp = _sprite.color;
		// Fixed per-frame step, sampled from one frame's delta at reuse, brings alpha to zero near
		// removal time only while the frame time stays steady.
		temp.a -= alphaStep;
		_sprite.color = temp;
	}
	
	// pooling to improve performance
	public static GameObject GetMarkerTracer() {
		GameObject marker = ObjectPool.instance.GetObjectForType("Marker_Tracer", false);
		marker.GetComponent<MarkerTracer>().SafeStart();
		return marker;
	}
}
