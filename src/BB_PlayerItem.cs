/*
 * Plain serializable data holder for an item's name, index string and upgrade level.
 */
using System;

[Serializable]
public class BB_PlayerItem
{
	public string item_name;
	
	public string item_Idx;

	public int item_upgradeLevel;
}
