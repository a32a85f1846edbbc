using UnityEngine;

/// <summary>
/// A plane's weapon as Submarine drives it: fires between FireStart and FireStop, and once its
/// plane's fuel is spent it stays silent for good.
/// </summary>
public class Cannon : MonoBehaviour
{
	protected bool isFiring;
	protected bool isOverFuel;

	public virtual void FireStart()
	{
		if (isOverFuel)
			return;

		isFiring = true;
	}

	public virtual void FireStop()
	{
		isFiring = false;
	}

	public void OverFuelDisable()
	{
		FireStop();
		isOverFuel = true;
	}
}
