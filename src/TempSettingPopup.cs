/*
 * Each time the panel is enabled, it copies the submarine's max speed and push force, the cannon's
 * projectile lifetime and the touch pad's reverse flag into input fields and a toggle. The Set
 * methods copy edited values back, and each one skips its target when that target is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempSettingPopup : MonoBehaviour 
{
	public Submarine player;
	public TouchPad pad;
	public DefaultCannon dc;

	[SerializeField]
	private InputField playerMaxSpeed;

	[SerializeField]
	private InputField playerForcePower;

	[SerializeField]
	private InputField toosacheLiveTime;

	[SerializeField]
	private Toggle controlToggle;

	void OnEnable()
	{
		if (player != null)
		{
			playerMaxSpeed.text = player.maxSpeed.ToString();
			playerForcePower.text = player.addForcePower.ToString();
		}
		if (dc) 
		{
			toosacheLiveTime.text = dc.projectileLiveTime.ToString();
		}
		if (pad)
		{
			controlToggle.isOn = pad.isReverse;
		}
	}

	public void SetPlayerMaxSpeed()
	{
		if (player != null)
		{
			// float.Parse throws a FormatException on empty or non-numeric text, so a cleared
			// field raises an exception instead of keeping the old value.
			player.maxSpeed = float.Parse(playerMaxSpeed.text);
		}
	}

	public void SetPlayerForcePower()
	{
		if (player != null)
		{
			player.addForcePower = float.Parse(playerForcePower.text);
		}	
	}

	public void SetProjectileLiveTime()
	{
		if (dc)
		{
			dc.projectileLiveTime = float.Parse(toosacheLiveTime.text);
		}	
	}

	public void SetControlToggle()
	{
		if (pad)
		{
			pad.isReverse = controlToggle.isOn;
		}
	}
}
