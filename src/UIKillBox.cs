/*
 * Kill feed. AddKillerToBoard instantiates a kill line under UIKillerGrid, fills its text through
 * UIKillMessage and records it in KillerList. ClearBoard destroys every recorded line. instance is
 * assigned in Start, so it is unset for code that runs before this Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIKillBox : MonoBehaviour 
{
    public static UIKillBox instance;

    public GameObject UIKillerPrefab;
    public GameObject UIKillerGrid;
    public GameObject UIScrollBar;
    public List<GameObject> KillerList;

	void Start() 
    {
        instance = this;
    }
	
	void Update() 
    {
	}
	
	public void AddKillerToBoard(string name, string target, string weapon)
	{
        // Without a grid the call does nothing and nothing is recorded.
        if (UIKillerGrid != null)
        {
            GameObject killerGO = Instantiate(UIKillerPrefab, Vector3.zero, Quaternion.identity);
            // Reparenting keeps the world transform, so local position and scale are reset
            // afterwards to fit the grid.
            killerGO.transform.parent = UIKillerGrid.gameObject.transform;
            killerGO.transform.localPosition = Vector3.zero;
            killerGO.transform.localScale = Vector3.one;

            UIKillMessage labelk = killerGO.GetComponent<UIKillMessage>();
            labelk.SetKillMessage(name, target, weapon);

            KillerList.Add(killerGO);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied right away.
    /// </summary>
    public void ClearBoard()
    {
        if (KillerList.Count > 0)
        {
            foreach (GameObject go in KillerList)
            {
                Destroy(go);
            }
            KillerList.Clear();
        }
    }
}
