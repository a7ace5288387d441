/*
 * Shows one help panel at a time. A "helpPanelButtonClicked" message with an index hides every
 * panel and activates the one at that index. Start shows panel 0, and an empty list ignores every
 * request.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpPanelsHandler : MonoBehaviour
{
    public List<GameObject> panels;

    private void HideAllPanels()
    {
        foreach (GameObject panel in this.panels)
        {
            panel.SetActive(false);
        }
    }

    private void OnDisable()
    {
        Messenger<int>.RemoveListener("helpPanelButtonClicked", new Callback<int>(this.ShowPanel));
    }

    private void OnEnable()
    {
        Messenger<int>.AddListener("helpPanelButtonClicked", new Callback<int>(this.ShowPanel));
    }

    private void ShowPanel(int index)
    {
        if (this.panels.Count > 0)
        {
            this.HideAllPanels();
            // The index must lie between 0 and Count − 1. Any other value throws after all panels
            // have been hidden.
            this.panels[index].SetActive(true);
        }
    }

    private void Start()
    {
        this.ShowPanel(0);
    }

    private void Update()
    {
    }
}
