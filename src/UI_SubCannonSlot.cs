/*
 * Shows one sub-cannon slot icon. Awake finds the "icon" child when no image is assigned and
 * clears the slot. SetIcon shows a sprite and records its type, and SetVoid makes the icon
 * transparent and resets the type to NONE_END.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonSlot : MonoBehaviour
{
    public Image iconImage;

    public ESUBCANNON subCannonType;

    public int number;

    private void Awake()
    {
        if (iconImage == null)
        {
            iconImage = transform.FindChild("icon").GetComponent<Image>();
        }

        SetVoid();
    }

    public void SetIcon(Sprite icon, ESUBCANNON subCannon)
    {
        iconImage.sprite = icon;
        if (icon == null)
        {
            // A null sprite is given fully transparent black so that nothing appears;
            // SetNativeSize is still called.
            iconImage.color = new Color(0f, 0f, 0f, 0f);
        }
        else
        {
            iconImage.color = Color.white;
        }
        subCannonType = subCannon;
        iconImage.SetNativeSize();
    }

    public void SetVoid()
    {
        iconImage.sprite = null;
        iconImage.color = new Color(1f, 1f, 1f, 0f);
        subCannonType = ESUBCANNON.NONE_END;
    }

    public void SubCannonSelecterOn()
    {

    }
}
