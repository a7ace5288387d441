using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a set of position tweens set up in the inspector, all started together by PlayFlow
/// (each may wait its own delay).
/// </summary>
public class GoKitTweenFlowComponent : MonoBehaviour
{
    [System.Serializable]
    public class FlowEntry
    {
        /// <summary>
        /// What moves; this object when empty.
        /// </summary>
        public Transform target;
        public float duration = 1f;
        public float delay;
        /// <summary>
        /// Local position to move to, or the offset to move by when relative.
        /// </summary>
        public Vector3 localPosition;
        public bool relative;
        public GoEaseType easeType = GoEaseType.Linear;
    }

    public List<FlowEntry> flow = new List<FlowEntry>();

    public void PlayFlow()
    {
        foreach (FlowEntry entry in this.flow)
        {
            Transform target = (entry.target != null) ? entry.target : base.transform;
            Go.to(target, entry.duration, new GoTweenConfig().localPosition(entry.localPosition, entry.relative).setDelay(entry.delay).setEaseType(entry.easeType));
        }
    }
}
