/*
 * Turns touch input into steering and game flow. Finger handlers turn each touch into a world
 * point at depth 10 and store it in fingerpos, and Update lerps the car's x toward that point
 * while the car is alive. The first finger down starts the race and spawning, and a finger down
 * after a crash restarts the car. Taps only act while timeScale is zero, and Escape quits.
 */
using UnityEngine;

public class InputManagerScript : MonoBehaviour 
{
	public bool fingerOnScreen;
	public GameObject car;
	public float smooth;

	[HideInInspector] public Vector3 fingerpos;

	public bool startRace;

	public static InputManagerScript im;

	void Awake()
	{
		im = this;
		startRace = false;
	}

	void Update()
	{
			if(!CarScript.carscript.isDead )
			{
				Vector3 pos = new Vector3(fingerpos.x, car.transform.position.y, 0);
				// Each frame covers smooth times deltaTime of the remaining gap; for example,
				// smooth 5 at 0.02 seconds covers 10 percent of it.
				car.transform.position = Vector3.Lerp(car.transform.position, pos, smooth * Time.deltaTime);
			}

		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			Application.Quit();
		}
	}

	#region Gestures

	private void OnTap (TapGesture gesture) 
	{	
			// If game is in break mode, unpause and....
			if (Time.timeScale == 0)
			{
													
					if(gesture.Selection.name == "Facebook")
					{
						
					}				
					else if(gesture.Selection.name == "Twitter")
					{			
							
					}
					else
					{			
							// ..Start game		
							Time.timeScale = 1;

							if(!startRace)
							{
								startRace = true;					
								GlobalManagerScript.gm.StartAnimations();
							}

							// Speed is 0 only after StopCar, so the popup is hidden only when
							// resuming after a crash.
							if(CarScript.carscript.speed == 0)
							{
								GlobalManagerScript.gm.gameOverPopUp.SetActive(false);
							}

							fingerOnScreen = true;
					}
			}
	}	

	private void OnFingerDown (FingerDownEvent e)
	{
		// Finger presses are ignored while timeScale is 0, and OnTap handles that paused state.
		if(Time.timeScale > 0)
		{		

			if(!startRace)
			{
				// Setting gameStart lets GlobalManagerScript.Update begin spawning enemies.
				startRace = true;

				CarScript.carscript.speed = CarScript.carscript.speedstart;
				InterfaceScript.interfacescript.ShowInterface();

				GlobalManagerScript.gm.gameStart = true;					
				GlobalManagerScript.gm.StartAnimations();
			}


			if(CarScript.carscript.isDead)
			{
				// A crash clears gameStart, so the restart sets it again before StartCar restores
				// the car.
				CarScript.carscript.isDead = false;
				GlobalManagerScript.gm.gameStart = true;

				Time.timeScale = 1;

				CarScript.carscript.StartCar();					
				CarScript.carscript.speed = CarScript.carscript.speedstart;
				InterfaceScript.interfacescript.ShowInterface();
				GlobalManagerScript.gm.gameOverPopUp.SetActive(false);
			}
			
			fingerOnScreen = true;
			
			// z of 10 is the depth in front of the camera at which the screen point is converted.
			fingerpos = Camera.main.ScreenToWorldPoint (new Vector3 (e.Position.x, e.Position.y, 10));
		}
	}			

	private void OnFingerUp (FingerUpEvent e)
	{
			fingerOnScreen = false;
			
			fingerpos = Camera.main.ScreenToWorldPoint (new Vector3 (e.Position.x, e.Position.y, 10) );
	}

	private void OnFingerMove(FingerMotionEvent e)
	{	
			if(!CarScript.carscript.isDead )
			{
					// The target only follows the finger while fingerOnScreen is set; it is set on
					// down or tap and cleared on OnFingerUp.
					if (fingerOnScreen)
					{
							fingerpos = Camera.main.ScreenToWorldPoint (new Vector3 (e.Position.x, e.Position.y, 10f));
					}
			}
	}

	private void OnFingerStationary(FingerMotionEvent e)
	{			
			if(!CarScript.carscript.isDead)
			{
					if (fingerOnScreen)
					{
							fingerpos = Camera.main.ScreenToWorldPoint (new Vector3 (e.Position.x, e.Position.y, 10f));
					}
			}
	}

	#endregion
}
