/*
 * Shows level progress on a checkpoint strip by switching checkpoint markers on or off, setting a
 * fill bar from a table of values and choosing between the finished and game-over banners. The
 * first draw happens once, from LateUpdate, using the current monitor of the object tagged
 * GameController. Later redraws come from "updateprogressview" messages. When no controller
 * exists, a random state is drawn instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckpointViewer : MonoBehaviour 
{
    public GameObject finishedBanner;
    public GameObject gameOverBanner;
    public GameObject playerIcon;

    public UIFilledSprite fillBar;
    /// <summary>
    /// checkpoints and barFillValues are both indexed by checkpoint count, so for a count of n each
    /// list needs at least n+1 entries.
    /// </summary>
    public List<GameObject> checkpoints;
    public List<float> barFillValues;

    /// <summary>
    /// Set after the first Init so that LateUpdate draws only once.
    /// </summary>
    private bool _inited;

	// Use this for initialization
	void Start () 
    {
	    
	}

    private void Init()
    {
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");
        if (controller != null)
        {
           
            DifficultyModeSetup setup = controller.GetComponent<DifficultyModeSetup>();

            CheckpointMonitor monitor = setup.currentMonitor;

            // With no monitor nothing is drawn, but _inited is still set, so the draw is not
            // retried.
            if (monitor != null)
            {
                if (monitor.Finished)
                {
                    ShowFinished();
                }
                else
                {
                    ShowViaCheckpoints(monitor.CheckpointCount);
                }
            }

        }
        else
        {
            RandomTest();
        }

        _inited = true;
    }

    private void ShowFinished()
    {
        foreach (GameObject obj in checkpoints)
        {
            obj.SetActive(true);
        }
        
        fillBar.fillAmount = barFillValues[barFillValues.Count-1];

        finishedBanner.SetActive(true);
        gameOverBanner.SetActive(false);
    }

    private void ShowViaCheckpoints(int checkpointCount)
    {


        // Runs count+1 times, so markers 0 through count are switched on; a count of 2 activates
        // markers 0, 1 and 2.
        for (int q = 0; q < checkpointCount + 1; q++)
        {
            checkpoints[q].SetActive(true);
        }

        // With no checkpoint reached, the player icon is hidden and the bar shows the first value.
        if (checkpointCount == 0)
        {
            playerIcon.SetActive(false);
            fillBar.fillAmount = barFillValues[0];
        }
        else
        {
            //move player icon to checkpoint
            fillBar.fillAmount = barFillValues[checkpointCount];
            // The marker of the reached checkpoint is hidden and the player icon is moved to its
            // position, so the icon takes its place.
            GameObject cpObj = checkpoints[checkpointCount];
            playerIcon.transform.position = cpObj.transform.position;
            cpObj.SetActive(false);
            playerIcon.SetActive(true);
        }

        finishedBanner.SetActive(false);
        gameOverBanner.SetActive(true);
    }	

    // Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// LateUpdate runs after every Update of the frame; the _inited flag limits Init to the first
    /// such frame.
    /// </summary>
    void LateUpdate()
    {
        if (!_inited)
        {
            Init();
        }
    }

    void OnEnable()
    {
        // The listener is registered only while enabled and is removed again in OnDisable.
        Messenger<CheckpointProgressData>.AddListener("updateprogressview", OnCheckpointUpdate);
    }

    void OnDisable()
    {
        Messenger<CheckpointProgressData>.RemoveListener("updateprogressview", OnCheckpointUpdate);
    }

    private void OnCheckpointUpdate(CheckpointProgressData data)
    {
        // All markers are cleared first because ShowViaCheckpoints only switches markers on and
        // never off.
        foreach (GameObject obj in checkpoints)
        {
            obj.SetActive(false);
        }

        // Only for the difficulty being played does the live monitor's Finished flag decide the
        // view; other modes show their stored count as unfinished.
        if (data.mode == DifficultyMode.GetDifficulty())
        {
            GameObject controller = GameObject.FindGameObjectWithTag("GameController");
            if (controller != null)
            {
                DifficultyModeSetup setup = controller.GetComponent<DifficultyModeSetup>();

                CheckpointMonitor monitor = setup.currentMonitor;

                if (monitor.Finished)
                {
                    ShowFinished();
                }
                else
                {
                    ShowViaCheckpoints(data.checkpointCount);
                }
            }
            else
            {
                RandomTest();
            }
        }
        else
        {
            ShowViaCheckpoints(data.checkpointCount);
        }
    }

    private void RandomTest()
    {
        // Random.Range with int arguments excludes the maximum, so this gives 0 to 3: a one in
        // four chance of showing finished, otherwise a count of 0 to 2.
        int doesFinish = Random.Range(0, 4);
        if (doesFinish == 0)
        {
            ShowFinished();
        }
        else
        {
            int cpc = Random.Range(0, 3);
            ShowViaCheckpoints(cpc);
        }
    }
}
