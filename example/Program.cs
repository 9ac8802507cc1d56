// The start: plays the host's part for the game's scripts. It builds the level from the real
// classes, moves the sticks, touches, buttons and trigger, runs frames and prints what each job did.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the level's objects in static fields and offers the helpers (Run, Stick, Touch,
/// GameOverScene, Level) that Main and the tests both call. The tests import them with using
/// static, so a change here changes what every test drives.
/// </summary>
public static class Program
{
	/// <summary>
	/// Turns a duration into whole frames of 0.1 s, rounded to the nearest count. For example, 2.1
	/// s gives 21 frames and 1.9 s gives 19, so Time.time moves on by exactly the span those frames
	/// cover.
	/// </summary>
	public static void Run (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds / 0.1f); i++)
			Engine.Frame (0.1f);
	}

	/// <summary>
	/// The GameObject constructor registers the object in Engine.scene. An inactive one stays
	/// there, but the player loop and GameObject.Find skip it until it is activated.
	/// </summary>
	public static GameObject Make (string name, bool active)
	{
		GameObject g = new GameObject (name);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// The stick axes reach the scripts through PlayerPrefs under the given keys. Both are held for
	/// the whole run and set back to 0 afterwards, so the next call starts with the stick at rest.
	/// </summary>
	public static void Stick (string x, float xValue, string y, float yValue, float seconds)
	{
		PlayerPrefs.SetFloat (x, xValue);
		PlayerPrefs.SetFloat (y, yValue);
		Run (seconds);
		PlayerPrefs.SetFloat (x, 0);
		PlayerPrefs.SetFloat (y, 0);
	}

	/// <summary>
	/// A touch is present for exactly one frame and is followed by a frame with no touches. Each
	/// call therefore spends 0.2 s, and no later frame reads a stale touch.
	/// </summary>
	public static void Touch (float x, float y, TouchPhase phase, float deltaY)
	{
		Input.touches = new[] { new Touch { position = new Vector2 (x, y), deltaPosition = new Vector2 (0, deltaY), phase = phase } };
		Engine.Frame (0.1f);
		Input.touches = new Touch[0];
		Engine.Frame (0.1f);
	}

	/// <summary>
	/// LoadLevel empties Engine.scene first, so the level's objects stop getting frames. The panels
	/// all start inactive, and the single frame at the end runs the screen's Awake, Start and first
	/// Update, so the caller sets the result PlayerPrefs beforehand.
	/// </summary>
	public static GameOver GameOverScene ()
	{
		Application.LoadLevel ("GameOver");
		GameOver screen = new GameObject ("GameOver").AddComponent<GameOver> ();
		screen.crash = Make ("Crash", false);
		screen.timeUp = Make ("TimeUp", false);
		screen.levelComplete = Make ("LevelComplete", false);
		screen.skipDialog = Make ("SkipDialog", false);
		screen.nextButton = Make ("NextButton", false);
		screen.loading = Make ("Loading", false);
		screen.dialog = Make ("RateDialog", false);
		screen.earningTxt = new GameObject ("Earning").AddComponent<Text> ();
		screen.timeTxt = new GameObject ("Time").AddComponent<Text> ();
		screen.levelCompleteClip = new AudioClip { name = "level complete" };
		screen.gameOverClip = new AudioClip { name = "game over" };
		Engine.Frame (0.1f);
		return screen;
	}

	/// <summary>
	/// Filled by Level and read by Main and the tests. Each call of Level replaces them, and after
	/// GameOverScene they still point at objects that are no longer in the scene.
	/// </summary>
	public static HudCameraScript hud;
	public static DriveScript truck, excavator;
	public static Collider truckTrigger;
	public static Transform cab, boom;
	public static BucketRotation bucket;
	public static FollowTargetArrow arrow;
	public static touchThrottle lever;
	public static touchrace pedals;

	// The level as its scene holds it; the level starts with mud in the bucket.
	public static void Level ()
	{
		PlayerPrefs.SetInt ("MudActive", 1);
		pedals = new GameObject ("Controls").AddComponent<touchrace> ();
		hud = new GameObject ("Hud Camera").AddComponent<HudCameraScript> ();
		hud.objectiveBar = Make ("ObjectiveBar", false);
		hud.truckControls = Make ("TruckControls", false);
		// Only the excavator's controls are shown at the start, matching VehicleSwitch 0 in
		// HudCameraScript.
		hud.excavatorControls = Make ("ExcavatorControls", true);
		truck = new GameObject ("Vehicle1").AddComponent<DriveScript> ();
		excavator = new GameObject ("Vehicle2").AddComponent<DriveScript> ();
		pedals.Vehicle1 = truck.gameObject;
		pedals.Vehicle2 = excavator.gameObject;
		// The truck's collider and its MudDetection tag form the trigger that Main later hands to
		// the bucket's OnTriggerEnter.
		truckTrigger = truck.gameObject.AddComponent<Collider> ();
		truck.gameObject.tag = "MudDetection";
		cab = new GameObject ("Cab").AddComponent<CabRotation> ().transform;
		boom = new GameObject ("Boom").AddComponent<BoomRotation> ().transform;
		bucket = new GameObject ("Bucket").AddComponent<BucketRotation> ();
		// Shown at the start to match MudActive 1.
		bucket.MudImage = Make ("MudImage", true);
		bucket.dustParticles = Make ("Dust", false);
		bucket.MudOnTruck = Make ("MudOnTruck", false);
		bucket.EndPoint = Make ("EndPoint", false);
		arrow = new GameObject ("Arrow").AddComponent<FollowTargetArrow> ();
		// With the arrow at the origin, LookAt gives yaw 90 towards Target0, since atan2(10, 0) =
		// 90, and yaw 0 towards Target1, since atan2(0, 10) = 0.
		arrow.Targets = new[] { Make ("Target0", true).transform, Make ("Target1", true).transform };
		arrow.Targets[0].position = new Vector3 (10, 0, 0);
		arrow.Targets[1].position = new Vector3 (0, 0, 10);
		lever = new GameObject ("Throttle").AddComponent<touchThrottle> ();
		// The camera sits at z -10 and the lever at y 31 with a 2 by 1 box. A touch at screen (x,
		// y) hits the lever only while |x| ≤ 1 and |y − lever y| ≤ 0.5, so (0, 31) hits and (5,
		// 31) does not.
		lever.hudCamera = new GameObject ("HUD Camera").AddComponent<Camera> ();
		lever.hudCamera.transform.position = new Vector3 (0, 0, -10);
		lever.transform.position = new Vector3 (0, 31, 0);
		lever.gameObject.AddComponent<Collider> ().size = new Vector3 (2, 1, 1);
	}

	static void Main ()
	{
		Level ();
		// The arrow prints its target every frame: it runs only in its own step.
		arrow.gameObject.SetActive (false);
		// This first frame runs Awake and Start of every active behaviour; the arrow, inactive
		// now, gets its own later.
		Run (0.1f);

		// Per the tests, the boom turns 15 degrees a second, stops at 341 going up and 29 going
		// down, and holds still while x1 is 0.8. So 2 s up from 0 would give 330 but prints 341, 4
		// s down would give 41 (401 wrapped) but prints 29, and the third line prints 29.
		Stick ("x1", 0, "y1", 1, 2);
		Console.WriteLine ("Boom, stick up: x " + boom.localEulerAngles.x);
		Stick ("x1", 0, "y1", -1, 4);
		Console.WriteLine ("Boom, stick down: x " + boom.localEulerAngles.x);
		Stick ("x1", 0.8f, "y1", 1, 1);
		Console.WriteLine ("Boom, x1 0.8: x " + boom.localEulerAngles.x);

		// Per the tests, the cab turns 15 degrees a second while y stays within 0.5 and holds
		// still at y 0.8, so both lines print 345.
		Stick ("x", -1, "y", 0, 1);
		Console.WriteLine ("Cab, stick left 1 s: y " + cab.localEulerAngles.y);
		Stick ("x", -1, "y", 0.8f, 1);
		Console.WriteLine ("Cab, y 0.8: y " + cab.localEulerAngles.y);

		// The bucket tilts 25 degrees a second per the tests; 3 s would give 75, but it stops at
		// 69.
		Stick ("x1", 1, "y1", 0, 3);
		Console.WriteLine ("Bucket, stick right: x " + bucket.transform.localEulerAngles.x);
		Console.WriteLine ("Before the dump: excavator controls " + hud.excavatorControls.activeSelf + ", truck controls " + hud.truckControls.activeSelf);
		// SendMessage calls OnTriggerEnter by reflection on each of the bucket's components,
		// passing the truck's collider as if it had entered the bucket's trigger.
		bucket.gameObject.SendMessage ("OnTriggerEnter", truckTrigger);
		// x1 stays at -1 and single frames run until the bucket reads exactly 301, its lower stop
		// per the tests. From 69 that is 128 degrees, about 5.1 s at 25 degrees a second.
		PlayerPrefs.SetFloat ("x1", -1);
		while (bucket.transform.localEulerAngles.x != 301)
			Engine.Frame (0.1f);
		Console.WriteLine ("Bucket, dump over the truck: x 301, mud shown " + bucket.MudImage.activeSelf + ", dust " + bucket.dustParticles.activeSelf
			+ ", MudOnTruck " + bucket.MudOnTruck.activeSelf + ", EndPoint " + bucket.EndPoint.activeSelf + ", VehicleSwitch " + PlayerPrefs.GetInt ("VehicleSwitch"));
		Console.WriteLine ("HUD: objective bar " + hud.objectiveBar.activeSelf + ", truck controls " + hud.truckControls.activeSelf + ", excavator controls " + hud.excavatorControls.activeSelf);
		// 2.1 s is 21 frames, beyond the 2 s after which the tests expect the dust to be off and
		// MudActive to be 2.
		Stick ("x1", -1, "y1", 0, 2.1f);
		Console.WriteLine ("After 2 s: dust " + bucket.dustParticles.activeSelf + ", MudActive " + PlayerPrefs.GetInt ("MudActive"));

		// The arrow was inactive during the first frame, so it gets its Awake and Start in this
		// one.
		arrow.gameObject.SetActive (true);
		Run (0.1f);
		Console.WriteLine ("Arrow, NextTarget 0: yaw " + arrow.transform.eulerAngles.y);
		PlayerPrefs.SetInt ("NextTarget", 1);
		Run (0.1f);
		Console.WriteLine ("Arrow, NextTarget 1: yaw " + arrow.transform.eulerAngles.y);
		arrow.gameObject.SetActive (false);

		Console.WriteLine ("Throttle at y 31: " + PlayerPrefs.GetFloat ("throttle"));
		// Per the tests, a touch that begins on the lever sets horn to 1, and a 10 px drag raises
		// the lever one unit to y 32 with throttle 30.
		Touch (0, 31, TouchPhase.Began, 0);
		Console.WriteLine ("Touch on the lever: horn " + PlayerPrefs.GetInt ("horn"));
		Touch (0, 31, TouchPhase.Moved, 10);
		Console.WriteLine ("Drag 10 px: y " + lever.transform.position.y + ", throttle " + PlayerPrefs.GetFloat ("throttle"));
		// The touch is at y 32 because the lever has moved there, so it still lands on the lever's
		// box.
		Touch (0, 32, TouchPhase.Moved, 50);
		Console.WriteLine ("Drag 50 px: y " + lever.transform.position.y + ", throttle " + PlayerPrefs.GetFloat ("throttle"));
		// At x 5 the touch is outside the lever's 2-unit width, so the raycast misses.
		Touch (5, 34, TouchPhase.Moved, -50);
		Console.WriteLine ("Drag beside it: y " + lever.transform.position.y);

		// Per the tests, 2 s of race bring the truck to speed 10 at DriveScript's acceleration of
		// 5 a second. The frames' speeds 0.5, 1, … 10, each times 0.1 s, sum to z 10.5.
		pedals.OnPointerDownRaceTruck ();
		Run (2);
		Console.WriteLine ("Truck race held 2 s: z " + truck.transform.position.z + ", speed " + truck.speed);
		pedals.OnPointerUpRaceTruck ();
		Run (1);
		Console.WriteLine ("Released 1 s: accelerator " + truck.accelerator + ", raceOn " + truck.raceOn + ", speed " + truck.speed);
		// While the brake pedal works against forward motion, DriveScript adds brakeForce 15 to
		// acceleration 5. Speed then falls 2 per frame until it reaches 0, after which the truck
		// reverses, which the tests check as a falling z.
		pedals.OnPointerDownBrakeTruck ();
		Run (2);
		Console.WriteLine ("Brake held 2 s: z " + truck.transform.position.z + ", speed " + truck.speed);
		// With both pedals held the brake wins, so accelerator prints -1.
		pedals.OnPointerDownRaceTruck ();
		Run (0.1f);
		Console.WriteLine ("Both held: accelerator " + truck.accelerator);
		pedals.OnPointerUpRaceTruck ();
		pedals.OnPointerUpBrakeTruck ();
		// With no pedal held, DriveScript pulls speed towards 0 at coastForce 2 a second plus any
		// brake still held, so 10 s is enough for any speed up to 20.
		Run (10);
		Console.WriteLine ("Both released 10 s: z " + truck.transform.position.z + ", speed " + truck.speed);
		// DriveScript turns steer × speed / topSpeed degrees a second. The yaw change over the run
		// is therefore steer / 20 times the distance driven, and the tests expect it to end
		// between 340 and 359.
		pedals.OnPointerDownRaceExcavator ();
		pedals.OnPointerDownLeftExcavator ();
		Run (2);
		Console.WriteLine ("Excavator race and left 2 s: position " + excavator.transform.position + ", yaw " + excavator.transform.eulerAngles.y + ", steer " + excavator.steer);
		pedals.OnPointerUpLeftExcavator ();
		Run (0.1f);
		Console.WriteLine ("Left released: steer " + excavator.steer);

		// These PlayerPrefs must be set before GameOverScene, whose single frame shows the result.
		// Per the tests, level 3 with RateUs unset shows the rate dialog, and the earning of 500
		// is added to TotalEarning.
		PlayerPrefs.SetString ("GameOver", "LevelComplete");
		PlayerPrefs.SetInt ("Level", 3);
		PlayerPrefs.SetInt ("UnlockedLevel", 3);
		PlayerPrefs.SetInt ("Earning", 500);
		PlayerPrefs.SetInt ("Time", 75);
		GameOver screen = GameOverScene ();
		Console.WriteLine ("Result: " + screen.timeTxt.text + ", " + screen.earningTxt.text + ", TotalEarning " + PlayerPrefs.GetInt ("TotalEarning") + ", UnlockedLevel " + PlayerPrefs.GetInt ("UnlockedLevel")
			+ ", levelComplete " + screen.levelComplete.activeSelf + ", next " + screen.nextButton.activeSelf + ", rate dialog " + screen.dialog.activeSelf);
		screen.RateNo ();
		Console.WriteLine ("RateNo: rate dialog " + screen.dialog.activeSelf);
		screen.RateYes ();
		Console.WriteLine ("RateYes: RateUs " + PlayerPrefs.GetInt ("RateUs"));
		// Per the tests, the restart shows the loading panel and loads the level after 2 s; the 21
		// frames run here pass that point.
		screen.RestartFunction ();
		Run (2.1f);
		Console.WriteLine ("Restart: level " + Application.loadedLevelName);
		// The restart's LoadLevel emptied the scene, so each button gets a fresh result screen.
		// Menu loads Main Menu at once, while Next waits 2 s like the restart.
		GameOverScene ().Menufunction ();
		Console.WriteLine ("Menu: level " + Application.loadedLevelName);
		GameOverScene ().NextFunction ();
		Run (2.1f);
		Console.WriteLine ("Next: level " + Application.loadedLevelName);
	}
}
