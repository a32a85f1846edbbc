/*
 * Steps through tutorial pages in order. Enabling shows the first page, and each NextTutorialOn
 * hides the current page, re-enables the first plane grid slot's button and shows the next page,
 * disabling that button again on step 3. After the last page the object deactivates itself.
 */
using UnityEngine;

public class UI_TutorialsManager : MonoBehaviour
{
    public GameObject[] tutorials;

    private int number;

    private void OnEnable()
    {
        // Reset on each enable, so reopening the tutorial starts again from the first page.
        number = 0;
        if (tutorials.Length > 0)
        {
            tutorials[number].SetActive(true);
        }
    }

    public void NextTutorialOn()
    {
        tutorials[number].SetActive(false);

        // Requires UIManager's planeGrid to have at least one slot.
        if (!UIManager.Instance.planeGrid.slotList[0].myButton.enabled)
        {
            UIManager.Instance.planeGrid.slotList[0].myButton.enabled = true;
        }


        if (tutorials.Length > number + 1)
        {
            number++;

            // For example, moving from page 2 to page 3 shows page 3 with slot 0's button
            // disabled; the next call turns it back on.
            if (number == 3)
            {
                UIManager.Instance.planeGrid.slotList[0].myButton.enabled = false;
            }

            tutorials[number].SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

    }
}
