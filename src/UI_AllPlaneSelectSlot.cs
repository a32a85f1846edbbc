/*
 * One equip slot. SetSelectSlot stores a cannon type and shows its icon, hiding the icon for
 * NONE_END. The trigger methods switch both frame images between a yellow highlight and the green
 * idle colour, with the second image at low alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AllPlaneSelectSlot : MonoBehaviour 
{
	public ESUBCANNON myCannonType;
	[SerializeField]	private Image myImage;
	[SerializeField]	private Image myImage2;
	[SerializeField]	private Image iconImg;
	public Button myButton;
	public GameObject cancelButton;
	/// <summary>
	/// Index into the saved subEquip array that the drag scripts write when this slot is the
	/// target.
	/// </summary>
	public int myNum;

	public void SetSelectSlot(ESUBCANNON cannonType)
	{
		myCannonType = cannonType;
		iconImg.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(myCannonType);
		
		if (cannonType == ESUBCANNON.NONE_END)
		{
			// Zero alpha hides the icon but leaves the sprite assigned.
			iconImg.color = new Color(1,1,1,0);
		}
		else
		{
			iconImg.color = Color.white;
		}
	}
	
	void OnEnable()
	{
		cancelButton.SetActive(false);
	}

	public void SlotSelectOnTrigger()
	{
		myImage.color = myColor.GetColor(255,218,0,255);
		myImage2.color = myColor.GetColor(255,218,0,51);
	}

	public void SlotSelectOffTrigger()
	{
		myImage.color = myColor.GetColor(0,255,137,255);
		myImage2.color = myColor.GetColor(0,255,137,51);
	}

}
