/*
 * Keeps the superball theme up while at least one instance is counted, using a shared static
 * counter. The first instance to start raises the volume and posts the theme. When the count
 * returns to zero on disable, the volume is set back to 0.
 */
using UnityEngine;

public class PunkMusic : MonoBehaviour
{
    public static int PUNK_COUNT = 0;
	void Start () 
    {
        BringUp();
	}
	
    void OnDisable()
    {
        BringDown();
    }
	// Update is called once per frame
	void Update () {
		
	}

    void BringUp()
    {
        if (PUNK_COUNT == 0)
        {
            Fabric.EventManager.Instance.SetParameter("music/all_themes", "SuperballVolume", 1);
            Fabric.EventManager.Instance.PostEvent("music/superball_theme");
        }
        PUNK_COUNT++;
    }

    private bool _silenced = false;
    public void BringDown()
    {
        // _silenced makes each instance count down only once, even if BringDown is called again.
        if (_silenced)
            return;
        PUNK_COUNT--;
        if (PUNK_COUNT == 0)
        {
            if (Fabric.EventManager.Instance != null)
            {
                Fabric.EventManager.Instance.SetParameter("music/all_themes", "SuperballVolume", 0);
            }
        }
        _silenced = true;
    }
}
