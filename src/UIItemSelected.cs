/*
 * Sets up one list entry with two ButtonDriver buttons, one for the item and one for modifying it.
 * Each setter writes a message, parameter or receiver into the drivers. While the entry is active,
 * Update shows or hides the modify button every frame from the upgrade flag, which starts true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemSelected : MonoBehaviour 
{
    public Text ItemLabel;
    public Text ItemUpgrade;
    public Button ItemButton;
    public Button ModifyButton;
    public string itemGOName;
    private bool upgrade = true;

	void Start() 
    {
	}

	void Update() 
    {
        if (gameObject.activeInHierarchy)
            ModifyButton.gameObject.SetActive(upgrade);
	}
	
	/// <summary>
	/// The modify button always gets "ActivateUpgrades", whatever message is passed.
	/// </summary>
	public void SetItemMessage(string message)
	{
        ItemButton.GetComponent<ButtonDriver>()._message = message;
        ModifyButton.GetComponent<ButtonDriver>()._message = "ActivateUpgrades";
    }

    public void SetItemName(string name)
    {
        ItemButton.GetComponent<ButtonDriver>()._parametr1 = name;
    }

    public void SetItemGOName(string name)
    {
        itemGOName = name;
    }

    public void SetItemIdx(string id)
    {
        ModifyButton.GetComponent<ButtonDriver>()._parametr1 = id;
    }

    public void SetUpgradeAllowed(bool isTrue)
    {
        upgrade = isTrue;
    }

    /// <summary>
    /// Only values above 1 get a label: 3 shows "+3", while 1, 0 or a negative value shows nothing.
    /// </summary>
    public void SetItemUpgrade(int upg)
    {
        string label;
        if (upg > 1)
            label = "+" + upg;
        else
            label = string.Empty;
        ItemUpgrade.text = label;
    }

    public void SetItemDisplayName(string name)
    {
        ItemLabel.text = name;
    }

    /// <summary>
    /// Both buttons send to the same receiver object.
    /// </summary>
    public void SetItemRecivery(GameObject rec)
    {
        ItemButton.GetComponent<ButtonDriver>()._sendTo = rec;
        ModifyButton.GetComponent<ButtonDriver>()._sendTo = rec;
    }
}
