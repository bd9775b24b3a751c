/*
 * Drives an expanding pulse-scan sphere centred on the player's ship. The sphere fades as it grows
 * and destroys itself once it reaches the ship's scan range. Each object the sphere touches is
 * filtered by tag, NPC faction and the player's pulse-scan settings. Objects that pass are added
 * to the ship's targeting, with a short effect shown at their position. Pulse speed and range are
 * read from the SHIP component every frame, and nothing happens while no player ship exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PULSE_SCANNER : MonoBehaviour
{
	public float ping_size;
	public GameObject ping_sphere;
	public Renderer ping;
	public float fader;

	void Start ()
	{
		ping_size = 1f;
	}
	void Update (){
		if (GlobalGUIVars.SHIP_gameobject != null){
			float scan_speed = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_pulsespeed;
			float scan_range = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_scan_pulserange;			
			
			// Growth scales with frame time, game speed and pulse speed. For example, pulse speed
			// 2, game speed 1 and a 0.02 s frame add 0.4 units.
			ping_size = ping_size + (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed * scan_speed*10f);
			if (ping_size < scan_range){
				// ping_size acts as a radius, so the scale is doubled. Alpha is computed from that
				// diameter: with range 100 and ping_size 25, alpha is 0.5.
				transform.localScale = new Vector3(ping_size*2f,ping_size*2f,ping_size*2f);
				fader = 1f - ((ping_size*2f)/scan_range);
				Color new_alpha = new Color(1f, 1f, 1f, fader);
				ping_sphere.GetComponent<Renderer>().material.SetColor("_TintColor", new_alpha);
			}else{
				Destroy(gameObject);
			}
			
			// The sphere is re-centred on the ship every frame so the pulse moves with it.
			ping_sphere.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
		}
	}
	void OnTriggerEnter(Collider touch_object){
		if (GlobalGUIVars.SHIP_gameobject != null && touch_object  != null){
			if (touch_object.gameObject.tag == "RESOURCE" || touch_object.gameObject.tag == "STATION" || touch_object.gameObject.tag == "NPC_SHIP" || touch_object.gameObject.tag == "CRATE" || touch_object.gameObject.tag == "WARPGATE" || touch_object.gameObject.tag == "STRUCTURE"){
				// When the ship already holds its maximum number of targets, the pulse removes
				// itself.
				if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_count == GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_target_count){
					Destroy(gameObject);
				}
				if (touch_object.gameObject.tag == "NPC_SHIP"){
					// Mercenary NPCs are never scanned; the method returns before any filtering.
					if (touch_object.gameObject.GetComponent<NPC_SHIP>().SHIP_is_merc){
						return;
					}
				}				
				bool is_valid = false;
				if (touch_object.gameObject.tag == "NPC_SHIP"){
					if (touch_object.GetComponent<NPC_SHIP>().SHIP_is_raider && GlobalVars.SETTING_pscan_raider){
						is_valid = true;
					}else if (touch_object.GetComponent<NPC_SHIP>().SHIP_is_law && GlobalVars.SETTING_pscan_law){
						is_valid = true;
					}else if (!touch_object.GetComponent<NPC_SHIP>().SHIP_is_merc && GlobalVars.SETTING_pscan_npc){
						is_valid = true;
					}
				}else if (touch_object.gameObject.tag == "RESOURCE"){
					// Asteroid and Energy resources fall under the asteroid setting. Every other
					// resource type is governed by the junk setting.
					if (touch_object.GetComponent<RESOURCE>().RESOURCE_type == "Asteroid" || touch_object.GetComponent<RESOURCE>().RESOURCE_type == "Energy"){
						if (GlobalVars.SETTING_pscan_asteroid){
							is_valid = true;
						}
					}else{
						if (GlobalVars.SETTING_pscan_junk){
							if (touch_object.GetComponent<RESOURCE>().RESOURCE_type != "Asteroid" && touch_object.GetComponent<RESOURCE>().RESOURCE_type != "Energy"){
								is_valid = true;
							}
						}
					}
				}else if (touch_object.gameObject.tag == "STATION" && GlobalVars.SETTING_pscan_station){
					is_valid = true;
				}else if (touch_object.gameObject.tag == "WARPGATE" && GlobalVars.SETTING_pscan_warpgate){
					is_valid = true;
				}else if (touch_object.gameObject.tag == "CRATE" && GlobalVars.SETTING_pscan_crate){
					is_valid = true;
				}else if (touch_object.gameObject.tag == "STRUCTURE" && GlobalVars.SETTING_pscan_structure){
					is_valid = true;
				}
				// Unless rescanning is enabled, objects already listed in PLAYER_prescan are
				// skipped.
				if (is_valid && !GlobalVars.SETTING_pscan_rescan){
					foreach (PLAYER_PRESCAN PRESCAN in GlobalVars.PLAYER_prescan){
						if (touch_object.gameObject == PRESCAN.PRESCANobject){
							is_valid = false;
							break;
						}
					}
				}
				if (is_valid){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(touch_object.gameObject);
					// The marker effect created from ITEMPF[8] is destroyed after 3 seconds.
					Destroy(Instantiate(GlobalPrefabs.ITEMPF[8], touch_object.gameObject.transform.position, Quaternion.identity),3f);
				}
			}			
		}
	}
}
