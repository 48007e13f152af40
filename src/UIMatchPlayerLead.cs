/*
 * One scoreboard row whose setters write a player's values into its Text fields and toggle the
 * local-player marker. The moderator and VIP setters append a tag to the current name text and
 * recolour it, so SetName has to be called before them or the tag is overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMatchPlayerLead : MonoBehaviour
{
	public Text _name;

	public Text _frags;

	public Text _deaths;

	public Text _ping;

	public Text _level;

	public Text _KD;

	public GameObject _mePlayer;

	public bool _isModerator;

	public bool _isVIP;

	public MeshRenderer RankIco;

	public static int cnt;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetName(string name)
	{
		_name.text = name;
	}

	public void SetFrags(int frags)
	{
		_frags.text = frags.ToString();
	}

	public void SetLevel(int level)
	{
		_level.text = level.ToString();
	}

	public void SetPing(int ping)
	{
		_ping.text = ping.ToString();
	}

	public void SetKD(float kd)
	{
		// A ratio of exactly 0, or 1 and above, gets the green tag, and anything in between gets
		// red. For example, 0.5 shows as red "0.5" and 1.5 as green "1.5".
		if (kd == 0f || kd >= 1f)
		{
			_KD.text = "[00ff00]" + kd.ToString("F1");
		}
		else
		{
			_KD.text = "[ff0000]" + kd.ToString("F1");
		}
	}

	public void SetDeaths(int deaths)
	{
		_deaths.text = deaths.ToString();
	}

	public void SetRankIco(Material ico)
	{
		RankIco.material = ico;
	}

	public void SetMe(bool isMe)
	{
		_mePlayer.SetActive(isMe);
	}

	public void SetModerator(bool moderator)
	{
		if (moderator)
		{
			_isModerator = true;
			_name.text += " [ADMIN]";
			_name.color = Color.red;
		}
	}

	public void SetVIP(bool vip)
	{
		if (vip)
		{
			_isVIP = true;
			_name.text += " [VIP]";
			_name.color = new Color(1f, 1f, 0f);
		}
	}

	public void SetSortName(int sort)
	{
		// Appends cnt minus sort to the object name; with cnt 10 and sort 3 the suffix is "7".
		gameObject.name += (cnt - sort).ToString();
	}

	private void OnDestroy()
	{
	}
}
