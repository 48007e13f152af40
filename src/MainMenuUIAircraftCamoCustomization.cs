using UnityEngine;

/// <summary>
/// Puts the picked camouflage on the previewed craft.
/// </summary>
public class MainMenuUIAircraftCamoCustomization : MonoBehaviour
{
    public MainMenuUiCamouflageItem SelectedItem { get; private set; }

    public void SelectItem(MainMenuUiCamouflageItem item)
    {
        SelectedItem = item;
        var customizer = BB_Customizer.instance;
        if (customizer == null || customizer.Vehicle == null || item.Camouflage == null)
            return;
        var camo = customizer.Vehicle.GetComponentInChildren<ShipCamo>();
        if (camo != null)
            camo.Camouflage = item.Camouflage;
    }
}
