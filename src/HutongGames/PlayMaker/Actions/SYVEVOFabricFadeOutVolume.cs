/*
 * PlayMaker action that fades a Fabric event's volume from startingVolume down to zero over
 * fadeTime, posting SetVolume each frame, then finishes the state. OnEnter resets the volume and
 * the timer. OnUpdate recomputes the step from what remains. Missing FsmFloats fall back to a
 * volume of 1 and two seconds.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("SYVEVO Kit")]
	public class SYVEVOFabricFadeOutVolume : FsmStateAction
	{
		[Tooltip("Audio event to set parameter of")]
        public FsmString eventName;

        public FsmFloat startingVolume;        
        public FsmFloat fadeTime;
        public bool ignoreParent;
        
        private float _timeLeft;
        private float _vol;
        private float _volStep;
        private bool _done;

        private Fabric.EventAction _action;

		public override void Reset()
		{
            ignoreParent = false;
            eventName = string.Empty;
            if(null != startingVolume)
            {
                startingVolume.Value = 1f;
            }
            if(null != fadeTime)
            {
                fadeTime.Value = 2f;
            }

            _timeLeft = 2f;
            _done = false;
		}
		
		public override void OnEnter()
		{
            _timeLeft = 2f;
            _done = false;
            if(null != startingVolume)
            {
                _vol = startingVolume.Value;
            }
            else
            {
                _vol = 1f;
            }

            if(null != fadeTime)
            {
                _timeLeft = fadeTime.Value;
            }
		}
		
		public override void OnUpdate()
		{
            // The step is worked out each frame from the volume and the time left, so uneven
            // frames still reach zero at fadeTime and never pass below it.
            _volStep = _vol;
            // When this frame's deltaTime covers the remaining time, the step is the whole
            // remaining volume. Otherwise, for volume 1 with 2 s left and a 0.5 s frame, the step
            // is 0.25.
            if(_timeLeft > TimeManager.deltaTime)
            {
                _volStep = _vol * TimeManager.deltaTime / _timeLeft;
            }
            _timeLeft -= TimeManager.deltaTime;
            _vol -= _volStep;
            SetVolume();
            if(_timeLeft <= 0 && !_done)
            {
                // Zero is posted again explicitly so the final level is exactly zero despite float
                // rounding.
                _vol = 0f;
                SetVolume();
                _done = true;
                Finish();
            }
		}
		
        private void SetVolume(){
            if(!string.IsNullOrEmpty(eventName.Value)){
                GameObject owner = Owner;
                if(ignoreParent){
                    owner = null;
                }
                // With ignoreParent set, the volume is set with no game object.
                Fabric.EventManager.Instance.PostEvent(eventName.Value, Fabric.EventAction.SetVolume, _vol, owner);
            }
        }
	}
}
