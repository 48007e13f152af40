/*
 * Fills the profile screen once in Start from BB_PlayerInfo: name, rank text, money, gold, kills,
 * level, an experience span and the kills still needed. The status reads Newbie below level 5 and
 * Wolf from level 5. ChangeName clears the nick and the profile's loaded and registered flags,
 * marks the profile for reset, destroys the player-related singletons and reloads MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProfile : MonoBehaviour
{
	public MeshRenderer Icon;

	public Text UserName;

	public Text UserRankDesc;

	public Text Expiriences;

	public Text ExpiLeft;

	public Text ExpiRight;

	public GameObject UIScrollBar;

	public Text Money;

	public Text Gold;

	public Text Level;

	public Text Kills;

	public Text needKills;

	public Text Status;

	private void Start()
	{
		UserName.text = BB_PlayerInfo.instance.GetName();
		UserRankDesc.text = BB_PlayerInfo.instance.GetRankDesc(BB_PlayerInfo.instance.GetLevel()).ToString();
		ExpiLeft.text = "0";
		// The bar's right end is the gap between the next level's threshold and the current one's.
		// For example, thresholds of 150 and 100 give 50.
		ExpiRight.text = (BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel() + 1) - BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel())).ToString();
		Expiriences.text = BB_PlayerInfo.instance.GetKills().ToString();
		Money.text = BB_PlayerInfo.instance.GetMoney(0).ToString();
		Gold.text = BB_PlayerInfo.instance.GetMoney(1).ToString();
		Kills.text = BB_PlayerInfo.instance.GetKills().ToString();
		Level.text = BB_PlayerInfo.instance.GetLevel().ToString();
		// Kills left before the next level are the next threshold minus total kills. For example,
		// 150 - 120 = 30.
		needKills.text = (BB_PlayerInfo.instance.GetRankExpirincesNeed(BB_PlayerInfo.instance.GetLevel() + 1) - BB_PlayerInfo.instance.GetKills()).ToString();
		string status = "Newbie";
		if (BB_PlayerInfo.instance.GetLevel() >= 5)
		{
			status = "Wolf";
		}
		Status.text = status;
	}

	public void ChangeName()
	{
		Debug.Log("Change Name()");
		// The flags are cleared before the objects that hold them are destroyed, and the scene
		// load comes last, after all three singletons are gone.
		BB_RequestOperator.instance.StartOperator();
		PhpVersionTest.I.SetNick(string.Empty);
		PhpVersionTest.I.profile_loaded = false;
		PhpVersionTest.I.profile_isRegistred = false;
		BB_PlayerInfo.instance._needToresetProfile = true;
		Destroy(PhpVersionTest.I);
		Destroy(BB_PlayerInfo.instance);
		Destroy(BB_Customizer.instance);
		Application.LoadLevel("MainMenu");
	}
}
