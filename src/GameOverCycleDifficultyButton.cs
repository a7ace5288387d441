/*
 * A button that steps through a list of difficulties. Awake starts the index at the current
 * difficulty. Each click advances the index with wraparound, updates the label, broadcasts
 * "GameOverDifficultyCycled" and sends the stored progress for the chosen mode on
 * "updateprogressview".
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameOverCycleDifficultyButton : MonoBehaviour 
{
    public List<DifficultyMode.DMode> difficulties;
    public UILabel buttonLabel;

    private int index;

	// Use this for initialization
	void Awake () 
    {
        DifficultyMode.DMode mode = DifficultyMode.GetDifficulty();

        // Gives the position of the first entry equal to the current mode.
        index = difficulties.FindIndex((DifficultyMode.DMode x) => (x == mode));

        SetButtonLabel();
	}

    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public DifficultyMode.DMode GetCurrentDifficulty()
    {
        return difficulties[index];
    }

    private void OnClick()
    {
        Cycle();

        SetupPanels();
    }

    private void Cycle()
    {
        // With three entries the index goes 2, then 3, which wraps back to 0.
        index++;
        if (index >= difficulties.Count)
        {
            index = 0;
        }

        Messenger.Invoke("GameOverDifficultyCycled");
    }

    private void SetupPanels()
    {
        SetButtonLabel();

        DifficultyMode.DMode mode = difficulties[index];

        // Loads the saved progress of the loaded scene for the selected mode.
        CheckpointProgressData data = CheckpointProgressData.GetData(Application.loadedLevelName, mode);

        Messenger<CheckpointProgressData>.Invoke("updateprogressview", data);
    }

    private void SetButtonLabel()
    {
        buttonLabel.text = difficulties[index].ToString();
    }

}
