using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows reached checkpoints on the level-select progress bar for the selected level and
/// difficulty.
/// </summary>
public class LevelSelectCheckpointViewer : MonoBehaviour
{
    public LevelSelectCycleDifficultyButton difficultyButton;

    public GameObject playerIcon;       //both icon and bar need to be sent to the closest checkpoint
    public UIFilledSprite fillBar;      //if there are no checkpoints on a stage, the player icon should never show, and the bar should be filled to 1/10

    public List<GameObject> checkpoints;
    /// <summary>
    /// Indexed by checkpoint count, so it needs at least one more entry than the highest count the
    /// data can report; index 0 is the fill with no checkpoints.
    /// </summary>
    public List<float> barFillValues;

    private bool _inited;

    void Start()
    {
    }

    private void Init()
    {
        RefreshCheckpoints();
        _inited = true;
    }

    private void RefreshCheckpoints()
    {
        string level = UIState.Instance.LevelToLoad;

        //find checkpoint data
        CheckpointProgressData data = CheckpointProgressData.GetData(level, difficultyButton.GetCurrentDifficulty());
        ShowViaCheckpoints(data.checkpointCount);
    }

    private void ShowViaCheckpoints(int checkpointCount)
    {
        //show all the lower checkpoints
        for (int i = 0; i < checkpoints.Count; i++)
        {
            // Markers 0 through checkpointCount are shown. Example: count 2 shows markers 0, 1 and
            // 2, and the marker at 2 is then replaced by the player icon.
            if (i < checkpointCount + 1)
            {
                checkpoints[i].SetActive(true);
            }
            else
            {
                checkpoints[i].SetActive(false);
            }
        }

        //move player icon to whichever checkpoint corrosponds
        if (checkpointCount == 0)
        {
            playerIcon.SetActive(false);
            fillBar.fillAmount = barFillValues[0];
        }
        else
        {
            //set the bar fill
            fillBar.fillAmount = barFillValues[checkpointCount];

            // checkpoints needs more than checkpointCount entries or this throws.
            GameObject closest = checkpoints[checkpointCount];

            //place icon
            playerIcon.transform.position = closest.transform.position;

            //hide the final checkpoint and show the icon
            closest.SetActive(false);
            playerIcon.SetActive(true);
        }
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        if (!_inited)
        {
            Init();
            return;
        }
    }

    void OnEnable()
    {
        Messenger.AddListener("LevelSelectDifficultyCycled", OnDataUpdate);
        Messenger.AddListener("SelectedLevel_Changed", OnDataUpdate);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("LevelSelectDifficultyCycled", OnDataUpdate);
        Messenger.RemoveListener("SelectedLevel_Changed", OnDataUpdate);
    }

    private void OnDataUpdate()
    {
        RefreshCheckpoints();
    }


    /// <summary>
    /// Not called; shows a random count from 0 to 2.
    /// </summary>
    private void RandomTest()
    {
        int checkpointCount = Random.Range(0, 3);

        ShowViaCheckpoints(checkpointCount);
    }
}
