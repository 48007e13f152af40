/*
 * Holds the hangar's panels under string ids for lookup.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MainMenuUiPanel
{
    public string Id;
    public MainMenuUiPanelBase Panel;
}

public class MainMenuUiBehaviour : MonoBehaviour
{
    public List<MainMenuUiPanel> _panels = new List<MainMenuUiPanel>();

    public MainMenuUiPanel GetPanelById(string id)
    {
        // Find returns the first panel with that id, or null when none matches.
        return _panels.Find(x => x.Id == id);
    }
}
