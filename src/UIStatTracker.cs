/*
 * On each frame while a ship is assigned, copies its max health, regeneration, primary and
 * secondary fire power and prop_forsageMax, plus the player's count of consumable 0, into text
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatTracker : MonoBehaviour
{
	public VehShip Ship;

	public Text ShipHP;

	public Text ShipRegen;

	public Text ShipW1Damage;

	public Text ShipW2Damage;

	public Text ShipSpeed;

	public Text PlayerRepairs;

	private void Start()
	{
	}

	private void Update()
	{
		if (Ship != null)
		{
			ShipHP.text = Ship._ship.prop_hpMax.ToString();
			ShipRegen.text = Ship._ship.prop_hpRegen.ToString();
			ShipW1Damage.text = Ship.Vehicle_GetPrimaryFirePower(1, true).ToString();
			ShipW2Damage.text = Ship.Vehicle_GetSecondaryFirePower(1, true).ToString();
			ShipSpeed.text = Ship._ship.prop_forsageMax.ToString();
			PlayerRepairs.text = BB_PlayerInfo.instance.GetConsumables(0).ToString();
		}
	}
}
