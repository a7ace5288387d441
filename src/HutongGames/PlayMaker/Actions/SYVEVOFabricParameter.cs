/*
 * PlayMaker action that sets a named parameter on a Fabric event to a float value once, either at
 * once or after a delay in TimeManager time. OnEnter acts immediately for a non-positive delay;
 * otherwise OnUpdate counts down, and _done prevents a repeat. The state finishes after the set,
 * or straight away if the event name is empty.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("SYVEVO Kit")]
	public class SYVEVOFabricParameter : FsmStateAction
	{
		[Tooltip("Audio event to set parameter of")]
        public FsmString eventName;

        public FsmString paramName;

        public FsmFloat delay;
        public FsmFloat paramValue;
        
        public bool ignoreParent;
        
        private float _timeLeft;
        private bool _done;

        private Fabric.EventAction _action;

		public override void Reset()
		{
            ignoreParent = false;
            eventName = string.Empty;
            paramName = string.Empty;
            if(null != delay)
            {
                delay.Value = 0f;
            }
            if(null != paramValue)
            {
                paramValue.Value = 0f;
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
                SetParam();
            }
		}
		
		public override void OnUpdate()
		{
            _timeLeft -= TimeManager.deltaTime;
            if(_timeLeft <= 0 && !_done)
            {
                _done = true;
                SetParam();
            }
		}
		
        private void SetParam(){
            if(!string.IsNullOrEmpty(eventName.Value)){
                GameObject owner = Owner;
                if(ignoreParent){
                    owner = null;
                }
                // paramName and paramValue are read at the moment of setting, so changes to those
                // FSM variables during the delay take effect.
                Fabric.EventManager.Instance.SetParameter(eventName.Value, paramName.Value, paramValue.Value, owner);
            }

			Finish();
        }
	}
}
