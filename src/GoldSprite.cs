/*
 * On each enable, shows the x2 coin sprite when the player's coin-doubling flag is set, otherwise
 * the normal coin sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldSprite : MonoBehaviour
{
	public Image img;
	public Sprite gold;
	public Sprite x2Gold;
	
	void OnEnable()
	{
		if (PlayerInfo.Instance.myData.isCoinX2)
		{
			img.sprite = x2Gold;
		}
		else
		{
			img.sprite = gold;
		}
	}
}
