/*
 * Keeps the in-match scoreboard and picks between a free-for-all list and per-team lists according
 * to the current game mode. AddPlayerToBoard instantiates that mode's row prefab, parents it to
 * the matching grid and fills it through the UIMatchPlayerLead setters. Rows are tracked in
 * LeadersList so that ClearBoard can destroy them together. ActivateLeads shows or hides only the
 * panel that belongs to the current mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMatchLeaders : MonoBehaviour
{
	public GameObject DMLeads;

	public GameObject TDMLeads;

	public GameObject UILeadersPrefab;

	public GameObject UITDMLeadersPrefab;

	public Text PlayerCount;

	public GameObject UILeadersGrid;

	public GameObject[] UITDMLeadersGrid;

	public List<GameObject> LeadersList;

	public void ClearBoard()
	{
		if (LeadersList.Count <= 0)
		{
			return;
		}
		foreach (GameObject leaders in LeadersList)
		{
			Destroy(leaders);
		}
		LeadersList.Clear();
	}

	public void AddPlayerToBoard(string name, int frags, int deaths, int lvl, int ping, bool moderator, bool vip, bool isMe, int count, int team)
	{
		GameObject row = null;
		switch (GameMode.instance.GetCurrentMode())
		{
		case (int)GameTypeMode.FREE_FOR_ALL:
			row = Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity);
			row.transform.parent = UILeadersGrid.transform;
			break;
		case (int)GameTypeMode.TEAM_DM:
			row = Instantiate(UITDMLeadersPrefab, Vector3.zero, Quaternion.identity);
			// team is used directly as an index into UITDMLeadersGrid, so it must be within that
			// array.
			row.transform.parent = UITDMLeadersGrid[team].transform;
			break;
		}
		// Any mode other than the two handled leaves row null, and the call adds nothing.
		if (row == null)
		{
			return;
		}
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		UIMatchPlayerLead lead = row.GetComponent<UIMatchPlayerLead>();
		lead.SetName(name);
		lead.SetFrags(frags);
		lead.SetPing(Mathf.Clamp(ping, 0, 99));
		// K/D is frags divided by deaths only when both are positive. For example, 6 frags and 4
		// deaths give 1.5, while 0 deaths or 0 frags show 1.
		if (deaths > 0 && frags > 0)
		{
			lead.SetKD((float)frags / deaths);
		}
		else
		{
			lead.SetKD(1f);
		}
		lead.SetLevel(lvl);
		lead.SetDeaths(deaths);
		// Moderator takes priority, so a player who is both moderator and VIP gets only the
		// moderator tag.
		if (moderator)
		{
			lead.SetModerator(moderator);
		}
		else if (vip)
		{
			lead.SetVIP(vip);
		}
		lead.SetMe(isMe);
		// count minus frags is passed on as the sort value; the row derives the suffix it appends
		// to its object name from this value.
		lead.SetSortName(count - frags);
		LeadersList.Add(row);
	}

	public void SetPlayerCount(int cnt)
	{
		PlayerCount.text = cnt.ToString();
	}

	public void ResetGrid()
	{
		switch (GameMode.instance.GetCurrentMode())
		{
		case (int)GameTypeMode.FREE_FOR_ALL:
			break;
		case (int)GameTypeMode.TEAM_DM:
		{
			for (int i = 0; i < UITDMLeadersGrid.Length; i++)
			{
			}
			break;
		}
		}
	}

	public void ActivateLeads(bool state)
	{
		switch (GameMode.instance.GetCurrentMode())
		{
		case (int)GameTypeMode.FREE_FOR_ALL:
			DMLeads.SetActive(state);
			break;
		case (int)GameTypeMode.TEAM_DM:
			TDMLeads.SetActive(state);
			break;
		}
	}
}
