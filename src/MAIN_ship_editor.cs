/*
 * Runs an in-game ship editor over semicolon-separated ship files in MOD/ships. LoadShip reads a
 * file into current_ship_data_lines. LoadShipData parses those lines into the stat fields and a
 * parts list, and each part edit rewrites a single line in that list. saveShipData copies the
 * fields back into their lines, writes the file and reloads after a short delay. A line's list
 * index identifies its part for list buttons, 3D selection and edit callbacks, so inserting or
 * removing lines needs a reload. Ship bonuses live in one comma-separated "name#fraction" string
 * edited in a side panel, and a recommended price is derived from slots and stats.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;


public class MAIN_ship_editor : MonoBehaviour
{
	public TextAsset ship_data;
	/// <summary>
	/// Static, so it is shared by every instance. LoadShip and the ship list scan both overwrite it
	/// with the raw lines of the last file they read.
	/// </summary>
	public static string[] ship_data_lines;
	public string raw_ship_file_data;

	public GameObject list_item_components;
	public GameObject list_load_ships;
	public GameObject LoadshipsItem;
	public GameObject ComponentItem;
	public GameObject editComponentItem;
	public GameObject SHIP_gobj;

	public GameObject shipcam;
	public GameObject shipring;
	public GameObject cam_window;

	public GameObject mouse_over_component;
	public GameObject selected_component;
	public GameObject prefab_3dtool;
	public GameObject tool3d_editor;

	public GameObject MOD_tools_menu;
	public GameObject SHIP_edit_data_panel;
	public GameObject SHIP_edit_parts_panel;
	public GameObject SHIP_edit_raw_panel;
	public GameObject SHIP_new_panel;
	public GameObject SHIP_clone_panel;
	public GameObject SHIP_bottom_panel;
	public GameObject SHIP_img_panel;

	public GameObject panel_ship_special_box;
	public GameObject special_list_item;

	public Camera SHIP_camera;
	public Camera MOD_camera;
	public GameObject SHIP_editor_ship;
	public GameObject PANEL_loadship;

	public Slider SHIP_camera_rotx;
	public Slider SHIP_camera_roty;
	public Slider SHIP_camera_rotz;
	public Slider SHIP_camera_zoom;
	public Toggle show_collision_box;

	public InputField raw_ship_data;

	/// <summary>
	/// Holds either "ALL" or a SHIP_type value. loadUpShipList lists only ships whose type equals
	/// it, and sortShipInventory changes it.
	/// </summary>
	public string load_ship_show_mode;

	/// <summary>
	/// dragOffset sets this at the start of a drag as box position minus mouse position, so dragBox
	/// can keep the box at the same place relative to the pointer.
	/// </summary>
	public Vector2 DRAGBOX_offset;

	/// <summary>
	/// Snapshot of the edited part's line text and its index, taken in EditComponent.
	/// CancelComponent writes the text back, and ValueChangeCheck writes its updates to that index.
	/// </summary>
	public string EDIT_component_start_data;
	public int EDIT_component_start_line;
	public GameObject EDIT_component_btn;

	public Text var_price_rec;

	public int SHIP_id;
	public string SHIP_name;
	public string SHIP_filename;
	public Text TXT_id;
	public InputField TXT_load_filename;
	public InputField TXT_filepath;
	public InputField TXT_name;
	public InputField TXT_class;
	public InputField TXT_shield;
	public InputField TXT_armor;
	public InputField TXT_energy;
	public InputField TXT_cargo;
	public InputField TXT_thrust;
	public InputField TXT_mass;
	public InputField TXT_turn;
	public InputField TXT_base_level;
	public InputField TXT_skill_level;
	public InputField TXT_actives;
	public InputField TXT_passives;
	public InputField TXT_lifesupport;
	public InputField TXT_engine_burn;
	public InputField TXT_recharge;
	public InputField TXT_shield_recharge;
	public InputField TXT_scanspeed;
	public InputField TXT_scan_max_targets;
	public InputField TXT_scan_pulsespeed;
	public InputField TXT_scan_pulserange;
	public InputField TXT_base_price;
	public InputField TXT_shiptype;
	public InputField TXT_description;
	public InputField TXT_impact_resistance;
	public InputField TXT_energy_resistance;
	public InputField TXT_explosive_resistance;
	public InputField TXT_manufacturer;
	public InputField TXT_manufacturer_icon;
	public InputField TXT_base_drones;
	public InputField TXT_specials_raw;
	public InputField TXT_engine_color;
	public InputField TXT_material_a;
	public InputField TXT_material_b;
	public InputField TXT_material_glow;
	public InputField TXT_material_a_color;
	public InputField TXT_material_b_color;
	public Sprite[] component_icons;
		
	/// <summary>
	/// Working copy of the open ship file, one entry per line. Part buttons store an index into it,
	/// so a deleted part's entry is blanked rather than removed; this keeps later indices valid
	/// until the next reload.
	/// </summary>
	public List<string> current_ship_data_lines = new List<string>();
	/// <summary>
	/// Parallel list to list_ship_specials_raw, filled in Start. Entry n here is the bonus name and
	/// entry n there is the full tab-stripped line it came from, so an index found in one list is
	/// used in the other.
	/// </summary>
	public List<string> list_ship_specials = new List<string>();
	public List<string> list_ship_specials_raw = new List<string>();

	public int SHIP_item_id;
	public Vector3 SHIP_item_pos;
	public Quaternion SHIP_item_rot;

	public InputField new_ship_name;
	public InputField new_ship_filename;

	public InputField clone_ship_name;
	public InputField clone_ship_filename;

	public Text TXT_fileline;
	public Text TXT_status;

	public InputField TXT_model_id;
	public InputField TXT_class_id;
	public InputField TXT_type;
	public InputField TXT_xpos;
	public InputField TXT_ypos;
	public InputField TXT_zpos;
	public InputField TXT_xrot;
	public InputField TXT_yrot;
	public InputField TXT_zrot;
	public Slider Slider_xpos;
	public Slider Slider_ypos;
	public Slider Slider_zpos;
	public Slider Slider_xrot;
	public Slider Slider_yrot;
	public Slider Slider_zrot;

	public Button Button_cloneComponent;
	public Button Button_deleteComponent;
	public Button Button_updateComponent;
	public Button Button_updateStats;
	public GameObject Button_newpart;
	public GameObject Button_canclenewpart;

	public GameObject edit_gobj;

	public bool show_editor_rings;
	public Toggle checkbox_editor_rings;
	public Color cam_backgroundColor;
	public Texture2D camwindow_sourceTex;
	public Rect camwindow_sourceRect;
	public GameObject NEW_SHIP_gameobject;
	public Text var_ship_name;
	public RawImage img_preview;

    public GameObject panel_edit_special;
	/// <summary>
	/// Index into the two special lists for the bonus being edited. editSpecial sets it.
	/// </summary>
	public int special_id;
	public Slider slider_special_id;
	public Slider slider_special_value;
	public Text var_special_bonus;
	public Text var_special_bonus_desc;
	public Text var_special_value;
	/// <summary>
	/// Exact "name#fraction" text of the bonus being edited. deleteSpecialBonus and
	/// saveSpecialBonus find it in TXT_specials_raw by plain string replacement.
	/// </summary>
	public string selected_special_raw;


	/// <summary>
	/// Switches from the mod camera to the ship camera and loads the bonus catalogue. Tabs are
	/// stripped before splitting, and only lines whose first field is SPECIAL are kept, with field
	/// 2 as the name. editSpecial later reads field 3, the description, from the raw copy. A
	/// missing catalogue file makes ReadAllLines throw.
	/// </summary>
	void Start()
	{
		MOD_tools_menu.SetActive(false);
		SHIP_camera.gameObject.SetActive(true);
		this.MOD_camera.enabled = false;
		// Stored so saveShipPNG can restore this background after forcing black for the snapshot.
		cam_backgroundColor = SHIP_camera.backgroundColor;
		load_ship_show_mode = "ALL";

		list_ship_specials.Clear();
		list_ship_specials_raw.Clear();
		string[] ship_specials_data_lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/objects/special_ship_bonuses.txt");

		foreach (string line_raw in ship_specials_data_lines)
		{
			string line = line_raw.Replace("\t", "");
			string[] pdata = line.Split(';');

			if (pdata [0] == "SPECIAL")
			{
				list_ship_specials.Add(pdata [2]);
				list_ship_specials_raw.Add(line);
			}
		}
	}

	/// <summary>
	/// LoadShip hides this object every time a ship is loaded.
	/// </summary>
	public GameObject STRUCTURE_objects;

	/// <summary>
	/// Opens a panel by its label. Edit Ship Data, Edit Parts and Clone Ship do nothing while no
	/// ship is loaded. SetSiblingIndex(100) moves the panel to the end of its parent's child order,
	/// so it draws above its siblings.
	/// </summary>
	public void openPanel(string panel)
	{
		if (panel == "Edit Ship Data" && SHIP_gobj != null)
		{
			SHIP_edit_data_panel.SetActive(true);
			SHIP_edit_data_panel.transform.SetSiblingIndex(100);
		}

		if (panel == "Edit Parts" && SHIP_gobj != null)
		{
			SHIP_edit_parts_panel.SetActive(true);
			SHIP_edit_parts_panel.transform.SetSiblingIndex(100);
		}

		if (panel == "New Ship")
		{
			SHIP_new_panel.SetActive(true);
			SHIP_new_panel.transform.SetSiblingIndex(100);
			// The default name joins month and day ("MMdd") with hour and minute ("hhmm", a
			// 12-hour clock), giving the form ship_data_(MMddhhmm), which changes each minute.
			string time24 = System.DateTime.Now.ToString("hhmm");
			string time24b = System.DateTime.Now.ToString("MMdd");
			string default_filename = "ship_data_(" + time24b + time24 + ")";
			new_ship_filename.text = default_filename;
		}

		if (panel == "Clone Ship" && SHIP_gobj != null)
		{
			SHIP_clone_panel.SetActive(true);
			SHIP_clone_panel.transform.SetSiblingIndex(100);
			string time24 = System.DateTime.Now.ToString("hhmm");
			string time24b = System.DateTime.Now.ToString("MMdd");
			string default_filename = "ship_data_(" + time24b + time24 + ")";
			clone_ship_filename.text = default_filename;
		}
	}

	/// <summary>
	/// Restores the mod tools view, destroys the loaded ship object and deactivates this editor.
	/// Unlike closeEditorWindow, it also hides every editor panel but leaves
	/// GlobalVars.panel_ship_editor_is_active unchanged.
	/// </summary>
	public void closeShipEditorPanel()
	{
		SHIP_camera.transform.gameObject.SetActive(false);
		SHIP_bottom_panel.SetActive(false);
		SHIP_edit_data_panel.SetActive(false);
		SHIP_edit_parts_panel.SetActive(false);
		SHIP_edit_raw_panel.SetActive(false);
		SHIP_new_panel.SetActive(false);
		SHIP_clone_panel.SetActive(false);
		MOD_tools_menu.SetActive(true);
		this.MOD_camera.enabled = true;

		if (SHIP_gobj != null)
		{
			Destroy(SHIP_gobj);
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Batch edit over every .txt file in MOD/ships. Each texture entry whose value is the literal
	/// "null" gets a default texture file name, and the file is rewritten in place. Files without
	/// such entries are rewritten unchanged.
	/// </summary>
	public void debugAddShipColors()
	{
		var info = new DirectoryInfo(Application.dataPath + "/MOD/ships/");
		var fileInfo = info.GetFiles("*.txt");
		foreach (FileInfo file in fileInfo)
		{
			string fname = Path.GetFileName(file.Name);
			string raw = System.IO.File.ReadAllText(Application.dataPath + "/MOD/ships/" + fname);
			raw = raw.Replace("SHIP_material_texture_a;null", "SHIP_material_texture_a;default_main.png");
			raw = raw.Replace("SHIP_material_texture_b;null", "SHIP_material_texture_b;default_detail.png");
			raw = raw.Replace("SHIP_material_texture_c;null", "SHIP_material_texture_c;default_glow.png");
			System.IO.File.WriteAllText(Application.dataPath + "/MOD/ships/" + fname, raw);

		}

	}

	/// <summary>
	/// Rebuilds the ship from disk. A fresh NEW_SHIP_gameobject instance replaces the old one, the
	/// file named by SHIP_filename is read into current_ship_data_lines, and LoadShipData refreshes
	/// the UI. Any in-memory edits not yet written to the file are discarded.
	/// </summary>
	public void LoadShip()
	{
		STRUCTURE_objects.SetActive(false);

		if (SHIP_gobj != null)
		{
			Destroy(SHIP_gobj);
		}

		// Destroy is deferred to the end of the frame, so the old ship instance still exists
		// alongside this new one until then.
		SHIP_gobj = Instantiate(NEW_SHIP_gameobject, new Vector3(0, 0, 0), Quaternion.identity);
		SHIP_gobj.SetActive(true);

		current_ship_data_lines.Clear();
		ship_data_lines = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/ships/" + SHIP_filename + ".txt");
		foreach (string line in ship_data_lines)
		{
			current_ship_data_lines.Add(line);
		}

		LoadShipData();
	}

	/// <summary>
	/// Activates and resets the ship camera, then opens the list after 0.25 s. Invoke calls
	/// LoadShipList by its name string, so renaming that method breaks the call without a compile
	/// error.
	/// </summary>
	public void LoadShipListDelayed()
	{
		SHIP_camera.transform.gameObject.SetActive(true);
		SHIP_camera.GetComponent<script_ship_editor_camera>().resetCam();
		this.MOD_camera.enabled = false;

		Invoke("LoadShipList", 0.25f);
	}

	public void LoadShipList()
	{
		// Stops any list fill still running from an earlier call before the old buttons are
		// destroyed, so the earlier fill does not keep adding buttons to the new list.
		StopAllCoroutines();

		PANEL_loadship.transform.SetSiblingIndex(100);
		PANEL_loadship.SetActive(true);

		editComponentItem.SetActive(false);

		foreach (Transform child in list_load_ships.transform)
		{
			Destroy(child.gameObject);
		}

		StartCoroutine(loadUpShipList());
	}

	/// <summary>
	/// Fills the load list one ship per frame. Each file is scanned for the listed keys, and a key
	/// that appears twice keeps its last value. The price is shown with "n0" grouping, so 215620
	/// shows as "215,620" under an English culture. Only ships matching load_ship_show_mode get a
	/// button, named button_1, button_2 and so on in list order.
	/// </summary>
	public IEnumerator loadUpShipList()
	{

		var info = new DirectoryInfo(Application.dataPath + "/MOD/ships/");
		var fileInfo = info.GetFiles("*.txt");


		int counter = 0;
		string tmp_ship_name = "";
		string tmp_ship_class = "";
		string tmp_ship_filename = "";
		string tmp_ship_type = "";
		string tmp_ship_cost = "";
		string tmp_ship_manufacturer = "Genesis Enterprise Manufaturing";
		string tmp_manufacturer_icon = "";

		foreach (FileInfo file in fileInfo)
		{
			// tmpfname is declared inside the loop, so each button's lambda captures its own file
			// name rather than the last one.
			string tmpfname = Path.GetFileName(file.Name);

			var w8 = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/ships/" + tmpfname);
			ship_data_lines = w8;
			for (int i = 0; i < ship_data_lines.Length; i = i + 1)
			{
				string[] fc_data = ship_data_lines[i].Split(';');

				if (fc_data [0] == "SHIP_name")
				{
					tmp_ship_name = fc_data[1];
				}

				if (fc_data [0] == "SHIP_class")
				{
					tmp_ship_class = fc_data[1];
				}

				if (fc_data [0] == "SHIP_filename")
				{
					tmp_ship_filename = fc_data[1];
				}

				if (fc_data [0] == "SHIP_type")
				{
					tmp_ship_type = fc_data[1];
				}

				if (fc_data [0] == "SHIP_base_price")
				{
					// float.Parse throws on a malformed price. That ends the coroutine and leaves
					// the list partly filled.
					tmp_ship_cost = float.Parse(fc_data [1]).ToString("n0");
				}

				if (fc_data [0] == "SHIP_manufacturer")
				{
					tmp_ship_manufacturer = fc_data[1];
				}

				if (fc_data [0] == "SHIP_manufacturer_icon")
				{
					tmp_manufacturer_icon = fc_data[1];
				}
			}


			if (load_ship_show_mode == tmp_ship_type || load_ship_show_mode == "ALL")
			{
				counter++;
				GameObject go = Instantiate(LoadshipsItem);
				go.transform.SetParent(list_load_ships.transform, false);
				go.name = "button_" + counter.ToString();
				go.transform.Find("txt_shipname").gameObject.GetComponent<Text>().text = tmp_ship_name;
				go.transform.Find("var_class").gameObject.GetComponent<Text>().text = tmp_ship_class;
				go.transform.Find("var_filename").gameObject.GetComponent<Text>().text = tmp_ship_filename;
				go.transform.Find("var_type").gameObject.GetComponent<Text>().text = tmp_ship_type;
				go.transform.Find("var_cost").gameObject.GetComponent<Text>().text = tmp_ship_cost;
				go.transform.Find("var_manufacturer").gameObject.GetComponent<Text>().text = tmp_ship_manufacturer;
				go.GetComponent<Button>().onClick.AddListener(() => BtnLoadShipData(tmpfname));

				// The preview image is looked up by the SHIP_filename value inside the file, not
				// by the name of the .txt file on disk. saveShipPNG writes images under the same
				// key.
				string path = Application.dataPath + "/MOD/ships/" + tmp_ship_filename + ".png";

				// The Texture2D constructor needs a size, so a 2x2 placeholder is used and
				// LoadImage resizes it to the PNG's dimensions. When no PNG exists, the icon is
				// left untouched.
				Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
				if (System.IO.File.Exists(path))
				{
					var fileData = System.IO.File.ReadAllBytes(path);
					texture.LoadImage(fileData);

					go.transform.Find("img_icon").gameObject.GetComponent<RawImage>().texture = texture;
				}
				// The yield sits inside the match branch, so only listed ships cost a frame and
				// skipped files do not.
				yield return null;
			}
		}
	}

	/// <summary>
	/// Keeps the part of the file name before the first dot, so "ship_a.txt" loads ship_a.
	/// </summary>
	public void BtnLoadShipData(string ship_filename)
	{
		string[] fname = ship_filename.Split('.');
		SHIP_filename = fname [0];
		TXT_load_filename.text = SHIP_filename;

		PANEL_loadship.SetActive(false);
		LoadShip();
	}

	/// <summary>
	/// Refreshes every editor field and the parts list from current_ship_data_lines without
	/// rereading the file. Fields are blanked first so keys missing from the file show empty;
	/// engine colour instead defaults to "1;1;1;1". Lines whose first field is "//" are skipped.
	/// Afterwards a recommended price is computed from the counts and stats just shown.
	/// </summary>
	public void LoadShipData()
	{
		// Removes any move gizmo left from a previous selection, and the selection falls back to
		// the ship itself.
		GameObject gobj = GameObject.Find("3dtool");
		if (gobj != null)
		{
			Destroy(gobj.gameObject);
		}

		int module_id = 0;
		selected_component = SHIP_gobj;
		Button_newpart.SetActive(true);
		Button_canclenewpart.SetActive(false);

		SHIP_gobj.GetComponent<SHIP_edit>().SHIP_filename = SHIP_filename;
		SHIP_gobj.GetComponent<SHIP_edit>().SHIP_fullpath_filename = "/MOD/ships/" + SHIP_filename + ".txt";


		foreach (Transform child in list_item_components.transform)
		{
			Destroy(child.gameObject);
		}

		TXT_filepath.text = "";
		SHIP_id = 0;
		TXT_name.text = "";
		TXT_class.text = "";
		TXT_skill_level.text = "";
		TXT_base_level.text = "";
		TXT_shield.text = "";
		TXT_armor.text = "";
		TXT_energy.text = "";
		TXT_cargo.text = "";
		TXT_thrust.text = "";
		TXT_mass.text = "";
		TXT_turn.text = "";
		TXT_actives.text = "";
		TXT_passives.text = "";
		TXT_lifesupport.text = "";
		TXT_engine_burn.text = "";
		TXT_recharge.text = "";
		TXT_shield_recharge.text = "";
		TXT_scanspeed.text = "";
		TXT_scan_max_targets.text = "";
		TXT_scan_pulsespeed.text = "";
		TXT_scan_pulserange.text = "";
		TXT_base_price.text = "";
		TXT_shiptype.text = "";
		TXT_description.text = "";
		TXT_impact_resistance.text = "";
		TXT_energy_resistance.text = "";
		TXT_explosive_resistance.text = "";
		TXT_manufacturer.text = "";
		TXT_manufacturer_icon.text = "";
		TXT_base_drones.text = "";
		TXT_specials_raw.text = "";
		TXT_engine_color.text = "1;1;1;1";
		TXT_material_a.text = "";
		TXT_material_b.text = "";
		TXT_material_glow.text = "";
		TXT_material_a_color.text = "";
		TXT_material_b_color.text = "";

		for (int i = 0; i < current_ship_data_lines.Count; i = i + 1)
		{
			string[] fc_data = current_ship_data_lines[i].Split(';');

			if (fc_data [0] != "//")
			{
				// In part lines, field 1 is the type name, field 2 the class id and field 3 an
				// integer model id (int.Parse throws otherwise). Fields 4 to 9 hold position and
				// rotation, as EditComponent and ValueChangeCheck read and write them.
				if (fc_data [0] == "ITEM" || fc_data [0] == "MODSLOT" || fc_data [0] == "PILOTCAM")
				{

					// The line index becomes the part's identity. The list item keeps it as
					// PART_line_id, and mouseOverComponent looks for a ship child named
					// "component_" plus this index.
					int fc_int = i;

					SHIP_item_id = int.Parse(fc_data [3]);

					GameObject go = Instantiate(ComponentItem);
					go.transform.SetParent(list_item_components.transform, false);
					// The button is named after the record kind (ITEM, MODSLOT or PILOTCAM).
					// ValueChangeCheck reuses that name as field 0 when it rebuilds the line.
					go.name = fc_data [0];
					go.transform.Find("txtid").gameObject.GetComponent<Text>().text = SHIP_item_id.ToString();
					go.transform.Find("txttype").gameObject.GetComponent<Text>().text = fc_data [1];

					RawImage ri = go.transform.Find("icon").gameObject.GetComponent<RawImage>();
					ri.texture = loadPartIcon(fc_data [1].ToLower());

					if (ri.texture == null)
					{
						ri.gameObject.SetActive(false);
					}

					go.GetComponent<ship_parts_list_item>().MAIN_ship_editor = this.gameObject;
					go.GetComponent<ship_parts_list_item>().PART_line_id = fc_int;

					// The count of MODSLOT lines sets the active slot field and feeds the price. A
					// SHIP_active_slots line also writes that field, so whichever of the two comes
					// later in the file wins.
					if (fc_data [0] == "MODSLOT")
					{
						module_id++;
						TXT_actives.text = module_id.ToString();
					}
				}

				if (fc_data [0] == "SHIP_filename")
				{
					// The path field shows the SHIP_filename member, not the value stored in the
					// file.
					TXT_filepath.text = SHIP_filename;
				}

				if (fc_data [0] == "SHIP_id")
				{
					SHIP_id = int.Parse(fc_data [1]);
				}

				if (fc_data [0] == "SHIP_name")
				{
					SHIP_name = fc_data [1];
					TXT_name.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_class")
				{
					TXT_class.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_skill_level")
				{
					TXT_skill_level.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_level")
				{
					TXT_base_level.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_shield")
				{
					TXT_shield.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_armor")
				{
					TXT_armor.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_energy")
				{
					TXT_energy.text = fc_data [1];
				}


				if (fc_data [0] == "SHIP_base_cargo")
				{
					TXT_cargo.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_thrust")
				{
					TXT_thrust.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_mass")
				{
					TXT_mass.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_turn")
				{
					TXT_turn.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_active_slots")
				{
					TXT_actives.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_passive_slots")
				{
					TXT_passives.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_lifesupport")
				{
					TXT_lifesupport.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_engine_burn")
				{
					TXT_engine_burn.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_recharge")
				{
					TXT_recharge.text = fc_data [1];
				}


				if (fc_data [0] == "SHIP_base_shield_recharge")
				{
					TXT_shield_recharge.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_scan_speed")
				{
					TXT_scanspeed.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_scan_max_targets")
				{
					TXT_scan_max_targets.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_scan_pulsespeed")
				{
					TXT_scan_pulsespeed.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_scan_pulserange")
				{
					TXT_scan_pulserange.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_price")
				{
					TXT_base_price.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_type")
				{
					TXT_shiptype.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_description")
				{
					TXT_description.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_impact_resistance")
				{
					TXT_impact_resistance.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_energy_resistance")
				{
					TXT_energy_resistance.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_explosive_resistance")
				{
					TXT_explosive_resistance.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_manufacturer")
				{
					TXT_manufacturer.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_manufacturer_icon")
				{
					TXT_manufacturer_icon.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_base_drones")
				{
					TXT_base_drones.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_specials_raw")
				{
					TXT_specials_raw.text = fc_data [1];
					// Rebuilds the bonus buttons from this string as soon as it is read.
					listShipSpecials(fc_data [1]);
				}

				if (fc_data [0] == "SHIP_engine_color")
				{
					// Colour values span four fields after the key, so they are rejoined with
					// semicolons. A colour line with fewer than four values throws here.
					TXT_engine_color.text = fc_data [1] + ";" + fc_data [2] + ";" + fc_data [3] + ";" + fc_data [4];
				}

				if (fc_data [0] == "SHIP_material_texture_a")
				{
					TXT_material_a.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_material_texture_b")
				{
					TXT_material_b.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_material_texture_c")
				{
					TXT_material_glow.text = fc_data [1];
				}

				if (fc_data [0] == "SHIP_material_color_a")
				{
					TXT_material_a_color.text = fc_data [1] + ";" + fc_data [2] + ";" + fc_data [3] + ";" + fc_data [4];
				}

				if (fc_data [0] == "SHIP_material_color_b")
				{
					TXT_material_b_color.text = fc_data [1] + ";" + fc_data [2] + ";" + fc_data [3] + ";" + fc_data [4];
				}

			}

		}


		var_ship_name.text = SHIP_name;

		show_editor_rings = false;
		checkbox_editor_rings.isOn = true;
		shipring.SetActive(true);
		SHIP_bottom_panel.SetActive(true);

		// Recommended price starts at 20,000. For the k-th module slot it adds 20,000 times the
		// running sum of 1.618·j for j from 1 to k; passive slots add the same with 10,000 and
		// drones with 900. It then adds 5,000 per 100 points of combined shield, armor, energy and
		// cargo, and rounds to thousands. Example: 2 modules, 1 passive, 0 drones and stats
		// totalling 1,000 give 20,000 + 32,360 + 97,080 + 16,180 + 50,000 = 215,620, shown as
		// 216,000. Empty stat or count fields make the parses throw.
		float golden_ratio = 1.618f;
		float price_base = 20000f;
		float price_modules = 20000f;
		float price_passives = 10000f;
		float price_drones = 900f;
		// Mathf.RoundToInt rounds halves to the even integer, so a stat total of 250 counts as 2
		// steps (10,000), not 3.
		float price_catridge = Mathf.RoundToInt((float.Parse(TXT_shield.text) + float.Parse(TXT_armor.text) + float.Parse(TXT_energy.text) + float.Parse(TXT_cargo.text)) / 100f) * 5000f;
		float cost_modules = 0.0f;
		float cost_passives = 0.0f;
		float cost_drones = 0.0f;

		for (int i = 1;i <= module_id; i++)
		{
			cost_modules += ((float)i) * golden_ratio;
			price_base += (cost_modules) * price_modules;
		}
		for (int i = 1;i <= int.Parse(TXT_passives.text); i++)
		{
			cost_passives += ((float)i) * golden_ratio;
			price_base += (cost_passives) * price_passives;
		}
		for (int i = 1;i <= int.Parse(TXT_base_drones.text); i++)
		{
			cost_drones += ((float)i) * golden_ratio;
			price_base += (cost_drones) * price_drones;
		}
		price_base += price_catridge;
		// Multiplying by 0.001, rounding and multiplying back gives whole thousands; an exact half
		// thousand goes to the even count.
		price_base = (Mathf.RoundToInt(price_base * 0.001f)) * 1000;
		var_price_rec.text = price_base.ToString("n0");
	}

	/// <summary>
	/// Copies the recommended price into the base price field. float.Parse accepts the thousands
	/// separators that "n0" produces in the current culture, so "216,000" becomes "216000".
	/// </summary>
	public void setShipPrice()
	{
		TXT_base_price.text = float.Parse(var_price_rec.text).ToString("F0");
	}

	/// <summary>
	/// Rebuilds the bonus buttons from a comma-separated list of "name#fraction" entries. Each
	/// fraction is shown as a percentage, so "Thrust#0.15" shows "Thrust +15 %". An empty string
	/// leaves the box empty, and an entry without "#" throws. Each button passes its own entry text
	/// to editSpecial.
	/// </summary>
	public void listShipSpecials(string specials_data_raw)
	{
		foreach (Transform child in panel_ship_special_box.transform)
		{
			Destroy(child.gameObject);
		}

		if (specials_data_raw == "")
		{
			return;
		}

		string[] specials_data = specials_data_raw.Split(',');
		for (int i = 0; i < specials_data.Length; i++)
		{
			string special = specials_data [i];
			string[] sb_data = special.Split('#');
			string sb_operator = "";
			if (float.Parse(sb_data [1]) >= 0)
			{
				sb_operator = "+";
			} else
			{
				sb_operator = "-";
			}
			string sb_details = sb_data [0] + " " + sb_operator + (float.Parse(sb_data [1]) * 100f).ToString("F0") + " %";

			GameObject go = Instantiate(special_list_item);
			go.SetActive(true);
			go.transform.SetParent(panel_ship_special_box.transform, false);

			go.transform.Find("txt_details").gameObject.GetComponent<Text>().text = sb_details;
			go.GetComponent<Button>().onClick.AddListener(() => editSpecial(special));
		}
	}

	/// <summary>
	/// Opens the bonus editor for one entry. The loop leaves counter at the index of the first
	/// catalogue name that matches and only then sets special_id. The panel opens whenever the
	/// catalogue is non-empty. The value slider shows the fraction times 100, so 0.15 appears as
	/// 15.
	/// </summary>
	public void editSpecial(string special_raw)
	{

		string[] sb_data = special_raw.Split('#');
		selected_special_raw = special_raw;
		int counter = -1;

		float spec_value = float.Parse(sb_data [1]) * 100f;

		foreach (var item in list_ship_specials)
		{
			if (sb_data [0] == item)
			{
				counter++;
				special_id = counter;
				break;
			}
			counter++;
		}

		if (counter >= 0)
		{
			// The id slider spans every catalogue index, so moving it picks bonuses by their
			// position in list_ship_specials_raw.
			slider_special_id.maxValue = list_ship_specials_raw.Count - 1;
			slider_special_value.maxValue = 250;

			string[] specs_data = list_ship_specials_raw [special_id].Split(';');
			panel_edit_special.SetActive(true);
			slider_special_id.value = special_id;
			slider_special_value.value = spec_value;
			var_special_bonus.text = specs_data [2];
			var_special_bonus_desc.text = specs_data [3];
			var_special_value.text = spec_value.ToString("F0") + " %";
		}

	}

	/// <summary>
	/// Runs when the id slider moves. It shows the name (field 2) and description (field 3) of the
	/// catalogue line at the rounded slider position. Only the labels change here; the stored
	/// string changes in saveSpecialBonus.
	/// </summary>
	public void updateSpecialBonusSlider()
	{
		int id = Mathf.RoundToInt(slider_special_id.value);
		string[] specs_data = list_ship_specials_raw [id].Split(';');
		var_special_bonus.text = specs_data [2];
		var_special_bonus_desc.text = specs_data [3];
	}

	/// <summary>
	/// Only updates the percentage label; saveSpecialBonus reads the slider value itself when
	/// saving.
	/// </summary>
	public void updateSpecialValueSlider()
	{
		int val = Mathf.RoundToInt(slider_special_value.value);
		var_special_value.text = val.ToString() + " %";
	}

	/// <summary>
	/// Appends a zero-valued Thrust entry, with a comma separator unless the list was empty. It
	/// then redraws the buttons and opens the new entry for editing, where the bonus and value can
	/// be chosen.
	/// </summary>
	public void addSpecialBonus()
	{
		string exist = TXT_specials_raw.text;

		if (exist == "")
		{
			exist = "Thrust#0.0";
		} else
		{
			exist += ",Thrust#0.0";
		}

		TXT_specials_raw.text = exist;
		listShipSpecials(exist);
		editSpecial("Thrust#0.0");
	}

	/// <summary>
	/// Removes the selected entry by its text. The three replacements cover an entry in the middle
	/// or at the end (with its leading comma), at the start (with its trailing comma), and as the
	/// only entry. The last replacement collapses any double comma left behind. String.Replace
	/// removes every identical entry, not just one.
	/// </summary>
	public void deleteSpecialBonus()
	{
		string exist = TXT_specials_raw.text;
		exist = exist.Replace("," + selected_special_raw, "");
		exist = exist.Replace(selected_special_raw + ",", "");
		exist = exist.Replace(selected_special_raw, "");
		exist = exist.Replace(",,", ",");

		TXT_specials_raw.text = exist;
		panel_edit_special.SetActive(false);
		listShipSpecials(exist);
	}

	/// <summary>
	/// Rewrites the selected entry as the chosen bonus name plus the slider value over 100 with two
	/// decimals: name Thrust and slider 25 give "Thrust#0.25". Every identical entry in the string
	/// is replaced. Nothing reaches disk until saveShipData runs.
	/// </summary>
	public void saveSpecialBonus()
	{
		string exist = TXT_specials_raw.text;
		exist = exist.Replace(selected_special_raw, var_special_bonus.text + "#" + (slider_special_value.value / 100f).ToString("F2"));

		TXT_specials_raw.text = exist;
		panel_edit_special.SetActive(false);
		listShipSpecials(exist);
	}

	/// <summary>
	/// Arrow buttons for the bonus id slider. Each step moves one catalogue entry and stops at 0
	/// and at maxValue. Changing the slider value fires its own change event.
	/// </summary>
	public void tickSpecialBonus(string mode)
	{
		if (mode == "up")
		{
			if (slider_special_id.value < slider_special_id.maxValue)
			{
				slider_special_id.value = slider_special_id.value + 1;
			}
		}
		if (mode == "down")
		{
			if (slider_special_id.value > 0.0f)
			{
				slider_special_id.value = slider_special_id.value - 1;
			}
		}
	}

	/// <summary>
	/// Steps the bonus percentage by 1, between -50 and the slider maximum (250 after editSpecial).
	/// </summary>
	public void tickSpecialBonusValue(string mode)
	{
		if (mode == "up")
		{
			if (slider_special_value.value < slider_special_value.maxValue)
			{
				slider_special_value.value = slider_special_value.value + 1;
			}
		}
		if (mode == "down")
		{
			if (slider_special_value.value > -50)
			{
				slider_special_value.value = slider_special_value.value - 1;
			}
		}
	}

	/// <summary>
	/// Looks for MOD/editors/&lt;name&gt;.png and returns the decoded texture. It returns null when
	/// no such file exists, and callers use that to hide the icon.
	/// </summary>
	public Texture2D loadPartIcon(string file_name)
	{
		string path = Application.dataPath + "/MOD/editors/" + file_name + ".png";
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if (System.IO.File.Exists(path))
		{
			var fileData = System.IO.File.ReadAllBytes(path);
			texture.LoadImage(fileData);
			return texture;
		}

		return null;
	}

	/// <summary>
	/// Creates a ship file from the new_ship.ship template by filling in the &lt;SHIPFILENAME&gt;
	/// and &lt;SHIPNAME&gt; placeholders. It writes the result as &lt;filename&gt;.txt, replacing
	/// any file with that name, and reopens the ship list after 0.25 s. The fresh ship object gets
	/// no data here; the new ship is opened from the list.
	/// </summary>
	public void makeNewShip()
	{
		string NEWFILENAME = new_ship_filename.text;
		if (SHIP_gobj != null)
		{
			Destroy(SHIP_gobj);
		}

		SHIP_gobj = Instantiate(NEW_SHIP_gameobject, new Vector3(0, 0, 0), Quaternion.identity);
		var w8 = System.IO.File.ReadAllText(Application.dataPath + "/MOD/ships/new_ship.ship");
		string fixer = w8.Replace("<SHIPFILENAME>", NEWFILENAME);
		fixer = fixer.Replace("<SHIPNAME>", new_ship_name.text);
		System.IO.File.WriteAllText(Application.dataPath + "/MOD/ships/" + NEWFILENAME + ".txt", fixer);

		TXT_status.text = "New ship (MOD/ships/" + NEWFILENAME + ".txt) has been created.";
		SHIP_new_panel.SetActive(false);

		Invoke("LoadShipList", 0.25f);
	}

	/// <summary>
	/// Copies the loaded ship's file under a new name. String.Replace substitutes every occurrence
	/// of the old file name and of the old ship name anywhere in the text. Does nothing when no
	/// ship is loaded.
	/// </summary>
	public void makeCloneShip()
	{
		if (SHIP_gobj != null)
		{
			string CLONEFILENAME = clone_ship_filename.text;
			var w8 = System.IO.File.ReadAllText(Application.dataPath + "/MOD/ships/" + SHIP_gobj.GetComponent<SHIP_edit>().SHIP_filename + ".txt");
			string fixer = w8.Replace(SHIP_gobj.GetComponent<SHIP_edit>().SHIP_filename, CLONEFILENAME);
			fixer = fixer.Replace(SHIP_gobj.GetComponent<SHIP_edit>().SHIP_name, clone_ship_name.text);
			System.IO.File.WriteAllText(Application.dataPath + "/MOD/ships/" + CLONEFILENAME + ".txt", fixer);
			Destroy(SHIP_gobj);
			SHIP_gobj = Instantiate(NEW_SHIP_gameobject, new Vector3(0, 0, 0), Quaternion.identity);
			TXT_status.text = "Clone ship (MOD/ships/" + CLONEFILENAME + ".txt) has been cloned.";
			SHIP_clone_panel.SetActive(false);

			Invoke("LoadShipList", 0.25f);
		}
	}

	/// <summary>
	/// Highlights in green the ship child tagged ship_component whose name is "component_" plus the
	/// hovered line index, unless it is the selected component. The first loop also stores that
	/// child in mouse_over_component. EditComponent edits that stored part, so a hover must come
	/// before the edit click.
	/// </summary>
	public void mouseOverComponent(int line, GameObject btn)
	{					
		GameObject selected_object = null;
		mouse_over_component = null;

		string obj_name = "component_" + line.ToString();
		foreach (Transform child in SHIP_gobj.transform)
		{
			if (child.tag == "ship_component" && child.name == obj_name)
			{
				selected_object = child.gameObject;
				mouse_over_component = selected_object;
				break;
			}
		}

		foreach (Transform child in SHIP_gobj.transform)
		{
			if (child.tag == "ship_component")
			{
				foreach (Transform child2 in child.transform)
				{
					if (child == selected_object.transform)
					{
						if (child2.GetComponent<Renderer>() && child != selected_component.transform)
						{
							child2.GetComponent<Renderer>().material.color = Color.green;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets every renderer under every ship_component child back to white, including the selected
	/// part. Reading .material gives each renderer its own material instance, so the tint does not
	/// change shared materials.
	/// </summary>
	public void mouseExitComponent()
	{	
		if (SHIP_gobj != null)
		{
			foreach (Transform child in SHIP_gobj.transform)
			{
				if (child.tag == "ship_component")
				{
					foreach (Transform child2 in child.transform)
					{
						if (child2.GetComponent<Renderer>())
						{
							child2.GetComponent<Renderer>().material.color = Color.white;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only logs "scroll" to the Unity console.
	/// </summary>
	public void mouseScrollComponent()
	{
		print("scroll");
	}

	/// <summary>
	/// Opens the transform editor for the part on the given line. The last hovered part becomes the
	/// selection, and its line text and index are saved for CancelComponent. Other parts are reset
	/// to white and the selected one is tinted green. A fresh gizmo named "3dtool" is attached to
	/// it so GameObject.Find can locate it later.
	/// </summary>
	public void EditComponent(int line, GameObject btn)
	{						
		selected_component = mouse_over_component;
		GameObject gobj = selected_component;

		EDIT_component_start_data = current_ship_data_lines [line];
		EDIT_component_start_line = line;
		EDIT_component_btn = btn;


		editComponentItem.transform.SetSiblingIndex(100);

		foreach (Transform child1 in SHIP_gobj.transform)
		{
			if (child1.tag == "ship_component")
			{
				foreach (Transform child2 in child1.transform)
				{
					if (child1 == gobj.transform)
					{
						if (child2.GetComponent<Renderer>())
						{
							child2.GetComponent<Renderer>().material.color = Color.green;
						}
					} else
					{
						if (child2.GetComponent<Renderer>())
						{
							child2.GetComponent<Renderer>().material.color = Color.white;
						}
					}
				}
			}
		}

		GameObject gobj2 = GameObject.Find("3dtool");
		if (gobj2 != null)
		{
			Destroy(gobj2.gameObject);
		}

		GameObject go = Instantiate(prefab_3dtool, new Vector3(0, 0, 0), Quaternion.identity);
		go.transform.SetParent(selected_component.transform, false);
		go.transform.position = selected_component.transform.position;
		go.name = "3dtool";


		edit_gobj = gobj;
		editComponentItem.SetActive(true);

		// Listeners are cleared before the slider values are set below. Otherwise setting them
		// would fire callbacks bound to the previously edited part and move that part to this
		// part's values.
		Slider_xpos.onValueChanged.RemoveAllListeners();
		Slider_ypos.onValueChanged.RemoveAllListeners();
		Slider_zpos.onValueChanged.RemoveAllListeners();
		Slider_xrot.onValueChanged.RemoveAllListeners();
		Slider_yrot.onValueChanged.RemoveAllListeners();
		Slider_zrot.onValueChanged.RemoveAllListeners();
		TXT_xpos.onValueChanged.RemoveAllListeners();
		TXT_ypos.onValueChanged.RemoveAllListeners();
		TXT_zpos.onValueChanged.RemoveAllListeners();
		TXT_xrot.onValueChanged.RemoveAllListeners();
		TXT_yrot.onValueChanged.RemoveAllListeners();
		TXT_zrot.onValueChanged.RemoveAllListeners();
		Button_cloneComponent.onClick.RemoveAllListeners();
		Button_deleteComponent.onClick.RemoveAllListeners();

		// Fields 1 to 3 of the line fill type, class and model id. Position and rotation come from
		// the live transform rather than the line text, so they include moves not yet saved.
		string[] data = current_ship_data_lines [line].Split(';');
		TXT_fileline.text = gobj.name;
		TXT_class_id.text = data [2];
		TXT_model_id.text = data [3];
		TXT_type.text = data [1];
		// float.ToString without a format uses the current culture, the same culture
		// ValueTextChangeCheck parses with.
		TXT_xpos.text = gobj.transform.localPosition.x.ToString();
		TXT_ypos.text = gobj.transform.localPosition.y.ToString();
		TXT_zpos.text = gobj.transform.localPosition.z.ToString();
		TXT_xrot.text = gobj.transform.localEulerAngles.x.ToString();
		TXT_yrot.text = gobj.transform.localEulerAngles.y.ToString();
		TXT_zrot.text = gobj.transform.localEulerAngles.z.ToString();
		Slider_xpos.value = gobj.transform.localPosition.x;
		Slider_ypos.value = gobj.transform.localPosition.y;
		Slider_zpos.value = gobj.transform.localPosition.z;
		Slider_xrot.value = gobj.transform.localEulerAngles.x;
		Slider_yrot.value = gobj.transform.localEulerAngles.y;
		Slider_zrot.value = gobj.transform.localEulerAngles.z;

		// Each callback captures this call's gobj, btn and line, which is why they are registered
		// again on every EditComponent call.
		Slider_xpos.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});
		Slider_ypos.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});
		Slider_zpos.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});
		Slider_xrot.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});
		Slider_yrot.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});
		Slider_zrot.onValueChanged.AddListener(delegate
			{
				ValueChangeCheck(gobj);
			});

		TXT_xpos.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});
		TXT_ypos.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});
		TXT_zpos.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});
		TXT_xrot.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});
		TXT_yrot.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});
		TXT_zrot.onEndEdit.AddListener(delegate
			{
				ValueTextChangeCheck(gobj);
			});

		Button_cloneComponent.onClick.AddListener(delegate
			{
				CloneComponent(gobj, btn, line);
			});

		Button_deleteComponent.onClick.AddListener(delegate
			{
				DeleteComponent(gobj, btn, line);
			});
	}

	/// <summary>
	/// Copies the part's transform position into the position sliders and writes all six slider
	/// values to the text fields with three decimals. The rotation sliders are not read from the
	/// transform. Setting slider values fires ValueChangeCheck while its listeners are registered,
	/// and that rewrites the part's line.
	/// </summary>
	public void ValueChange3dtool(GameObject gobj)
	{
		Slider_xpos.value = gobj.transform.localPosition.x;
		Slider_ypos.value = gobj.transform.localPosition.y;
		Slider_zpos.value = gobj.transform.localPosition.z;
		TXT_xpos.text = Slider_xpos.value.ToString("F3");
		TXT_ypos.text = Slider_ypos.value.ToString("F3");
		TXT_zpos.text = Slider_zpos.value.ToString("F3");
		TXT_xrot.text = Slider_xrot.value.ToString("F3");
		TXT_yrot.text = Slider_yrot.value.ToString("F3");
		TXT_zrot.text = Slider_zrot.value.ToString("F3");
	}

	/// <summary>
	/// Applies the six slider values to the part as local position and local Euler angles, mirrors
	/// them in the text fields, and rebuilds the part's line in current_ship_data_lines. The line
	/// uses five decimals (1.5 becomes "1.50000") and takes field 0 from the list button's name.
	/// Rotation is read back through eulerAngles, which is world space; LoadShip spawns the ship
	/// with identity rotation. Nothing is written to disk here.
	/// </summary>
	public void ValueChangeCheck(GameObject gobj)
	{
		TXT_xpos.text = Slider_xpos.value.ToString("F3");
		TXT_ypos.text = Slider_ypos.value.ToString("F3");
		TXT_zpos.text = Slider_zpos.value.ToString("F3");
		TXT_xrot.text = Slider_xrot.value.ToString("F3");
		TXT_yrot.text = Slider_yrot.value.ToString("F3");
		TXT_zrot.text = Slider_zrot.value.ToString("F3");

		gobj.transform.localPosition = new Vector3(Slider_xpos.value, Slider_ypos.value, Slider_zpos.value);
		gobj.transform.localEulerAngles = new Vector3(Slider_xrot.value, Slider_yrot.value, Slider_zrot.value);

		EDIT_component_btn.transform.Find("txttype").gameObject.GetComponent<Text>().text = TXT_type.text;
		TXT_status.text = "Selected Ship component has been update.";

		string FCDATA = EDIT_component_btn.name + ";" +
		                TXT_type.text + ";" +
		                TXT_class_id.text + ";" +
		                TXT_model_id.text + ";" +
		                gobj.transform.localPosition.x.ToString("F5") + ";" +
		                gobj.transform.localPosition.y.ToString("F5") + ";" +
		                gobj.transform.localPosition.z.ToString("F5") + ";" +
		                gobj.transform.eulerAngles.x.ToString("F5") + ";" +
		                gobj.transform.eulerAngles.y.ToString("F5") + ";" +
		                gobj.transform.eulerAngles.z.ToString("F5");

		current_ship_data_lines [EDIT_component_start_line] = FCDATA;
	}

	/// <summary>
	/// Parses the six text fields and pushes the values into the sliders; the slider change events
	/// then apply the transform through ValueChangeCheck. A failed TryParse writes 0, so a
	/// non-numeric entry sets that axis to 0. Unity clamps each value to its slider's range.
	/// </summary>
	public void ValueTextChangeCheck(GameObject gobj)
	{
		float xpos = Slider_xpos.value;
		float ypos = Slider_ypos.value;
		float zpos = Slider_zpos.value;
		float xrot = Slider_xrot.value;
		float yrot = Slider_yrot.value;
		float zrot = Slider_zrot.value;

		float.TryParse(TXT_xpos.text, out xpos);
		float.TryParse(TXT_ypos.text, out ypos);
		float.TryParse(TXT_zpos.text, out zpos);
		float.TryParse(TXT_xrot.text, out xrot);
		float.TryParse(TXT_yrot.text, out yrot);
		float.TryParse(TXT_zrot.text, out zrot);

		Slider_xpos.value = xpos;
		Slider_ypos.value = ypos;
		Slider_zpos.value = zpos;
		Slider_xrot.value = xrot;
		Slider_yrot.value = yrot;
		Slider_zrot.value = zrot;
	}

	/// <summary>
	/// Nudge buttons pass "axis,amount": "y,-0.1" lowers the y position slider by 0.1, and "zr,5"
	/// turns the z rotation slider by 5. The slider event then applies the change. An unknown axis
	/// is ignored; a missing or non-numeric amount throws.
	/// </summary>
	public void ValueChangeButtonClick(string arg)
	{
		string[] cdata = arg.Split(',');
		float af = float.Parse(cdata [1]);
		string type = cdata [0];

		if (type == "x")
		{
			Slider_xpos.value = Slider_xpos.value + af;
		}
		if (type == "y")
		{
			Slider_ypos.value = Slider_ypos.value + af;
		}
		if (type == "z")
		{
			Slider_zpos.value = Slider_zpos.value + af;
		}
		if (type == "xr")
		{
			Slider_xrot.value = Slider_xrot.value + af;
		}
		if (type == "yr")
		{
			Slider_yrot.value = Slider_yrot.value + af;
		}
		if (type == "zr")
		{
			Slider_zrot.value = Slider_zrot.value + af;
		}
	}

	/// <summary>
	/// MODSLOT adds a module slot right away with prefab id 99. ITEM replaces the parts list with a
	/// catalogue built from GlobalMODPrefabs.ITEM_shipparts, skipping empty entries and
	/// module_slot. Clicking a catalogue entry creates that part, with its array index as the
	/// prefab id.
	/// </summary>
	public void newComponent(string ctype)
	{
		if (ctype == "MODSLOT")
		{
			newComponentCreate(ctype, "module_slot", 99);
		}

		if (ctype == "ITEM")
		{
			Button_canclenewpart.SetActive(true);
			foreach (Transform child in list_item_components.transform)
			{
				Destroy(child.gameObject);
			}

			for (int i = 0; i < GlobalMODPrefabs.ITEM_shipparts.Length; i++)
			{
				// Copies of i and cname are captured per iteration, so each button's lambda keeps
				// its own prefab index and name.
				int counter = i;
				string cname = "";

				if (GlobalMODPrefabs.ITEM_shipparts [i] != null)
				{
					if (GlobalMODPrefabs.ITEM_shipparts [i].name != "module_slot")
					{
						GameObject go = Instantiate(ComponentItem);
						go.transform.SetParent(list_item_components.transform, false);

						cname = GlobalMODPrefabs.ITEM_shipparts [counter].name;
						go.transform.Find("txtid").gameObject.GetComponent<Text>().text = i.ToString();
						go.transform.Find("txttype").gameObject.GetComponent<Text>().text = cname;

						RawImage ri = go.transform.Find("icon").gameObject.GetComponent<RawImage>();
						ri.texture = loadPartIcon(GlobalMODPrefabs.ITEM_shipparts [i].name.ToLower());

						if (ri.texture == null)
						{
							ri.gameObject.SetActive(false);
						}

						go.GetComponent<Button>().onClick.AddListener(() => newComponentCreate(ctype, cname, counter));
						go.GetComponent<ship_parts_list_item>().MAIN_ship_editor = this.gameObject;
						go.GetComponent<ship_parts_list_item>().PART_mode = "new";
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds a part line at the origin with zero rotation, right after the "&lt;ITEM&gt;" or
	/// "&lt;MODSLOT&gt;" marker line, then saves and reloads. A new module slot is numbered one
	/// past the existing MODSLOT count, and items get class id 0. Without a marker line nothing is
	/// inserted, but the file is still saved.
	/// </summary>
	public void newComponentCreate(string ctype, string cname, int prefabid)
	{
		int xt = 0;
		foreach (string line in current_ship_data_lines)
		{
			string[] fc_data = line.Split(';');
			if (fc_data [0] == "MODSLOT")
			{
				xt++;
			}
		}

		for (int i = 0; i < current_ship_data_lines.Count; i = i + 1)
		{
			string[] fc_data = current_ship_data_lines[i].Split(';');
			if (fc_data [0] == "<" + ctype + ">")
			{
				if (ctype == "MODSLOT")
				{
					current_ship_data_lines.Insert(i + 1, ctype + ";" + cname + ";" + (xt + 1) + "; " + prefabid + " ;0.0;0.0;0.0;0.00;0.00;0.00\r\n");
				} else
				{
					current_ship_data_lines.Insert(i + 1, ctype + ";" + cname + ";0; " + prefabid + " ;0.0;0.0;0.0;0.00;0.00;0.00\r\n");
				}

				break;
			}
		}

		TXT_status.text = "New Ship component has been created.";
		saveShipData();
		LoadShip();
	}

	/// <summary>
	/// Refuses to delete the pilot camera, which it identifies by the type text on its list button.
	/// Otherwise it destroys the part object and its button and blanks the part's line instead of
	/// removing it, so indices held by other buttons stay valid; saveShipFile drops blank lines.
	/// The change stays in memory until saved.
	/// </summary>
	public void DeleteComponent(GameObject gobj, GameObject btn, int line)
	{
		if (btn.transform.Find("txttype").gameObject.GetComponent<Text>().text == "pilot_cam")
		{
			return;
		}

		selected_component = SHIP_gobj;
		Destroy(gobj);
		Destroy(btn);
		current_ship_data_lines [line] = "";

		LoadShipData();

		editComponentItem.SetActive(false);
		TXT_status.text = "Selected Ship component has been removed.";
	}

	/// <summary>
	/// Restores the line captured when editing started and saves, so the file gets the original
	/// values. The part object itself moves back only when the reload scheduled by saveShipData
	/// runs.
	/// </summary>
	public void CancelComponent()
	{
		current_ship_data_lines [EDIT_component_start_line] = EDIT_component_start_data;
		editComponentItem.SetActive(false);
		saveShipData();
		TXT_status.text = "Component edit Canceled.";
	}

	/// <summary>
	/// Hides the edit panel, clears highlights and rebuilds the list from memory without saving.
	/// </summary>
	public void closeComponent()
	{
		editComponentItem.SetActive(false);
		mouseExitComponent();
		LoadShipData();
	}

	/// <summary>
	/// Inserts a duplicate of the line at the same index, so every later part shifts down by one.
	/// The save and the reload that follows rebuild the buttons with the new indices.
	/// </summary>
	public void CloneComponent(GameObject gobj, GameObject btn, int line)
	{
		current_ship_data_lines.Insert(line, current_ship_data_lines [line]);
		TXT_status.text = "Component Cloned.";
		editComponentItem.SetActive(false);
		saveShipData();
	}

	/// <summary>
	/// Flips show_editor_rings and shows or hides the ring object to match.
	/// </summary>
	public void ToggleRings()
	{
		if (!show_editor_rings)
		{
			show_editor_rings = true;
		} else
		{
			show_editor_rings = false;
		}

		shipring.SetActive(show_editor_rings);
	}

	/// <summary>
	/// Returns to the mod tools and clears the global editor flag. Unlike closeShipEditorPanel, it
	/// keeps the loaded ship object.
	/// </summary>
	public void closeEditorWindow()
	{
		SHIP_camera.transform.gameObject.SetActive(false);
		this.MOD_camera.enabled = true;
		GlobalVars.panel_ship_editor_is_active = false;
		MOD_tools_menu.SetActive(true);
		gameObject.SetActive(false);
	}	

	/// <summary>
	/// Sets up a snapshot: black background, with the rings and image panel hidden. saveShipPNG
	/// runs 0.25 s later, so frames render without them first. Nothing happens when no ship is
	/// loaded.
	/// </summary>
	public void prepSavePNG()
	{
		if (SHIP_gobj != null)
		{
			SHIP_camera.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

			SHIP_img_panel.SetActive(false);
			show_editor_rings = false;
			shipring.SetActive(false);	
			TXT_status.text = "Saving Ship PNG image file...";
			Invoke("saveShipPNG", 0.25f);
		}
	}

	/// <summary>
	/// Captures the screen area under cam_window into a PNG named after SHIP_filename. The
	/// rectangle is the window's position minus half its size, which treats that position as the
	/// centre in screen pixels. Every pixel is first made opaque, then pure black pixels (the
	/// forced background) become fully transparent, so the ship appears cut out. The background
	/// colour is then restored and the preview shown; the rings stay hidden.
	/// </summary>
	public void saveShipPNG()
	{
		RectTransform Rt = cam_window.GetComponent<RectTransform>();

		Vector2 objpos = Rt.transform.position;
		float x = objpos.x - Rt.rect.width / 2;
		float y = objpos.y - Rt.rect.height / 2;
		float width = Rt.rect.width;
		float height = Rt.rect.height;

		Texture2D tx = new Texture2D(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
		tx.ReadPixels(new Rect(Mathf.RoundToInt(x), Mathf.RoundToInt(y), Mathf.RoundToInt(width), Mathf.RoundToInt(height)), 0, 0);
		tx.Apply();

		for (int x1 = 0; x1 < height; x1++)
		{
			for (int x2 = 0; x2 < width; x2++)
			{
				Color p = tx.GetPixel(x2, x1);
				p.a = 1.0f;
				tx.SetPixel(x2, x1, p);
			}	
		}

		tx.Apply();

		Color checkcolor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		checkcolor.a = 0.0f;
		for (int x1 = 0; x1 < height; x1++)
		{
			for (int x2 = 0; x2 < width; x2++)
			{
				Color p = tx.GetPixel(x2, x1);
				// Exact comparison with zero means only fully black pixels become transparent;
				// near-black shading stays opaque.
				if (p.r == checkcolor.r && 
					p.g == checkcolor.g && 
					p.b == checkcolor.b)
				{
					tx.SetPixel(x2, x1, checkcolor);
				}
			}
		}
		tx.Apply();

		byte[] bytes = tx.EncodeToPNG();
		System.IO.File.WriteAllBytes(Application.dataPath + "/MOD/ships/" + SHIP_filename + ".png", bytes);
		TXT_status.text = "SHIP PNG SAVED :" + Application.dataPath + "/MOD/ships/" + SHIP_filename;
		Destroy(tx);
		SHIP_camera.backgroundColor = cam_backgroundColor;
		showPreviewImage(SHIP_filename);
	}

	/// <summary>
	/// Shows the image panel and loads MOD/ships/&lt;name&gt;.png into it when that file exists;
	/// otherwise the previous preview texture stays.
	/// </summary>
	public void showPreviewImage(string tmp_ship_filename)
	{		
		SHIP_img_panel.SetActive(true);
		string path = Application.dataPath + "/MOD/ships/" + tmp_ship_filename + ".png";

		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		if (System.IO.File.Exists(path))
		{
			var fileData = System.IO.File.ReadAllBytes(path);
			texture.LoadImage(fileData);

			img_preview.texture = texture;
		}
	}

	/// <summary>
	/// Writes each UI field's value back into the line with its key, and keeps every other line
	/// (parts, comments, unknown keys) as it is. It then writes the file and reloads the ship 0.1 s
	/// later, which replaces in-memory state with the file. A key absent from the file is not
	/// added.
	/// </summary>
	public void saveShipData()
	{
		TXT_status.text = "Ship data updated";
		for (int i = 0; i < current_ship_data_lines.Count; i = i + 1)
		{
			string[] fc_data = current_ship_data_lines[i].Split(';');

			if (fc_data [0] == "SHIP_filename")
			{
				// The file name line takes the SHIP_filename member, not the editable path field.
				current_ship_data_lines [i] = "SHIP_filename;" + SHIP_filename;
			}

			if (fc_data [0] == "SHIP_id")
			{
				current_ship_data_lines [i] = "SHIP_id;" + SHIP_id.ToString();
			}

			if (fc_data [0] == "SHIP_name")
			{
				current_ship_data_lines [i] = "SHIP_name;" + TXT_name.text;
			}

			if (fc_data [0] == "SHIP_class")
			{
				current_ship_data_lines [i] = "SHIP_class;" + TXT_class.text;
			}

			if (fc_data [0] == "SHIP_base_level")
			{
				current_ship_data_lines [i] = "SHIP_base_level;" + TXT_base_level.text;
			}

			if (fc_data [0] == "SHIP_skill_level")
			{
				current_ship_data_lines [i] = "SHIP_skill_level;" + TXT_skill_level.text;
			}

			if (fc_data [0] == "SHIP_base_shield")
			{
				current_ship_data_lines [i] = "SHIP_base_shield;" + TXT_shield.text;
			}

			if (fc_data [0] == "SHIP_base_armor")
			{
				current_ship_data_lines [i] = "SHIP_base_armor;" + TXT_armor.text;
			}

			if (fc_data [0] == "SHIP_base_energy")
			{
				current_ship_data_lines [i] = "SHIP_base_energy;" + TXT_energy.text;
			}

			if (fc_data [0] == "SHIP_base_cargo")
			{
				current_ship_data_lines [i] = "SHIP_base_cargo;" + TXT_cargo.text;
			}

			if (fc_data [0] == "SHIP_base_turn")
			{
				current_ship_data_lines [i] = "SHIP_base_turn;" + TXT_turn.text;
			}

			if (fc_data [0] == "SHIP_base_thrust")
			{
				current_ship_data_lines [i] = "SHIP_base_thrust;" + TXT_thrust.text;
			}

			if (fc_data [0] == "SHIP_base_mass")
			{
				current_ship_data_lines [i] = "SHIP_base_mass;" + TXT_mass.text;
			}

			if (fc_data [0] == "SHIP_passive_slots")
			{
				current_ship_data_lines [i] = "SHIP_passive_slots;" + TXT_passives.text;
			}

			if (fc_data [0] == "SHIP_active_slots")
			{
				current_ship_data_lines [i] = "SHIP_active_slots;" + TXT_actives.text;
			}

			if (fc_data [0] == "SHIP_base_lifesupport")
			{
				current_ship_data_lines [i] = "SHIP_base_lifesupport;" + TXT_lifesupport.text;
			}

			if (fc_data [0] == "SHIP_base_engine_burn")
			{
				current_ship_data_lines [i] = "SHIP_base_engine_burn;" + TXT_engine_burn.text;
			}

			if (fc_data [0] == "SHIP_base_recharge")
			{
				current_ship_data_lines [i] = "SHIP_base_recharge;" + TXT_recharge.text;
			}

			if (fc_data [0] == "SHIP_base_shield_recharge")
			{
				current_ship_data_lines [i] = "SHIP_base_shield_recharge;" + TXT_shield_recharge.text;
			}

			if (fc_data [0] == "SHIP_base_scan_speed")
			{
				current_ship_data_lines [i] = "SHIP_base_scan_speed;" + TXT_scanspeed.text;
			}

			if (fc_data [0] == "SHIP_base_scan_max_targets")
			{
				current_ship_data_lines [i] = "SHIP_base_scan_max_targets;" + TXT_scan_max_targets.text;
			}

			if (fc_data [0] == "SHIP_base_scan_pulsespeed")
			{
				current_ship_data_lines [i] = "SHIP_base_scan_pulsespeed;" + TXT_scan_pulsespeed.text;
			}

			if (fc_data [0] == "SHIP_base_scan_pulserange")
			{
				current_ship_data_lines [i] = "SHIP_base_scan_pulserange;" + TXT_scan_pulserange.text;
			}

			if (fc_data [0] == "SHIP_base_price")
			{
				current_ship_data_lines [i] = "SHIP_base_price;" + TXT_base_price.text;
			}

			if (fc_data [0] == "SHIP_type")
			{
				current_ship_data_lines [i] = "SHIP_type;" + TXT_shiptype.text;
			}

			if (fc_data [0] == "SHIP_description")
			{
				current_ship_data_lines [i] = "SHIP_description;" + TXT_description.text;
			}

			if (fc_data [0] == "SHIP_impact_resistance")
			{
				current_ship_data_lines [i] = "SHIP_impact_resistance;" + TXT_impact_resistance.text;
			}

			if (fc_data [0] == "SHIP_energy_resistance")
			{
				current_ship_data_lines [i] = "SHIP_energy_resistance;" + TXT_energy_resistance.text;
			}

			if (fc_data [0] == "SHIP_explosive_resistance")
			{
				current_ship_data_lines [i] = "SHIP_explosive_resistance;" + TXT_explosive_resistance.text;
			}

			if (fc_data [0] == "SHIP_manufacturer")
			{
				current_ship_data_lines [i] = "SHIP_manufacturer;" + TXT_manufacturer.text;
			}

			if (fc_data [0] == "SHIP_manufacturer_icon")
			{
				current_ship_data_lines [i] = "SHIP_manufacturer_icon;" + TXT_manufacturer_icon.text;
			}

			if (fc_data [0] == "SHIP_base_drones")
			{
				current_ship_data_lines [i] = "SHIP_base_drones;" + TXT_base_drones.text;
			}

			if (fc_data [0] == "SHIP_specials_raw")
			{
				current_ship_data_lines [i] = "SHIP_specials_raw;" + TXT_specials_raw.text;
			}

			if (fc_data [0] == "SHIP_engine_color")
			{
				current_ship_data_lines [i] = "SHIP_engine_color;" + TXT_engine_color.text;
			}

			if (fc_data [0] == "SHIP_material_texture_a")
			{
				current_ship_data_lines [i] = "SHIP_material_texture_a;" + TXT_material_a.text;
			}

			if (fc_data [0] == "SHIP_material_texture_b")
			{
				current_ship_data_lines [i] = "SHIP_material_texture_b;" + TXT_material_b.text;
			}

			if (fc_data [0] == "SHIP_material_texture_c")
			{
				current_ship_data_lines [i] = "SHIP_material_texture_c;" + TXT_material_glow.text;
			}

			if (fc_data [0] == "SHIP_material_color_a")
			{
				current_ship_data_lines [i] = "SHIP_material_color_a;" + TXT_material_a_color.text;
			}

			if (fc_data [0] == "SHIP_material_color_b")
			{
				current_ship_data_lines [i] = "SHIP_material_color_b;" + TXT_material_b_color.text;
			}


		}

		saveShipFile();
		Invoke("LoadShip", 0.1f);
	}

	/// <summary>
	/// Streams current_ship_data_lines to MOD/ships/&lt;SHIP_filename&gt;.txt with CRLF line
	/// endings, skipping empty lines such as those DeleteComponent blanks. Each MODSLOT line is
	/// renumbered 1, 2, 3 in file order, with type module_slot and prefab id 99, keeping only its
	/// position and rotation fields. A MODSLOT line with fewer than ten fields throws.
	/// </summary>
	public void saveShipFile()
	{
		string id = SHIP_filename;

		StreamWriter writer = new StreamWriter(Application.dataPath + "/MOD/ships/" + id + ".txt");

		int new_module_id = 0;
		foreach (string line in current_ship_data_lines)
		{
			if (line != "\r\n" && line != "" && line != " \r\n")
			{
				string[] data = line.Split(';');
				if (data [0] == "MODSLOT")
				{
					new_module_id++;
					string new_mod_line = "MODSLOT;module_slot;" + new_module_id.ToString() + "; 99 ;" + data [4] + ";" + data [5] + ";" + data [6] + ";" + data [7] + ";" + data [8] + ";" + data [9];
					writer.Write(new_mod_line + "\r\n");
				} else
				{
					writer.Write(line + "\r\n");
				}
			}
		}

		writer.Close();
		TXT_status.text = "SHIP SAVED :" + Application.dataPath + "/MOD/ships/" + id + ".txt";
		editComponentItem.SetActive(false);

	}

	/// <summary>
	/// Shows the whole ship file as editable multi-line text. It reads from disk, so edits held
	/// only in memory are not included.
	/// </summary>
	public void openRawShipDataFile()
	{
		if (SHIP_gobj != null)
		{
			SHIP_edit_raw_panel.transform.SetSiblingIndex(100);
			SHIP_edit_raw_panel.SetActive(true);
			string id = SHIP_filename;
			raw_ship_data.lineType = InputField.LineType.MultiLineNewline;
			var w82 = System.IO.File.ReadAllText(Application.dataPath + "/MOD/ships/" + id + ".txt");
			raw_ship_data.text = w82;
			TXT_status.text = "Loaded raw ship data file :" + Application.dataPath + "/MOD/ships/" + id + ".txt";
		}
	}

	/// <summary>
	/// Overwrites the ship file with the text box content as it is, then reloads, so a malformed
	/// line shows up only when LoadShip parses it.
	/// </summary>
	public void saveRawShipDataFile()
	{
		string id = SHIP_filename;
		System.IO.File.WriteAllText(Application.dataPath + "/MOD/ships/" + id + ".txt", raw_ship_data.text);
		TXT_status.text = "Saved raw ship data file :" + Application.dataPath + "/MOD/ships/" + id + ".txt";
		SHIP_edit_raw_panel.SetActive(false);
		LoadShip();
	}

	/// <summary>
	/// Sets the type filter ("ALL" shows every ship) and rebuilds the list.
	/// </summary>
	public void sortShipInventory(string ship_type)
	{
		load_ship_show_mode = ship_type;
		LoadShipList();
	}

	/// <summary>
	/// Puts the filter button's hover text on the status line; mouseExitSortBtn clears it whatever
	/// its argument.
	/// </summary>
	public void mouseOverSortBtn(string txt_out)
	{
		TXT_status.text = txt_out;
	}

	public void mouseExitSortBtn(string txt_out)
	{
		TXT_status.text = "";
	}

	/// <summary>
	/// Brings the box to the front and records the offset between its local position and the mouse,
	/// with the mouse measured from the screen centre. A box at (100, 50) with the mouse 20 px
	/// right of centre and level with it gives offset (80, 50).
	/// </summary>
	public void dragOffset(Transform box_transform)
	{		
		box_transform.SetSiblingIndex(100);

		Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

		DRAGBOX_offset = new Vector2(box_transform.localPosition.x, box_transform.localPosition.y) - mousePos;
	}

	/// <summary>
	/// Moves the box so it keeps the offset recorded by dragOffset, which has to run at the start
	/// of each drag.
	/// </summary>
	public void dragBox(Transform box_transform)
	{
		Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

		box_transform.localPosition = mousePos + DRAGBOX_offset;
	}

}
