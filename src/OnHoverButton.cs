// Ссылается:
// - infoBattle
// - Turret

using UnityEngine;

public class OnHoverButton : MonoBehaviour
{

    public int index;

    float saveValue;

    public bool showPromt = true;

    /// <summary>
    /// While the button is hovered, the selected turret previews the upgrade radius for index, or
    /// its saved attack radius when that value is not positive. OnMouseExit restores the saved
    /// radius.
    /// </summary>
    void OnMouseOver ()
    {
        if (Turret.selected != null)
        {
            saveValue = Turret.selected.radiusAttacs;
            float value = infoBattle.RadiusUpgradeTurret(index);
            Turret.selected.showRadiusFinder = (value > 0 ? value : saveValue);
        }
    }
    void OnMouseExit ()
    {
        if (Turret.selected != null)
        {
            Turret.selected.showRadiusFinder = saveValue;
        }
    }
}
