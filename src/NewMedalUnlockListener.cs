using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Added to the parent of the GameOverMedalViewers, Searches the child viewers to see which ones have to show a newly earned medal.
/// Inserts the MedalScreens that explain each medal, and fill the AwardQueue which is used by the MedalScreen instances.
/// It stops showing the proper medal until the queue has emptied (and done its job in the MedalScreen class).
/// </summary>
public class NewMedalUnlockListener : MonoBehaviour
{
    /// <summary>
    /// Static so each MedalSlammerScreen can take its award; order matches the screens pushed in
    /// Start.
    /// </summary>
    public static List<AwardType> AwardQueue;       //filled by the NewMedalUnlockListener, used in conjunction with the MedalSlammerScreen

    public UIButton difficultyButton;               //disables this until all the new medals have shown
    public float queueDelay = 4f;                   //the delay between pushed screens is variable, so I have to fill out the medal status on the level stats accordingly

    void Awake()
    {
    }

	void Start()
    {
        //medals should slam in when you streak to a lower difficulty, but they don't unless you replay the level.

        //1. all medal viewers should be pulled up
        //2. has one in its list the award of the newly earned one
        //3. if yes, hide it
        //4. store the award type in a list of medals to show later
        //4.1 (each medal slammer screen pushed onto the screen stack will also pop one off)
        //5. push a tweener screen onto the stack with a particle cannon based on the type in the list at 4
        //6. on finish, remove and show proper medal - or slam it in or activate a second, large medal.

        List<int> newIds = AwardManager.instance.GetAwardsUnlockedThisSession();

        // Finds child viewers that show a medal earned this session, queues their award types, and
        // hides them until their slam finishes.
        GameOverMedalViewer[] viewers = gameObject.GetComponentsInChildren<GameOverMedalViewer>();
        List<GameOverMedalViewer> viewersList = new List<GameOverMedalViewer>(viewers);

        viewersList = viewersList.FindAll(x => x.ContainsID(newIds));

        //add medals viewers into queue
        if (AwardQueue == null)
            AwardQueue = new List<AwardType>();

        // Cleared so awards left from an earlier results screen are not replayed.
        AwardQueue.Clear();

        foreach (GameOverMedalViewer viewer in viewersList)
        {
            AwardQueue.Add(viewer.awardType);
            viewer.hideOnFirstCycle = true;
        }

        //create new screens that slam each medal in - tween it in via the list

        float totalDelay = 1f;
        // Screens are pushed 1 s apart then every queueDelay. Example: three medals at 4 s go in
        // at 1, 5 and 9 s, and the button returns at 13 s.
        foreach (GameOverMedalViewer viewer in viewersList)
        {
            ScreenManager.instance.AddScreen("UI_MedalSlammerScreen", totalDelay);
            totalDelay += queueDelay;
        }

        //disable the difficulty toggle button until all medals finish showing
        if (viewersList.Count > 0)
        {
            // The difficulty button stays disabled until the last slam, so cycling cannot reveal a
            // medal early.
            difficultyButton.isEnabled = false;
            Invoke("RenableDifficultyToggle", totalDelay);
        }

        //make sure not to show these animated again (for toggling difficulties)
        foreach(int id in newIds)
        {
            AwardDataComponent comp = AwardManager.instance.GetAwardDataForID(id);
            if (comp != null)
            {
                // Marked as viewed so later visits do not slam the same medals again.
                comp.MarkAsViewed();
            }
        }
	}

    private void RenableDifficultyToggle()
    {
        difficultyButton.isEnabled = true;
    }

	void Update()
    {
	}
}
