/*
 * PlayMaker action that posts one Fabric audio event, either at once or after a delay counted in
 * TimeManager time. OnEnter posts immediately when the delay is zero or negative; otherwise
 * OnUpdate counts down, and _done keeps the event from posting twice. The state finishes right
 * after the post, even when the event name is empty.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("SYVEVO Kit")]
	public class SYVEVOFabricAudio : FsmStateAction
	{
		[Tooltip("Audio event to trigger")]
        public FsmString eventName;

        public FsmFloat delay;
        public Fabric.EventAction action;
        public bool ignoreParent;
        
        private float _timeLeft;
        private bool _done;

		public override void Reset()
		{
            ignoreParent = false;
            eventName = string.Empty;
            action = Fabric.EventAction.PlaySound;
            if(null != delay)
            {
                delay.Value = 0f;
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
                PlaySound();
            }
		}
		
		public override void OnUpdate()
		{
            _timeLeft -= TimeManager.deltaTime;
            if(_timeLeft <= 0 && !_done)
            {
                _done = true;
                PlaySound();
            }
		}
		
        private void PlaySound(){
            if(!string.IsNullOrEmpty(eventName.Value)){
                GameObject owner = Owner;
                if(ignoreParent){
                    // With ignoreParent set, the event is posted with no game object.
                    owner = null;
                }
                Fabric.EventManager.Instance.PostEvent(eventName.Value, action, owner);
            }

			Finish();
        }

	}
}
