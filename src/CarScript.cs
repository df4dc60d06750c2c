/*
 * Runs the player car as a singleton: while the car is alive, it pushes its rigidbody upward until
 * the vertical velocity reaches speed. Passing WinPoint triggers adds score and raises speed, and
 * road triggers ask RoadManagerScript to recycle a road segment. Hitting an object named Enemy
 * crashes both cars, shows the game-over popup with the final score, and resets the score. It also
 * destroys the children of Enemies and clears the spawn counters in GlobalManagerScript. StartCar
 * reverses StopCar's visual and speed changes when the car is restarted.
 */
using UnityEngine;

public class CarScript : MonoBehaviour
{
	public static CarScript carscript;

	public float speed;
	public float speedmax;
	public float speedstart;

	public bool isDead;
	public int score;

	public tk2dSprite sprite;

	public GameObject PE_explosion;
	public GameObject PE_smoke;

	private Vector3 possaved;
	private float posY;
	private float deltaY;

	void Awake ()
	{
		// RefreshSpeed reads CarScript.carscript, so the singleton is assigned before that call.
		carscript = this;
		sprite = GetComponent<tk2dSprite> ();
		posY = transform.position.y;
		// The inspector speed is kept here, because StopCar sets speed to 0 and a restart copies
		// it back.
		speedstart = speed;
		InterfaceScript.interfacescript.RefreshSpeed();
	}

	void FixedUpdate ()
	{
		if (!isDead)
		{
			// Force is only added while below speed, so speed acts as a target upward velocity
			// rather than a force.
			if(rigidbody.velocity.y < speed)
				rigidbody.AddForce(new Vector3(0,4000,0) * Time.deltaTime);
		}
	}

	void OnTriggerEnter (Collider other)
	{		
		if (other.collider.name == "WinPoint") 
		{
			// Time.timeScale is below 1 only in slow motion (SlowMotionMode sets 0.2), and a point
			// then scores 10 instead of 1.
			if(Time.timeScale < 1)
				score+=10;
			else		
				score++;

			InterfaceScript.interfacescript.RefreshScore();
			// Speed rises by 1 per point until it reaches speedmax; with speedstart 10 and
			// speedmax 12, the second point brings it to 12 and later points leave it there.
			if (speed < speedmax)
			{
				speed ++;
				InterfaceScript.interfacescript.RefreshSpeed();
			}
		}

		if(other.collider.tag == "TriggerRoad")
		{
			RoadManagerScript.rm.GenerateNewRoad();
		}
	}

	void OnCollisionEnter (Collision collision)
	{		
		if (collision.gameObject.name == "Enemy") 
		{
			// CrashCar zeroes the car and stops the manager's coroutines, then CrashTarget freezes
			// the enemy and puts timeScale back to 1.
			CrashCar ();
			CrashTarget (collision.gameObject);

			GlobalManagerScript.gm.gameOverPopUp.SetActive (true);

			// The score is copied to the popup's Score text before it is reset below.
			GameObject.Find("Score").GetComponent<tk2dTextMesh>().text = ""+score;
			GameObject.Find("Score").GetComponent<tk2dTextMesh>().Commit();

			InputManagerScript.im.startRace = false;
			GlobalManagerScript.gm.gameStart = false;
			score = 0;
			InterfaceScript.interfacescript.RefreshScore();

			foreach(Transform enemy in GameObject.Find("Enemies").transform)
			{				
				Destroy(enemy.gameObject);
			}

			// AddEnemy may have been stopped by StopAllCoroutines before it cleared isAddingEnemy,
			// so both counters are reset here and spawning can begin again when gameStart returns
			// to true.
			GlobalManagerScript.gm.nbenemy = 0;
			GlobalManagerScript.gm.isAddingEnemy = false;

		}
	}

	public void StartCar()
	{
		isDead = false;
		PE_smoke.GetComponent<ParticleSystem>().Play();
		sprite.color = Color.white;
		speed = speedstart;
	}

	public void CrashCar()
	{
		StopCar ();
		isDead = true;

		// The explosion is placed one unit lower on z than the car.
		Vector3 PE_position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 1);
		Instantiate (PE_explosion, PE_position, PE_explosion.transform.rotation);

		Camera.main.gameObject.ShakeThis(new Vector3(0.2f,0.2f,0.2f), 0.1f);

		// This only stops coroutines started on the manager, such as AddEnemy; SetObstacles runs
		// on the enemy's own component.
		GlobalManagerScript.gm.StopAllCoroutines ();
	}

	public void StopCar()
	{
		PE_smoke.GetComponent<ParticleSystem>().Stop();

		speed = 0;
		// A black sprite marks the stopped car, and StartCar sets it back to white.
		sprite.color = Color.black;
		rigidbody.velocity = new Vector3(0,0,0);
	}

	public void CrashTarget (GameObject targ)
	{
		targ.GetComponent<tk2dSprite>().color = Color.black;
		targ.rigidbody.velocity = new Vector3(0,0,0);
		targ.GetComponent<EnemyScript>().speed = 0;
		targ.transform.FindChild("Smoke").GetComponent<ParticleSystem>().Stop();

		InterfaceScript.interfacescript.HideInterface();

		Time.timeScale = 1;
	}
}
