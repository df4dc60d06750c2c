/*
 * Holds shared game state as a singleton and spawns enemies. While gameStart is true and nbenemy
 * is below maxenemy, Update starts AddEnemy. AddEnemy places an obstacle near ObstacleStartPos
 * under Enemies and keeps isAddingEnemy set for 0.8 seconds, which spaces out the spawns.
 * CarScript resets these counters on a crash, and this class also tweens the Menu object and runs
 * timed slow-motion and obstacle-reset coroutines.
 */
using UnityEngine;
using System.Collections;

public class GlobalManagerScript : MonoBehaviour 
{
	public static GlobalManagerScript gm;

	public bool gameStart;

	public GameObject gameOverPopUp;

	public GameObject obstacle;

	public bool slowmotionmode;
	public float slowmotiontime;

	public bool isAddingEnemy;
	public int enemyOnScreen;

	public int maxenemy;
	public int nbenemy;

	void Awake()
	{
		gm = this;
		isAddingEnemy = false;
		enemyOnScreen = 0;
	}

	void Start ()
	{
		gameOverPopUp.SetActive (false);

		gm = this;

		gameStart = false;
	}

	void Update ()
	{
		// isAddingEnemy stops a second AddEnemy from starting during the 0.8 second wait.
		if (gameStart && !isAddingEnemy && nbenemy < maxenemy) 
		{
			StartCoroutine (AddEnemy ());
		}
	}

	public void StartAnimations()
	{
		LeanTween.move (GameObject.Find("Menu"), GameObject.Find("Loc_End_Menu").transform.position, 1f);
	}

	public void BackAnimations()
	{	
		LeanTween.move (GameObject.Find("Menu"), GameObject.Find("Loc_Start_Menu").transform.position, 2f);
	}

	public IEnumerator SlowMotionMode()
	{
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds (slowmotiontime);
		Time.timeScale = 1f;
		slowmotionmode = false;
	}

	public IEnumerator SetObstacles (GameObject obstacle)
	{
		// The integer Range excludes 15, so the delay is 0.8 to 1.4 seconds.
		yield return new WaitForSeconds(Random.Range(8,15)*0.1f);

		obstacle.SetActive (true);
		obstacle.rigidbody.velocity = new Vector3(0,0,0);
		obstacle.transform.position = GameObject.Find("ObstacleStartPos").transform.position;
		obstacle.GetComponent<EnemyScript>().InitCar();

		// The offset runs from -2.0 to 1.9 units.
		float posxoffset = Random.Range(-20,20)*0.1f;
		obstacle.transform.position += new Vector3(posxoffset,0,0);

		// It is cleared last so EnemyScript can detect the next time this car leaves the screen.
		obstacle.GetComponent<EnemyScript>().isInitializing = false;
	}

	public IEnumerator AddEnemy()
	{
		isAddingEnemy = true;
	
		Vector3 pos = GameObject.Find ("ObstacleStartPos").transform.position;
		// The offset runs from -5.0 to 4.9 units.
		float posxoffset = Random.Range(-50,50)*0.1f;
		pos += new Vector3(posxoffset,0,0);

		GameObject enemy = Instantiate (obstacle, pos,  obstacle.transform.rotation) as GameObject;
		// The name Enemy is what CarScript's collision check compares against.
		enemy.name = "Enemy";
		enemy.transform.parent = GameObject.Find ("Enemies").transform;

		nbenemy ++;

		yield return new WaitForSeconds(0.8f);

		isAddingEnemy = false;
	}
}
