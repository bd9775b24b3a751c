/*
 * Drives the garage detail panel for one ship module: it reads the item's semicolon-separated
 * record from GlobalDatabase.DBITEMS, fills the labels and icon, and for active modules lets two
 * sliders turn the mounted module and reshape its aim limits. UpdateValues is the entry point; for
 * active modules it calls rotateModuleSetup, which copies the mounted module's yaw and stored
 * mobility modifier into the sliders, then updateMobilityData, which writes clamped limits onto
 * the module and ends in rotateModule to redraw the meters. Rotation work indexes the ship by the
 * garage panel's DRAG_module_slot_id, while repair, uninstall and closeWindow use ITEM_slot_id, so
 * the two indices are kept separately. Repair and both uninstall paths spend
 * GlobalVars.PLAYER_credits, change the shared ship object and report through the main GUI's
 * message box.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a panel that shows itself when UpdateValues runs with a positive ITEM_id and hides
/// itself after a successful uninstall or closeWindow; callers set ITEM_id, ITEM_slot_id and, when
/// there is one, ITEM_module_ui_gameobject before refreshing.
/// </summary>
public class garage_manage_item : MonoBehaviour {

	//GameObject
	public GameObject PANEL_garage;
	//User Interface
	public RawImage ITEM_icon;
	//Local Variables
	public GameObject ITEM_module_ui_gameobject = null;
	/// <summary>
	/// Index into the ship's SHIP_active_modules used by repair, uninstall and closeWindow; the
	/// sliders use the garage panel's DRAG_module_slot_id instead.
	/// </summary>
	public int ITEM_slot_id = 0;
	/// <summary>
	/// Key into GlobalDatabase.DBITEMS; UpdateValues does nothing while it is 0 or negative.
	/// </summary>
	public int ITEM_id = 0;
	public string ITEM_name = "";
	public string ITEM_type = "";
	public string ITEM_class = "";
	public string ITEM_subclass = "";
	public string ITEM_icon_filename = "";
	/// <summary>
	/// Raw record fields 14 and 15 kept as text; the uninstall checks compare field 14 to a mode
	/// name and parse field 15 as a number, while UpdateValues reads the same two fields as turn
	/// speed and max range or as passive mode and value.
	/// </summary>
	public string ITEM_special_14 = "";
	public string ITEM_special_15 = "";
	public float ITEM_size = 0.0f;
	public float ITEM_max_durability = 0.0f;
	/// <summary>
	/// Starts equal to ITEM_max_durability and is lowered by the attached list entry's MODULE_life,
	/// so durability 100 with life 40 shows 60.
	/// </summary>
	public float ITEM_durability = 0.0f;
	/// <summary>
	/// UpdateValues leaves it unchanged when no list entry is attached, so it keeps its previous
	/// value, 0 at first.
	/// </summary>
	public float ITEM_repair_cost = 0.0f;
	public float ITEM_energy = 0.0f;
	public float ITEM_cyclerate = 0.0f;
	public float ITEM_turnspeed = 0.0f;
	public float ITEM_maxrange = 0.0f;
	/// <summary>
	/// Slash-separated numbers; rotateModule reads the first four as the two elevation limits and
	/// the two rotation limits. It is loaded from record field 16, then replaced by
	/// updateMobilityData with five values, the fifth being the mobility slider.
	/// </summary>
	public string ITEM_range_movement = "";
	public int ITEM_ammo_type = 0;
	public float ITEM_projectile_speed = 0.0f;
	public float ITEM_base_damage = 0.0f;
	public string ITEM_special_abilities = "";
	public string ITEM_description = "";
	public RawImage img_icon;
	public float ITEM_module_rotation = 0.0f;
	/// <summary>
	/// Container for the turret controls, shown only for active modules.
	/// </summary>
	public GameObject active_module_data;
	public GameObject repair_btn;
	/// <summary>
	/// Offsets the module's aim limits; updateMobilityData forces its range to -60..60.
	/// </summary>
	public Slider mobility_slider;
	/// <summary>
	/// Its value is written as the module's local yaw in degrees.
	/// </summary>
	public Slider rotation_slider;
	public Text var_mobility_details;
	public Text var_rotation_details;
	public GameObject turret_icon;
	public string ITEM_passive_type = "";
	public string ITEM_passive_mode = "";
	public float ITEM_passive_value = 0.0f;
	/// <summary>
	/// Result of the last UI uninstall: true when a check blocked it and the module stays
	/// installed, false after it was removed.
	/// </summary>
	public bool ITEM_uninstall_module = false;
	/// <summary>
	/// Last slider yaw applied by rotateModule; Start resets it to 0.
	/// </summary>
	public float module_rotation = 0.0f;

	//UI Variables
	public Text var_name;
	public Text var_type;
	public Text var_class;
	public Text var_subclass;
	public Text var_size;
	public Text var_durability;
	public Text var_description;
	public Text var_details;
	public Text var_repair_cost;
	public Text var_output;
	/// <summary>
	/// UpdateValues fills this with the garage panel's DRAG_module_slot_id.
	/// </summary>
	public Text empty_slot_msg;
	/// <summary>
	/// Radial fill images: rotateModule sets their fill to an arc span over 360 degrees and turns
	/// them to match the module.
	/// </summary>
	public Image range_meter;
	public Image elevation_meter;

	/// <summary>
	/// PANEL_garage is looked up by the name panel_garage here and again in UpdateValues and the
	/// uninstall paths, so that object must keep this name.
	/// </summary>
	void Start() {

		//Set Panel Game Object
		PANEL_garage = GameObject.Find("panel_garage");
		var_output.text = "";
		module_rotation = 0.0f;
		UpdateValues();

	}

	/// <summary>
	/// Unity's Invoke finds the method by its name string, so renaming UpdateValues needs this
	/// string changed too.
	/// </summary>
	public void UpdateValuesDelay() {

		Invoke("UpdateValues", 0.1f);

	}

	/// <summary>
	/// Refreshes every field and label from the database record for ITEM_id, recomputes durability
	/// and repair cost from the attached list entry, then branches on the item type.
	/// </summary>
	public void UpdateValues() {

		// With no item the method changes nothing, leaving the panel in whatever active state it
		// had.
		if (ITEM_id > 0) {

			//Set Item Active
			gameObject.SetActive(true);

			//Calculate Item Data
			string[] ItemSelectDataSplit = GlobalDatabase.DBITEMS[ITEM_id].DBrawdata.Split(';');

			//Set some vars
			PANEL_garage = GameObject.Find("panel_garage");
			// Fields are positional: 2 name, 3 type, 4 class, 5 subclass, 6 icon file, 7 size, 10
			// ammo type, then 16 to 22 movement, projectile speed, energy, max durability, base
			// damage, abilities and description; a record with fewer than 23 fields throws on the
			// first missing index.
			ITEM_type = ItemSelectDataSplit[3];
			ITEM_name = ItemSelectDataSplit[2];
			ITEM_class = ItemSelectDataSplit[4];
			ITEM_subclass = ItemSelectDataSplit[5];
			ITEM_icon_filename = ItemSelectDataSplit[6];
			ITEM_size = float.Parse(ItemSelectDataSplit[7]);
			ITEM_ammo_type = int.Parse(ItemSelectDataSplit[10]);
			ITEM_special_14 = ItemSelectDataSplit[14];
			ITEM_special_15 = ItemSelectDataSplit[15];

			ITEM_ammo_type = int.Parse(ItemSelectDataSplit[10]);
			ITEM_range_movement = ItemSelectDataSplit[16];
			ITEM_projectile_speed = float.Parse(ItemSelectDataSplit[17]);
			ITEM_energy = float.Parse(ItemSelectDataSplit[18]);
			ITEM_max_durability = float.Parse(ItemSelectDataSplit[19]);
			ITEM_durability = ITEM_max_durability;
			// When a garage list entry is attached, its MODULE_life acts as the damage taken from
			// its MODULE_durability.
			if (ITEM_module_ui_gameobject != null) {
				ITEM_durability = (ITEM_module_ui_gameobject.GetComponent<list_module_script>().MODULE_durability) - (ITEM_module_ui_gameobject.GetComponent<list_module_script>().MODULE_life);
				// Cost is damage times the world repair modifier, then cut by the player's buff
				// fraction: life 40 with modifier 2 gives 80, and a 0.25 buff leaves 60.
				ITEM_repair_cost = (ITEM_module_ui_gameobject.GetComponent<list_module_script>().MODULE_life) * GlobalVars.WORLD_OPTIONS_repair_module_modfier;
				ITEM_repair_cost = ITEM_repair_cost - (ITEM_repair_cost * GlobalVars.PLAYER_buff_module_repair_cost);
			}
			ITEM_base_damage = float.Parse(ItemSelectDataSplit[20]);
			ITEM_special_abilities = ItemSelectDataSplit[21];
			ITEM_description = ItemSelectDataSplit[22];

			//Set Values
			var_name.text = ITEM_name;
			var_type.text = ITEM_type;
			var_class.text = ITEM_class;
			var_subclass.text = ITEM_subclass;
			var_size.text = ITEM_size.ToString("F2");
			// Shows current over maximum, both rounded to whole numbers.
			var_durability.text = (ITEM_durability.ToString("F0") + " / " + ITEM_max_durability.ToString("F0")).ToString();
			var_description.text = ITEM_description;

			//Show & Hide Data

			//Turret Data
			if (ITEM_type == "Active Module") {

				// Active modules parse fields 13 to 15 as cycle rate, turn speed and max range, so
				// those fields must be numeric for them.
				active_module_data.SetActive(true);
				ITEM_cyclerate = float.Parse(ItemSelectDataSplit[13]);
				ITEM_turnspeed = float.Parse(ItemSelectDataSplit[14]);
				ITEM_maxrange = float.Parse(ItemSelectDataSplit[15]);
				var_details.text = "Energy Usage: " + ITEM_energy.ToString("F1") + "\n";
				var_details.text = var_details.text + "Cycle Rate: " + ITEM_cyclerate.ToString("F2") + "\n";
				var_details.text = var_details.text + "Turn Speed: " + ITEM_turnspeed.ToString("F2") + "\n";
				var_details.text = var_details.text + "Max Range: " + ITEM_maxrange.ToString("F0") + "\n";
				var_details.text = var_details.text + "Base Damage: " + ITEM_base_damage.ToString("F2") + "\n";
				var_details.text = var_details.text + "Special: " + ITEM_special_abilities + "\n";
				var_repair_cost.text = ITEM_repair_cost.ToString();
				empty_slot_msg.text = PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id.ToString();
				repair_btn.SetActive(true);
				// Order matters: rotateModuleSetup first copies the mounted module's yaw and
				// stored modifier into the sliders, and only then does updateMobilityData
				// recompute limits from those slider values.
				rotateModuleSetup();
				updateMobilityData();

			} else if (ITEM_type == "Passive Module") {

				//Passive Module Data
				active_module_data.SetActive(false);
				// Passive modules read the same fields 13 to 15 as bonus type, mode and value, and
				// show only mode and value. A type that is neither active nor passive leaves the
				// details, repair button and turret block as they were.
				ITEM_passive_type = ItemSelectDataSplit[13];
				ITEM_passive_mode = ItemSelectDataSplit[14];
				ITEM_passive_value = float.Parse(ItemSelectDataSplit[15]);
				var_details.text = "Bonus type: " + ITEM_passive_mode + "\n";
				var_details.text = var_details.text + "Bonus Value: " + ITEM_passive_value.ToString("F2") + "\n";
				// No repair button here, although ITEM_repair_cost is still computed above and
				// still gates both uninstall paths.
				repair_btn.SetActive(false);
				var_repair_cost.text = "None";
				empty_slot_msg.text = PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id.ToString();

			}

			//Miscellaneous Code

			//Get/Set Item Image
			string path = Application.dataPath + "/MOD/items/" + ITEM_icon_filename;
			// The 2x2 texture is a placeholder that LoadImage resizes to the decoded file; when
			// the file is missing the icon keeps its previous texture.
			Texture2D tx_item_icon = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			if (System.IO.File.Exists(path)) {

				byte[] fileData = System.IO.File.ReadAllBytes(path);
				tx_item_icon.LoadImage(fileData);
				img_icon.texture = tx_item_icon;

			}

		}

	} //end


	/// <summary>
	/// Seeds the sliders from the module mounted in the dragged slot, then calls rotateModule so
	/// the meters match; a slot of -1 or an empty slot does nothing.
	/// </summary>
	public void rotateModuleSetup() {

		int slot_id = PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id;

		//Setup Elevation & Rotation Values
		if ((slot_id > -1) && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id] != null) {

			//Setup Rotation
			Vector3 gaga = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.localEulerAngles;
			// Local yaw is used because rotateModule writes the slider back as local yaw, so the
			// round trip leaves the module where it was.
			rotation_slider.value = gaga.y;

			//Set Min/max Rotation
			float isTurret = 0.0f;
			GameObject module = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id];
			if (module != null) {

				if (ITEM_subclass == "GUN") { isTurret = module.GetComponent<script_module_gun>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "LASER") { isTurret = module.GetComponent<script_module_laser>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "BEAM") { isTurret = module.GetComponent<script_module_beam>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "LAUNCHER") { isTurret = module.GetComponent<script_module_launcher>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "MINER") { isTurret = module.GetComponent<script_module_miner>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "SALVAGER") { isTurret = module.GetComponent<script_module_salvager>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "TRACTOR") { isTurret = module.GetComponent<script_module_tractor>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "TORPEDO") { isTurret = module.GetComponent<script_module_torpedo>().MODULE_mobility_modifer; }
				if (ITEM_subclass == "ECM") { isTurret = module.GetComponent<script_module_ecm>().MODULE_mobility_modifer; }
				mobility_slider.value = isTurret;

			}

			//Save Rotation
			rotateModule();

		} //end plus null

	} //end

	/// <summary>
	/// Applies the rotation slider to the module in the dragged slot and redraws the arc meters;
	/// only active modules in an occupied slot are touched.
	/// </summary>
	public void rotateModule() {

		if (ITEM_type == "Active Module") {

			int slot_id = PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id;

			//Setup Elevation & Rotation Values
			if ((slot_id > -1) && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id] != null) {

				//Rotate Object
				module_rotation = rotation_slider.value;
				// Only yaw is replaced; pitch and roll keep their current local values.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.localEulerAngles = new Vector3(
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.localEulerAngles.x,
					module_rotation,
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.localEulerAngles.z
				);
				// Copies the resulting world angles into the ship's SHIP_modslot_rot entry for
				// this slot.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_modslot_rot[slot_id] = new Vector3(
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.eulerAngles.x,
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.eulerAngles.y,
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.eulerAngles.z
				);

				//Calculate Range Meter
				string[] movedsc = ITEM_range_movement.Split('/');
				// With ITEM_range_movement 10/55/-80/80, f1 = 160/360, about 0.44 of a circle for
				// the rotation arc, f2 = 80 is half that arc, f3 = 45/360 = 0.125 for the
				// elevation arc, and f4 = 5 tilts the elevation meter by half the first value.
				// Fewer than four values throws.
				float f1 = (float.Parse(movedsc[3]) - float.Parse(movedsc[2])) / 360.0f;
				float f2 = (float.Parse(movedsc[3]) - float.Parse(movedsc[2])) / 2.0f;
				range_meter.GetComponent<Image>().fillAmount = f1;
				float f3 = (float.Parse(movedsc[1]) - float.Parse(movedsc[0])) / 360.0f;
				float f4 = (float.Parse(movedsc[0])) / 2.0f;
				elevation_meter.GetComponent<Image>().fillAmount = f3;
				elevation_meter.transform.rotation = Quaternion.Euler(0.0f, 0.0f, f4);
				Vector3 vAngle = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id].transform.rotation.eulerAngles;
				// Turns the rotation meter by half its arc minus the module's world yaw, so with
				// f2 = 80 and yaw 30 it sits at 50 degrees; the turret icon turns by minus the yaw
				// alone.
				range_meter.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (f2 - vAngle.y));
				turret_icon.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (-vAngle.y));
				// Shows world yaw, which can differ from the slider's local yaw when the ship
				// itself is rotated.
				var_rotation_details.text = "( " + vAngle.y.ToString("F0") + " Degree )";

			} //end plus null

		}

	} //end

	/// <summary>
	/// Turns the mobility slider into new aim limits for the module in the dragged slot, writes
	/// them onto its subclass script, stores them in ITEM_range_movement and redraws through
	/// rotateModule.
	/// </summary>
	public void updateMobilityData() {

		string subclass = "";
		int slot_id = PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id;
		float min_rotation = 0.0f;
		float max_rotation = 0.0f;
		float min_elevation = 0.0f;
		float max_elevation = 0.0f;
		GameObject module = null;

		if (slot_id > -1) {

			module = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[slot_id];
			if (module != null) {

				//Get Name
				int module_id = int.Parse(module.name.Split('_')[2]);
				subclass = GlobalDatabase.DBITEMS[module_id].DBsubclass;

				// DBvalue_5 holds four slash-separated numbers; the second is clamped to 10..90,
				// the third to at least -180 and the fourth to at most 180.
				string[] asd = GlobalDatabase.DBITEMS[module_id].DBvalue_5.Split('/');
				min_rotation = float.Parse(asd[0]);
				max_rotation = float.Parse(asd[1]);
				min_elevation = float.Parse(asd[2]);
				max_elevation = float.Parse(asd[3]);
				if (max_rotation < 10.0f) { max_rotation = 10.0f; }
				if (max_rotation > 90.0f) { max_rotation = 90.0f; }
				if (min_elevation < -180.0f) { min_elevation = -180.0f; }
				if (max_elevation > 180.0f) { max_elevation = 180.0f; }

			} else { return; }

		} else { return; }

		// The range is reset on every call, and Unity's Slider pulls its value inside the new
		// range.
		mobility_slider.minValue = -60;
		mobility_slider.maxValue = 60;
		float gaga = mobility_slider.value;

		// With DBvalue_5 0/45/-90/90 and slider 10: clamp(0+10, -10, 20) = 10, clamp(45+10, 10,
		// 90) = 55, clamp(-90+10) = -80 and clamp(90-10) = 80; the slider raises the first three
		// limits and lowers the fourth.
		float min_elevation_calc = Mathf.Clamp(min_rotation + gaga, -10.0f, +20.0f);
		float max_elevation_calc = Mathf.Clamp(max_rotation + gaga, +10.0f, +90.0f);
		float min_rotation_calc = Mathf.Clamp(min_elevation + gaga, -180.0f, +180.0f);
		float max_rotation_calc = Mathf.Clamp(max_elevation - gaga, -180.0f, +180.0f);

		// Each subclass script gets the same five values and the label shows the first two; any
		// other subclass gets nothing written and the label keeps its old text.
		if (subclass == "GUN") {
			module.GetComponent<script_module_gun>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_gun>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_gun>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_gun>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_gun>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "LASER") {
			module.GetComponent<script_module_laser>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_laser>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_laser>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_laser>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_laser>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "BEAM") {
			module.GetComponent<script_module_beam>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_beam>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_beam>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_beam>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_beam>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "LAUNCHER") {
			module.GetComponent<script_module_launcher>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_launcher>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_launcher>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_launcher>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_launcher>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "MINER") {
			module.GetComponent<script_module_miner>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_miner>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_miner>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_miner>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_miner>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "SALVAGER") {
			module.GetComponent<script_module_salvager>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_salvager>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_salvager>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_salvager>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_salvager>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "TRACTOR") {
			module.GetComponent<script_module_tractor>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_tractor>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_tractor>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_tractor>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_tractor>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "TORPEDO") {
			module.GetComponent<script_module_torpedo>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_torpedo>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_torpedo>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_torpedo>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_torpedo>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		if (subclass == "ECM") {
			module.GetComponent<script_module_ecm>().MODULE_minElevation = min_elevation_calc;
			module.GetComponent<script_module_ecm>().MODULE_maxElevation = max_elevation_calc;
			module.GetComponent<script_module_ecm>().MODULE_minRotation = min_rotation_calc;
			module.GetComponent<script_module_ecm>().MODULE_maxRotation = max_rotation_calc;
			module.GetComponent<script_module_ecm>().MODULE_mobility_modifer = gaga;
			var_mobility_details.text = "(Min: " + min_elevation_calc.ToString("F2") + " / Max " + max_elevation_calc.ToString("F2") + ")";
		}
		// Rebuilt in the order rotateModule reads it, giving 10/55/-80/80/10 in the example above.
		ITEM_range_movement = min_elevation_calc.ToString() + "/" + max_elevation_calc.ToString() + "/" + min_rotation_calc.ToString() + "/" + max_rotation_calc.ToString() + "/" + mobility_slider.value.ToString();

		rotateModule();

	} //end


	public void saveRotation() {



	}

	//Button For Repair Module
	public void clickRepairButton(string mode) {

		// Credits equal to the cost are enough. Mode clicked also opens the message box; any other
		// mode, such as none from the uninstall paths, only sets the status text.
		if (GlobalVars.PLAYER_credits >= ITEM_repair_cost) {

			GlobalVars.PLAYER_credits -= ITEM_repair_cost;
			// Zeroing MODULE_life makes the next UpdateValues show full durability and a repair
			// cost of 0.
			if (ITEM_module_ui_gameobject != null) { ITEM_module_ui_gameobject.GetComponent<list_module_script>().MODULE_life = 0.0f; }
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[ITEM_slot_id].SendMessage("repairModule");
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
			var_output.text = "Module has been repaired for " + ITEM_repair_cost.ToString() + " credits";

			if (mode == "clicked") {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Repair Successful.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Module has been repaired for " + ITEM_repair_cost.ToString() + " credits. This module is 100% restored and performing like new.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "repairs_complete.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();

			}

		} else {

			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
			var_output.text = "ERROR: Not enough credits to repair module.";

			if (mode == "clicked") {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "You need more Credits to Repair this Module.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of credits to repair the selected module. Come back when you have more credits.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();

			}

		}

		// Runs in both outcomes so the durability and cost labels match the current state.
		UpdateValues();

	}

	//Button For Uninstall Module
	//UI
	public void clickGarageUninstallItemButtonUI() {

		// A UI button handler returns nothing, so the outcome is kept in ITEM_uninstall_module.
		ITEM_uninstall_module = clickGarageUninstallItemButton();

	}

	//NON_UI
	public bool clickGarageUninstallItemButton() {

		// Returns true when a check blocks the uninstall and a message box explains why, false
		// once the module has moved into ship cargo. Checks run in order: drone command, cargo
		// expansion, free cargo space, then credits for repair.
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(16);

		//Check for Drone Modules
		if ((ITEM_class == "Drone Mod") && (ITEM_special_14 == "Max Command")) {

			// Blocks when the ship's drone limit minus this module's share would be below the
			// number of DRONE-tagged objects in the scene: limit 5, share 2 and 4 drones give 3 <
			// 4, blocked.
			int max_drone = Mathf.RoundToInt(float.Parse(ITEM_special_15));
			GameObject[] tfDrone = GameObject.FindGameObjectsWithTag("DRONE");
			if ((GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_drones - max_drone) < tfDrone.Length) {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Drone Module in use.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently have an active drone docked in this module. Please return the drone to you cargo bay before attempting to remove this passive drone module.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "drones.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
				return true;

			}

		}

		//Check for Cargo Modules
		if ((ITEM_class == "Cargo Mod") && (ITEM_special_14 == "Expansion Bay")) {

			// Capacity lost is field 15 times the ship's base cargo plus the module's own size, as
			// it lands in cargo: base 100, factor 0.5 and size 5 lose 55, so with max 200 a load
			// of 150 exceeds 145 and is blocked.
			float asd = float.Parse(ITEM_special_15) * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_cargo;
			asd += ITEM_size;
			if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo > (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - asd)) {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Cargo module is in use.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You are trying to remove a cargo expansion bay, but your current cargo bay will be overloaded if you do. Remove some excess cargo before attempting to uninstall this module.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
				return true;

			}

		}

		//Check Cargo.
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo >= ITEM_size) {

			// Reached only when free cargo is at least the module size. Credits must cover
			// ITEM_repair_cost; an active module is then repaired through clickRepairButton with
			// mode none, which charges that cost without a message box.
			if (GlobalVars.PLAYER_credits >= ITEM_repair_cost) {

				//Unequip Module.
				if (ITEM_type == "Active Module") { clickRepairButton("none"); }
				// Removal, cargo insertion, relisting and the stat refresh run in this order so
				// the garage list and stat panel show the ship after the module has left.
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().removeModuleFromShip(ITEM_type, ITEM_slot_id);
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(ITEM_id, 1);
				PANEL_garage = GameObject.Find("panel_garage");
				PANEL_garage.GetComponent<PANEL_garage>().listShipModules();
				PANEL_garage.GetComponent<PANEL_garage>().garage_overview_box.SetActive(true);
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();
				PANEL_garage.GetComponent<PANEL_garage>().updateShipStatsDetails();
				// Hides this panel; the false return marks the uninstall as done.
				gameObject.SetActive(false);
				return false;

			} else {

				var_output.text = "ERROR: Module is damaged, must repair first.";
				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Module is Damaged.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Before this module can be uninstalled from the ship, it must first be repaired properly. Please repair the damage before continuing.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_repairs.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
				return true;

			}

		} else {

			var_output.text = "ERROR: Not enough room in cargo.";
			GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX_gameobject.SetActive(true);
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not enough Cargo Space.";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of space needed to store this item on your ship. Free up some space, or install additional cargo expansion modules.";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
			return true;

		}

	} //end function











	//Uninstall and send to storage
	public bool clickGarageUninstallItemButtonToStorage() {

		// Same checks and return values as clickGarageUninstallItemButton, but the module is only
		// removed from the ship and never added to ship cargo, so no free space check runs and the
		// expansion bay check leaves out the module's size.
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);

		//Check for Drone Modules
		if ((ITEM_class == "Drone Mod") && (ITEM_special_14 == "Max Command")) {

			int max_drone = Mathf.RoundToInt(float.Parse(ITEM_special_15));
			GameObject[] tfDrone = GameObject.FindGameObjectsWithTag("DRONE");
			if ((GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_drones - max_drone) < tfDrone.Length) {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Drone Module in use.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently have an active drone docked in this module. Please return the drone to you cargo bay before attempting to remove this passive drone module.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "drones.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
				return true;

			}

		}

		//Check for Cargo Modules
		if ((ITEM_class == "Cargo Mod") && (ITEM_special_14 == "Expansion Bay")) {

			// Without the size term, base 100 and factor 0.5 lose 50, so with max 200 any load
			// above 150 blocks.
			float asd = float.Parse(ITEM_special_15) * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_base_cargo;
			if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo > (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - asd)) {

				GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				MSGBOX_gameobject.SetActive(true);
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Cargo module is in use.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You are trying to remove a cargo expansion bay, but your current cargo bay will be overloaded if you do. Remove some excess cargo before attempting to uninstall this module.";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
				return true;

			}

		}

		// As in the cargo variant, an active module is repaired and charged before it is removed.
		if (GlobalVars.PLAYER_credits >= ITEM_repair_cost) {

			//Unequip Module.
			if (ITEM_type == "Active Module") { clickRepairButton("none"); }
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().removeModuleFromShip(ITEM_type, ITEM_slot_id);
			PANEL_garage = GameObject.Find("panel_garage");
			PANEL_garage.GetComponent<PANEL_garage>().listShipModules();
			PANEL_garage.GetComponent<PANEL_garage>().garage_overview_box.SetActive(true);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();
			PANEL_garage.GetComponent<PANEL_garage>().updateShipStatsDetails();
			gameObject.SetActive(false);
			return false;

		} else {

			var_output.text = "ERROR: Module is damaged, must repair first.";
			GameObject MSGBOX_gameobject = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			MSGBOX_gameobject.SetActive(true);
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Module is Damaged.";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Before this module can be uninstalled from the ship, it must first be repaired properly. Please repair the damage before continuing.";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_repairs.png";
			MSGBOX_gameobject.GetComponent<PANEL_msgbox>().updateMsg();
			return true;

		}

	} //end function
















	//Simple Close Window
	public void closeWindow() {

		// Closing without uninstalling relies on PANEL_garage already set by Start or
		// UpdateValues; it refreshes ship stats, hides this panel and clears the garage hover box
		// and highlights.
		var_output.text = "";
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		PANEL_garage.GetComponent<PANEL_garage>().garage_overview_box.SetActive(true);
		GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();
		PANEL_garage.GetComponent<PANEL_garage>().updateShipStatsDetails();
		// Sets the module in ITEM_slot_id back to material 0 through meshCombineTurrets, skipped
		// when that slot holds no module.
		if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[ITEM_slot_id] != null) { GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules[ITEM_slot_id].GetComponent<meshCombineTurrets>().swapMaterial(0); }
		gameObject.SetActive(false);
		PANEL_garage.GetComponent<PANEL_garage>().garage_mouse_over.SetActive(false);
		PANEL_garage.GetComponent<PANEL_garage>().resetHighlights();

	} //end function






} //end
