using UnityEngine;

public class DriveScript : MonoBehaviour {

	public float accelerator;
	public bool raceOn;
	public float engineStart;
	public float steer;
	public float topSpeed = 20f;
	public float acceleration = 5f;
	public float brakeForce = 15f;
	public float coastForce = 2f;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float brake;

	// Update is called once per frame
	void Update () {

		if (engineStart == 0)
			return;

		// A pedal that works against the motion brakes; the brake holds until it is released.
		if (raceOn)
			brake = accelerator * speed < 0 ? brakeForce : 0;

		float wanted = raceOn ? accelerator * topSpeed : 0;
		float force = (raceOn ? acceleration : coastForce) + brake;
		speed = Mathf.MoveTowards (speed, wanted, force * Time.deltaTime);

		// Moves along its own z axis and turns by steer degrees a second at top speed.
		transform.Translate (0, 0, speed * Time.deltaTime);
		transform.Rotate (0, steer * speed / topSpeed * Time.deltaTime, 0);
	}

	public void releaseBrake () {
		brake = 0;
	}
}
