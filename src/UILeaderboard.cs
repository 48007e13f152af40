/*
 * Builds a leaderboard from the entries in Kostyl.leads_from_json. It spawns one row prefab per
 * non-null entry under a grid and keeps each row in LeadersList. AddPlayerToBoard fills a row's
 * texts, works out the level from the frag count and marks VIP rows. It also reports whether the
 * row is the local player's, so Start can show that player's place. Update turns mouse-wheel input
 * into a scroll value clamped to 0..1 and scaled down by the row count, and OnEnable resets that
 * value to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILeaderboard : MonoBehaviour
{
	public GameObject UILeadersPrefab;

	public GameObject UILeadersGrid;

	public Text UIPlace;

	public List<GameObject> LeadersList;

	public GameObject Scroll;

	private float scrollImp;

	public float scrollSpeed = 6f;

	private void OnEnable()
	{
		FlushScroll();
	}

	private void Start()
	{
		// The rows number themselves from the shared counter, so a new board starts it again.
		UILeaderboardPlayer.cnt = 0;
		for (int i = 0; i < Kostyl.leads_from_json.Length; i++)
		{
			LeadsFromServer leadsFromServer = Kostyl.leads_from_json[i];
			if (leadsFromServer != null && AddPlayerToBoard(leadsFromServer.user_id.ToString(), leadsFromServer.nick.ToString(), leadsFromServer.fleet.ToString(), System.Convert.ToInt32(leadsFromServer.frags), System.Convert.ToInt32(leadsFromServer.status_vip)))
			{
				// The place is the 1-based array index, so entry 0 shows as 1; null entries
				// earlier in the array still count toward it.
				UIPlace.text = (i + 1).ToString();
			}
		}
		ResetGrid();
	}

	private void Update()
	{
		// Adding one keeps the divisor above zero when the list is empty. For example, with 9
		// rows, a wheel delta of 0.1 and scrollSpeed 6, the step is 0.1 * 6 / 10 = 0.06.
		float divisor = LeadersList.Count + 1f;
		float step = Input.GetAxis("Mouse ScrollWheel") * scrollSpeed / divisor;
		if (step != 0f)
		{
			// A positive wheel delta lowers the value; the clamp keeps it between 0 and 1.
			scrollImp = Mathf.Clamp(scrollImp - step, 0f, 1f);
		}
	}

	private void FlushScroll()
	{
		scrollImp = 0f;
	}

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

	public bool AddPlayerToBoard(string uid, string name, string fleet, int frags, int vip)
	{
		GameObject row = Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity);
		row.transform.parent = UILeadersGrid.transform;
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		UILeaderboardPlayer player = row.GetComponent<UILeaderboardPlayer>();
		player.uid = uid;
		player.Name.text = ReplaceString(name);
		player.Fleet.text = ReplaceString(fleet);
		int level = BB_PlayerInfo.instance.RecalculateLevel(frags);
		player.Level.text = level.ToString();
		player.Frags.text = ReplaceString(frags.ToString());
		if (vip > 0)
		{
			player.HighlightTOP();
		}
		Debug.Log(vip);
		LeadersList.Add(row);
		// The row is compared with the loaded profile's uid only in PHP database mode; in other
		// modes no row is marked as the player's.
		if (GlobalSettings.DatabaseMode == DatabaseMode.PHP && uid == Kostyl.profile_from_json.uid.ToString())
		{
			player.Me.SetActive(true);
			return true;
		}
		return false;
	}

	private string ReplaceString(string s)
	{
		// An empty string shows as three dashes; any other value, null included, is returned
		// unchanged.
		if (s == string.Empty)
		{
			return "---";
		}
		return s;
	}

	public void ResetGrid()
	{
	}
}
