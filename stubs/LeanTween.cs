// Stand-in for the LeanTween plug-in: move only, kept relative to the object's parent.
using System.Collections;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	public static void move(GameObject target, Vector3 to, float time)
	{
		target.AddComponent<LeanTween>().StartCoroutine(Move(target.transform, to, time));
	}

	static IEnumerator Move(Transform t, Vector3 to, float time)
	{
		Vector3 from = t.localPosition;
		t.position = to;
		to = t.localPosition;
		for (float s = 0; s < time; s += Time.deltaTime)
		{
			t.localPosition = Vector3.Lerp(from, to, s / time);
			yield return null;
		}
		t.localPosition = to;
	}
}
