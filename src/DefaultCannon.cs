using UnityEngine;

/// <summary>
/// The weapon of one kind of plane: while firing it shoots a projectile along its up axis every
/// fireInterval seconds divided by that plane's fire-rate level, with that plane's damage. The RUSH
/// plane also dashes the player.
/// </summary>
public class DefaultCannon : Cannon
{
	public ESUBCANNON cannonType;
	public GameObject projectileSrc;
	public float projectileSpeed = 8f;
	public float projectileLiveTime = 1f;
	public float fireInterval = 0.25f;
	public float rushDuration = 0.5f;

	private float nextFireTime;

	void Update()
	{
		if (!isFiring || Time.time < nextFireTime)
			return;

		// Fire rate: the interval is divided by the plane's fire-rate level.
		nextFireTime = Time.time + fireInterval / PlayerInfo.Instance.GetSubCannonData(cannonType).level_fireNum;
		Fire();
	}

	void Fire()
	{
		if (cannonType == ESUBCANNON.RUSH)
		{
			Submarine.Instance.isRushInvincible = true;
			Submarine.Instance.RushOn(rushDuration);
			// A second rush must not start before the first has restored the speed cap.
			nextFireTime = Mathf.Max(nextFireTime, Time.time + rushDuration + 0.1f);
		}

		GameObject obj = Instantiate(projectileSrc, transform.position, transform.rotation);
		obj.GetComponent<Projectile>().cannonType = cannonType;
		obj.GetComponent<Rigidbody2D>().velocity = transform.up * projectileSpeed;
		Destroy(obj, projectileLiveTime);
	}

	public override void FireStop()
	{
		base.FireStop();

		if (cannonType == ESUBCANNON.RUSH)
			Submarine.Instance.isRushInvincible = false;
	}
}
