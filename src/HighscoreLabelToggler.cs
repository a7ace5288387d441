/*
 * Destroys its own object at start unless the scoreKeeper-tagged object's ScoreData reports a new
 * highscore; if no scoreKeeper exists, the label stays.
 */
using UnityEngine;

public class HighscoreLabelToggler : MonoBehaviour
{
    void Start()
    {
        GameObject keeper = GameObject.FindGameObjectWithTag("scoreKeeper");
        if (keeper != null)
        {
            ScoreData data = keeper.GetComponent<ScoreData>();
            if (!data.IsNewHighscore)
            {
                Destroy(this.gameObject);
            }
        }
    }
	
    void Update()
    {
	
    }
}
