using UnityEngine;

/// <summary>
/// The pooled fuel pickup: touching the player sends fuel effects to the gauge, each adding fuel
/// when it arrives, and the item goes back to its pool.
/// </summary>
public class FuelItem : MonoBehaviour
{
    public int fuelEffectCount = 3;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Submarine>() == null)
            return;

        for (int i = 0; i < fuelEffectCount; i++)
        {
            UIManager.Instance.GenerationFuelEffect(transform.position);
        }

        gameObject.SetActive(false);
    }
}
