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
			Object.Destroy(leaders);
		}
		LeadersList.Clear();
	}

	/// <summary>
	/// Mode 1 puts rows in the single grid; mode 2 puts them in the grid indexed by team. Any other
	/// mode adds nothing.
	/// </summary>
	public void AddPlayerToBoard(string name, int frags, int deaths, int lvl, int ping, bool moderator, bool vip, bool isMe, int count, int team)
	{
		GameObject gameObject = null;
		switch (GameMode.instance.GetCurrentMode())
		{
		case 1:
			gameObject = Object.Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity);
			gameObject.transform.parent = UILeadersGrid.gameObject.transform;
			break;
		case 2:
			gameObject = Object.Instantiate(UITDMLeadersPrefab, Vector3.zero, Quaternion.identity);
			// Team must be a valid index into UITDMLeadersGrid.
			gameObject.transform.parent = UITDMLeadersGrid[team].gameObject.transform;
			break;
		}
		if (!(gameObject != null))
		{
			return;
		}
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		UIMatchPlayerLead component = gameObject.GetComponent<UIMatchPlayerLead>();
		component.SetName(name);
		component.SetFrags(frags);
		// Ping is shown as 0..99, e.g. 250 shows as 99.
		component.SetPing(Mathf.Clamp(ping, 0, 99));
		// Without both kills and deaths, K/D shows 1.0, e.g. 5 frags and 0 deaths shows 1.0, not
		// infinity.
		if (deaths > 0 && frags > 0)
		{
			component.SetKD((float)frags / (float)deaths);
		}
		else
		{
			component.SetKD(1f);
		}
		component.SetLevel(lvl);
		component.SetDeaths(deaths);
		// Moderator tag wins over VIP; a row never gets both.
		if (moderator)
		{
			component.SetModerator(moderator);
		}
		else if (vip)
		{
			component.SetVIP(vip);
		}
		component.SetMe(isMe);
		// The sort key is count minus frags, so more frags gives a smaller key.
		component.SetSortName(count - frags);
		LeadersList.Add(gameObject);
	}

	public void SetPlayerCount(int cnt)
	{
		PlayerCount.text = cnt.ToString();
	}

	public void ResetGrid()
	{
		switch (GameMode.instance.GetCurrentMode())
		{
		case 1:
			break;
		case 2:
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
		case 1:
			DMLeads.gameObject.SetActive(state);
			break;
		case 2:
			TDMLeads.gameObject.SetActive(state);
			break;
		}
	}
}
