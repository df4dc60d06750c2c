// The start: does the engine's part. Load lays out in code what the scene would hold; Main passes typed touches on as FingerGestures would, plays frames and prints what the screen shows.
using System;
using UnityEngine;

public static class Race
{
	/// <summary>
	/// Coordinates are relative to parent when one is given, since localPosition is set after
	/// parenting; otherwise they are world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Adds a box collider of width by height with no depth; solid bodies also get a Rigidbody and
	/// a tk2dSprite, triggers neither. Returns g for chaining.
	/// </summary>
	static GameObject Body(GameObject g, float width, float height, bool trigger)
	{
		Collider box = g.AddComponent<Collider>();
		box.size = new Vector3(width, height, 0);
		box.isTrigger = trigger;
		if (!trigger)
		{
			g.AddComponent<Rigidbody>();
			g.AddComponent<tk2dSprite>();
		}
		return g;
	}

	public static void Load()
	{
		// Clears all objects, scripts, coroutines and contacts left by an earlier Load, so each
		// test can rebuild the scene.
		Player.Reset();
		GameObject managers = new GameObject("Managers");
		InterfaceScript ui = managers.AddComponent<InterfaceScript>();

		GameObject car = Body(Make("Car", null, 0, -5), 1, 2, false);
		CarScript carScript = car.AddComponent<CarScript>();
		carScript.speed = 10;
		carScript.speedmax = 20;
		carScript.PE_smoke = Make("Smoke", car, 0, -1);
		carScript.PE_smoke.AddComponent<ParticleSystem>();

		// Hung under the car so it follows it; the HUD, menu and popup hang under the camera at z
		// 10 and follow in turn.
		GameObject cam = Make("Camera", car, 0, 6, -10);
		Camera.main = cam.AddComponent<Camera>();
		Camera.main.orthographicSize = 10;
		Make("ObstacleStartPos", cam, 0, 12, 10);
		ui.gbScore = Make("ScoreHud", cam, 0, 0, 10);
		ui.score = ui.gbScore.AddComponent<tk2dTextMesh>();
		ui.gbScore.AddComponent<PlacementUIScript>().screenHeight = true;
		ui.gbVitesse = Make("SpeedHud", cam, 0, 0, 10);
		ui.vitesse = ui.gbVitesse.AddComponent<tk2dTextMesh>();
		PlacementUIScript corner = ui.gbVitesse.AddComponent<PlacementUIScript>();
		corner.screenWidth = corner.screenHeight = true;
		GameObject menu = Make("Menu", cam, 0, 0, 10);
		Make("Facebook", menu, -2, -4);
		Make("Twitter", menu, 2, -4);
		Make("Loc_Start_Menu", cam, 0, 0, 10);
		Make("Loc_End_Menu", cam, 0, 25, 10);

		GlobalManagerScript gm = managers.AddComponent<GlobalManagerScript>();
		gm.gameOverPopUp = Make("GameOver", cam, 0, 0, 10);
		Make("Score", gm.gameOverPopUp, 0, 0).AddComponent<tk2dTextMesh>();
		gm.maxenemy = 3;
		gm.slowmotiontime = 1;

		GameObject prefabs = Make("Prefabs", null, 0, 0);
		// An inactive parent keeps the rival template and explosion out of play: their scripts
		// never wake and Find skips them, while copies made by Instantiate are unparented and
		// active.
		prefabs.SetActive(false);
		gm.obstacle = Body(Make("Rival", prefabs, 0, 0), 1, 2, false);
		EnemyScript rival = gm.obstacle.AddComponent<EnemyScript>();
		rival.speed = 500;
		rival.speedmax = 8;
		rival.maxYonscreen = -50;
		Make("Smoke", gm.obstacle, 0, -1).AddComponent<ParticleSystem>();
		carScript.PE_explosion = Make("Explosion", prefabs, 0, 0);
		new GameObject("Enemies");

		InputManagerScript im = managers.AddComponent<InputManagerScript>();
		im.car = car;
		im.smooth = 5;

		RoadManagerScript rm = managers.AddComponent<RoadManagerScript>();
		rm.roadParts = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Parts start 21 apart at y 42, 21 and 0, each with a WinPoint trigger at its origin
			// and a RoadEnd trigger tagged TriggerRoad 10 above; part 2's RoadEnd sits at y 10.
			rm.roadParts[i] = Make("Road", null, 0, 42 - 21 * i);
			Body(Make("WinPoint", rm.roadParts[i], 0, 0), 12, 0.5f, true);
			Body(Make("RoadEnd", rm.roadParts[i], 0, 10), 12, 0.5f, true).tag = "TriggerRoad";
		}
		Player.Wake();
	}

	public static void Play(string line)
	{
		string[] w = line.Split(' ');
		GameObject input = InputManagerScript.im.gameObject;
		// With fewer than three words the point is (0, 0); a non-numeric coordinate makes
		// float.Parse throw.
		Vector2 at = w.Length > 2 ? new Vector2(float.Parse(w[1]), float.Parse(w[2])) : new Vector2();
		int frames = 1;
		switch (w[0])
		{
			case "down":
				input.SendMessage("OnFingerDown", new FingerDownEvent { Position = at });
				break;
			case "move":
				input.SendMessage("OnFingerMove", new FingerMotionEvent { Position = at });
				break;
			case "hold":
				input.SendMessage("OnFingerStationary", new FingerMotionEvent { Position = at });
				break;
			case "up":
				input.SendMessage("OnFingerUp", new FingerUpEvent { Position = at });
				break;
			case "tap":
				// If no active object has that name, a new one is made and left in the scene.
				input.SendMessage("OnTap", new TapGesture { Selection = GameObject.Find(w[1]) ?? new GameObject(w[1]) });
				break;
			case "back":
				Input.pressed = KeyCode.Escape;
				break;
			case "wait":
				// A frame is 0.02 s at time scale 1, so wait 0.5 runs 25 frames; every other
				// command, unknown ones included, runs one frame.
				frames = (int)Math.Round(float.Parse(w[1]) * 50);
				break;
		}
		for (int i = 0; i < frames && !Application.quitting; i++)
			Player.Step();
	}

	static string Show()
	{
		CarScript car = CarScript.carscript;
		InterfaceScript ui = InterfaceScript.interfacescript;
		GameObject popup = GlobalManagerScript.gm.gameOverPopUp;
		Vector3 p = car.transform.position;
		// x to two decimals, y to one; the popup's score is read from its Score child.
		return $"car {p.x:0.00} {p.y:0.0} {(car.isDead ? "crashed" : "driving")}, "
			+ (ui.gbScore.activeSelf ? ui.score.text + ", " + ui.vitesse.text : "HUD hidden")
			+ ", rivals " + GlobalManagerScript.gm.nbenemy
			+ (popup.activeSelf ? ", game over, score " + popup.transform.FindChild("Score").GetComponent<tk2dTextMesh>().text : "");
	}

	static void Main()
	{
		Load();
		// Ends at end of input or once a script calls Application.Quit.
		for (string line; !Application.quitting && (line = Console.ReadLine()) != null; )
		{
			Play(line);
			Console.WriteLine(Show());
		}
	}
}
