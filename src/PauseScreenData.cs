using UnityEngine;

/// <summary>
/// Shows the elapsed play time as minutes and seconds on the pause screen.
/// </summary>
public class PauseScreenData : MonoBehaviour
{
    public UILabel pauseLabel;

    private void Start()
    {
        GameObject obj2 = GameObject.FindGameObjectWithTag("scoreKeeper");
        // Shows 0:00 when there is no score keeper.
        int num = 0;
        if (obj2 != null)
        {
            ScoreData component = GameObject.FindGameObjectWithTag("scoreKeeper").GetComponent<ScoreData>();
            num = (int) component.elapsedTime;
        }
        // Integer division gives whole minutes, e.g. 125 seconds shows "2:05".
        this.pauseLabel.text = string.Format("{0:0}:{1:00}", Mathf.Floor((float) (num / 60)), num % 60);
    }

    private void Update()
    {
    }
}
