using UnityEngine;

/// <summary>
/// Keeps the camera offsetY from the target's height as the target climbs. It never follows it
/// back down, so the height that score, spawning and recycling read only grows.
/// </summary>
public class CameraFollowTarget : MonoBehaviour
{
    public Transform target;
    public float offsetY = -1f;

    private Vector3 startPos;

    void Awake()
    {
        startPos = transform.position;
    }

    void LateUpdate()
    {
        float targetY = target.position.y + offsetY;
        if (targetY > transform.position.y)
        {
            transform.position = new Vector3(transform.position.x, targetY, transform.position.z);
        }
    }

    public void Reset()
    {
        transform.position = startPos;
    }
}
