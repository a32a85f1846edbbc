/*
 * Loops the sprite's colour through eight fixed colours every five seconds. The Awake table feeds
 * myColor.LerpArray each frame, so the colour blends from red toward grey. It then snaps back to
 * the first colour when the timer wraps.
 */
using System.Collections;
using UnityEngine;

public class ColorTest : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    Color[] colors;
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // The order is the gradient order, because LerpArray blends only neighbouring entries from
        // index 0 to index 7.
        colors = new Color[8];
        colors[0] = myColor.GetColor(228, 0, 18);
        colors[1] = myColor.GetColor(255, 127, 0);
        colors[2] = myColor.GetColor(255, 194, 0);
        colors[3] = myColor.GetColor(2, 165, 2);
        colors[4] = myColor.GetColor(58, 232, 232);
        colors[5] = myColor.GetColor(20, 98, 224);
        colors[6] = myColor.GetColor(116, 0, 206);
        colors[7] = myColor.GetColor(89, 89, 89);
    }
    void OnEnable()
    {
        StartCoroutine(ColorChange());
    }

    IEnumerator ColorChange()
    {
        float totalTime = 0;
        float duration = 5;

        while (true)
        {
            totalTime += Time.deltaTime;
            if (totalTime >= duration)
            {
                // Subtracting instead of zeroing keeps the time past the wrap, so 5.02 becomes
                // 0.02 and the ratio stays between 0 and just under 1.
                totalTime -= duration;
            }
            float ratio = totalTime / duration;
            spriteRenderer.color = myColor.LerpArray(ratio, colors);
            yield return null;
        }
    }

}
