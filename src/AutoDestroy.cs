/*
 * Destroys this object duration seconds after it is enabled, through Invoke.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float duration = 0.6f;

    void OnEnable()
    {
        Invoke("Die", duration);
    }

    void Die()
    {
        Destroy(gameObject);
    }
    
}
