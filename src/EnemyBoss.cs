using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A boss's own death: it shakes while its death effect plays, vanishes, then turns itself off
/// so the pool can reuse it.
/// </summary>
public class EnemyBoss : MonoBehaviour
{
    public float dieDuration = 1.5f;

    private Enemy enemy;

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    public void Die()
    {
        // Not after game over: a boss left alive dies then too, and the title track must stay.
        if (PlayerInfo.Instance.myData.isMusicOn && GameManager.Instance.isGameStart)
        {
            BGMManager.Instance.CrossFadeBGM("bgm_ingame_normal", 0.3f);
        }
        StartCoroutine(DieCoroutine());
    }

    IEnumerator DieCoroutine()
    {
        AudioManager.Instance.PlaySFX("enemy_die");
        transform.DOShakePosition(dieDuration, 0.2f);

        yield return new WaitForSeconds(dieDuration);

        foreach (var render in enemy.spriteRenderer)
            if (render)
                render.enabled = false;

        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }
}
