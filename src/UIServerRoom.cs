/*
 * Fills one server entry in the server list and decides whether its join button stays visible. A
 * full server hides join and shows the full marker. Otherwise, a newbie server hides join for
 * players above level 8, and any other server hides it for players at level 8 or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIServerRoom : MonoBehaviour
{
	public Text _serverName;

	public Text _serverPlayer;

	public Text _serverMap;

	public Text _serverProps;

	public Text _noobs;

	public Text _pro;

	public Text _full;

	public Button _joinBut;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetServerProperty(string name, string levelName, int players, int playersMax, string newbie, string prop)
	{
		_serverName.text = name;
		_serverMap.text = levelName;
		_serverPlayer.text = players + "/" + playersMax;
		// Only props "1" and "2" set a mode label; any other value leaves the existing text in
		// place.
		switch (prop)
		{
		case "1":
			_serverProps.text = "DM";
			break;
		case "2":
			_serverProps.text = "TDM";
			break;
		}
		if (players >= playersMax)
		{
			_serverPlayer.color = Color.red;
			_joinBut.gameObject.SetActive(false);
			_full.gameObject.SetActive(true);
		}
		else if (newbie == "1")
		{
			if (BB_PlayerInfo.instance.GetLevel() > 8)
			{
				_joinBut.gameObject.SetActive(false);
				_noobs.gameObject.SetActive(true);
				_pro.gameObject.SetActive(false);
			}
		}
		else if (BB_PlayerInfo.instance.GetLevel() <= 8)
		{
			_joinBut.gameObject.SetActive(false);
			_noobs.gameObject.SetActive(false);
			_pro.gameObject.SetActive(true);
		}
	}

	public void JointToServer()
	{
		// Passes the displayed server name to Hangar's JoinToMatch through SendMessage.
		Hangar.instance.SendMessage("JoinToMatch", _serverName.text);
	}
}
