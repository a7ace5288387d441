/*
 * Drives an animation clip like a lever: while the player stands in the trigger the clip plays
 * forward, and when they leave it plays backward. Speed changes are eased by tweening the
 * CurrentSpeed property with Go, and Update copies that value onto the clip's AnimationState every
 * frame. A small state machine (Closed, Opening, Open, Closing) detects when the clip reaches
 * either end, so the crank loop sounds can be paused or stopped and a thud played. Start must run
 * before the trigger handlers, since it looks up the clip state.
 */
using UnityEngine;

public class LeverAnimationTrigger : MonoBehaviour 
{
		[Header("Required Settings")]
		[Tooltip("Animation component that houses the animation clip you wish to control")]
		public Animation animationComponent;
		[Tooltip("The name of the animation clip this lever will control. NOTE: Case Sensitive")]
		public string animationClipName;
		
		
		[Range(0.0f, 2.0f)]
		[Tooltip("Speed at which clip plays foward when switch is ON. 1 = Normal speed.")]
        public float forwardSpeed = 0.25f;
		[Tooltip("Speed at which clip plays BACKWARDS when switch is OFF.  -1 = Normal reverse speed. 0 = stops")]
		[Range(-2.0f,0.0f)]
        public float backwardSpeed = -0.25f;
		
		[Header("Easing Settings")]
		[Space(20.0f)]
		[Tooltip("Time to transition from door at rest/closing to opening animation speed")]
		public float easeTimeForOpen = 0.75f;
		[Tooltip("ease curve to use when transitioning to opening animation speed")]
		public GoEaseType easeTypeForOpen = GoEaseType.SineInOut;
		[Tooltip("time to transition from door opening to closing animation speed")]
		public float easeTimeForClose = 0.75f;
		[Tooltip("ease curve to use when transitioning to closing animation speed")]
		public GoEaseType easeTypeForClose = GoEaseType.SineInOut;
		
		//Fabric Event Strings
		private string _crankUpSound = "mines/crankup";
		private string _crankUpStartSound = "mines/crankupstart";
		private string _switchHit = "boss/switch_hit";
		private string _switchRelease = "boss/switch_hit_up";
		private string _crankDownSound = "mines/crankdown";
		private string _crankDownStop = "lockdown/smasherthud";
		
		private float _currentSpeed = 0.0f;

        /// <summary>
        /// The tween writes this property by name through floatProp, so renaming it breaks the
        /// easing.
        /// </summary>
        public float CurrentSpeed { 
			get {
				return _currentSpeed; 
			}
			set{
				_currentSpeed = value;
			}
		}

        private AnimationState _state;
		
		private bool _loopsOrPingPongs = false;

        private enum LeverState { Open = 0, Opening = 1, Closed = 2, Closing = 3 };
        private LeverState _currentState;

