/*
 * Represents a harvestable world object that shrinks as its value is mined, credits harvest
 * missions, and explodes once its value drops below 1. Start randomizes its orientation, picks one
 * of two meshes by value, sets the initial scale and parents the object under the map objects.
 * Afterwards, harvestValue lowers the value and resourceUpdate reacts to the change, animating the
 * scale through resourceScale. In play, mouse handlers target the object and autopilot to it. In
 * map editor mode, they let the user select and drag it and report its data. swapMaterial toggles
 * between the cached normal material and a tactical one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RESOURCE : MonoBehaviour
{
	public string RESOURCE_line_rawdata;
	public int RESOURCE_line_id = 0;
	
	public int RESOURCE_id = 0;
	public string RESOURCE_name;
		
	public int RESOURCE_prefab_id = 0;
	public float RESOURCE_max_value = 0f;
	
	public string RESOURCE_type;
	public string RESOURCE_class;
	public string RESOURCE_subclass;
	public int RESOURCE_level = 0;
	public float RESOURCE_base_harvestability = 0f;
	public bool RESOURCE_can_grow = false;
	public float RESOURCE_grow_rate = 0f;
	public float RESOURCE_grow_value = 0f;
	public string RESOURCE_items;
	public string RESOURCE_icon;
	
	public float RESOURCE_value = 0f;
	public float RESOURCE_size = 0f;
	public float RESOURCE_lifetime = 0f;
	public float RESOURCE_timer = 0f;
	public float RESOURCE_rotation_speed = 0f;	
	public Vector3 RESOURCE_rotation_dir;
	public float RESOURCE_scale_modifier = 0f;
	public float RESOURCE_min_scale_val = 0f;
	public float RESOURCE_max_scale_val = 0f;

	Rigidbody RESOURCE_rigidbody;
	public float current_scale = 0f;
	public Material RESOURCE_material;

	public Material RESOURCE_material_tactical;
	public Mesh RESOURCE_mesh_0;
	public Mesh RESOURCE_mesh_1;
	
	public MeshFilter RESOURCE_mesh_filter;
	public MeshCollider RESOURCE_mesh_collider;
	public bool scale_coroutine_is_active =  false;
	public int RESOURCE_scripting_id = 0;
	public string RESOURCE_scripting_filename;
	
	public bool MISSION_obj = false;
	public int MISSION_key = 0;
	
	float double_click_timer = 0f;
	
	public bool RESOURCE_dead;
	public int RESOURCE_harvest_collect_amount = 0;
	
	public bool RESOURCE_orbit = false;
	public float RESOURCE_orbit_speed = 0f;
	public Vector3 RESOURCE_orbit_center;
	
	void Start ()
	{
		RESOURCE_harvest_collect_amount = 1;
		scale_coroutine_is_active = false;
		RESOURCE_dead = false;
		
		RESOURCE_rigidbody = GetComponent<Rigidbody>();
		// Rotation is frozen so physics never spins the object; the random orientation below is
		// applied only once.
		RESOURCE_rigidbody.centerOfMass = Vector3.zero;
		RESOURCE_rigidbody.freezeRotation = true;		
		// These bounds clamp RESOURCE_value before resourceScale multiplies it by
		// RESOURCE_scale_modifier.
		RESOURCE_min_scale_val = 10f;
		RESOURCE_max_scale_val = 15000f;
		RESOURCE_rotation_speed = UnityEngine.Random.Range(0f, 0.1f);
		// Integer Random.Range excludes its maximum, so each axis gets a whole-degree angle from
		// -180 to 179.
		RESOURCE_rotation_dir = new Vector3((float)UnityEngine.Random.Range(-180, 180),(float)UnityEngine.Random.Range(-180, 180),(float)UnityEngine.Random.Range(-180, 180));
		
		transform.Rotate(RESOURCE_rotation_dir);

		RESOURCE_material = GetComponent<MeshRenderer>().material;
		// In start mode the coroutine never yields, so the scale is applied at once. It reads
		// RESOURCE_value and RESOURCE_scale_modifier, which must already be set when Start runs.
		StartCoroutine(resourceScale("start"));
		
		RESOURCE_mesh_filter = GetComponent<MeshFilter>();
		RESOURCE_mesh_collider = GetComponent<MeshCollider>();

		// Values below 750 use RESOURCE_mesh_0 and all others use RESOURCE_mesh_1. When a collider
		// is present, it gets the same mesh.
		if (RESOURCE_value < 750f){
			RESOURCE_mesh_filter.mesh = RESOURCE_mesh_0;
			if (RESOURCE_mesh_collider != null){
				RESOURCE_mesh_collider.sharedMesh  = RESOURCE_mesh_0;
			}
		}else{
			RESOURCE_mesh_filter.mesh = RESOURCE_mesh_1;
			if (RESOURCE_mesh_collider != null){
				RESOURCE_mesh_collider.sharedMesh  = RESOURCE_mesh_1;
			}			
		}
		RESOURCE_rigidbody.mass = 100f;
		// Passing false keeps the current local position, rotation and scale as values relative to
		// map_objects.
		this.gameObject.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui> ().map_objects.transform, false);
	}
	public void Update(){
		if (RESOURCE_orbit == true){
			transform.RotateAround (RESOURCE_orbit_center, Vector3.up, RESOURCE_orbit_speed * Time.deltaTime);	
		}
	}
	/// <summary>
	/// value is stored as the amount credited to missions on the next resourceUpdate, while the
	/// resource value drops by beamlvl. For example, value 100 and beamlvl 3 leave 97.
	/// </summary>
	public void harvestValue(int value,int beamlvl){
		RESOURCE_harvest_collect_amount = value;
		RESOURCE_value = RESOURCE_value - beamlvl;
	}
	public void resourceUpdate(GameObject shot_by){
		if (MISSION_obj){
			foreach (PLAYER_MISSION PlayerMission in GlobalVars.PLAYER_missions){
				if (MISSION_key > 0){
					if (MISSION_key == PlayerMission.MISSIONkey){
						if (PlayerMission.MISSIONcomplete == false){
							// Only hits from the player ship or a mercenary NPC add to the
							// objective, but other shooters still trigger the completion check
							// below.
							if (shot_by.tag == "SHIP" || (shot_by.tag == "NPC_SHIP" && shot_by.GetComponent<NPC_SHIP>().SHIP_is_merc)){												
								PlayerMission.MISSIONobjective = PlayerMission.MISSIONobjective + RESOURCE_harvest_collect_amount;
							}
							// The second '#'-separated field of MISSIONdata holds the required
							// amount.
							string[] mobj_array = PlayerMission.MISSIONdata.Split('#');
							if (PlayerMission.MISSIONobjective >= int.Parse(mobj_array[1])){
								PlayerMission.MISSIONcomplete = true;
								PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png","Mission Harvest objectives complete.","You have successfully mined the required resources. Deliver these resources to the mission destination to complete the mission. ");
								GameObject MISSION_panel = GameObject.Find("panel_MISSIONS");
								if (MISSION_panel != null){
									MISSION_panel.GetComponent<stats_mission_box_script>().scrollMissions(0);
								}								
							}							
							// Only the first incomplete mission with a matching key is handled.
							break;
						}
					}
				}
			}
		}
		if (RESOURCE_value < 1f){
			// RESOURCE_dead prevents a second explosion if updates arrive again before Destroy
			// takes effect at the end of the frame.
			if (RESOURCE_dead == false){
				RESOURCE_dead = true;
				GameObject new_explosion = Instantiate(GlobalPrefabs.FX_explosion[15]);
				new_explosion.transform.position = gameObject.transform.position;
				Destroy(new_explosion,10f);
				Destroy(gameObject);	
			}
		}else if (RESOURCE_dead == false){			
			// A running shrink is not restarted. Value lost in the meantime shows on the first
			// update after the shrink finishes.
			if (scale_coroutine_is_active == false){
				StartCoroutine(resourceScale(""));
			}						
		}
	}
	IEnumerator resourceScale(string mode)
	{
		scale_coroutine_is_active = true;
		// For example, value 500 with modifier 0.1 gives scale 50. Value 5 is clamped to 10,
		// giving scale 1, and any result below 1 is raised to 1.
		current_scale = Mathf.Clamp(RESOURCE_value, RESOURCE_min_scale_val, RESOURCE_max_scale_val) * RESOURCE_scale_modifier;
		Vector3 rval = new Vector3(current_scale,current_scale,current_scale);
		if (rval.x < 1f){
			rval.x = 1f;
			rval.y = 1f;
			rval.z = 1f;
		}	

		if (mode == "start"){
			this.gameObject.transform.localScale = rval;
		}else{
			// Ten steps, 0.1 s apart, each close 35 percent of the remaining gap, leaving about
			// 1.3 percent after one second.
			for(int i = 0; i < 10; i++){
				this.gameObject.transform.localScale = Vector3.Lerp(this.gameObject.transform.localScale, rval, 0.35f);
				yield return new WaitForSeconds(0.1f);
			}
		}
		scale_coroutine_is_active = false;
	}	
	void OnMouseDown(){
		if (MAIN_gui.checkMouseOverUItag("hud_ui") == false){		
			if (MAIN_gui.checkMouseOverUI() == false){		
				if (!Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)){
					if (GlobalGUIVars.SHIP_gameobject != null && GlobalVars.GAME_OPTIONS_map_editor_mode == false){
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(gameObject);
						// A second click within one second of the previous one starts autopilot to
						// this object.
						if (Time.time - double_click_timer < 1f){
							GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(gameObject);
						}						
						double_click_timer = Time.time;
					}
					MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
				}
			}
		}
	}
	void OnMouseUp(){
		if (GlobalVars.GAME_OPTIONS_map_editor_mode == true){
			GameObject panel_map_editor = GameObject.Find("panel_map_editor");
			panel_map_editor.GetComponent<PANEL_map_editor>().selected_map_object_line_id = RESOURCE_line_id;
			// Builds an editor record of type, id, position x, y and z, max value and current
			// value. Fields are separated by semicolons, and numbers have one decimal.
			string new_map_editor_data = "RESOURCE;"+RESOURCE_id+";"+transform.position.x.ToString("F1")+";"+transform.position.y.ToString("F1")+";"+transform.position.z.ToString("F1")+";"+RESOURCE_max_value.ToString("F1")+";"+RESOURCE_value.ToString("F1");
			panel_map_editor.GetComponent<PANEL_map_editor>().editMapData(new_map_editor_data);			
		}else{
			if (UnityEngine.Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)){
				// Holding left Alt outside the editor passes this object to the fleet panel's
				// clickTargetAllSelected.
				PANEL_fleet.GO.GetComponent<PANEL_fleet>().clickTargetAllSelected(gameObject);
			}
		}		
	}
	void OnMouseDrag(){
		if (GlobalVars.GAME_OPTIONS_map_editor_mode == true){
			// Keeping the object's screen depth moves it under the cursor in a plane facing the
			// camera.
			float depth =  Camera.main.WorldToScreenPoint(transform.position).z;
			Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,depth)); 
			transform.position = position;
		}
	}
	public void swapMaterial(string id){
		// An id above zero restores the cached material, and anything else applies the tactical
		// one. int.Parse throws on non-numeric input.
		if (int.Parse(id) > 0){
			GetComponent<MeshRenderer>().material = RESOURCE_material;
		}else{
			GetComponent<MeshRenderer>().material = RESOURCE_material_tactical;
		}
	}	
}
