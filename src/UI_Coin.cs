/*
 * Updates the coin label whenever PlayerInfo's displayed coin value changes, and enlarges it to
 * 1.5x in that frame. The label returns to normal scale on the first frame without a change, so a
 * value that keeps counting keeps it enlarged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Coin : MonoBehaviour
{
	private Text coinText;
	/// <summary>
	/// Starts at -999, so the first frame writes the label unless the shown value is itself -999.
	/// </summary>
	private int prevCoin = -999;

	void Awake()
	{
		coinText = GetComponentInChildren<Text>();
	}

	void LateUpdate()
	{
		if (PlayerInfo.Instance.ShowCoin != prevCoin)
		{
			if (transform.localScale.x != 1.5f)
				transform.localScale = new Vector3(1.5f,1.5f,1.5f);
			// N0 adds group separators and no decimals, so 12345 shows as 12,345 in an English
			// culture.
			coinText.text = PlayerInfo.Instance.ShowCoin.ToString("N0");
		}
		else if (transform.localScale.x != 1f)
			transform.localScale = Vector3.one;

		prevCoin = PlayerInfo.Instance.ShowCoin;
	}
}
