/*
 * Swings this bucket about its local X axis at 25 degrees per second, between about 300 and 70
 * degrees, using the PlayerPrefs floats "x1" and "y1". Reaching the 300 end while "MudActive" is 1
 * dumps the mud and shows dust for two seconds, after which Delay sets "MudActive" to 2. If
 * OnTriggerEnter has set "Triggered", the load also appears on the truck and the HUD switches
 * vehicle.
 */
using UnityEngine;
using System.Collections;

public class BucketRotation : MonoBehaviour {
	public GameObject MudImage;
	public GameObject dustParticles;
	public GameObject MudOnTruck;
	public GameObject EndPoint;
	[HideInInspector]
	public GameObject hudCameraObj;
	[HideInInspector]
	public HudCameraScript hudScript;


	// Use this for initialization
	void Start () 
	{
		
		// A GameObject named "Hud Camera" carrying a HudCameraScript must exist when this starts,
		// or the next line throws.
		hudCameraObj = GameObject.Find ("Hud Camera"); 
		hudScript = hudCameraObj.GetComponent<HudCameraScript> ();

	}
	
	// Update is called once per frame
	void Update () 
	{	
			if (PlayerPrefs.GetFloat ("x1") < 0 && PlayerPrefs.GetFloat ("y1") >= -0.5 && PlayerPrefs.GetFloat ("y1") <= 0.6) 
			{	
				if (transform.localEulerAngles.x < 70 || transform.localEulerAngles.x > 300) 
				{
					transform.Rotate (-25 * Time.deltaTime, 0, 0);
				}
				
				if (transform.localEulerAngles.x >= 297 && transform.localEulerAngles.x <= 303) 
				{
					transform.localEulerAngles = new Vector3 (301, 0, 0);

					// The dump runs only while MudActive is 1; once Delay sets it to 2, later
					// frames at this angle skip it.
					if(PlayerPrefs.GetInt("MudActive")==1)
					{	

						if(PlayerPrefs.GetInt("Triggered")==1)
						{
							Debug.Log("IsMudPicked");
							MudOnTruck.SetActive(true);
							hudScript.showObjectiveBar();
							PlayerPrefs.SetInt("VehicleSwitch",1);
							hudScript.VehicleSwitch();
							EndPoint.SetActive(true);
						}


						MudImage.SetActive(false);
						Debug.Log("full out");
						dustParticles.SetActive(true);
						StartCoroutine("Delay");
					}

				}
				
			}
			
			
			if (PlayerPrefs.GetFloat ("x1") > 0 && PlayerPrefs.GetFloat ("y1") >= -0.5 && PlayerPrefs.GetFloat ("y1") <= 0.6) 
			{	
				if (transform.localEulerAngles.x < 70 || transform.localEulerAngles.x > 300) 
				{
					transform.Rotate (25 * Time.deltaTime, 0, 0);
				}
				
				// Mirrors the snap above at the 70-degree end, e.g. 70.4 becomes 69, with no dump
				// logic on this side.
				if (transform.localEulerAngles.x >= 70 &&transform.localEulerAngles.x<=73) 
				{
					transform.localEulerAngles = new Vector3 (69, 0, 0);	
				}
			}
	}

	IEnumerator Delay ()
	{
		
		yield return new WaitForSeconds (2f);

		dustParticles.SetActive(false);
		PlayerPrefs.SetInt ("MudActive", 2);
		StopCoroutine ("Delay");
	}

	void OnTriggerEnter(Collider other)
	{
		
		if (other.gameObject.tag == "MudDetection")
		{
			Debug.Log ("Pre Detect");


			// The flag stays in PlayerPrefs, so it is still set when the bucket later reaches the
			// dump angle.
			PlayerPrefs.SetInt("Triggered", 1);
		}
	}
}
