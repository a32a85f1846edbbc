using UnityEngine;

/// <summary>
/// Shared easing curves. outQuad eases out as 1 - (1 - t)^2: its keys' tangents (2 at the start,
/// 0 at the end) give exactly that curve.
/// </summary>
public class MyAnimationCurve : MonoBehaviour
{
    public static MyAnimationCurve Instance { get; private set; }

    public AnimationCurve outQuad = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));

    void Awake()
    {
        Instance = this;
    }
}
