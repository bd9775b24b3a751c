/*
 * Holds the stats of a passive ship module. Start reads the same semicolon-separated record layout
 * as the active modules but zeroes every combat field and instead takes a passive type, mode and
 * value from fields 13 to 15. Parent ship, UI button and raw data are set through the SET methods,
 * and the raw data must be in place before Start.
 */
using UnityEngine;

public class script_module_passive : MonoBehaviour {

	// MODULE VARIABLES
    public string MODULE_raw_data;
    public GameObject MODULE_parent_ship;
    public GameObject MODULE_target; 
    public GameObject MODULE_ui_btn; 
    public bool MODULE_is_active;
    public bool MODULE_is_loading;
    public bool MODULE_is_firing;
    public bool MODULE_is_in_range;
    public bool MODULE_is_locked_on;
    public float MODULE_life;
    public float fire_timer;
    public float MODULE_lockon_angle;
    public int MODULE_id;
    public string MODULE_name;
    public string MODULE_type;
    public string MODULE_class;
    public string MODULE_subclass;
    public string MODULE_image_path;
    public float MODULE_size;
    public float MODULE_baseprice;
    public int MODULE_prefab_id;
    public int MODULE_ammo_type_id;
    public int MODULE_level;
    public int MODULE_projectile_id;
    public bool MODULE_is_stackable;
    public float MODULE_cycle_rate;
    public float MODULE_turnspeed;
    public float MODULE_maxrange;
    public float MODULE_minElevation;
    public float MODULE_maxElevation;
    public float MODULE_minRotation;
    public float MODULE_maxRotation;
    public float MODULE_projectile_speed;
    public float MODULE_energy_use;
    public float MODULE_durability;
    public float MODULE_damage;
    public string MODULE_special_ability;
    public string MODULE_description;
    /// <summary>
    /// Read from record fields 13, 14 and 15, the slots a mining module reads as cycle rate, turn
    /// speed and range.
    /// </summary>
    public string MODULE_passive_type;
    public string MODULE_passive_mode;
    public float MODULE_passive_value;

   

    #region public void SET...
    public void SET_MODULE_raw_data(string M_raw_data) {
        MODULE_raw_data = M_raw_data;
    }
    public void SET_MODULE_parent_ship(GameObject M_parent_ship) {
        MODULE_parent_ship = M_parent_ship;
    }
    public void SET_MODULE_ui_btn(GameObject M_ui_btn) {
        MODULE_ui_btn = M_ui_btn;
    }
    /// <summary>
    /// Adds wear and caps it at MODULE_durability.
    /// </summary>
    public void SET_MODULE_takes_damage(float dmg) {
        MODULE_life += dmg;
        if (MODULE_life >= MODULE_durability) { MODULE_life = MODULE_durability; }
    }
    #endregion
    // Use this for initialization
    void Start () {

        MODULE_target = null;

        // Fields are read by fixed position, with index 0 never read; a record shorter than 23
        // fields throws IndexOutOfRangeException.
        string[] tmp_s = MODULE_raw_data.Split(';');
        MODULE_id = int.Parse(tmp_s[1]);
        MODULE_name = tmp_s[2];
        MODULE_type = tmp_s[3];
        MODULE_class = tmp_s[4];
        MODULE_subclass = tmp_s[5];
        MODULE_image_path = tmp_s[6];
        MODULE_size = float.Parse(tmp_s[7]);
        MODULE_baseprice = float.Parse(tmp_s[8]);
        MODULE_prefab_id = int.Parse(tmp_s[9]);
        MODULE_level = int.Parse(tmp_s[10]);
        // Combat values are fixed at zero rather than parsed, so a passive module has no range,
        // damage, energy cost or turning.
        MODULE_ammo_type_id = 0;
        MODULE_projectile_id = 0;
        MODULE_is_stackable = bool.Parse(tmp_s[12]);
        MODULE_cycle_rate = 0;
        MODULE_turnspeed = 0;
        MODULE_maxrange = 0;
        MODULE_minElevation = 0;
        MODULE_maxElevation = 0;
        MODULE_minRotation = 0;
        MODULE_maxRotation = 0;
        MODULE_projectile_speed = 0;
        MODULE_energy_use = 0;
        MODULE_durability = 0;
        MODULE_damage = 0;
        MODULE_special_ability = tmp_s[21];
        MODULE_description = tmp_s[22];

        MODULE_passive_type = tmp_s[13];
        MODULE_passive_mode = tmp_s[14];
        MODULE_passive_value = float.Parse(tmp_s[15]);

        // Count-based modes are rounded up to whole numbers, e.g. 2.3 becomes 3, while other modes
        // keep fractional values.
        if(MODULE_passive_mode == "Max Targets" || MODULE_passive_mode == "Max Command") {
            MODULE_passive_value = Mathf.CeilToInt(MODULE_passive_value);
        }

        MODULE_is_active = false;
        MODULE_is_loading = false;
        MODULE_is_firing = false;
        MODULE_is_in_range = false;
        MODULE_is_locked_on = false;

        // Wear starts at zero.
        MODULE_life = 0;

    }

   
}
