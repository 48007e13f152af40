/*
 * One remembered slot: its value is stored as a string under a key formed from a fixed prefix and
 * the Type name, for example "LASTEQUIP_TYPE" plus "SHIP".
 */
using UnityEngine;

[System.Serializable]
public class LastEquipItem {
	private const string LAST_EQUIP_ITEM_TYPE = "LASTEQUIP_TYPE";
	[Header("idx")]
	public string _value;
	
	[Header("Item save type")]
	public ItemType Type = ItemType.SHIP;
	
	public void Load() {
		// With no stored key, Load leaves the serialized _value as it is.
		if (PlayerPrefsExtended.HasKey(LAST_EQUIP_ITEM_TYPE + Type)) {
			_value = PlayerPrefsExtended.GetString(LAST_EQUIP_ITEM_TYPE + Type);
		}
	}

	public void Save() {
		PlayerPrefsExtended.SetString(LAST_EQUIP_ITEM_TYPE + Type, _value);
	}

	public void SetValue(string idx) {
		_value = idx;
	}
}
