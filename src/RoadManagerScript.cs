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
		// Only the final pass does work; needs at least three parts.
		for(int i = 0; i < roadParts.Length; i++)
		{
			if(i == (roadParts.Length-1))
			{
				Vector3 newpos = roadParts[i].transform.position;
				// 63 is the distance the last segment is moved ahead.
				newpos.y += 63;

				roadParts[i].transform.position = newpos;
				GameObject duplic12 = roadParts[i-1];
				GameObject duplic1 = roadParts[i-2];

				// Rotates the array so the moved segment becomes index 0 and the other two shift
				// up.
				roadParts[0] = roadParts[i];
				roadParts[1] = duplic1;
				roadParts[2] = duplic12;
			}
		}
	}
}
