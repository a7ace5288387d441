using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A puzzle where triggers must be hit in list order; a wrong hit plays the current item's failure
/// clip and restarts from the first item.
/// </summary>
public class CombinationTrigger : MonoBehaviour {

    public static string MSG_SEQTRIGGER = "sequenceTrigger";

    [Tooltip("Animation played when entire sequence is complete")]
    public AnimationClip completionAnimation;
    [Tooltip("Animation component that houses the completionClip")]
    public Animation animationComponent;

    [Serializable]
    public class SequencedTriggerItem
    {
        [Tooltip("An object containing a CombinationTriggerCollider script and collider set to 'isTrigger'")]
        public GameObject trigger;
        [Tooltip("Animation Component that houses the success/failure clips")]
        public Animation animationComponent;
        [Tooltip("Animation played upon hitting this object in correct order")]
        public AnimationClip successAnim;
        [Tooltip("Animation played when hit in wrong order")]
        public AnimationClip failureAnim;
    }

    [Tooltip("Ordered list of 'buttons' to hit from top to bottom.")]
    public List<SequencedTriggerItem> items;
    private int index;

	// Use this for initialization
	void Start ()
    {
        index = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        Messenger<GameObject>.AddListener(MSG_SEQTRIGGER, OnHit);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener(MSG_SEQTRIGGER, OnHit);
    }

    private void OnHit(GameObject obj)
    {
        // Guards against late messages after completion, since a disabled component also removes
        // its listener.
        if(!enabled) return;
        // A trigger of another puzzle is neither a hit nor a miss here.
        if(items.FindIndex(x => x.trigger == obj) < 0) return;

        if (IsValidHit(obj))
        {
            // In this branch the hit is always the current item, so this check always passes.
            if (ShouldPlayHitAnim(obj))
            {
                var hitItem = items[index];
                if (hitItem.successAnim != null)
                {
                    hitItem.animationComponent.Play(hitItem.successAnim.name);
                }

                index++;
            }

            // When the last item is hit the index equals the count, and the puzzle completes and
            // disables itself.
            if (index >= items.Count)
            {
                Finished();
            }
        }
        else
        {
            // A repeated hit on an already-cleared trigger also counts as a failure and resets
            // progress.
            Fail();
        }
    }

    private bool IsValidHit(GameObject obj)
    {
        // Objects not in the list give -1 (OnHit has already passed over them); if one object
        // appears twice, only its first position counts.
        int checkIndex = items.FindIndex(x => x.trigger == obj);
        if (checkIndex >= 0 && checkIndex == index)
        {
            return true;
        }

        return false;
    }

    private bool ShouldPlayHitAnim(GameObject obj)
    {
        int checkIndex = items.FindIndex(x => x.trigger == obj);
        if (checkIndex >= 0)
        {
            // should not play anim if it already played
            if (checkIndex < index)
            {
                return false;
            }
            // if its the current index, play the hit anim
            if (checkIndex == index)
            {
                return true;
            }
        }

        // default false
        return false;
    }

    private void Finished()
    {
        // finished
        if (completionAnimation != null)
        {
            animationComponent.Play(completionAnimation.name);
        }
        enabled = false;
    }

    private void Fail()
    {
        // get the animation name from the current one
        var failAnim = items[index].failureAnim;
        if (failAnim != null)
        {
            var failComp = items[index].animationComponent;
            failComp.Play(failAnim.name);
        }

        index = 0;
    }

}