		// Use this for initialization
		void Start () 
		{
            _currentState = LeverState.Closed;
			// Indexing the Animation component gives the AnimationState whose speed and
			// normalizedTime this script drives.
			_state = animationComponent[animationClipName];
            AnimationClip myClip;
            _currentSpeed = 0.0f;
            myClip = animationComponent.GetClip(animationClipName);
			// Looping and ping-pong clips keep their wrap mode and skip the end clamping in the
			// trigger handlers. Any other mode is forced to ClampForever, so the clip holds its
			// end frame while normalizedTime keeps moving past 1 or below 0.
			if(myClip.wrapMode == WrapMode.Loop || myClip.wrapMode == WrapMode.PingPong)
			{
				_loopsOrPingPongs = true;
			}
			else if(myClip.wrapMode != WrapMode.ClampForever)
			{
				myClip.wrapMode = WrapMode.ClampForever;
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			
			// Speed is reapplied every frame because the tween only changes the CurrentSpeed
			// field.
			_state.speed = CurrentSpeed;
            if (_currentState == LeverState.Opening)
            {
                // Opening ends when the clip has stopped or is within one percent of its end.
                if (!animationComponent.isPlaying || _state.normalizedTime >= 0.99f)
                {
                    _currentState = LeverState.Open;
                    StopCrankUp();
                    Fabric.EventManager.Instance.PostEvent(_crankDownStop, Fabric.EventAction.PlaySound, this.gameObject);
                }
            }

            // Closing ends once the reversed clip reaches or passes its start.
            if (_state.normalizedTime <= 0.0f && _currentState == LeverState.Closing)
            {
                _currentState = LeverState.Closed;
                StopCrankDown();
                Fabric.EventManager.Instance.PostEvent(_crankDownStop, Fabric.EventAction.PlaySound, this.gameObject);
            }
		}
		
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.CompareTag("Player"))
			{
				// Play only starts when nothing is running, so re-entering mid-motion keeps the
				// current time and just re-tweens the speed.
				if (!animationComponent.isPlaying)
				{
					animationComponent.Play(animationClipName);
				}
				
				// A clamped clip that has run backward past its start is pinned to time 0 with
				// zero speed, so the ease begins from rest at the start rather than from a
				// negative time.
				if(_state.normalizedTime < 0.0f && !_loopsOrPingPongs)
				{
					_state.normalizedTime = 0.0f;	
					_state.speed = 0.0f;
					CurrentSpeed = 0.0f;
				}
				Go.to(this, easeTimeForOpen, new GoTweenConfig().floatProp("CurrentSpeed", forwardSpeed).setEaseType(easeTypeForOpen)); 							
					
                PlayCrankUp();
                _currentState = LeverState.Opening;
			}
		}

        private void PlayCrankDown()
        {
            if (!Fabric.EventManager.Instance.IsEventActive(_crankDownSound, gameObject))
            {
                Fabric.EventManager.Instance.PostEvent(_crankDownSound, Fabric.EventAction.PlaySound, gameObject);                
            }
            else
            {
                // StopCrankDown stops this event fully, so this unpause branch applies only while
                // the event is still active.
                Fabric.EventManager.Instance.PostEvent(_crankDownSound, Fabric.EventAction.UnpauseSound, gameObject);
            }
        }

        private void PlayCrankUp()
        {
            // StopCrankUp only pauses this event, so a later press resumes it with UnpauseSound
            // instead of starting a second instance.
            if (!Fabric.EventManager.Instance.IsEventActive(_crankUpSound, gameObject))
            {
                Fabric.EventManager.Instance.PostEvent(_crankUpSound, Fabric.EventAction.PlaySound, gameObject);
            }
            else
            {
                Fabric.EventManager.Instance.PostEvent(_crankUpSound, Fabric.EventAction.UnpauseSound, gameObject);
            }

            // The switch-hit click plays on every entry, separately from the crank loop.
            Fabric.EventManager.Instance.PostEvent(_switchHit, Fabric.EventAction.PlaySound, gameObject);
        }
        
        private void StopCrankUp()
        {
            Fabric.EventManager.Instance.PostEvent(_crankUpSound, Fabric.EventAction.PauseSound, gameObject);
        }
        
        private void StopCrankDown()
        {
            Fabric.EventManager.Instance.PostEvent(_crankDownSound, Fabric.EventAction.StopSound, gameObject);
        }

		void OnTriggerExit(Collider other)
		{
			if(other.gameObject.CompareTag("Player"))
			{
				// Mirrors the entry clamp: a clamped clip that has run past its end is pinned to 1
				// with zero speed before the backward ease.
				if(_state.normalizedTime > 1.0f && !_loopsOrPingPongs)
				{
					_state.normalizedTime = 1.0f;	
					_state.speed = 0.0f;
					CurrentSpeed = 0.0f;
				}
				Go.to(this, easeTimeForClose, new GoTweenConfig().floatProp("CurrentSpeed", backwardSpeed).setEaseType(easeTypeForClose)); 

                // Leaving pauses the up-crank and starts or resumes the down-crank, so only one
                // crank loop is heard.
                StopCrankUp();
                PlayCrankDown();
                Fabric.EventManager.Instance.PostEvent(_switchRelease, Fabric.EventAction.PlaySound, gameObject);

                _currentState = LeverState.Closing;
			}
		}
}
