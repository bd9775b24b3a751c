/*
 * Holds the detail panel's text and image slots, which merc_market_list_item.mouseRollOver fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class merc_mouseover : MonoBehaviour {

	public Text var_pilotname;

	public Text var_merc_data;

	public RawImage img_ship;
	public RawImage img_face_1;
	public RawImage img_face_2;

	void Start () {}
	
}
