/*
 * Lets the player drag an equipped cannon out of a selection slot. Pressing copies the slot's icon
 * and type onto the shared drag image, and dragging moves that image with the pointer. On release,
 * the cannon moves to the slot the drag image is over, or this slot is emptied when it is over
 * none. Both outcomes rewrite the saved subEquip array, refresh the grid and save.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_AllPlaneSelectSlotDragAndDrop : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler 
{
	private UI_AllPlaneSelectSlot slot;
	private Camera UICamera;
	private Canvas rootCanvas;
	private Vector2 canvasRect;

	private RectTransform rectDragSlot;

	/// <summary>
	/// -99 means no drag is in progress.
	/// </summary>
	private int pointerID = -99;

	void Awake()
	{
		slot = GetComponent<UI_AllPlaneSelectSlot>();
		UICamera = GetComponentInParent<Camera>();
		rootCanvas = GetComponentInParent<Canvas>();
		// Canvas size in canvas units, used to turn viewport fractions into anchored positions.
		canvasRect = new Vector2((rootCanvas.transform as RectTransform).sizeDelta.x, (rootCanvas.transform as RectTransform).sizeDelta.y);
	}

	void OnEnable()
	{
		// This is resolved from UIManager on enable, so the manager's dragSlot must already be
		// assigned by then.
		rectDragSlot = UIManager.Instance.dragSlot.transform as RectTransform;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (pointerID != -99)
			return;

		// An empty slot has nothing to drag, so the press is ignored and no pointer is claimed.
		if (slot.myCannonType == ESUBCANNON.NONE_END)
			return;
		
		AudioManager.Instance.PlaySFX("ui_equip");

		pointerID = eventData.pointerId;

		UIManager.Instance.dragSlot.sprite = PlayerInfo.Instance.GetSubCannonIconSprite(slot.myCannonType);
		UIManager.Instance.dragSlot.color = Color.white;
		
		Debug.Log(slot.myCannonType);
		
		UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType = slot.myCannonType;

		if (rectDragSlot != null)
		{
			var viewPoint = UICamera.ScreenToViewportPoint(eventData.position);
			// Example: a touch at the screen centre gives viewport (0.5, 0.5), which on a 1280x720
			// canvas becomes (640, 360). This lines up with the pointer only when the drag image
			// is anchored at the canvas's lower-left corner.
			var canvasPosition = new Vector3(viewPoint.x * canvasRect.x,viewPoint.y * canvasRect.y,0f);
			
			rectDragSlot.anchoredPosition3D = canvasPosition;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (pointerID != eventData.pointerId)
			return;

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
		pointerID = -99;
		
		UIManager.Instance.dragSlot.sprite = null;
		UIManager.Instance.dragSlot.color = new Color(0,0,0,0);
		
		var selectSlot = UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSlot;

		if (selectSlot != null)
		{
			// Clears every entry that holds the dragged type, this slot's own entry included, so
			// afterwards the type is equipped only in the target slot.
			for (int i = 0; i < PlayerInfo.Instance.myData.subEquip.Length; i++)
			{
				if (PlayerInfo.Instance.myData.subEquip[i] == slot.myCannonType)
				{
					PlayerInfo.Instance.myData.subEquip[i] = ESUBCANNON.NONE_END;

					// This guard covers a subEquip array that has more entries than there are slot
					// widgets.
					if (i < UIManager.Instance.planeGrid.planeSelectSlots.Length)
						UIManager.Instance.planeGrid.planeSelectSlots[i].SetSelectSlot(ESUBCANNON.NONE_END);
					
				}
			}

			// Dims every highlight left behind by the drag slot's nearest-slot selection.
			foreach (var tempSlot in UIManager.Instance.planeGrid.planeSelectSlots)
			{
				tempSlot.SlotSelectOffTrigger();
			}

			selectSlot.SlotSelectOffTrigger();
			
			Debug.Log(UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType);
			
			// Dropping onto the same slot clears it in the loop above and then restores the same
			// type here.
			PlayerInfo.Instance.myData.subEquip[selectSlot.myNum] = UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType;
			selectSlot.SetSelectSlot(UIManager.Instance.dragSlot.GetComponent<UI_AllPlaneDragSlot>().selectSubType);
			
			AudioManager.Instance.PlaySFX("ui_equip");
		}
		else
		{
			// The drop landed away from every slot, so this cannon is unequipped.
			PlayerInfo.Instance.myData.subEquip[slot.myNum] = ESUBCANNON.NONE_END;
			slot.SetSelectSlot(ESUBCANNON.NONE_END);
		}

		// Returns the drag image to its anchor. The refresh and save below run for both outcomes.
		UIManager.Instance.dragSlot.rectTransform.anchoredPosition3D = Vector3.zero;
		
		UIManager.Instance.planeGrid.SlotRefresh();
		
		PlayerInfo.Instance.SaveData();
	}
}
