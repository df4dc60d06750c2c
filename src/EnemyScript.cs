/*
 * Moves one obstacle car upward with force capped by a private top speed. Once its screen y falls
 * below maxYonscreen, it rolls a new colour and top speed and passes itself to
 * GlobalManagerScript.SetObstacles. That coroutine moves the car back to the start and clears
 * isInitializing after a delay, and the flag stops the recycling from restarting every frame.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
	public static EnemyScript enemyscript;

	public tk2dSprite sprite;

	private string[] colors;

	public float speed;
	public float speedmax;
	public float speedstart;

	private float speedmaxpriv ;

	public float maxYonscreen;

	public GameObject PE_Explosion;

	public bool isInitializing;

	void Awake()
	{
		enemyscript = this;
		isInitializing = false;
	}

	void Start ()
	{
		sprite = GetComponent<tk2dSprite>();
		colors = new string[5]{"blue", "red", "orange", "green", "violet"};
		RandomTexture ();

		speedmaxpriv = speedmax;

		// InitCar restores this value after CarScript.CrashTarget sets speed to 0.
		speedstart = speed;
	}

	void Update ()
	{
		if (rigidbody.velocity.y < speedmaxpriv)
		{
			rigidbody.AddForce(new Vector3(0,speed,0) * Time.deltaTime);
		} 
			 
		Vector2 pos = Camera.main.WorldToScreenPoint (this.transform.position);

		if (!isInitializing &&  pos.y < maxYonscreen)
		{
			isInitializing = true;

			RandomTexture();
			// The top speed is half to one and a half times speedmax; for example, 20 gives a
			// value between 10 and 30.
			speedmaxpriv = Random.Range(speedmax - (speedmax*0.5f), speedmax + (speedmax*0.5f));

			// The coroutine is started on this component, so stopping the manager's coroutines
			// does not cancel it.
			StartCoroutine(GlobalManagerScript.gm.SetObstacles(gameObject));
		}
	}

	private void RandomTexture()
	{
		// The integer Range excludes its max, so it gives a valid index.
		int rand = Random.Range (0,colors.Length);
		sprite.SetSprite("car_"+colors[rand]);
	}

	public void InitCar()
	{
		speed = speedstart;
		transform.FindChild("Smoke").GetComponent<ParticleSystem>().Play();
		sprite.color = Color.white;
	}
}
