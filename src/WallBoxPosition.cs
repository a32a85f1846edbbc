/*
 * On enable, uses the world x of the top-right screen corner to place the right wall half a unit
 * beyond the screen edge, and places the left wall at the mirrored x.
 */
using UnityEngine;

public class WallBoxPosition : MonoBehaviour
{
	public Transform rightWallTrans;
	public Transform leftWallTrans;

	void OnEnable()
	{
		var pos2D = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
		var pos = Camera.main.ScreenToWorldPoint(pos2D);
		rightWallTrans.localPosition = new Vector3(pos.x + 0.5f,0);
		leftWallTrans.localPosition = new Vector3(-pos.x - 0.5f,0);
	}
}
