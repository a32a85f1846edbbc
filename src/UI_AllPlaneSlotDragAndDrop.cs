/*
 * Drags an owned cannon from the grid onto a selection slot. A press claims the pointer only for
 * owned cannons. The first drag event loads the shared drag image with the cannon's icon and type,
 * and every drag event moves the image. On release, the cannon is equipped in the slot under the
 * image and removed from any other slot. Every release by the owning pointer then clears the
 * image, refreshes the grid and saves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AllPlaneSlotDragAndDrop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler 
{
	private UI_AllPlaneSlot slot;
	private Camera UICamera;
	private Canvas rootCanvas;
	private Vector2 canvasRect;

	private RectTransform rectDragSlot;

	private int pointerID = -99;

	/// <summary>
	/// Makes sure the drag image is set up once per drag; Reset arms it again.
	/// </summary>
	private bool isOnce = true;
	
	void Awake()
	{
		slot = GetComponent<UI_AllPlaneSlot>();
		UICamera = GetComponentInParent<Camera>();
		rootCanvas = GetComponentInParent<Canvas>();
		canvasRect = new Vector2((rootCanvas.transform as RectTransform).sizeDelta.x, (rootCanvas.transform as RectTransform).sizeDelta.y);
	}

	void OnEnable()
	{
		rectDragSlot = UIManager.Instance.dragSlot.transform as RectTransform;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (pointerID != -99)
			return;
		
		// Locked cannons cannot be dragged, and their press claims no pointer.
		if (PlayerInfo.Instance.GetSubCannonHave(slot.myCannonType) == false)
			return;
		
		AudioManager.Instance.PlaySFX("ui_equip");

		pointerID = eventData.pointerId;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (pointerID != eventData.pointerId)
			return;

		// Setup waits for actual movement, so a press and release without a drag never shows the
		// drag image.
		if (isOnce)
		{
			isOnce = false;
			UIManager.Instance.dragSlot.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(slot.myCannonType);
			UIManager.Instance.dragSlot.color = Color.white;
		
			UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType = slot.myCannonType;
		}

		if (rectDragSlot != null)
		{
			var viewPoint = UICamera.ScreenToViewportPoint(eventData.position);
			var canvasPosition = new Vector3(viewPoint.x * canvasRect.x,viewPoint.y * canvasRect.y,0f);
			
			rectDragSlot.anchoredPosition3D = canvasPosition;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (pointerID != eventData.pointerId)
			return;

		Reset();
	}

	void Reset()
	{
		isOnce = true;
		pointerID = -99;
		
		UIManager.Instance.dragSlot.sprite = null;
		UIManager.Instance.dragSlot.color = new Color(0,0,0,0);
		
		var selectSlot = UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSlot;

		if (selectSlot != null)
		{
			for (int i = 0; i < PlayerInfo.Instance.myData.subEquip.Length; i++)
			{
				// Removes the cannon from every slot it already occupies, so it ends up equipped
				// only in the target.
				if (PlayerInfo.Instance.myData.subEquip[i] == slot.myCannonType)
				{
					PlayerInfo.Instance.myData.subEquip[i] = ESUBCANNON.NONE_END;
					
					if (i < slot.planeGrid.planeSelectSlots.Length)
						slot.planeGrid.planeSelectSlots[i].SetSelectSlot(ESUBCANNON.NONE_END);
				}
			}

			foreach (var tempSlot in UIManager.Instance.planeGrid.planeSelectSlots)
			{
				tempSlot.SlotSelectOffTrigger();
			}
			
			// A release over no slot skips this block entirely and leaves the equipment unchanged.
			PlayerInfo.Instance.myData.subEquip[selectSlot.myNum] = slot.myCannonType;
			selectSlot.SetSelectSlot(slot.myCannonType);
			
			AudioManager.Instance.PlaySFX("ui_equip");
			
			// The tutorial advances only when a drop succeeds.
			UIManager.Instance.NextTutorials();
		}
		
		UIManager.Instance.dragSlot.rectTransform.anchoredPosition3D = Vector3.zero;
		
		slot.planeGrid.SlotRefresh();
		
		PlayerInfo.Instance.SaveData();
	}
}
