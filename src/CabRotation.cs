/*
 * Turns this object about its Y axis at 15 degrees per second, with the direction taken from
 * PlayerPrefs "x", while "y" stays within ±0.5, and with no angle limit.
 */
using UnityEngine;

public class CabRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		if (PlayerPrefs.GetFloat ("x") < 0 && PlayerPrefs.GetFloat ("y") >= -0.5 && PlayerPrefs.GetFloat ("y") <= 0.5) {
			

			transform.Rotate (new Vector3 (0,-15 * Time.deltaTime, 0));
		
		}
		

		if (PlayerPrefs.GetFloat ("x") > 0 && PlayerPrefs.GetFloat ("y") >= -0.5 && PlayerPrefs.GetFloat ("y") <= 0.5) {
			

			transform.Rotate (new Vector3 (0,15 * Time.deltaTime, 0));
		
		}
	}
}
