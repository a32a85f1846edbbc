/*
 * Deactivates this object duration seconds after each enable, through a delayed Invoke.
 */
using UnityEngine;

public class AutoInActive : MonoBehaviour
{
    public float duration = 0.6f;

    void OnEnable()
    {
        Invoke("Inactive", duration);
    }

    void Inactive()
    {
        gameObject.SetActive(false);
    }
    
}
