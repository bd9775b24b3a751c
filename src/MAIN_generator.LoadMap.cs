/*
 * Moves the player into another sector: it clears the old sector's globals, sets the sector
 * save-file path, destroys the old sector's scene objects, blanks the screen, then starts
 * populateMap. A "generate" name with a gate object builds a wormhole instead.
 */
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System;

public partial class MAIN_generator : MonoBehaviour {

	/// <summary>
	/// Function responsible for un/loading the game map. 
	/// </summary>
	public void loadMap ( string mapname, int exit_id ) {
		// Passing null means the wormhole branch can never run from this overload.
		this.is_LOADSAVE_data = true;
		this.loadMap(mapname, exit_id, null);
	}

	public void loadMap ( string mapname, int exit_id, GameObject wg_gameobject ) {
		// Returns before any clearing, path change or warp bonus takes place.
		if(mapname=="generate" && wg_gameobject!=null){
			generateWormhole(wg_gameobject);
			return;
		}
		this.is_LOADSAVE_data = true;
		this.docked_at_gameobject = null;
		GlobalVars.PLAYER_sector = mapname;

		GlobalVars.PLAYER_prescan.Clear();
		GlobalVars.SECTOR_map_objects.Clear();
		GlobalVars.SECTOR_cop_count = 0;
		GlobalVars.SECTOR_is_wormhole = false;

		GlobalVars.PLAYER_MAP_fullpath_filename = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/" + mapname;

		GameObject[] gameObjects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GlobalVars.GAME_loading_log = "";

		foreach (GameObject go in gameObjects) {
			if(go.tag=="STATION_interior" || go.tag=="STATION" || go.tag=="RESOURCE" || go.tag=="CRATE" || go.tag=="STAR" || go.tag=="AMMO" || go.tag=="WARPGATE" || go.tag=="PROP" || go.tag=="AOE_trigger" || go.tag=="STRUCTURE" || go.tag=="station_bot"){
				Destroy(go);
			} else {
				// Only non-merc ships are removed, so mercs stay. Each object with this tag needs
				// an NPC_SHIP component, because the lookup result is used without a null check.
				if(go.tag=="NPC_SHIP" && !go.GetComponent<NPC_SHIP>().SHIP_is_merc){
					Destroy(go);
				}
			}
		}

		if(MAIN_gui.GO != null){
			MAIN_gui.GO.GetComponent<MAIN_gui>().FADER_mode = "fade_wait";
			MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color = new Color(0,0,0,1); // start blank
		}
		
		// Adds up on every sector load: three loads give 0.30.
		MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_warp += 0.10f;

		// Destroy only takes effect at the end of the frame, so the old objects still exist when
		// the coroutine starts.
		StartCoroutine(populateMap(exit_id));
	}

}
