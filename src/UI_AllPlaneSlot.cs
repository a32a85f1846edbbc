/*
 * One entry in the cannon grid. SetPlane and ThisHaveCheck show the cannon's icon, its name, and
 * an owned or locked look, and bind a click to open the upgrade view. SelectedModeOn and
 * EquipCancelModeOn rebind the click to equip or unequip through planeGrid and start a looping
 * scale pulse. SelectedModeOff and OnDisable stop that pulse. On enable the slot is made
 * transparent and lowered, so that On can fade it in and slide it up after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_AllPlaneSlot : MonoBehaviour
{
	public Button myButton;
	public UpgradeScene upgradeScene;
	public UI_AllPlaneGrid planeGrid;

	[SerializeField]	private Image myImage;
	[SerializeField]	private RectTransform myImagetrans;
	[SerializeField]	private Image myImage2;
	[SerializeField]	private Image myIconImg;
	[SerializeField]	private Text myNameText;
	[SerializeField]	private CanvasGroup myCanvasGroup;
	[SerializeField]	private Transform planeModelTrans;
	[SerializeField]	private GameObject equipdObj;
	[SerializeField]	private GameObject rockObj;

	public ESUBCANNON myCannonType;

	public void SetPlane(ESUBCANNON type)
	{
		myCannonType = type;
		
		// ThisHaveCheck also resets the click handler to open the upgrade view for the new type.
		ThisHaveCheck();
		
		if (type != ESUBCANNON.NONE_END)
		{
			myIconImg.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(myCannonType);
			myIconImg.color = Color.white;
			
			myNameText.text = PlayerInfo.Instance.GetSubCannonName(myCannonType);
		}
		else
		{
			// For the empty type the name text is left as it was, and only the icon is hidden.
			myIconImg.color = new Color(0,0,0,0);
		}
	}
	
	public void UpgradeSceneOn()
	{
		upgradeScene.UpgradeModeOn(true,myCannonType);
	}

	public void ThisSelect()
	{
		equipdObj.SetActive(true);
	}

	public void ThisUnSelect()
	{
		equipdObj.SetActive(false);
	}

	public void ThisHaveCheck()
	{
		// Removing listeners first stops repeated calls from stacking handlers, so each click
		// fires one action.
		myButton.onClick.RemoveAllListeners();
		myButton.onClick.AddListener(UpgradeSceneOn);
		
		if (PlayerInfo.Instance.GetSubCannonHave(myCannonType))
		{
			myImage.color = myColor.GetColor(0,255,157,255);
			myImage2.color = myColor.GetColor(0,255,157,255);
			rockObj.SetActive(false);
		}
		else
		{
			myImage.color = Color.white;
			myImage2.color = Color.white;
			rockObj.SetActive(true);
		}
	}

	void OnEnable()
	{
		myCanvasGroup.alpha = 0f;
		// The slot starts 45 units below its resting place, and On slides it back to y = 0.
		myImagetrans.anchoredPosition3D = new Vector3(0, -45, 0);
		rockObj.SetActive(false);
		equipdObj.SetActive(false);
		
		ThisHaveCheck();
	}

	void OnDisable()
	{
		// DOKill(false) stops tweens without jumping them to their end values, so the scale is
		// reset by hand afterwards.
		transform.DOKill(false);
		transform.localScale = Vector3.one;
	}

	public void On(float delayTime)
	{
		// Example: with delayTime 0.1 the slot starts moving and fading at 0.1 s and settles at
		// 0.5 s, so passing increasing delays staggers the slots.
		myImagetrans.DOAnchorPosY(0,0.4f).SetDelay(delayTime);
		myCanvasGroup.DOFade(1,0.4f).SetDelay(delayTime);
	}

	public void SelectedModeOn()
	{
		myButton.onClick.RemoveAllListeners();
		myButton.onClick.AddListener(EquipThisCannon);
		
		myImage.color = myColor.GetColor(255,218,0,255);
		myImage2.color = myColor.GetColor(255,218,0,255);
		
		transform.DOKill(false);
		transform.localScale = Vector3.one;
		// Killing the tweens and resetting the scale first keeps a second call from stacking
		// pulses or starting from an enlarged scale. A loop count of -1 repeats the yoyo until the
		// tween is killed.
		transform.DOScale(1.1f,0.25f).SetEase(Ease.OutCubic).SetLoops(-1,LoopType.Yoyo);
	}

	public void EquipCancelModeOn()
	{
		myButton.onClick.RemoveAllListeners();
		myButton.onClick.AddListener(EquipCancelThisCannon);
		
		myImage.color = myColor.GetColor(228,18,0,255);
		myImage2.color = myColor.GetColor(228,18,0,255);
		
		transform.DOKill(false);
		transform.localScale = Vector3.one;
		transform.DOScale(1.1f,0.25f).SetEase(Ease.OutCubic).SetLoops(-1,LoopType.Yoyo);
	}

	public void SelectedModeOff(bool isButtonOn)
	{
		myButton.onClick.RemoveAllListeners();
		myButton.onClick.AddListener(UpgradeSceneOn);
		
		if (isButtonOn)
		{
			// When isButtonOn is false the whole Button component is disabled, not only its
			// listener.
			myButton.enabled = true;
		}
		else
		{
			myButton.enabled = false;
		}
		
		if (PlayerInfo.Instance.GetSubCannonHave(myCannonType))
		{
			myImage.color = myColor.GetColor(0,255,157,255);
			myImage2.color = myColor.GetColor(0,255,157,255);
			rockObj.SetActive(false);
		}
		else
		{
			myImage.color = Color.white;
			myImage2.color = Color.white;
			rockObj.SetActive(true);
		}
		
		transform.DOKill(false);
		transform.localScale = Vector3.one;
	}

	public void EquipThisCannon()
	{
		AudioManager.Instance.PlaySFX("ui_equip");
		// The tutorial advances before the grid handles the selection.
		UIManager.Instance.NextTutorials();
		
		planeGrid.Select(this);
	}

	public void EquipCancelThisCannon()
	{
		AudioManager.Instance.PlaySFX("ui_equip");
		
		planeGrid.UnSelect(this);
	}
}
