/*
 * Holds references to mouse-over widgets: four item icon slots with their backgrounds and labels,
 * plus texts for name, type, three prices, details, description, two taxes and discount. It has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class market_bsorder_mouse_over : MonoBehaviour {

	//MOUSE OVER OBJECTS
	public RawImage ITEM_icon_1;
	public RawImage ITEM_icon_2;
	public RawImage ITEM_icon_3;
	public RawImage ITEM_icon_4;
	public GameObject icon_bg_1;
	public GameObject icon_bg_2;
	public GameObject icon_bg_3;
	public GameObject icon_bg_4;
	public Text var_item_1;
	public Text var_item_2;
	public Text var_item_3;
	public Text var_item_4;
	public Text var_name;
	public Text var_type;
	public Text var_cprice; 
	public Text var_bprice;
	public Text var_dprice;
	public Text var_details;
	public Text var_desc;
	public Text var_btax;
	public Text var_ftax;
	public Text var_discount;

}
