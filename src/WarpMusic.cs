/*
 * When the player is hit and lives, the music pitch is tweened to 0.9 over 0.25 seconds, and 1.2
 * seconds later it is tweened back to 1.0 over 0.5 seconds.
 */
using UnityEngine;

public class WarpMusic : MonoBehaviour 
{
	private float _pitch;
	
	/// <summary>
	/// The tweens find this property by its name. Each set posts a SetPitch event, so every tween
	/// step reaches Fabric.
	/// </summary>
	public float MusicPitch{
		get{
			return _pitch;
		}
		set{
			_pitch = value;
			Fabric.EventManager.Instance.PostEvent("music/set_pitch", Fabric.EventAction.SetPitch, _pitch, gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Sets the field directly, so no pitch event is posted.
		_pitch = 1.0f;
	}
	
	void OnEnable(){
		Messenger.AddListener("playerhitAndLived", OnPlayerHit);
	}
	
	void OnDisable(){
		Messenger.RemoveListener("playerhitAndLived", OnPlayerHit);
	}
	
	private void OnPlayerHit(){
		GoTweenConfig tweenConfig = new GoTweenConfig();
		FloatTweenProperty floater = new FloatTweenProperty("MusicPitch", 0.9f);
		tweenConfig.addTweenProperty(floater);
		GoTween tweener = new GoTween(this, 0.25f, tweenConfig);
		Go.addTween(tweener);
		
		// Every hit schedules its own reset, so hits close together queue several resets.
		Invoke("ResetPitch", 1.2f);
	}
	
	private void ResetPitch(){
		GoTweenConfig tweenConfig = new GoTweenConfig();
		FloatTweenProperty floater = new FloatTweenProperty("MusicPitch", 1.0f);
		tweenConfig.addTweenProperty(floater);
		GoTween tweener = new GoTween(this, 0.5f, tweenConfig);
		Go.addTween(tweener);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
