/*
 * Tilts this object about its local X axis using the PlayerPrefs floats "y1" and "x1", which other
 * code writes. Positive y1 turns it toward 340 degrees and negative y1 toward 30, only while x1
 * stays between -0.5 and 0.5.
 */
using UnityEngine;

public class BoomRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (PlayerPrefs.GetFloat ("y1") > 0 && PlayerPrefs.GetFloat ("x1") > -0.5 && PlayerPrefs.GetFloat ("x1") < 0.5) {
			
			if(transform.localEulerAngles.x<30 || transform.localEulerAngles.x>340)
			{
				transform.Rotate (new Vector3(-15 * Time.deltaTime,0,0));

			}

			// Once rotation carries the angle below 340 it is snapped back inside the window, e.g.
			// 339.8 becomes 341.
			if(transform.localEulerAngles.x>=337 && transform.localEulerAngles.x<=343)
			{
				transform.localEulerAngles=new Vector3(341,0,0);	
			}


		}


		if (PlayerPrefs.GetFloat ("y1") < 0 && PlayerPrefs.GetFloat ("x1") > -0.5 && PlayerPrefs.GetFloat ("x1") < 0.5) {
			
			if(transform.localEulerAngles.x<30 || transform.localEulerAngles.x>340)
			{
				transform.Rotate (new Vector3(15 * Time.deltaTime,0,0));
				
			}

			if(transform.localEulerAngles.x>=30 &&transform.localEulerAngles.x<=33)
			{
				transform.localEulerAngles=new Vector3(29,0,0);	
			}

		}
	}
}
