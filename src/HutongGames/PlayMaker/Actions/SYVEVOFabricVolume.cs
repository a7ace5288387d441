/*
 * PlayMaker action that sets a Fabric event's volume to a fixed value once, either at once or
 * after a delay in TimeManager time, then finishes the state. A non-positive delay acts in
 * OnEnter; otherwise OnUpdate counts down, and _done stops the volume from being posted again on
 * later frames.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("SYVEVO Kit")]
	public class SYVEVOFabricVolume : FsmStateAction
	{
		[Tooltip("Audio event to trigger")]
        public FsmString eventName;

        public FsmFloat delay;
        public FsmFloat volume;
        public bool ignoreParent;
        
        private float _timeLeft;
        private bool _done;
        private Fabric.EventAction _action;

		public override void Reset()
		{
            ignoreParent = false;
            eventName = string.Empty;
            if(null != delay)
            {
                delay.Value = 0f;
            }
            // The default volume is 0, so an action left unconfigured silences the event.
            if(null != volume)
            {
                volume.Value = 0f;
            }

            _timeLeft = 0f;
            _done = false;
		}
		
		public override void OnEnter()
		{
            _timeLeft = 0f;
            if(null != delay)
            {
                _timeLeft = delay.Value;
            }
            _done = false;
            if(_timeLeft <= 0)
            {
                _done = true;
                SetVolume();
            }
		}
		
		public override void OnUpdate()
		{
            _timeLeft -= TimeManager.deltaTime;
            if(_timeLeft <= 0 && !_done)
            {
                _done = true;
                SetVolume();
            }
		}
		
        private void SetVolume(){
            if(!string.IsNullOrEmpty(eventName.Value)){
                GameObject owner = Owner;
                // ignoreParent posts with no game object instead of the FSM owner.
                if(ignoreParent){
                    owner = null;
                }
                Fabric.EventManager.Instance.PostEvent(eventName.Value, Fabric.EventAction.SetVolume, volume.Value, owner);
            }

			Finish();
        }
	}
}
