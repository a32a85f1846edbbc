using UnityEngine;

/// <summary>
/// A shot from a DefaultCannon: the first live enemy it reaches takes the damage of the plane that
/// fired it.
/// </summary>
public class Projectile : MonoBehaviour
{
	public ESUBCANNON cannonType;

	void OnTriggerEnter2D(Collider2D col)
	{
		EnemyHealth enemyHealth = col.GetComponent<EnemyHealth>();
		// A dying enemy's collider is already off; it takes no more hits.
		if (enemyHealth == null || col.enabled == false)
			return;

		enemyHealth.HitMe(PlayerInfo.Instance.GetSubCannonDamage(cannonType));
		Destroy(gameObject);
	}
}
