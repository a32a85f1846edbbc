/*
 * Sits on the shared drag image and tracks, through 2D trigger events, which selection slots it
 * overlaps. Every physics step it highlights the nearest slot as selectSlot and dims the others,
 * and it clears selectSlot when nothing overlaps. The drag-and-drop scripts read selectSlot on
 * release to choose the target and use selectSubType for the dragged cannon.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_AllPlaneDragSlot : MonoBehaviour
{
	public UI_AllPlaneSelectSlot selectSlot;
	
	public ESUBCANNON selectSubType;
	public List<Collider2D> colList = new List<Collider2D>();
	public List<UI_AllPlaneSelectSlot> selectSlotList = new List<UI_AllPlaneSelectSlot>();
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (!colList.Contains(col))
		{
			colList.Add(col);
			selectSlotList.Add(col.GetComponent<UI_AllPlaneSelectSlot>());
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (colList.Contains(col))
		{
			colList.Remove(col);
			var slot = col.GetComponent<UI_AllPlaneSelectSlot>();
			slot.SlotSelectOffTrigger();
			selectSlotList.Remove(slot);
		}
	}

	void FixedUpdate()
	{
		// The start value is large, so the first overlapping slot in practice becomes the running
		// nearest.
		var prevDist = 999999999f;
		
		if (selectSlotList.Count > 0)
		{
			foreach (var tempSlot in selectSlotList)
			{
				var dist = (transform.position - tempSlot.transform.position).sqrMagnitude;

				// Because this is a running minimum, a slot can be lit and then dimmed later in
				// the same pass when a nearer one follows, and only the final winner stays
				// highlighted.
				if (dist < prevDist)
				{
					prevDist = dist;
					
					if (selectSlot != null)
						selectSlot.SlotSelectOffTrigger();
					
					selectSlot = tempSlot;
					
					selectSlot.SlotSelectOnTrigger();
				}
				else
				{
					tempSlot.SlotSelectOffTrigger();
				}
			}
		}
		else
		{
			selectSlot = null;
		}
	}
}
