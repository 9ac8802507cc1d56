/*
 * Turns on-screen button presses into drive commands for two vehicles. Each pointer-down handler
 * sets one flag and its pointer-up handler clears it. Update reads the flags every frame and
 * writes to the DriveScript of Vehicle1 (race, brake) or Vehicle2 (race, brake, left, right). The
 * flags are the only state the handlers and Update share.
 */
using UnityEngine;



public class touchrace : MonoBehaviour
{

	public bool isRaceTruckPressed = false;
	public bool isBrakeTruckPressed = false;

	public bool isRaceExcavatorPressed = false;
	public bool isBrakeExcavatorPressed = false;
	public bool isLefteExcavatorPressed = false;
	public bool isRightExcavatorPressed = false;

	public GameObject Vehicle1;
	public GameObject Vehicle2;

	[HideInInspector]
	public GameObject Vehicle;

	[HideInInspector]
	public DriveScript driveScript;

	// Update is called once per frame

	void Update ()
	{
		// Race and brake can both be held: this block runs first, then the brake block overwrites
		// accelerator with -1, so braking wins.
		if (isRaceTruckPressed == true) 
		{
			Vehicle1.GetComponent<DriveScript>().accelerator = 1.0f; 
			Vehicle1.GetComponent<DriveScript>().raceOn = true;
			// Update never sets engineStart back, so it stays 1 once either pedal is used.
			Vehicle1.GetComponent<DriveScript>().engineStart = 1.0f;
		}

		if (isBrakeTruckPressed == true)
		{
			Vehicle1.GetComponent<DriveScript>().accelerator = -1.0f;
			Vehicle1.GetComponent<DriveScript>().raceOn = true;
			Vehicle1.GetComponent<DriveScript>().engineStart = 1.0f;
		}

		// With both truck pedals up, releaseBrake is called on every such frame, not just once on
		// release.
		if(!isRaceTruckPressed && !isBrakeTruckPressed)
		{
			Vehicle1.GetComponent<DriveScript>().accelerator = 0.0f;
			Vehicle1.GetComponent<DriveScript>().raceOn = false;
			Vehicle1.GetComponent<DriveScript>().releaseBrake();
		}



		if (isRaceExcavatorPressed == true) 
		{
			Vehicle2.GetComponent<DriveScript>().accelerator = 1.0f; 
			Vehicle2.GetComponent<DriveScript>().raceOn = true;
			Vehicle2.GetComponent<DriveScript>().engineStart = 1.0f;
		}

		if (isBrakeExcavatorPressed == true)
		{
			Vehicle2.GetComponent<DriveScript>().accelerator = -1.0f;
			Vehicle2.GetComponent<DriveScript>().raceOn = true;
			Vehicle2.GetComponent<DriveScript>().engineStart = 1.0f;
		}

		if(!isRaceExcavatorPressed && !isBrakeExcavatorPressed)
		{
			Vehicle2.GetComponent<DriveScript>().accelerator = 0.0f;
			Vehicle2.GetComponent<DriveScript>().raceOn = false;
			Vehicle2.GetComponent<DriveScript>().releaseBrake();
		}



		// If both direction buttons are held, the right block runs later and leaves steer at 25.
		if(isLefteExcavatorPressed == true)
		{
			Vehicle2.GetComponent<DriveScript>().steer = -25.0f;
		}

		if(isRightExcavatorPressed == true)
		{
			Vehicle2.GetComponent<DriveScript>().steer = 25.0f;
		}
		 
		if (!isLefteExcavatorPressed && !isRightExcavatorPressed )
		{
			Vehicle2.GetComponent<DriveScript>().steer = 0.0f;
		}

	}

	/// <summary>
	/// Handlers only flip a flag; the vehicle reacts on the next Update.
	/// </summary>
	public void OnPointerDownRaceTruck()
	{
		isRaceTruckPressed = true;
	}

	public void OnPointerUpRaceTruck()
	{
		isRaceTruckPressed = false;

	}

	public void OnPointerDownBrakeTruck()
	{
		isBrakeTruckPressed = true;

	}

	public void OnPointerUpBrakeTruck()
	{
		isBrakeTruckPressed = false;
	}


	public void OnPointerDownRaceExcavator()
	{
		isRaceExcavatorPressed = true;
	}

	public void OnPointerUpRaceExcavator()
	{
		isRaceExcavatorPressed = false;

	}

	public void OnPointerDownBrakeExcavator()
	{
		isBrakeExcavatorPressed = true;

	}

	public void OnPointerUpBrakeExcavator()
	{
		isBrakeExcavatorPressed = false;
	}


	public void OnPointerDownLeftExcavator()
	{
		isLefteExcavatorPressed = true;

	}
	
	public void OnPointerUpLeftExcavator()
	{
		isLefteExcavatorPressed = false;
	}

	public void OnPointerDownRightExcavator()
	{
		isRightExcavatorPressed = true;

	}
	
	public void OnPointerUpRightExcavator()
	{
		isRightExcavatorPressed = false;
	}
}
