/*
 * Holds references to the Text and RawImage elements of the hangar ship-detail box, plus the
 * HSHIP_id of the ship being shown. The class has no methods, so whatever displays a ship writes
 * each value directly into these fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class hangar_mouse_over : MonoBehaviour
{
    public int HSHIP_id;
    public Text SHIP_name;
    public Text SHIP_type;
    public Text SHIP_class;
    public Text SHIP_location;

    /// <summary>
    /// Base stats, slot counts, resistances and price each have their own Text element, filled one
    /// by one by the code that shows a ship.
    /// </summary>
    public Text SHIP_base_shield;
    public Text SHIP_base_armor;
    public Text SHIP_base_energy;
    public Text SHIP_base_cargo;
    public Text SHIP_base_speed;
    public Text SHIP_base_thrust;
    public Text SHIP_base_mass;
    public Text SHIP_base_turn;
    public Text SHIP_active_slots;
    public Text SHIP_passive_slots;
    public Text SHIP_base_lifesupport;
    public Text SHIP_base_engine_burn;
    public Text SHIP_base_recharge;
    public Text SHIP_base_max_targets;
    public Text SHIP_base_scan_range;
    public Text SHIP_base_scan_speed;
    public Text SHIP_base_price;
    public Text SHIP_base_drones;
    public Text SHIP_description;
    public Text SHIP_price;
    public Text SHIP_specials;
    public Text SHIP_base_impact_res;
    public Text SHIP_base_energy_res;
    public Text SHIP_base_explosive_res;

    public RawImage SHIP_img_icon;
    public RawImage SHIP_img_state;
    public RawImage SHIP_img_manufacturer;
}
