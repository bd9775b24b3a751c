/*
 * Holds references to the text fields and icon that one skill hover panel fills in; it has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.UI;

public class skill_mouse_over_item : MonoBehaviour
{
	// Text Strings
	public Text var_skill_name;
	public Text var_skill_type;
	public Text var_skill_class;
	public Text var_skill_level;
	public Text var_skill_baseprice;
	public Text var_skill_points;
	public Text var_skill_effect;
	public Text var_skill_value;
    public Text var_skill_traintime;
    public Text var_skill_faction;
    public Text var_skill_description;
    public Text	var_skill_price;
    public Text var_skill_discount;
    public Text	var_skill_bonus;
	public RawImage img_icon;
}
