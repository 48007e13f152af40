using UnityEngine;

/// <summary>
/// Equips the picked camouflage and puts it on the previewed craft.
/// </summary>
public class MainMenuUIAircraftCamoCustomization : MonoBehaviour
{
    public void SelectItem(MainMenuUiCamouflageItem item)
    {
        var customizer = BB_Customizer.instance;
        if (customizer == null || customizer.Vehicle == null || item.Camouflage == null)
            return;
        // The texture is named after its camouflage item.
        customizer.Equip(item.Camouflage.Texture.name);
        var camo = customizer.Vehicle.GetComponentInChildren<ShipCamo>();
        if (camo != null)
            camo.Camouflage = item.Camouflage;
    }
}
