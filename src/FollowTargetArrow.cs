/*
 * Each frame, after Update has moved everything, points this arrow at the entry of Targets indexed
 * by the PlayerPrefs int "NextTarget".
 */
using UnityEngine;

public class FollowTargetArrow : MonoBehaviour {

	public Transform target;
	public Transform[] Targets;
	public float distance = 6.0f;
	public float height = 1.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	[HideInInspector]
	public int next;
	public GameObject tempObj;

	void Start () 
	{
		// Every scene start resets the arrow to the first target, index 0.
		PlayerPrefs.SetInt ("NextTarget", 0);
	}

	void LateUpdate () 
	{	
		tempObj = Nexttarget (PlayerPrefs.GetInt ("NextTarget"));
		target =tempObj.transform;

		if (!target)
		return;
		

		float wantedAngle = target.eulerAngles.y;
		float currentAngle = transform.eulerAngles.y;

		
		currentAngle = Mathf.LerpAngle (currentAngle, wantedAngle, rotationDamping * Time.deltaTime);

		transform.Rotate (new Vector3(0,currentAngle,0));

		
		
		transform.LookAt (target);
	}

	GameObject Nexttarget(int n)
	{	
		print (PlayerPrefs.GetInt ("NextTarget"));
	 	// n must be a valid index into Targets; a saved value past the end throws on every frame.
	 	return Targets [n].gameObject;
	}
}
