// Stand-in for the iTween plug-in: ShakePosition only.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		// Reads only amount and time; iTween also honours delay.
		target.AddComponent<iTween>().StartCoroutine(Shake(target.transform, (Vector3)args["amount"], (float)args["time"]));
	}

	static IEnumerator Shake(Transform t, Vector3 amount, float time)
	{
		Vector3 home = t.localPosition;
		for (float end = Time.time + time; Time.time < end; )
		{
			t.localPosition = home + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), 0);
			yield return null;
		}
		t.localPosition = home;
	}
}
