using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cycles through the level-select difficulties and stores the chosen index so it survives
/// returning to this screen.
/// </summary>
public class LevelSelectCycleDifficultyButton : MonoBehaviour
{
    public UILabel buttonLabel;

    public List<DifficultyMode.DMode> difficulties;
    private int index;

    void Awake()
    {
        // The stored index must be valid for the difficulties list, or GetCurrentDifficulty
        // throws.
        index = DifficultyMode.GetLevelSelectDifficultyIndex();
        SetButtonLabel();
    }

    void Start()
    {
    }
    
    void OnEnable()
    {
        Messenger<string>.AddListener("OnLevelSelectStart", OnLevelSelected);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("OnLevelSelectStart", OnLevelSelected);
    }

    /// <summary>
    /// On level start the chosen difficulty is saved under that level's key, which is what the game
    /// reads when the level loads.
    /// </summary>
    private void OnLevelSelected(string lvlName)
    {
        DifficultyMode.DMode difficulty = GetCurrentDifficulty();
        DifficultyMode.SetDifficulty(DifficultyMode.GetDifficultyKeyWithLevelName(lvlName), difficulty);
    }

    void Update()
    {
    }

    public DifficultyMode.DMode GetCurrentDifficulty()
    {
        return difficulties[index];
    }

    void OnClick() //IMPORTANT, "OnSelect()" will NOT trigger.  Unity actually sends "OnClick()" and "OnPress()" to the script
    {
        Cycle();
        SetupPanels();
    }

    private void Cycle()
    {
        // Wraps to 0 after the last entry, so the button loops through the list.
        index++;
        if (index >= difficulties.Count)
            index = 0;

        // The new index is stored before the message goes out, so listeners that read it see the
        // new value.
        DifficultyMode.SetLevelSelectDifficulty(index);

        //notify the others in this component that the level changed
        Messenger.Invoke("LevelSelectDifficultyCycled");
    }

    //why does this exist?  Wouldn't a single call to 'SetLabel' work?  well, BEACUSE, of the following scenario:
    //
    //difficulty component calls difficulty changed
    //clear focus target component sets difficulty from level select
    //level select component does same
    //coloring component does same
    //lock component does same
    //center change listener.... calls difficulty changed!  back to the beginning
    private void SetupPanels()
    {
        //place setlabel first, to prevent a reiteration
        SetButtonLabel();
    }

    private void SetButtonLabel()
    {
        buttonLabel.text = difficulties[index].ToString();
    }
}
