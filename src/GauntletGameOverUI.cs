/*
 * All three methods, Start, Update and Refresh, have empty bodies.
 */
using UnityEngine;

public class GauntletGameOverUI : MonoBehaviour
{
    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

    public void Refresh()
    {
        
    }
}
