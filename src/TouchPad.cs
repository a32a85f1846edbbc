/*
 * A virtual joystick. The first pointer to press the pad starts firing, and its local position
 * moves the knob image within a fixed radius and sets the control vector, direction and strength.
 * Every physics step pushes the player along that direction, or the opposite one when isReverse is
 * set. When the owning pointer lifts, firing stops and Reset recentres the knob and zeroes the
 * outputs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchPad : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler 
{
	/// <summary>
	/// -99 means no finger owns the pad, and other pointers are ignored until the owning finger
	/// lifts.
	/// </summary>
	private int touchID = -99;
	
	private Canvas rootCanvas;

	private Image centerCircle;
	private Image outCircle;
	
	/// <summary>
	/// Radius of the pad in its local units; any touch beyond it is clamped to the edge.
	/// </summary>
	private float radius;
	private float resultDist; 
	
	// 반환 값들
	public Vector3 ControlVector { get; private set; }
	public Vector3 ControlNormalizeVector { get; private set; }
	public float ControlStrength { get; private set; }
	
	/// <summary>
	/// This defaults to true, so the push goes opposite to the drag unless the flag is cleared, for
	/// example by TempSettingPopup's toggle.
	/// </summary>
	public bool isReverse = true;

	public Submarine player;
	
	void Awake()
	{
		rootCanvas = GetComponentInParent<Canvas>();
		centerCircle = transform.FindChild("CenterCircle").GetComponent<Image>();
		outCircle = transform.FindChild("OutCircle").GetComponent<Image>();

		radius = 125f;
	}


	public void OnPointerDown(PointerEventData eventData)
	{
		if (touchID != -99)
			return;

		touchID = eventData.pointerId;
		player.FireStart();
		SetInCircle(eventData.position);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (touchID != eventData.pointerId)
			return;

		player.FireStop();
		Reset();
	}

	public void OnDrag(PointerEventData eventData)
	{

		if (touchID != eventData.pointerId)
			return;

		SetInCircle(eventData.position);
	}

	public void Reset()
	{
		touchID = -99;
		
		outCircle.transform.localPosition = Vector3.zero;
		ControlVector = Vector3.zero;
		ControlNormalizeVector = Vector3.zero;
		ControlStrength = 0f;
	}


	private void SetInCircle(Vector2 screenPos)
	{
		Vector2 posVec = Vector2.zero;
		// Overlay canvases need a null camera for this conversion, and other render modes use the
		// canvas camera. If the point cannot be mapped, nothing is updated.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform,
			                                                            screenPos, 
			                                                            rootCanvas.renderMode 
			                                                                == RenderMode.ScreenSpaceOverlay 
			                                                                ? null : rootCanvas.worldCamera,
			                                                            out posVec))
		{

			resultDist = posVec.magnitude;

			// Example: a touch at local (300, 0) is farther than 125, so both vectors become (1,
			// 0), strength is 1 and the knob sits at (125, 0). A touch at (50, 0) gives
			// ControlVector (0.4, 0) and strength 0.4.
			if (resultDist > radius)
			{
				posVec.Normalize();
				ControlVector = posVec;
				ControlNormalizeVector = posVec;
				ControlStrength = 1f;

				posVec *= radius;
			}
			else
			{
				ControlVector = posVec / radius;
				ControlNormalizeVector = posVec.normalized;
				ControlStrength = resultDist / radius;
			}

			outCircle.transform.localPosition = posVec;
		}
	}

	void FixedUpdate()
	{
		if (touchID == -99)
			return;

		// Only the unit direction is applied, so ControlStrength does not scale the force.
		player.AddForce(isReverse ? -ControlNormalizeVector : ControlNormalizeVector);

	}
}
