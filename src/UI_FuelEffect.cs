/*
 * Flies a fuel icon from its spawn position to UIManager's target over duration seconds, with
 * animCurve shaping the motion. It then adds 4 fuel to the player, plays the gauge particle and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class UI_FuelEffect : MonoBehaviour
{
	public AnimationCurve animCurve;
	public float totalTime = 0.0f;
	public float duration = 1.5f;
	
	private RectTransform myRectTrans;

	void Awake()
	{
		myRectTrans = transform as RectTransform;
	}

	void OnEnable()
	{
		StartCoroutine(GoFuelGauge());
	}

	IEnumerator GoFuelGauge()
	{
		// Waiting one frame means a position set right after instantiation is picked up as the
		// start point.
		yield return null;
		// 처음 위치
		var fromPos = myRectTrans.anchoredPosition3D;
		// 도착 위치
		var toPos = UIManager.Instance.target.anchoredPosition3D;
		
		while(true)
		{
			totalTime += Time.deltaTime;
			// Example: with duration 1.5, after 0.75 s the ratio is 0.5, and the curve's value at
			// 0.5 decides how far along the icon is.
			var ratio = Mathf.Clamp01(totalTime / duration);
			var realRatio = animCurve.Evaluate(ratio);
			
			myRectTrans.anchoredPosition3D = Vector3.Lerp(fromPos,toPos,realRatio);
		
			if (ratio >= 1f)
				break;
			
			yield return null;
		}

		GameManager.Instance.player.AddFuel(4f);
		UIManager.Instance.FuelGaugeParticle();
		Destroy(gameObject);
	
	}
}
