using UnityEngine;

/// <summary>
/// Equips the picked camouflage.
/// </summary>
public class MainMenuUIAircraftCamoCustomization : MonoBehaviour
{
    public void SelectItem(MainMenuUiCamouflageItem item)
    {
        var customizer = BB_Customizer.instance;
        if (customizer == null || customizer.Vehicle == null || item.Camouflage == null)
            return;
        // The texture is named after its camouflage item; equipping paints the previewed craft.
        customizer.Equip(item.Camouflage.Texture.name);
    }
}
