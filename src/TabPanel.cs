using System.Collections.Generic;
using UnityEngine;

public class TabPanel : MonoBehaviour
{
    public List<GameObject> _tabs = new List<GameObject>();

    public int CurrentTab { get; private set; }

    public void OpenCustomTab(int index)
    {
        CurrentTab = index;
        for (int i = 0; i < _tabs.Count; i++)
            _tabs[i].SetActive(i == index);
    }
}
