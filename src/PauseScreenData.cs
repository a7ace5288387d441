/*
 * Shows play time from ScoreData as minutes and seconds. Example: 125.7 seconds truncates to 125
 * and shows as "2:05". With no scoreKeeper it shows "0:00".
 */
using UnityEngine;

public class PauseScreenData : MonoBehaviour
{
    public UILabel pauseLabel;

    private void Start()
    {
        GameObject scoreKeeper = GameObject.FindGameObjectWithTag("scoreKeeper");
        int elapsedSeconds = 0;
        if (scoreKeeper != null)
        {
            ScoreData scoreData = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<ScoreData>();
            elapsedSeconds = (int) scoreData.elapsedTime;
        }
        this.pauseLabel.text = string.Format("{0:0}:{1:00}", Mathf.Floor(elapsedSeconds / 60), elapsedSeconds % 60);
    }

    private void Update()
    {
    }
}
