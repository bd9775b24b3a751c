using UnityEngine;

/// <summary>
/// A warp gate or wormhole in the sector. MAIN_generator's loader sets its link, toll and faction
/// from the sector file; Start fills in the destination details from the galaxy map.
/// </summary>
public class WARPGATE : MonoBehaviour {

	// MAP
	public int WARPGATE_id; // gate id inside this sector, the exit id other gates point at
	public int WARPGATE_line_id; // line of this gate in the sector file
	public string WARPGATE_map_filename; // sector file this gate leads to, "generate" for a wormhole
	public int WARPGATE_exit_id; // gate id the ship arrives at in the other sector
	public float WARPGATE_rotation;

	// DESTINATION
	public int WARPGATE_goto_id;
	public string WARPGATE_name;
	public int WARPGATE_level;

	// DETAILS
	public string WARPGATE_type; // Warpgate / Wormhole
	public string WARPGATE_owner;
	public string WARPGATE_faction;
	public float WARPGATE_faction_score;
	public string WARPGATE_icon_filename;
	public float WARPGATE_max_hp;
	public float WARPGATE_hp;

	// TOLL - a wormhole keeps its jumps left minus one in the fee; below 0 it is unstable
	public int WARPGATE_toll;
	public float WARPGATE_fee;

	// SCRIPTING
	public string WARPGATE_scripting_filename = "";
	public int WARPGATE_scripting_id;

	// SCANNING
	public bool WARPGATE_prescanned;
	public bool WARPGATE_wormhole_prescanned;

	// WORMHOLE
	public bool WARPGATE_is_wormhole;
	public float WARPGATE_wormhole_recharge_timer;
	public float WARPGATE_wormhole_recharge_timer_max = 600f;

	// MATERIALS - the gate's own look and its tactical overlay look
	public Material[] WARPGATE_materials;

	public float GAMETIMER;

	/// <summary>
	/// The destination is looked up by the sector filename, so a gate whose sector is not in
	/// SECITEMS is named after its type and keeps goto id -1, or, a wormhole, the id of the sector it
	/// stands in, which a route's next sector never is.
	/// </summary>
	void Start () {
		WARPGATE_is_wormhole = (WARPGATE_type == "Wormhole");
		WARPGATE_icon_filename = "warpgate.png";
		if (WARPGATE_is_wormhole) { WARPGATE_icon_filename = "wormhole.png"; }

		WARPGATE_goto_id = WARPGATE_is_wormhole ? GlobalVars.SECTOR_id : -1;
		WARPGATE_name = WARPGATE_type;
		foreach (SECTOR_ITEM sec in GlobalDatabase.SECITEMS) {
			if (sec != null && sec.SECfilename == WARPGATE_map_filename) {
				WARPGATE_goto_id = sec.SECid;
				WARPGATE_name = sec.SECname;
				WARPGATE_level = Mathf.RoundToInt(sec.SEClvl);
				break;
			}
		}

		// The player's score with the gate's faction scales the toll; a faction the player has
		// no entry for counts as 0.
		WARPGATE_faction_score = 0f;
		foreach (PLAYER_FACTION fact_id in GlobalVars.PLAYER_factions) {
			if (fact_id.FACTIONname.ToLower() == WARPGATE_faction.ToLower()) {
				WARPGATE_faction_score = fact_id.FACTIONscore;
				break;
			}
		}
	}

	/// <summary>
	/// An unstable wormhole gathers energy again: once the recharge time has passed it holds one
	/// jump. A powered wormhole (see STRUCTURE.connectPower) recharges in less time.
	/// </summary>
	void Update () {
		if (WARPGATE_is_wormhole == true && WARPGATE_fee < 0f) {
			GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
			WARPGATE_wormhole_recharge_timer += GAMETIMER;
			if (WARPGATE_wormhole_recharge_timer >= WARPGATE_wormhole_recharge_timer_max) {
				WARPGATE_wormhole_recharge_timer = 0f;
				WARPGATE_fee = 0f;
			}
		}
	}

	/// <summary>
	/// Plays the gate's jump effect: every particle system on the gate and its children, and its
	/// own sound.
	/// </summary>
	public void activateGateFX() {
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			ps.Play();
		}
		if (GetComponent<AudioSource>()) {
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Above zero restores the gate's own material; zero or below applies the tactical material.
	/// A non-numeric id throws.
	/// </summary>
	public void swapMaterial(string id) {
		if (int.Parse(id) > 0) {
			GetComponent<MeshRenderer>().material = WARPGATE_materials[0];
		} else {
			GetComponent<MeshRenderer>().material = WARPGATE_materials[1];
		}
	}
}
