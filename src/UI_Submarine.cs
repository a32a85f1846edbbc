using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The submarine on the upgrade screen, showing the plane being browsed.
/// </summary>
public class UI_Submarine : MonoBehaviour
{
    public Image planeImage;

    private UpgradeScene upgradeScene;

    private void Awake()
    {
        upgradeScene = GetComponentInParent<UpgradeScene>();
    }

    public void RefreshSubCannon()
    {
        Sprite icon = PlayerInfo.Instance.GetSubCannonIconSprite(upgradeScene.selectedSubCannon);
        planeImage.sprite = icon;
        // No sprite (no plane) is hidden rather than drawn as a white box.
        planeImage.color = icon == null ? new Color(1f, 1f, 1f, 0f) : Color.white;
    }
}
