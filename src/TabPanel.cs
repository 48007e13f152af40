/*
 * Shows only the tab at the given index; an out-of-range index hides every tab.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabPanel : MonoBehaviour
{
    public List<GameObject> _tabs = new List<GameObject>();

    public void OpenCustomTab(int index)
    {
        for (int i = 0; i < _tabs.Count; i++)
            _tabs[i].SetActive(i == index);
    }
}
