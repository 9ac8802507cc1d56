using UnityEngine;

public class HudCameraScript : MonoBehaviour {

	public GameObject objectiveBar;
	public GameObject truckControls;
	public GameObject excavatorControls;

	public void showObjectiveBar () {
		objectiveBar.SetActive (true);
	}

	// "VehicleSwitch" 1 hands the controls to the truck, 0 to the excavator.
	public void VehicleSwitch () {
		truckControls.SetActive (PlayerPrefs.GetInt ("VehicleSwitch") == 1);
		excavatorControls.SetActive (PlayerPrefs.GetInt ("VehicleSwitch") == 0);
	}
}
