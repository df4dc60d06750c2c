/*
 * Adds a ShakeThis extension that passes amount and time to iTween.ShakePosition in the Hashtable
 * form iTween reads.
 */
using UnityEngine;
using System.Collections;

public static class GameObjectExtensionsClass
{
	public static void ShakeThis(this GameObject gameObject, Vector3 force, float time){
		Hashtable hashtable = new Hashtable ();
		hashtable.Add ("amount", force); 
		hashtable.Add ("time", time); 	  
		iTween.ShakePosition (gameObject, hashtable);
	}
}
