/*
 * Checks the level's scripts through xUnit. Each test gets a fresh Tests instance whose
 * constructor empties Engine.scene and PlayerPrefs, sends Console output to log and rebuilds the
 * level with Program.Level. Each test then drives the level with Program's Stick, Touch and Run
 * and asserts on transforms, PlayerPrefs and logged lines. Parallel runs are switched off because
 * the scene, PlayerPrefs, Time and Console are static and shared by every test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Tests
{
	/// <summary>
	/// Debug.Log writes to Console, so the stubs' ad, analytics, audio and level-load messages
	/// collect here for Assert.Contains.
	/// </summary>
	StringWriter log = new StringWriter ();

	/// <summary>
	/// The scene is cleared before Level so the previous test's objects get no frames, and Console
	/// is redirected before anything logs.
	/// </summary>
	public Tests ()
	{
		Engine.scene.Clear ();
		PlayerPrefs.DeleteAll ();
		Console.SetOut (log);
		Level ();
	}

	/// <summary>
	/// 1 s at 15 degrees a second turns 0 to -15, read as 345. The next second would reach 330 but
	/// stops at 341, and 4 s down from 341 would end at 41 but stops at 29. With x1 at 0.8 the boom
	/// stays where it is.
	/// </summary>
	[Fact]
	public void BoomTurns15DegreesASecondAndStopsAt341And29 ()
	{
		Stick ("x1", 0, "y1", 1, 1);
		Assert.Equal (345, boom.localEulerAngles.x, 3);
		Stick ("x1", 0, "y1", 1, 1);
		Assert.Equal (341, boom.localEulerAngles.x);
		Stick ("x1", 0, "y1", -1, 4);
		Assert.Equal (29, boom.localEulerAngles.x);
		Stick ("x1", 0.8f, "y1", 1, 1);
		Assert.Equal (29, boom.localEulerAngles.x);
	}

	/// <summary>
	/// At 25 degrees a second, 1 s gives 25, and two more would give 75 but stop at 69. Then 5.5 s
	/// at -25 covers 137.5 degrees, more than the 128 from 69 down to 301, and y1 at 0.5 does not
	/// stop the tilt. The dump at 301 empties the bucket and starts the dust, which is off, with
	/// MudActive 2, after 2 more seconds.
	/// </summary>
	[Fact]
	public void BucketTiltsBetween301And69AndEmptiesTheMudAtTheDumpStop ()
	{
		Stick ("x1", 1, "y1", 0, 1);
		Assert.Equal (25, bucket.transform.localEulerAngles.x, 3);
		Stick ("x1", 1, "y1", 0, 2);
		Assert.Equal (69, bucket.transform.localEulerAngles.x);
		Stick ("x1", -1, "y1", 0.5f, 5.5f);
		Assert.Equal (301, bucket.transform.localEulerAngles.x);
		Assert.False (bucket.MudImage.activeSelf);
		Assert.True (bucket.dustParticles.activeSelf);
		Assert.False (bucket.MudOnTruck.activeSelf);
		Run (2);
		Assert.False (bucket.dustParticles.activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt ("MudActive"));
	}

	/// <summary>
	/// One frame runs first so every behaviour has had Awake and Start before the trigger. Then 3 s
	/// at -25 a second from 0 pass the 59 degrees down to 301, so the bucket reaches its dump stop
	/// over the truck.
	/// </summary>
	[Fact]
	public void DumpOverTheTruckShowsTheObjectiveAndHandsTheControlsToTheTruck ()
	{
		Run (0.1f);
		bucket.gameObject.SendMessage ("OnTriggerEnter", truckTrigger);
		Assert.True (hud.excavatorControls.activeSelf);
		Assert.False (hud.truckControls.activeSelf);
		Stick ("x1", -1, "y1", 0, 3);
		Assert.True (bucket.MudOnTruck.activeSelf && bucket.EndPoint.activeSelf && hud.objectiveBar.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("VehicleSwitch"));
		Assert.True (hud.truckControls.activeSelf);
		Assert.False (hud.excavatorControls.activeSelf);
	}

	/// <summary>
	/// With y at 0.5 the cab still turns 15 degrees to 345; with y at 0.8 the second second adds
	/// nothing.
	/// </summary>
	[Fact]
	public void CabTurns15DegreesASecondWhileYStaysWithinHalf ()
	{
		Stick ("x", -1, "y", 0.5f, 1);
		Assert.Equal (345, cab.localEulerAngles.y, 3);
		Stick ("x", -1, "y", 0.8f, 1);
		Assert.Equal (345, cab.localEulerAngles.y, 3);
	}

	/// <summary>
	/// From the origin, LookAt gives yaw atan2(10, 0) = 90 for Target0 at (10, 0, 0) and atan2(0,
	/// 10) = 0 for Target1 at (0, 0, 10).
	/// </summary>
	[Fact]
	public void ArrowFacesTheNextTargetFromTheFirst ()
	{
		PlayerPrefs.SetInt ("NextTarget", 1);
		Run (0.1f);
		Assert.Equal (90, arrow.transform.eulerAngles.y, 3);
		PlayerPrefs.SetInt ("NextTarget", 1);
		Run (0.1f);
		Assert.Equal (0, arrow.transform.eulerAngles.y, 3);
	}

	/// <summary>
	/// At x 5 the touch misses the lever's box, which spans x -1 to 1, so neither the horn nor the
	/// height changes. On the lever, a 10 px drag raises it one unit, from 31 to 32.
	/// </summary>
	[Fact]
	public void ThrottleLeverHonksAndIsDraggedOnlyByTouchesOnIt ()
	{
		Touch (5, 31, TouchPhase.Began, 0);
		Touch (5, 31, TouchPhase.Moved, 10);
		Assert.Equal (0, PlayerPrefs.GetInt ("horn"));
		Assert.Equal (31, lever.transform.position.y);
		Touch (0, 31, TouchPhase.Began, 0);
		Assert.Equal (1, PlayerPrefs.GetInt ("horn"));
		Touch (0, 31, TouchPhase.Moved, 10);
		Assert.Equal (32, lever.transform.position.y, 3);
		Assert.Equal (30, PlayerPrefs.GetFloat ("throttle"));
	}

	/// <summary>
	/// Each case sets the lever's height and runway flag, runs one frame, then checks the height
	/// kept and the throttle stored. A height of 40 is brought down to 34.7061, 20 with onrunway 1
	/// is raised to 30.7061, and onrunway 1 gives throttle 0.
	/// </summary>
	[Theory]
	[InlineData (30.9f, 0, 30.9f, 15)]
	[InlineData (30.9f, 1, 30.9f, 0)]
	[InlineData (32.2f, 0, 32.2f, 30)]
	[InlineData (33, 0, 33, 45)]
	[InlineData (40, 0, 34.7061f, 60)]
	[InlineData (20, 1, 30.7061f, 0)]
	public void ThrottleFollowsTheLeverHeightWithinItsClamp (float height, int onrunway, float kept, float throttle)
	{
		PlayerPrefs.SetInt ("onrunway", onrunway);
		lever.transform.position = new Vector3 (0, height, 0);
		Run (0.1f);
		Assert.Equal (kept, lever.transform.position.y, 3);
		Assert.Equal (throttle, PlayerPrefs.GetFloat ("throttle"));
	}

	/// <summary>
	/// 2 s of race at 5 a second reach speed 10 and z 10.5, above 5. After release, 10 s of
	/// coasting at 2 a second stop the truck, and the brake then moves it backwards.
	/// </summary>
	[Fact]
	public void PedalsDriveTheTruckAndSteerTheExcavator ()
	{
		pedals.OnPointerDownRaceTruck ();
		Run (2);
		float z = truck.transform.position.z;
		Assert.True (z > 5);
		pedals.OnPointerUpRaceTruck ();
		Run (10);
		Assert.False (truck.raceOn);
		Assert.Equal (0, truck.accelerator);
		Assert.Equal (0, truck.speed);
		z = truck.transform.position.z;
		pedals.OnPointerDownBrakeTruck ();
		Run (1);
		Assert.True (truck.transform.position.z < z);
		pedals.OnPointerDownRaceExcavator ();
		pedals.OnPointerDownLeftExcavator ();
		Run (2);
		Assert.True (excavator.transform.position.z > 0);
		Assert.InRange (excavator.transform.eulerAngles.y, 340, 359);
		pedals.OnPointerUpLeftExcavator ();
		Run (0.1f);
		Assert.Equal (0, excavator.steer);
	}

	/// <summary>
	/// With every pedal held, the brake sets accelerator to -1 for both vehicles, and right gives
	/// steer 25.
	/// </summary>
	[Fact]
	public void BrakeWinsOverRaceAndRightOverLeft ()
	{
		pedals.OnPointerDownRaceTruck ();
		pedals.OnPointerDownBrakeTruck ();
		pedals.OnPointerDownRaceExcavator ();
		pedals.OnPointerDownBrakeExcavator ();
		pedals.OnPointerDownLeftExcavator ();
		pedals.OnPointerDownRightExcavator ();
		Run (0.1f);
		Assert.Equal (-1, truck.accelerator);
		Assert.Equal (-1, excavator.accelerator);
		Assert.Equal (25, excavator.steer);
	}

	/// <summary>
	/// Race for 2 s takes speed from 0 to 10 at 5 a second, and 1 s of coasting takes 10 to 8 at
	/// coastForce 2. Braking for 0.2 s works against the motion, so acceleration 5 plus brakeForce
	/// 15 take 8 to 4. Once released, coasting for 1 s takes 4 to 2.
	/// </summary>
	[Fact]
	public void BrakeSlowsHarderThanCoastingUntilItIsReleased ()
	{
		pedals.OnPointerDownRaceTruck ();
		Run (2);
		Assert.Equal (10, truck.speed, 3);
		pedals.OnPointerUpRaceTruck ();
		Run (1);
		Assert.Equal (8, truck.speed, 3);
		pedals.OnPointerDownBrakeTruck ();
		Run (0.2f);
		Assert.Equal (4, truck.speed, 3);
		pedals.OnPointerUpBrakeTruck ();
		Run (1);
		Assert.Equal (2, truck.speed, 3);
	}

	/// <summary>
	/// The result PlayerPrefs are set before GameOverScene, whose single frame lets the screen read
	/// them.
	/// </summary>
	GameOver Screen (string state, int level, int unlocked)
	{
		PlayerPrefs.SetString ("GameOver", state);
		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.SetInt ("UnlockedLevel", unlocked);
		return GameOverScene ();
	}

	/// <summary>
	/// TotalEarning 100 + Earning 500 = 600, and finishing level 4 with 4 unlocked unlocks 5.
	/// GameOverScene adds no AudioSource, so the one found comes from the screen itself.
	/// </summary>
	[Fact]
	public void ResultScreenShowsTheFinishedLevel ()
	{
		PlayerPrefs.SetInt ("Earning", 500);
		PlayerPrefs.SetInt ("TotalEarning", 100);
		PlayerPrefs.SetInt ("Time", 75);
		GameOver screen = Screen ("LevelComplete", 4, 4);
		Assert.Equal ("75 Sec", screen.timeTxt.text);
		Assert.Equal ("$ 500", screen.earningTxt.text);
		Assert.Equal (600, PlayerPrefs.GetInt ("TotalEarning"));
		Assert.Equal (5, PlayerPrefs.GetInt ("UnlockedLevel"));
		AudioSource source = screen.GetComponent<AudioSource> ();
		Assert.True (source.isPlaying && source.clip == screen.levelCompleteClip);
		Assert.True (screen.levelComplete.activeSelf && screen.nextButton.activeSelf);
		Assert.False (screen.dialog.activeSelf);
		Assert.Contains ("Ads: interstitial requested", log.ToString ());
		Assert.Contains ("Analytics: Level Complete= 4", log.ToString ());
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so finding the panel proves it was shown. Skip
	/// expects no AudioSource at all, which the ?. turns into a null clip name.
	/// </summary>
	[Theory]
	[InlineData ("TimeUp", "TimeUp", "game over", false)]
	[InlineData ("Crash", "Crash", "game over", false)]
	[InlineData ("LevelComplete", "LevelComplete", "level complete", true)]
	[InlineData ("Skip", "SkipDialog", null, true)]
	public void ResultScreenShowsThePanelOfItsState (string state, string panel, string clip, bool next)
	{
		GameOver screen = Screen (state, 4, 4);
		Assert.NotNull (GameObject.Find (panel));
		Assert.Equal (clip, screen.GetComponent<AudioSource> ()?.clip.name);
		Assert.Equal (next, screen.nextButton.activeSelf);
	}

	/// <summary>
	/// Level 2 is below the 4 already unlocked, so UnlockedLevel stays 4.
	/// </summary>
	[Fact]
	public void ReplayingAnEarlierLevelUnlocksNothing ()
	{
		Screen ("LevelComplete", 2, 4);
		Assert.Equal (4, PlayerPrefs.GetInt ("UnlockedLevel"));
	}

	/// <summary>
	/// Levels 3, 9 and 15 are multiples of 3. RateUs 1 keeps the dialog hidden at 9, and level 15
	/// gets no next button.
	/// </summary>
	[Theory]
	[InlineData (3, 0, true, true)]
	[InlineData (9, 1, false, true)]
	[InlineData (15, 0, true, false)]
	public void RateDialogEveryThirdLevelUntilRatedAndNoNextAt15 (int level, int rateUs, bool dialog, bool next)
	{
		PlayerPrefs.SetInt ("RateUs", rateUs);
		GameOver screen = Screen ("LevelComplete", level, 1);
		Assert.Equal (dialog, screen.dialog.activeSelf);
		Assert.Equal (next, screen.nextButton.activeSelf);
		Assert.True (screen.levelComplete.activeSelf);
	}

	/// <summary>
	/// Run(1.9f) is 19 frames, and the interstitial is not yet shown; the 20th frame, 2 s after the
	/// restart, loads Level3. Each Screen call builds a fresh screen because every LoadLevel has
	/// emptied the scene.
	/// </summary>
	[Fact]
	public void ResultScreenButtonsLoadLevelsAndRate ()
	{
		GameOver screen = Screen ("LevelComplete", 3, 1);
		screen.RateNo ();
		Assert.False (screen.dialog.activeSelf);
		screen.dialog.SetActive (true);
		screen.RateYes ();
		Assert.False (screen.dialog.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
		Assert.Contains ("Open market://", log.ToString ());
		screen.RestartFunction ();
		Assert.True (screen.loading.activeSelf);
		Run (1.9f);
		Assert.DoesNotContain ("interstitial shown", log.ToString ());
		Run (0.1f);
		Assert.Equal ("Level3", Application.loadedLevelName);
		Assert.Contains ("Ads: interstitial shown", log.ToString ());
		Assert.Contains ("Ads: next ad requested", log.ToString ());
		Screen ("LevelComplete", 3, 1).NextFunction ();
		Run (2);
		Assert.Equal ("Level4", Application.loadedLevelName);
		Screen ("LevelComplete", 3, 1).Menufunction ();
		Assert.Equal ("Main Menu", Application.loadedLevelName);
	}

	/// <summary>
	/// At level 15, Next starts nothing. After 2 s the loading panel is still off, Level is
	/// unchanged, and the loaded level is still the GameOver set by GameOverScene.
	/// </summary>
	[Fact]
	public void NextDoesNothingAtTheLastLevel ()
	{
		GameOver screen = Screen ("LevelComplete", 15, 1);
		screen.NextFunction ();
		Run (2);
		Assert.False (screen.loading.activeSelf);
		Assert.Equal (15, PlayerPrefs.GetInt ("Level"));
		Assert.Equal ("GameOver", Application.loadedLevelName);
	}
}
