using UnityEngine;

/// <summary>
/// Moves an enemy once Enemy starts it: a FOLLOW enemy heads for the player, the others sway from
/// side to side around where they started.
/// </summary>
public class EnemyMove : MonoBehaviour
{
    public float speed = 1.5f;
    public float swayWidth = 0.5f;

    private Enemy enemy;
    private bool isMoving;
    private Vector3 startPos;
    private float moveTime;
    private float direction = 1f;

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    /// <summary>
    /// A new spawn waits for StartMove and picks which way it sways first.
    /// </summary>
    public void SpawnSetting()
    {
        isMoving = false;
        direction = Random.value < 0.5f ? -1f : 1f;
    }

    public void StartMove()
    {
        startPos = transform.position;
        moveTime = 0f;
        isMoving = true;
    }

    public void StopMove()
    {
        isMoving = false;
    }

    void Update()
    {
        if (!isMoving)
            return;

        if (enemy.myEnemyType == EENEMYTYPE.FOLLOW)
        {
            Vector3 target = GameManager.Instance.player.transform.position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
        else
        {
            moveTime += Time.deltaTime;
            transform.position = startPos + new Vector3(direction * swayWidth * Mathf.Sin(moveTime * speed), 0f, 0f);
        }
    }
}
