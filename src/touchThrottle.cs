using UnityEngine;

public class touchThrottle : MonoBehaviour {

	public Camera hudCamera;
	RaycastHit hit;	
	Ray myRay;	
	public Touch touch;
	int myTouchCount;
	public Transform throttle_button;
	public AudioClip adio;

	// Use this for initialization
	void Start () {

		PlayerPrefs.SetInt ("horn", 0);
		PlayerPrefs.SetFloat ("throttle", 0);

		}
	
	// Update is called once per frame
	void Update () {
	
		// Clamps the lever between 30.7061 and 34.7061 world units; the throttle bands below
		// assume the lever never leaves this range.
		if (transform.position.y <= 30.7061f) {
			transform.position = new Vector3(transform.position.x,30.7061f,transform.position.z);
		}

		if (transform.position.y >= 34.7061f) {
			transform.position = new Vector3(transform.position.x,34.7061f,transform.position.z);
		}



		// Each one-unit band of height maps to a speed step, so a height of 32.2 gives 30 and 34.7
		// gives 60. The lowest band gives 15 when "onrunway" is 0, and 0 otherwise.
		if (transform.position.y <= 31.7061f && transform.position.y >= 30.7061f) {
			if (PlayerPrefs.GetInt("onrunway") == 0){
			PlayerPrefs.SetFloat ("throttle", 15);

			}
			else{
			PlayerPrefs.SetFloat ("throttle", 0);
			}
		}
		else if (transform.position.y < 32.7061f && transform.position.y >= 31.7061f) {
			PlayerPrefs.SetFloat ("throttle", 30);
		}
		else if (transform.position.y < 33.7061f && transform.position.y >= 32.7061f) {
			PlayerPrefs.SetFloat ("throttle", 45);
		}
		else if (transform.position.y <= 34.7061f && transform.position.y >= 33.7061f) {
			PlayerPrefs.SetFloat ("throttle", 60);
		}

		
	
		//Runs through each touch 
		for (int i = 0; i < Input.touchCount; i++) {

		
			
			
			//Gets current touch
			touch = Input.GetTouch (i);
			
			
			
			//Ray from the HUD camera
			myRay = hudCamera.ScreenPointToRay (touch.position);
			
			
			
			//Did our ray hit anything?
			if (Physics.Raycast (myRay, out hit)) {
				
				
				//Touched
				//Touch is just pressed down
				if (touch.phase == TouchPhase.Began) {		
					// Records which touch index last began or moved on a collider, whichever
					// object that collider belongs to.
					myTouchCount = i;

					if (hit.collider.gameObject == this.gameObject)
					{
						PlayerPrefs.SetInt ("horn", 1);
					}
					
				}
				
				
				
				//Moved
				//Touch is moving
				if (touch.phase == TouchPhase.Moved) {
					myTouchCount = i;
					
					//Our Object that was hit by the raycast
					if (hit.collider.gameObject == this.gameObject)
					{		
						// Drag moves the lever by a tenth of the finger's pixel delta, so a 20
						// pixel swipe shifts it 2 units.
						Vector2 touchDeltaPosition = Input.GetTouch(i).deltaPosition;

						// Accepts heights down to 29.7061, one unit below the clamp, so a drag
						// that starts at the bottom is still applied.
						if (transform.position.y <= 34.7061f && transform.position.y >= 29.7061f) {
							transform.Translate(0, (touchDeltaPosition.y * 0.1f), 0);
						}


						
					}
					
				}
				
				
			}
			
		}
		
		
		
	}
}
