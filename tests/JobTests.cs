/*
 * xUnit tests that rebuild the scene with Race.Load before each test, drive it with the command
 * lines Race.Play takes, and check the car, rivals, road, HUD, menu and time scale. Rivals are
 * read as children of the Enemies object, and screen pixels become world points through the main
 * camera. Crash starts a race and drops the first rival onto the car, the starting point of
 * several tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a freshly loaded scene.
	/// </summary>
	public JobTests() => Race.Load();

	static CarScript Car => CarScript.carscript;
	static GlobalManagerScript Gm => GlobalManagerScript.gm;
	static InterfaceScript Hud => InterfaceScript.interfacescript;
	static List<Transform> Rivals => GameObject.Find("Enemies").transform.children;
	static Vector3 At(string name) => GameObject.Find(name).transform.position;
	/// <summary>
	/// With orthographicSize 10 on an 800-pixel-high screen one pixel is 0.025 units, so (0, 800)
	/// lies 6 units left of and 10 above the camera.
	/// </summary>
	static Vector3 ScreenPoint(float x, float y) => Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
	}

	static GameObject Crash()
	{
		Race.Play("down 240 300");
		GameObject rival = Rivals[0].gameObject;
		// Both cars are 2 high, so 1.5 apart their boxes overlap (3 < 4), and the single 0.02 s
		// frame that follows reports the hit.
		rival.transform.position = Car.transform.position + new Vector3(0, 1.5f, 0);
		Race.Play("wait 0.02");
		return rival;
	}

	[Fact]
	public void FingerDownOnTheTitleStartsTheRace()
	{
		Car.speed = 3;
		Race.Play("down 240 300");
		Assert.True(InputManagerScript.im.startRace);
		Assert.True(Gm.gameStart);
		Assert.Equal(Car.speedstart, Car.speed);
		Assert.True(Hud.gbScore.activeSelf);
		Assert.Equal("Score: 0", Hud.score.text);
		Assert.Equal("Speed: 260 km/h.", Hud.vitesse.text);
		Race.Play("wait 0.5");
		// Halfway through its slide the menu is still more than 5 units below its end spot; by 1.1
		// s it has arrived.
		Assert.True(At("Menu").y < At("Loc_End_Menu").y - 5);
		Race.Play("wait 0.6");
		Near(At("Loc_End_Menu"), At("Menu"));
	}

	[Fact]
	public void TheCarEasesTowardTheFinger()
	{
		Race.Play("down 400 300");
		Race.Play("wait 1");
		// 400 px is 160 px right of centre, 4 units at 0.025 a pixel.
		Assert.Equal(4, Car.transform.position.x, 1);
		foreach (string touch in new[] { "move", "hold", "up" })
		{
			// 100 px is 140 px left of centre, 3.5 units left of the camera, which shares the
			// car's x.
			float x = Car.transform.position.x - 3.5f;
			Race.Play(touch + " 100 300");
			Assert.Equal(x, InputManagerScript.im.fingerpos.x, 3);
		}
	}

	[Fact]
	public void TouchesAreIgnoredWhileCrashed()
	{
		Crash();
		float x = Car.transform.position.x;
		Race.Play("move 400 300");
		Race.Play("hold 400 300");
		Assert.Equal(x, InputManagerScript.im.fingerpos.x, 3);
		InputManagerScript.im.fingerpos.x = x + 4;
		Race.Play("wait 0.5");
		Assert.Equal(x, Car.transform.position.x);
	}

	[Fact]
	public void TheCarDrivesUpToItsSpeed()
	{
		Race.Play("wait 0.3");
		Assert.InRange(Car.rigidbody.velocity.y, Car.speed, Car.speed + 1.7f);
	}

	[Fact]
	public void RivalsAppearApartUpToMaxenemy()
	{
		Race.Play("down 240 300");
		Assert.Equal("Enemy", Assert.Single(Rivals).name);
		Assert.InRange(Rivals[0].position.x - At("ObstacleStartPos").x, -5, 4.9f);
		Race.Play("wait 0.7");
		Assert.Single(Rivals);
		Race.Play("wait 0.2");
		Assert.Equal(2, Rivals.Count);
		Race.Play("wait 2");
		Assert.Equal(Gm.maxenemy, Rivals.Count);
		Assert.Equal(Gm.maxenemy, Gm.nbenemy);
	}

	[Fact]
	public void ARivalBelowTheScreenComesBack()
	{
		Race.Play("down 240 300");
		GameObject rival = Rivals[0].gameObject;
		EnemyScript enemy = rival.GetComponent<EnemyScript>();
		ParticleSystem smoke = rival.transform.FindChild("Smoke").GetComponent<ParticleSystem>();
		enemy.sprite.spriteName = null;
		enemy.speed = 0;
		smoke.Stop();
		// The camera sits 6 above the car and sees 10 units each way, so its bottom edge is 4
		// below the car and this puts the rival under it.
		rival.transform.position = Car.transform.position - new Vector3(0, 10, 0);
		Race.Play("wait 0.02");
		Assert.StartsWith("car_", enemy.sprite.spriteName);
		// The field name must match the private field in EnemyScript, or GetField finds nothing.
		Assert.InRange((float)typeof(EnemyScript).GetField("speedmaxpriv", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy), 4, 12);
		float t = 0;
		// Steps one frame at a time for at most 2 s; t ends as the time the reset took.
		for (; enemy.isInitializing && t < 2; t += 0.02f)
			Race.Play("wait 0.02");
		Assert.InRange(t, 0.8f, 1.5f);
		Vector3 offset = rival.transform.position - At("ObstacleStartPos");
		Assert.InRange(offset.x, -2, 1.9f);
		Assert.Equal(0, offset.y, 3);
		Assert.True(smoke.isPlaying);
		Assert.Equal(enemy.speedstart, enemy.speed);
	}

	[Fact]
	public void ACheckpointScoresAndSpeedsUp()
	{
		Race.Play("down 240 300");
		Race.Play("wait 1");
		Assert.Equal("Score: 1", Hud.score.text);
		Assert.Equal(Car.speedstart + 1, Car.speed);
		Assert.Equal("Speed: 261 km/h.", Hud.vitesse.text);
	}

	[Fact]
	public void ACheckpointInSlowMotionScoresTenAndSpeedStopsAtSpeedmax()
	{
		Car.speed = Car.speedmax;
		// Half scale makes each frame 0.01 s, so wait 2 runs 100 frames but only 1 s of game time.
		Time.timeScale = 0.5f;
		Race.Play("wait 2");
		Assert.Equal(10, Car.score);
		Assert.Equal(Car.speedmax, Car.speed);
	}

	[Fact]
	public void ARoadTriggerMovesThePartBehind63Ahead()
	{
		GameObject[] parts = RoadManagerScript.rm.roadParts.ToArray();
		Race.Play("wait 1.5");
		Assert.Equal(new[] { parts[2], parts[0], parts[1] }, RoadManagerScript.rm.roadParts);
		// The part that started at 0, last in line, moves to 63, one 21-unit step past the front
		// part at 42.
		Assert.Equal(63, parts[2].transform.position.y);
	}

	[Fact]
	public void HittingARivalEndsTheRun()
	{
		Race.Play("down 240 300");
		Race.Play("wait 1");
		Vector3 cam = Camera.main.transform.localPosition;
		GameObject rival = Crash();
		Assert.True(Car.isDead);
		Assert.Equal(0, Car.speed);
		Assert.Equal(Color.black, Car.sprite.color);
		Assert.False(Car.PE_smoke.GetComponent<ParticleSystem>().isPlaying);
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.NotEqual(cam, Camera.main.transform.localPosition);
		Assert.Equal(Color.black, rival.GetComponent<tk2dSprite>().color);
		Assert.Equal(0, rival.GetComponent<EnemyScript>().speed);
		Assert.Equal(0, rival.rigidbody.velocity.y);
		Assert.False(rival.transform.FindChild("Smoke").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(Hud.gbScore.activeSelf);
		Assert.Equal("1", Gm.gameOverPopUp.transform.FindChild("Score").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(0, Car.score);
		Assert.Empty(Rivals);
		Assert.Equal(0, Gm.nbenemy);
		Race.Play("wait 0.2");
		Assert.Empty(Rivals);
		Assert.Equal(cam, Camera.main.transform.localPosition);
		Assert.Equal(0, Car.rigidbody.velocity.y);
	}

	[Fact]
	public void FingerDownAfterACrashRestarts()
	{
		Crash();
		Race.Play("down 240 300");
		Assert.False(Car.isDead);
		Assert.Equal(Color.white, Car.sprite.color);
		Assert.True(Car.PE_smoke.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(Car.speedstart, Car.speed);
		Assert.True(Hud.gbScore.activeSelf);
		Assert.False(Gm.gameOverPopUp.activeSelf);
		Assert.Single(Rivals);
	}

	[Fact]
	public void WhilePausedOnlyATapOffTheShareButtonsResumes()
	{
		// At time scale 0 frames still run but deltaTime is 0, and a finger down does not start
		// the race.
		Time.timeScale = 0;
		Race.Play("down 240 300");
		Assert.False(InputManagerScript.im.startRace);
		Race.Play("tap Facebook");
		Race.Play("tap Twitter");
		Assert.Equal(0, Time.timeScale);
		Race.Play("tap Menu");
		Assert.Equal(1, Time.timeScale);
		Assert.True(InputManagerScript.im.startRace);
		Race.Play("wait 1.1");
		Near(At("Loc_End_Menu"), At("Menu"));
	}

	[Fact]
	public void APausedTapAfterACrashHidesThePopup()
	{
		Crash();
		Time.timeScale = 0;
		Race.Play("tap GameOver");
		Assert.False(Gm.gameOverPopUp.activeSelf);
	}

	[Fact]
	public void SlowMotionLastsItsScaledTime()
	{
		Gm.slowmotionmode = true;
		Gm.StartCoroutine(Gm.SlowMotionMode());
		// At scale 0.2 a frame is 0.004 s: wait 4.8 runs 240 frames, 0.96 s of game time, short of
		// slowmotiontime 1, and 20 more frames pass it.
		Race.Play("wait 4.8");
		Assert.Equal(0.2f, Time.timeScale);
		Race.Play("wait 0.4");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Gm.slowmotionmode);
	}

	[Fact]
	public void ACrashStopsSlowMotion()
	{
		Gm.slowmotionmode = true;
		Gm.StartCoroutine(Gm.SlowMotionMode());
		Crash();
		Assert.Equal(1, Time.timeScale);
		Race.Play("wait 1.2");
		Assert.True(Gm.slowmotionmode);
	}

	[Fact]
	public void BackAnimationsSlideTheMenuBack()
	{
		GameObject.Find("Menu").transform.position = At("Loc_End_Menu");
		Gm.BackAnimations();
		Race.Play("wait 1");
		Assert.True(At("Menu").y > At("Loc_Start_Menu").y + 5);
		Race.Play("wait 1.1");
		Near(At("Loc_Start_Menu"), At("Menu"));
	}

	[Fact]
	public void EscapeQuits()
	{
		Race.Play("back");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void HudIsPinnedToItsCorner()
	{
		GameObject corner = new GameObject("Corner");
		corner.transform.parent = Camera.main.transform;
		corner.transform.localPosition = new Vector3(1, 1, 5);
		// With neither flag set the corner object is expected at the bottom-left, its z kept 5 in
		// front of the camera.
		corner.AddComponent<PlacementUIScript>();
		Race.Play("down 240 300");
		// screenHeight alone pins to the top-left, both flags to the top-right.
		Near(ScreenPoint(0, 800), At("ScoreHud"));
		Near(ScreenPoint(480, 800), At("SpeedHud"));
		Near(ScreenPoint(0, 0), corner.transform.position);
		Assert.Equal(Camera.main.transform.position.z + 5, corner.transform.position.z);
	}
}
