/*
 * Remembers the last equipped loadout between sessions. Awake finds the loadout object and loads
 * each entry's stored id. SaveAll must run after that, since it reads the ship, both weapons,
 * ability and material from the loadout. It saves each one only if the player inventory owns it,
 * then writes every entry. CheckAllEmpty reports whether nothing has been remembered.
 */
using UnityEngine;
using System.Collections.Generic;

public class BB_LastEquipBehaviour : MonoBehaviour {
	private BB_LodoutData _customizer;
	
	public List<LastEquipItem> _lastEquip;
	
	private void Awake() {
		_customizer = FindObjectOfType<BB_LodoutData>();
		foreach(LastEquipItem l in _lastEquip) {
			l.Load(); 
		}
	}
	
	public void SaveAll() {
		foreach(LastEquipItem l in _lastEquip) {
			BlackBirdPlayerInventory inventory = FindObjectOfType<BlackBirdPlayerInventory>();
			string item = string.Empty;
			bool haveItem = false;
			
			switch(l.Type) {
				case ItemType.SHIP:
					item = _customizer.ship.GetComponent<BB_Item>().itemId;
					haveItem = inventory.HaveItem(item);
					// When the inventory lacks the equipped item, the entry keeps its loaded or
					// earlier value; entry types outside these five cases are never updated.
					if (haveItem) {
						l.SetValue(item);
					}
					break;
				case ItemType.PRIMARYGUN:
					item = _customizer.primaryWeapon.GetComponent<BB_Item>().itemId;
					haveItem = inventory.HaveItem(item);
					if (haveItem) {
						l.SetValue(item);
					}
					break;
				
				case ItemType.SECONDARYGUN:
					item = _customizer.secondaryWeapon.GetComponent<BB_Item>().itemId;
					haveItem = inventory.HaveItem(item);
					if (haveItem) {
						l.SetValue(item);
					}
					break;
				
				case ItemType.ABILITY:
					item = _customizer.ability.GetComponent<BB_Item>().itemId;
					haveItem = inventory.HaveItem(item);
					if (haveItem) {
						l.SetValue(item);
					}
					break;
				
				case ItemType.COLOR:
					item = _customizer.shipMaterial.GetComponent<BB_Item>().itemId;
					haveItem = inventory.HaveItem(item);
					if (haveItem) {
						l.SetValue(item);
					}
					break;

			}
		}

		// Every entry is written, including unchanged ones, so their earlier values are stored
		// again.
		foreach(LastEquipItem l in _lastEquip) {
			l.Save ();
		}
	}
	
	public List<LastEquipItem> GetLastEquip() {
		return _lastEquip;
	}
	
	/// <summary>
	/// Returns true for an empty list, and also when every entry's value is null or "".
	/// </summary>
	public bool CheckAllEmpty() {
		bool empty = true;
		foreach(LastEquipItem e in GetLastEquip()) {
			if (!string.IsNullOrEmpty(e._value)) {
				empty = false;
			}
		}
		
		return empty;
	}
}
