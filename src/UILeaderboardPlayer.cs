using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row; its place comes from a shared static counter.
/// </summary>
public class UILeaderboardPlayer : MonoBehaviour
{
	public Text Name;

	public Text Place;

	public Text Frags;

	public Text Fleet;

	public Text Level;

	public MeshRenderer RankIco;

	public string uid;

	public GameObject Me;

	public static int cnt;

	private void Start()
	{
		// Places depend on Start order across rows; the board resets the counter when it is built.
		cnt++;
		Place.text = cnt.ToString();
		gameObject.name = cnt.ToString();
	}

	private void Update()
	{
	}

	public void OpenVK()
	{
		string url = "http://vk.com/id" + uid;
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			Application.OpenURL(url);
		}
		else
		{
			Application.ExternalCall("window.open", url);
		}
	}

	/// <summary>
	/// Appends the suffix, so calling it twice adds it twice.
	/// </summary>
	public void HighlightTOP()
	{
		Name.color = new Color(1f, 1f, 0f);
		Name.text += " [VIP]";
	}
}
