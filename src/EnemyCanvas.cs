using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The health bar above an enemy.
/// </summary>
public class EnemyCanvas : MonoBehaviour
{
    public Image hpBarImage;

    public void SetHpBar(float ratio)
    {
        hpBarImage.fillAmount = ratio;
    }
}
