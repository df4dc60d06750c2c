/*
 * Snaps the object to a screen corner at start. Each flag picks that axis's far screen edge or
 * zero, and the point is converted to world space while the object keeps its own z.
 */
using UnityEngine;

public class PlacementUIScript : MonoBehaviour {

	public bool screenWidth;
	public bool screenHeight;

	void Start()
	{
		Vector2 pos;
		if (screenWidth)
			pos.x = Screen.width;
		else
			pos.x = 0;
		
		if (screenHeight)
			pos.y = Screen.height;		
		else
			pos.y = 0;

		pos = Camera.main.ScreenToWorldPoint(pos);
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);

	}	
}
