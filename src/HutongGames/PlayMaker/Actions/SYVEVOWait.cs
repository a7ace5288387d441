/*
 * PlayMaker action that finishes its state after timeToWait seconds, measured with
 * TimeManager.deltaTime rather than Unity time. OnEnter restarts the countdown, and _done keeps
 * Finish from being called twice. Even a zero wait finishes only on the first update.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("SYVEVO Kit")]
	public class SYVEVOWait : FsmStateAction
	{
		[Tooltip("Time to wait before Finishing the state, using interal SYVEVO engine time")]
        public FsmFloat timeToWait;
        private float _timeLeft;
        private bool _done;

		public override void Reset()
		{
            timeToWait = 0f;
            _done = false;
            _timeLeft = timeToWait.Value;
		}
		
		public override void OnEnter()
		{
            _timeLeft = timeToWait.Value;
            _done = false;
		}
		
		public override void OnUpdate()
		{
            _timeLeft -= TimeManager.deltaTime;
            if(_timeLeft <= 0 && !_done)
            {
                _done = true;
                Finish();
            }
		}
	}
}
