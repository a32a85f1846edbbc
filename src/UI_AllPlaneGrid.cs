/*
 * Builds the plane selection screen: one grid slot for each entry of PlayerInfo.cannonSortList,
 * plus fixed equip slots (planeSelectSlots) that show myData.subEquip. Clicking an equip slot
 * starts a selection mode in which owned, unequipped planes can be picked and the plane already in
 * that slot can be removed. Select and UnSelect write subEquip, save, and end the mode.
 * selectedSlotNum is the equip slot being edited, or -1 when none is. After each refresh the play
 * button is enabled only if a usable equip slot holds a cannon, and slot3Obj is shown only when
 * more than three cannons can be equipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_AllPlaneGrid : MonoBehaviour
{
    public GameObject planeSlotSrc;
    public UI_AllPlaneSelectSlot[] planeSelectSlots;
    public Transform[] blanksTrans;

    private UpgradeScene upgradeScene;

    [SerializeField]
    private GameObject slot3Obj;
    [SerializeField]
    private GameObject slot3InActiveObj;

    public List<UI_AllPlaneSlot> slotList = new List<UI_AllPlaneSlot>();

    public int selectedSlotNum = -1;

    private void Awake()
    {
        upgradeScene = GetComponentInParent<UpgradeScene>();

        // Grid slots are created once, in cannonSortList order, and each receives back-references
        // to this grid and the parent scene; with no planeSlotSrc no slots are created.
        for (int i = 0; i < PlayerInfo.Instance.cannonSortList.Count; i++)
        {
            if (planeSlotSrc != null)
            {
                var obj = Instantiate(planeSlotSrc, transform);
                if (obj != null)
                {
                    obj.transform.localScale = Vector3.one;
                    var slot = obj.GetComponent<UI_AllPlaneSlot>();
                    if (slot)
                    {
                        slot.SetPlane(PlayerInfo.Instance.cannonSortList[i]);
                        slotList.Add(slot);
                        if (upgradeScene != null)
                        {
                            slot.upgradeScene = upgradeScene;
                        }
                        slot.planeGrid = this;
                    }
                }
            }
        }

        // The blank placeholders are moved after the new slots so that they stay at the end of the
        // layout.
        foreach (var blank in blanksTrans)
        {
            blank.SetAsLastSibling();
        }

        for (int i = 0; i < planeSelectSlots.Length; i++)
        {
            // Equip slots past subCanEquipCount show NONE_END. For example, with a count of 3,
            // slots 0 to 2 show their saved values and slot 3 shows empty, although its subEquip
            // entry is left unchanged.
            if (PlayerInfo.Instance.myData.subCanEquipCount - 1 >= i)
            {
                planeSelectSlots[i].SetSelectSlot(PlayerInfo.Instance.myData.subEquip[i]);
            }
            else
            {
                planeSelectSlots[i].SetSelectSlot(ESUBCANNON.NONE_END);
            }
        }
    }

    /// <summary>
    /// Slot entrances are staggered: the first starts at 0.2 s and each later one 0.07 s after the
    /// previous, so the fifth starts at 0.48 s.
    /// </summary>
    public void OnEnable()
    {
        float delay = 0.2f;
        foreach (var slot in slotList)
        {
            slot.On(delay);
            delay += 0.07f;
        }

        // Selection marks are applied a frame later, after the slots' own OnEnable has hidden
        // them.
        StartCoroutine(EnableNextFrame());

        if (PlayerInfo.Instance.myData.subCanEquipCount <= 3)
        {
            slot3Obj.SetActive(false);
            slot3InActiveObj.SetActive(true);
        }
        else
        {
            slot3Obj.SetActive(true);
            slot3InActiveObj.SetActive(false);
        }
    }

    private IEnumerator EnableNextFrame()
    {
        yield return null;
        SelectedCheck();
    }

    /// <summary>
    /// Marks every plane that appears in any of the first four subEquip entries, whatever
    /// subCanEquipCount is, so subEquip must have at least four elements.
    /// </summary>
    public void SelectedCheck()
    {
        ESUBCANNON[] equip = PlayerInfo.Instance.myData.subEquip;
        foreach (var slot in slotList)
        {
            if (slot.myCannonType == equip[0] || slot.myCannonType == equip[1] || slot.myCannonType == equip[2] || slot.myCannonType == equip[3])
            {
                slot.ThisSelect();
            }
            else
            {
                slot.ThisUnSelect();
            }
        }

        PlayButtonCanCantCheck();

        if (PlayerInfo.Instance.myData.subCanEquipCount <= 3)
        {
            slot3Obj.SetActive(false);
            slot3InActiveObj.SetActive(true);
        }
        else
        {
            slot3Obj.SetActive(true);
            slot3InActiveObj.SetActive(false);
        }
    }

    /// <summary>
    /// Works like SelectedCheck but first calls ThisHaveCheck on each slot, so that ownership
    /// changes show up.
    /// </summary>
    public void SlotRefresh()
    {
        ESUBCANNON[] equip = PlayerInfo.Instance.myData.subEquip;
        foreach (var slot in slotList)
        {
            slot.ThisHaveCheck();
            if (slot.myCannonType == equip[0] || slot.myCannonType == equip[1] || slot.myCannonType == equip[2] || slot.myCannonType == equip[3])
            {
                slot.ThisSelect();
            }
            else
            {
                slot.ThisUnSelect();
            }
        }

        PlayButtonCanCantCheck();

        if (PlayerInfo.Instance.myData.subCanEquipCount <= 3)
        {
            slot3Obj.SetActive(false);
            slot3InActiveObj.SetActive(true);
        }
        else
        {
            slot3Obj.SetActive(true);
            slot3InActiveObj.SetActive(false);
        }
    }

    /// <summary>
    /// Only the first subCanEquipCount entries count. For example, with a count of 2 and subEquip
    /// [NONE_END, NONE_END, X, …], the play button is turned off.
    /// </summary>
    private void PlayButtonCanCantCheck()
    {
        ESUBCANNON[] equip = PlayerInfo.Instance.myData.subEquip;
        int equipCount = PlayerInfo.Instance.myData.subCanEquipCount;
        bool hasEquip = false;
        for (int i = 0; i < equipCount; i++)
        {
            if (equip[i] != ESUBCANNON.NONE_END)
            {
                hasEquip = true;
                break;
            }
        }

        if (hasEquip)
        {
            UIManager.Instance.UpgradeScenePlayButtonOn();
        }
        else
        {
            UIManager.Instance.UpgradeScenePlayButtonOff();
        }
    }

    /// <summary>
    /// The equip slot edited before is rewired to reopen selection and its cancel button is hidden;
    /// the current slot's button is rewired to close the mode. In the grid, owned and unequipped
    /// planes become pickable, the plane already in the edited slot gets cancel mode, and planes
    /// that are unowned or equipped elsewhere are turned off. The tutorial advances on every call.
    /// </summary>
    public void SelectedModeOn(int num)
    {
        AudioManager.PlayButtonClick();
        UIManager.Instance.NextTutorials();

        if (selectedSlotNum != num && selectedSlotNum != -1)
        {
            var prevSlot = planeSelectSlots[selectedSlotNum];
            prevSlot.myButton.onClick.RemoveAllListeners();
            // prevSlot is a local, so the lambda keeps using that slot's myNum after
            // selectedSlotNum changes.
            prevSlot.myButton.onClick.AddListener(() => SelectedModeOn(prevSlot.myNum));
            prevSlot.cancelButton.SetActive(false);
        }

        selectedSlotNum = num;
        ESUBCANNON[] equip = PlayerInfo.Instance.myData.subEquip;

        planeSelectSlots[selectedSlotNum].myButton.onClick.RemoveAllListeners();
        planeSelectSlots[selectedSlotNum].myButton.onClick.AddListener(SelectedModeOff);
        planeSelectSlots[selectedSlotNum].cancelButton.SetActive(true);

        foreach (var slot in slotList)
        {
            if (PlayerInfo.Instance.GetSubCannonHave(slot.myCannonType))
            {
                if (slot.myCannonType != equip[0] && slot.myCannonType != equip[1] && slot.myCannonType != equip[2] && slot.myCannonType != equip[3])
                {
                    slot.SelectedModeOn();
                }
                else if (slot.myCannonType == equip[selectedSlotNum])
                {
                    slot.EquipCancelModeOn();
                }
                else
                {
                    slot.SelectedModeOff(false);
                }
            }
            else
            {
                slot.SelectedModeOff(false);
            }
        }
    }

    /// <summary>
    /// Turns off every grid slot's selection state and resets every equip button to reopen its own
    /// slot, then redraws the selection marks through SlotRefresh.
    /// </summary>
    public void SelectedModeOff()
    {
        AudioManager.PlayButtonClick();

        foreach (var slot in slotList)
        {
            slot.SelectedModeOff(true);
        }

        foreach (var selectSlot in planeSelectSlots)
        {
            var currentSlot = selectSlot;
            currentSlot.myButton.onClick.RemoveAllListeners();
            currentSlot.myButton.onClick.AddListener(() => SelectedModeOn(currentSlot.myNum));
            currentSlot.cancelButton.SetActive(false);
        }

        SlotRefresh();
    }

    /// <summary>
    /// Ignored unless an equip slot is being edited. selectedSlotNum is cleared before
    /// SelectedModeOff so that the next click starts fresh; UnSelect follows the same steps but
    /// stores NONE_END.
    /// </summary>
    public void Select(UI_AllPlaneSlot slot)
    {
        if (selectedSlotNum == -1) return;

        planeSelectSlots[selectedSlotNum].SetSelectSlot(slot.myCannonType);
        PlayerInfo.Instance.myData.subEquip[selectedSlotNum] = slot.myCannonType;
        PlayerInfo.Instance.SaveData();
        selectedSlotNum = -1;
        SelectedModeOff();
    }

    public void UnSelect(UI_AllPlaneSlot slot)
    {
        if (selectedSlotNum == -1) return;

        planeSelectSlots[selectedSlotNum].SetSelectSlot(ESUBCANNON.NONE_END);
        PlayerInfo.Instance.myData.subEquip[selectedSlotNum] = ESUBCANNON.NONE_END;
        PlayerInfo.Instance.SaveData();
        selectedSlotNum = -1;
        SelectedModeOff();
    }
}
