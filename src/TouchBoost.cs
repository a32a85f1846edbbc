/*
 * Steers the submarine toward the touched world point. The first pointer down takes its id and
 * starts firing, and drags move the target. Each physics step pushes the player along the unit
 * vector from its position toward that target. When the same pointer lifts, firing stops and the
 * state is cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchBoost : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	public Submarine player;
	/// <summary>
	/// -99 means no pointer is active, and any other finger is ignored while one is held.
	/// </summary>
	private int pointerId = -99;
	private Camera mainCamera;
	private Vector3 screenToWorldPosition = Vector3.zero;

	public Vector2 ControlDirNormalize { get; private set; }
		
	void Awake()
	{
		mainCamera = Camera.main;
	}
	
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if (pointerId != -99)
			return;
		
		pointerId = eventData.pointerId;
		
		var screenPos = eventData.position;
		screenToWorldPosition = mainCamera.ScreenToWorldPoint(screenPos);
		// Zeroing z keeps the camera depth out of the direction before it is normalized and cut
		// down to a Vector2.
		screenToWorldPosition.z = 0f;
		ControlDirNormalize = (screenToWorldPosition - player.transform.position).normalized;
		player.FireStart();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (eventData.pointerId != pointerId)
			return;
		
		var screenPos = eventData.position;
		screenToWorldPosition = mainCamera.ScreenToWorldPoint(screenPos);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (eventData.pointerId != pointerId)
			return;

		player.FireStop();
		Reset();
	}

	private void Reset()
	{
		pointerId = -99;
		screenToWorldPosition = Vector3.zero;
		ControlDirNormalize = Vector2.zero;
	}


	void FixedUpdate()
	{
		if (pointerId == -99)
			return;

		ControlDirNormalize = (screenToWorldPosition - player.transform.position).normalized;

		// The direction is normalized again because the Vector2 conversion drops z, which can
		// leave the stored direction shorter than one unit.
		player.AddForce(ControlDirNormalize.normalized);
	}
}
