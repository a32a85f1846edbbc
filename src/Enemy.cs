/*
 * Drives one pooled enemy's lifecycle. Each OnEnable restores visuals and collider, takes the
 * spawn manager's current tint and starts two watchers: one starts EnemyMove once the enemy nears
 * the top of the screen, and the other deactivates it after it falls far below. Death comes
 * through Die, called from EnemyHealth, or GameOverDie, called from the spawn manager, and the
 * isDie flag lets only the first of these run per activation. Non-boss deaths hide the sprites,
 * play the death object's animation and then deactivate the object so the pool can reuse it;
 * bosses hand death to EnemyBoss.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Enemy : MonoBehaviour 
{
    [HideInInspector]
    public Transform transform;

    protected EnemyHealth enemyHealth;

    private EnemyMove myMove;
    public EENEMYTYPE myEnemyType;
    public SpriteRenderer[] spriteRenderer;
    public Collider2D myCollider2D;
    public GameObject dieDirectionObj;

    private bool isDie;

    public int takeSlotNum = 1;

    protected virtual void Awake()
    {
        enemyHealth = GetComponent< EnemyHealth >();
        myMove = GetComponent< EnemyMove >();
        transform = GetComponent< Transform >();
        spriteRenderer = GetComponentsInChildren< SpriteRenderer >();
    }

    /// <summary>
    /// Runs on every reuse from the pool, so it undoes what Die and GameOverDie changed: it
    /// re-enables renderers, resets their scale, re-enables the collider, hides the death effect
    /// and clears isDie.
    /// </summary>
    protected virtual void OnEnable()
    {
        StartCoroutine(CheckStartMoveOn());
        if (spriteRenderer != null)
            foreach (var render in spriteRenderer)
                if (render)
                {
                    render.enabled = true;
                    render.transform.localScale = Vector3.one;
                }

        if (myCollider2D)
            myCollider2D.enabled = true;

        if (dieDirectionObj)
            dieDirectionObj.SetActive(false);

        // The tint comes from EnemySpawnManager.currColor, which ColorCheck updates with camera
        // height; EnemyHealth later lerps from this same colour toward white as health drops.
        foreach (var render in spriteRenderer)
            if (EnemySpawnManager.Instance != null && render)
                render.color = EnemySpawnManager.Instance.currColor;

        StartCoroutine(CheckDownCamera());
        isDie = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Submarine>())
            Submarine.Instance.HitAfterInvincible();
    }

    public void SpawnSetting()
    {
        if (myMove != null)
            myMove.SpawnSetting();
    }

    public void SetHp(float maxHp)
    {
        enemyHealth.SetHp(maxHp);
    }

    /// <summary>
    /// Polls every 0.3 s at a point 1.5 units below the enemy. Movement starts once that point is
    /// at or below the top pixel row of the main camera, and the coroutine then ends.
    /// </summary>
    IEnumerator CheckStartMoveOn()
    {
        yield return null;

        WaitForSeconds wait = new WaitForSeconds(0.3f);

        Camera cashCamera = Camera.main;

        while (true)
        {
            Vector2 worldToScreenPos = cashCamera.WorldToScreenPoint(transform.position + new Vector3(0, -1.5f, 0));

            if (worldToScreenPos.y > cashCamera.pixelHeight)
            {
                yield return wait;
                continue;
            }

            if (myMove)
                myMove.StartMove();

            yield break;
        }
    }

    /// <summary>
    /// Guarded by isDie, so a second call in the same activation, from here or from GameOverDie,
    /// does nothing.
    /// </summary>
    public void Die()
    {
        if (isDie)
            return;

        isDie = true;


        GameManager.Instance.ShakeCamera();

        if (myCollider2D)
            myCollider2D.enabled = false;

        if (myMove)
            myMove.StopMove();

        if (dieDirectionObj)
            dieDirectionObj.SetActive(true);

        EnemyBoss boss = GetComponent<EnemyBoss>();
        if (boss != null)
        {
            boss.Die();
        }
        else
        {
            AudioManager.Instance.PlaySFX("enemy_die");
            foreach (var render in spriteRenderer)
                if (render)
                    render.enabled = false;

            StartCoroutine(DieAnimSync());
        }
    }

    public void GameOverDie()
    {
        if (isDie)
            return;

        isDie = true;

        if (myCollider2D)
            myCollider2D.enabled = false;

        if (myMove)
            myMove.StopMove();

        StartCoroutine(GameOverDieCorou());
    }

    /// <summary>
    /// The 2.5 s delay matches GameOverSoundSync in the spawn manager, so the death effects appear
    /// when the game-over sound plays.
    /// </summary>
    IEnumerator GameOverDieCorou()
    {
        yield return new WaitForSeconds(2.5f);
		
        if (dieDirectionObj)
            dieDirectionObj.SetActive(true);

        EnemyBoss boss = GetComponent<EnemyBoss>();
        if (boss != null)
        {
            boss.Die();
        }
        else
        {
            StartCoroutine(DieAnimSync());
            foreach (var render in spriteRenderer)
                if (render)
                    render.enabled = false;
        }
    }

    /// <summary>
    /// Waits a frame after the death object is activated, then polls its Animator on layer 0 until
    /// normalizedTime reaches 1, one full play of the current state, before deactivating. With no
    /// death object it deactivates after that single frame.
    /// </summary>
    IEnumerator DieAnimSync()
    {
        yield return null;
		
        if (dieDirectionObj)
        {
            Animator anim = dieDirectionObj.GetComponent<Animator>();
            while (true)
            {
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1)
                    break;
                yield return null;
            }
        }
		
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks once a second, starting one second after enabling. An enemy more than 200 pixels
    /// below the bottom screen edge is deactivated, which also stops this coroutine.
    /// </summary>
    IEnumerator CheckDownCamera()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);

        yield return wait;

        Camera camera = Camera.main;

        while (true)
        {
            Vector2 screenPos = camera.WorldToScreenPoint(transform.position);
            if (screenPos.y + 200 < 0)
            {
                this.gameObject.SetActive(false);
            }

            yield return wait;
        }
    }
}
