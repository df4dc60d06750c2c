using UnityEngine;

public class RoadManagerScript : MonoBehaviour 
{
	public static RoadManagerScript rm;

	public GameObject[] roadParts;

	void Awake()
	{
		rm = this;
	}

	public void GenerateNewRoad()
	{
		// Only the final pass does work.
		for(int i = 0; i < roadParts.Length; i++)
		{
			if(i == (roadParts.Length-1))
			{
				Vector3 newpos = roadParts[i].transform.position;
				// 63 is the distance the last segment is moved ahead.
				newpos.y += 63;

				roadParts[i].transform.position = newpos;
				GameObject moved = roadParts[i];

				// Rotates the array so the moved segment becomes index 0 and the others shift up.
				System.Array.Copy(roadParts, 0, roadParts, 1, i);
				roadParts[0] = moved;
			}
		}
	}
}
