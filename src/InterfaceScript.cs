/*
 * Shows, hides and refreshes the score and speed HUD from CarScript's singleton values; Awake
 * hides it until a race starts.
 */
using UnityEngine;
public class InterfaceScript : MonoBehaviour 
{
	public static InterfaceScript interfacescript;

	public GameObject gbScore;
	public GameObject gbVitesse;

	public tk2dTextMesh score;
	public tk2dTextMesh vitesse;

	void Awake()
	{
		interfacescript = this;
		HideInterface ();
	}

	public void ShowInterface()
	{
		gbScore.SetActive (true);
		gbVitesse.SetActive (true);

		RefreshSpeed ();
		RefreshScore ();
	}

	public void HideInterface()
	{
		gbScore.SetActive (false);
		gbVitesse.SetActive (false);
	}

	public void RefreshScore()
	{
		score.text = "Score: " + CarScript.carscript.score;
	}

	public void RefreshSpeed()
	{
		// The speed is floored and 250 is added, so a speed of 10.7 shows "Speed: 260 km/h.".
		int newspeed = Mathf.FloorToInt (CarScript.carscript.speed) + 250;
		vitesse.text = "Speed: "+newspeed + " km/h.";
	}
}
