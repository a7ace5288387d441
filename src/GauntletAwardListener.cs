/*
 * Turns three award messages into award unlocks, taking the ID from the set for the difficulty
 * read at Start. Static helpers broadcast the messages, so callers need no reference to this
 * component. Handlers subscribe in Awake and unsubscribe in OnDestroy, so they stay registered
 * while the component is disabled.
 */
using System;
using UnityEngine;

public class GauntletAwardListener : MonoBehaviour
{
    public static string MSG_FINISHED = "gr_finished_award";
    public static string MSG_POINTONIUM = "gr_pointonium_award";
    public static string MSG_FIRSTTRY = "gr_firsttry_award";

    public GauntletAwardSet easy;
    public GauntletAwardSet normal;
    public GauntletAwardSet hard;

    /// <summary>
    /// Set in Start, so a message handled before Start uses the enum default, Easy.
    /// </summary>
    private DifficultyMode.DMode _mode;
    [Serializable]
    public class GauntletAwardSet
    {
        /// <summary>
        /// Award IDs passed to AwardListener.UnlockAward; one set per difficulty is filled in the
        /// inspector.
        /// </summary>
        public int finishedID;
        public int pointoniumID;
        public int firstTryID;
    }

	// Use this for initialization
	void Start ()
    {
        _mode = DifficultyMode.GetDifficulty();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        Messenger.AddListener(MSG_FINISHED, OnUnlockFinishedAward);
        Messenger.AddListener(MSG_POINTONIUM, OnUnlockPointoniumAward);
        Messenger.AddListener(MSG_FIRSTTRY, OnUnlockFirstTryAward);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MSG_FINISHED, OnUnlockFinishedAward);
        Messenger.RemoveListener(MSG_POINTONIUM, OnUnlockPointoniumAward);
        Messenger.RemoveListener(MSG_FIRSTTRY, OnUnlockFirstTryAward);
    }

    private void OnUnlockFinishedAward()
    {
        AwardListener.UnlockAward(GetSet(_mode).finishedID);
    }

    private void OnUnlockPointoniumAward()
    {
        AwardListener.UnlockAward(GetSet(_mode).pointoniumID);
    }

    private void OnUnlockFirstTryAward()
    {
        AwardListener.UnlockAward(GetSet(_mode).firstTryID);
    }

    private GauntletAwardSet GetSet(DifficultyMode.DMode mode)
    {
        switch (mode)
        {
            case DifficultyMode.DMode.Easy:
                return easy;
            case DifficultyMode.DMode.Normal:
                return normal;
            case DifficultyMode.DMode.Hard:
                return hard;
        }

        // Only reached by a value outside the three defined modes, which maps to the easy set.
        return easy;
    }

    private void CommitAwards()
    {
        
    }

    public static void UnlockFinishedAward()
    {
        Messenger.Invoke(MSG_FINISHED);
    }

    public static void UnlockPointoniumAward()
    {
        Messenger.Invoke(MSG_POINTONIUM);
    }

    public static void UnlockFirstTryAward()
    {
        Messenger.Invoke(MSG_FIRSTTRY);
    }
}
