/*
 * Each time it is enabled, fills contentTrans with one slot for every sub-cannon type: owned types
 * first in enum order, then unowned types greyed out with their button disabled. OnDisable
 * destroys them all, so the next enable builds a fresh list. CheckOverlap marks the slots whose
 * type matches any of the first three types passed to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SubCannonSelecter : MonoBehaviour
{
    public UI_SubCannonSlotSelecter[] mySlotSelecters;

    public GameObject slotObjSrc;
    public Transform contentTrans;
    public Transform blankTrans;

    private List<ESUBCANNON> dontHaveList = new List<ESUBCANNON>();

    private void OnEnable()
    {
        // Cleared because OnEnable runs again every time the object is re-enabled.
        dontHaveList.Clear();

        // Every ESUBCANNON value before NONE_END is a selectable cannon.
        for (int i = 0; i < (int)ESUBCANNON.NONE_END; i++)
        {
            if (PlayerInfo.Instance.GetSubCannonHave((ESUBCANNON)i))
            {
                var obj = Instantiate(slotObjSrc);
                if (obj != null)
                {
                    obj.transform.SetParent(contentTrans);
                    obj.transform.localScale = Vector3.one;
                    var slot = obj.GetComponent<UI_SubCannonSlotSelecter>();
                    if (slot)
                    {
                        slot.SetSubCannon((ESUBCANNON)i, PlayerInfo.Instance.GetSubCannonIconSprite((ESUBCANNON)i));
                        slot.mySelecter = this;
                    }
                }
            }
            else
            {
                dontHaveList.Add((ESUBCANNON)i);
            }
        }

        // The second pass puts unowned types after owned ones; for example, owning types 1 and 3
        // out of 0 to 4 gives the order 1, 3, 0, 2, 4.
        for (int i = 0; i < dontHaveList.Count; i++)
        {
            var obj = Instantiate(slotObjSrc);
            if (obj != null)
            {
                obj.transform.SetParent(contentTrans);
                obj.transform.localScale = Vector3.one;
                var slot = obj.GetComponent<UI_SubCannonSlotSelecter>();
                if (slot)
                {
                    slot.SetSubCannon(dontHaveList[i], PlayerInfo.Instance.GetSubCannonIconSprite(dontHaveList[i]));
                    slot.mySelecter = this;
                    slot.myButton.enabled = false;
                    slot.iconImage.color = new Color(0.3f, 0.3f, 0.3f);
                    slot.myImage.color = new Color(0.3f, 0.3f, 0.3f);
                    slot.myText.color = new Color(0.3f, 0.3f, 0.3f);
                }
            }
        }

        // Collects every selecter under this object after the build, for OnDisable and
        // CheckOverlap to use; the blank is moved so it stays at the end.
        mySlotSelecters = GetComponentsInChildren<UI_SubCannonSlotSelecter>();
        blankTrans.SetAsLastSibling();
    }

    private void OnDisable()
    {
        for (int i = 0; i < mySlotSelecters.Length; i++)
        {
            Destroy(mySlotSelecters[i].gameObject);
        }
    }

    /// <summary>
    /// Reads exactly indices 0 to 2, so callers must pass at least three types; pass NONE_END for
    /// unused positions.
    /// </summary>
    public void CheckOverlap(params ESUBCANNON[] cannonType)
    {
        foreach (var item in mySlotSelecters)
        {
            if (item.subcannonType == cannonType[0] || item.subcannonType == cannonType[1] || item.subcannonType == cannonType[2])
            {
                item.SetSelected();
            }
            else
            {
                item.SetUnSelected();
            }
        }
    }
}
