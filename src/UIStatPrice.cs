/*
 * Shows the price for each parameter index as a money price, a gold price or an ok marker,
 * switching the matching objects on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatPrice : MonoBehaviour
{
	public GameObject Stat;

	public GameObject[] StatMoney;

	public GameObject[] StatGold;

	public Text[] StatPriceMoney;

	public Text[] StatPriceGold;

	public Text[] StatPriceOk;

	public int CurParametr;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Gold wins when both prices are positive, and ok hides both. For example, money 100 with gold
	/// 5 shows only the gold price, and with ok set only the ok label is shown.
	/// </summary>
	public void SetStatParamets(int i, int money, int gold, bool ok)
	{
		if (money > 0)
		{
			StatPriceMoney[i].text = money.ToString();
			StatGold[i].SetActive(false);
		}
		StatMoney[i].SetActive(money > 0);
		if (gold > 0)
		{
			StatPriceGold[i].text = gold.ToString();
			StatMoney[i].SetActive(false);
		}
		StatGold[i].SetActive(gold > 0);
		if (ok)
		{
			StatGold[i].SetActive(false);
			StatMoney[i].SetActive(false);
		}
		StatPriceOk[i].gameObject.SetActive(ok);
	}
}
