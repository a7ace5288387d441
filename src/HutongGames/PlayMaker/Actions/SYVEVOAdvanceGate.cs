/*
 * PlayMaker action that tells the spawner on a chosen object to advance to its next gate, passing
 * the delay before that gate's first spawn. It acts once on entering the state and does nothing if
 * the object or its SpawnerComponent is missing.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions{
	[ActionCategory("Gauntlet's Revenge")]
	public class SYVEVOAdvanceGate : FsmStateAction
	{
		[Tooltip("Object that has a spawner component attached")]
        [CheckForComponent(typeof(SpawnerComponent))]
		public FsmOwnerDefault spawnerObject;
		
		[Tooltip("Time to wait to spawn first item in next gate")]
        public FsmFloat delayForInitialSpawn;
		
		public override void Reset()
		{
            delayForInitialSpawn = 0f;
		}
		
		public override void OnEnter()
		{
		    GameObject go = Fsm.GetOwnerDefaultTarget(spawnerObject);
    		if(null != go){
    		    SpawnerComponent spawner = go.GetComponent<SpawnerComponent>();
				if(null != spawner){
					spawner.AdvanceToNextGate(delayForInitialSpawn.Value);
				}
			}
		}
		
	}
	
}
