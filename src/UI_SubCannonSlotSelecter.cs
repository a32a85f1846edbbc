using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One plane entry of the sub-cannon picker.
/// </summary>
public class UI_SubCannonSlotSelecter : MonoBehaviour
{
    public UI_SubCannonSelecter mySelecter;
    public Button myButton;
    public Image iconImage;
    public Image myImage;
    public Text myText;
    public ESUBCANNON subcannonType;

    public void SetSubCannon(ESUBCANNON type, Sprite icon)
    {
        subcannonType = type;
        iconImage.sprite = icon;
        myText.text = PlayerInfo.Instance.GetSubCannonName(type);
    }

    /// <summary>
    /// Yellow marks a plane already equipped, as in the plane grid's pick mode.
    /// </summary>
    public void SetSelected()
    {
        myImage.color = myColor.GetColor(255, 218, 0);
    }

    public void SetUnSelected()
    {
        myImage.color = Color.white;
    }
}
