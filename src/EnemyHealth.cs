/*
 * Tracks an enemy's hit points and mirrors them on an optional health bar and on the sprite tint.
 * When they reach zero it removes the enemy from the spawn manager's list, triggers Enemy.Die and
 * pays out coins.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour 
{
    private float myHp;

    public float myHpMax;

    public Vector3 canvasOffset;
    public GameObject enemyHpCanvasObj;
    private EnemyCanvas ec;

    private Enemy enemy;

    void Awake()
    {
        ec = GetComponentInChildren< EnemyCanvas >();
        enemy = GetComponent< Enemy >();
    }

    void OnEnable()
    {
        // Refills to the last maximum set by SetHp whenever the pooled object is reused.
        myHp = myHpMax;
    }

    public void SetHp(float maxHp)
    {
        myHpMax = maxHp;
        myHp = myHpMax;

        if(ec)
            ec.SetHpBar(myHp/myHpMax);

    }

    public void HitMe( float damage )
    {
        // A dead enemy takes no more hits, so its coins are paid once.
        if(myHp <= 0)
            return;

        myHp -= damage;
        
        // Clamped so that overkill shows an empty bar; at 25% health the tint lerp uses t = 0.75,
        // three quarters of the way to white.
        float ratio = Mathf.Clamp01( myHp / myHpMax );

        if(ec)
            ec.SetHpBar(ratio);

        foreach(var render in enemy.spriteRenderer)
            if(render)
                render.color = Color.Lerp(EnemySpawnManager.Instance.currColor, Color.white, 1 - ratio);

        DieCheck();
    }

    void DieCheck()
    {
        if(myHp <= 0)
        {
			Die();

            // The reward scales every two levels: at enemyLevel 5, 5/2+1 = 3, and 3 × 40..59 gives
            // 120..177 coins.
            int result = (EnemySpawnManager.Instance.enemyLevel / 2 + 1) * Random.Range(40, 60);
            PlayerInfo.Instance.AddCoin(result, true);
            // AddCoin doubles the saved coins itself; the tally for this run is doubled here.
            GameManager.Instance.gameGetCoin += (PlayerInfo.Instance.myData.isCoinX2) ? result * 2 : result;
		}
    }

    public void Die()
    {
        EnemySpawnManager.Instance.RemoveEnemyListMe(this.gameObject);

        enemy.Die();
	}

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + canvasOffset, 0.2f);
    }
}
