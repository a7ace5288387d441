using UnityEngine;

/// <summary>
/// Starts the bonus round music and announces the bonus round, but only if a player exists at
/// start.
/// </summary>
public class PlayBonusRoundMusic : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        var plr = GameObject.FindGameObjectWithTag("Player");
        if (null != plr)
        {
            // Volume is raised before the event is posted so the theme is audible from its start.
            Fabric.EventManager.Instance.SetParameter("music/all_themes", "BrilliantDisguiseVolume", 1);
            Fabric.EventManager.Instance.PostEvent("music/brilliant_disguise");
            Messenger.Invoke("BonusRoundStarted");
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
