/*
 * Controls one shop slot for a sub-cannon type. Awake finds its icon, button, texts and outline
 * under a child named "bg", connects the button to a purchase, and stores the button's first text
 * as the price label. SoldCheck restyles the slot according to whether PlayerInfo reports the
 * cannon as owned: owned shows a greyed, disabled "SOLD OUT" slot, and not owned shows the stored
 * price with yellow text and an enabled button.
 */
using Unity.Lang;
using UnityEngine;
using UnityEngine.UI;


public class PlaneSoldoutCheck : MonoBehaviour
{
    public Image iconImg;
    public Button myBtn;
    public Text btnText;
    public Text getText;
    public Text nameText;
    public Image outlineImg;
    public ESUBCANNON myCannonType;

    private string prevPriceText = string.Empty;

    private void Awake()
    {
        // Children are looked up by the paths bg/icon_slot/Image, bg/Get and bg/Name. If bg is
        // missing, every field keeps its inspector value and no click listener is added.
        Transform bg = transform.FindChild("bg");

        if (bg != null)
        {
            Transform icon = bg.FindChild("icon_slot");
            if (icon != null)
            {
                Transform image = icon.FindChild("Image");
                if (image != null)
                {
                    iconImg = image.GetComponent<Image>();
                }
            }

            // Takes the first Button found anywhere under this object, and its first Text becomes
            // the price label.
            myBtn = GetComponentInChildren<Button>();
            if (myBtn != null)
            {
                myBtn.onClick.AddListener(BuyGetPlane);

                btnText = myBtn.GetComponentInChildren<Text>();
                if (btnText != null)
                {
                    // Captured once so that SoldCheck can restore the price after the slot has
                    // shown "SOLD OUT".
                    prevPriceText = btnText.text;
                }
            }

            Transform getTextTrans = bg.FindChild("Get");
            Transform nameTextTrans = bg.FindChild("Name");
            if (getTextTrans)
            {
                getText = getTextTrans.GetComponent<Text>();
            }
            if (nameTextTrans)
            {
                nameText = nameTextTrans.GetComponent<Text>();
            }

            outlineImg = bg.GetComponent<Image>();
        }
    }

    /// <summary>
    /// Each reference is null-checked on its own, so a slot that lacks some parts still has the
    /// rest restyled. The owned branch uses font size 53 with dark text, and the unowned branch
    /// uses 62 with yellow text.
    /// </summary>
    public void SoldCheck()
    {

        if (PlayerInfo.Instance.GetSubCannonHave(myCannonType))
        {
            if (btnText)
            {
                btnText.text = "SOLD OUT";
                btnText.fontSize = 53;
                btnText.color = myColor.GetColor(83, 71, 0);
            }
            if (getText)
            {
                getText.color = myColor.GetColor(83, 71, 0);

            }
            if (nameText)
            {
                nameText.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (outlineImg)
            {
                outlineImg.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (myBtn)
            {
                // Disabling the Button component stops clicks while leaving it visible; its target
                // graphic is tinted directly to match the rest of the slot.
                myBtn.enabled = false;

                myBtn.targetGraphic.color = new Color(0.3f, 0.3f, 0.3f);
            }
            if (iconImg)
            {
                iconImg.color = new Color(0.3f, 0.3f, 0.3f);
            }
        }
        else
        {
            if (btnText)
            {
                btnText.text = prevPriceText;
                btnText.fontSize = 62;
                btnText.color = myColor.GetColor(255, 218, 0);
            }
            if (getText)
            {
                getText.color = myColor.GetColor(255, 218, 0);
            }

            if (nameText)
            {
                nameText.color = Color.white;
            }
            if (outlineImg)
            {
                outlineImg.color = myColor.GetColor(213, 213, 213);
            }
            if (myBtn)
            {
                myBtn.enabled = true;

                myBtn.targetGraphic.color = Color.white;
            }
            if (iconImg)
            {
                iconImg.color = Color.white;
            }
        }

    }

    /// <summary>
    /// Click listener added in Awake; the purchase itself is handed to UIManager along with this
    /// slot's cannon type.
    /// </summary>
    public void BuyGetPlane()
    {
        UIManager.Instance.BuyPlane(myCannonType);
    }
}
