/*
 * Passes a click on this object to its grandparent as a SetGPS message.
 */
using UnityEngine;

public class map_sector_gps_btn : MonoBehaviour {
	
	void Start () {
	
	}
	

	void OnMouseDown () {

		transform.parent.parent.SendMessage("SetGPS");
		
	}
	
}
