/*
 * Drives the pilot panel of the UI and runs the pilot's periodic bookkeeping. Update adds a frame
 * delta, scaled by game speed, to several independent timers. When a timer passes its maximum, its
 * check runs: skill training, undocked skill point awards, mercenary payroll and residual income,
 * level-ups, mission ageing, raider spawns, or medals with low-state warnings. All of these read
 * and write the static GlobalVars state. showViewMode switches between eight list boxes, each
 * filled with prefab list items built from GlobalVars lists or, for assets, from save files.
 * updateSkillBuffs rebuilds all skill-derived buffs from zero, adds profession buffs on top, and
 * pushes the results to the ship and its panels.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player data this class shows or changes lives in the static GlobalVars and GlobalDatabase.
/// The class itself keeps timers, view and sort state, counters, and the textures it loads for
/// portraits.
/// </summary>
public class PANEL_pilot : MonoBehaviour
{

	/// <summary>
	/// Static handle to this panel's GameObject, assigned in Start. It stays null until Start has
	/// run and then points at the most recently started instance.
	/// </summary>
	public static GameObject GO;

	/// <summary>
	/// These are platform hooks used only by checkForMedals. STEAM_cmd is consulted when
	/// GAME_OPTIONS_platform is 1 and GOG_api when it is 2, each only if it is assigned and active
	/// in the hierarchy.
	/// </summary>
	public GameObject STEAM_cmd;
	public GameObject GOG_api;
	public GameObject MAIN_event;

	/// <summary>
	/// Sibling panels this class reaches into. The university panel is messaged when buffs change,
	/// and life support and cargo are refreshed by updateSkillBuffs. The station panel rebuilds its
	/// merc list after an escort mission ends, the missions panel receives log entries, and the
	/// mission box is rescrolled after a removal.
	/// </summary>
	public GameObject PANEL_university;
	public GameObject PANEL_missions;
	public GameObject PANEL_lifesupport;
	public GameObject PANEL_cargo;
	public GameObject PANEL_station;
	public GameObject STATS_mission_box;
	
	/// <summary>
	/// Content boxes switched by the view mode. closeAllBoxes hides all of them except
	/// box_faceedit, which only toggleEditFace changes, so the face editor stays as it is across
	/// view changes.
	/// </summary>
	public GameObject box_skills;
	public GameObject box_factions; 
	public GameObject box_missions;
	public GameObject box_medals;
	public GameObject box_assets;
	public GameObject box_stats;
	public GameObject box_fleet;
	public GameObject box_keys;
	public GameObject box_faceedit;
	
	/// <summary>
	/// The skill summary labels are filled at the end of showSkillsBoxList. Update rewrites the
	/// pilot labels below every frame while the pilot panel flag is set.
	/// </summary>
	public Text var_total_skills;
	public Text var_skills_training;
	public Text var_Skill_points_used;
	public Text var_Skill_points_available;
	public Text var_sort;
	public Text var_name;
	public Text var_credits;
	public Text var_level;
	public Text var_experience;
	public Text var_experience_next_lvl;
	public Text var_skillpoints;
	public Text var_profession;
	public Text var_profession_bonus;
	/// <summary>
	/// The payroll label is rebuilt every frame from merc_total_payroll. That total changes only
	/// when showFleetBox runs, so the figure shown dates from the last fleet listing.
	/// </summary>
	public Text var_merc_payroll_income;
	/// <summary>
	/// Fleet payroll after the merc cost buff and the sandbox payroll rate; showFleetBox computes
	/// it.
	/// </summary>
	public float merc_total_payroll;

	/// <summary>
	/// Each view has a scroll box that receives copies of its list item prefab. Except for skills,
	/// every view destroys all children of its scroll box and rebuilds them each time it is shown.
	/// </summary>
	public GameObject skill_scrollbox;
	public GameObject skill_list_item;
	public GameObject img_highlight;
	public GameObject skill_mouseover_box;

	public GameObject faction_scrollbox;
	public GameObject faction_list_item;

	public GameObject medals_scrollbox;
	public GameObject medal_list_item;

	public GameObject missions_details_box;
	public GameObject missions_scrollbox;
	public GameObject mission_list_item;

	public GameObject asset_scrollbox;
	public GameObject asset_list_item;
	public GameObject asset_inventory_item;
	public Text var_asset_location;
	public GameObject asset_back_btn;

	public GameObject stat_scrollbox;
	public GameObject stat_list_item;

	public GameObject fleet_scrollbox;
	public GameObject fleet_list_item;
	public GameObject npc_mouse_over;

	public GameObject keys_scrollbox;
	public GameObject key_list_item;

	public GameObject profession_btns;

	/// <summary>
	/// Current view name: SKILLS, FACTIONS, MISSIONS, MEDALS, ASSETS, STATS, FLEET or KEYS.
	/// checkForMissionExpire reads it to decide whether the mission list needs rebuilding.
	/// </summary>
	public string PILOT_show_mode;

	/// <summary>
	/// Each timer pair below follows one pattern in Update. The timer gains the scaled frame delta;
	/// once it exceeds its max, it is set back to 0 and its check runs. Start sets the starting
	/// values.
	/// </summary>
	public float skillcheck_timer;
	public float skillcheck_timer_max;

	public float payroll_check_timer;
	public float payroll_check_timer_max;

	public float levelup_check_timer;
	public float levelup_check_timer_max;

	/// <summary>
	/// Start does not set raiderspawn_timer_max, so the first raider spawn waits for whatever value
	/// the field starts with. After each spawn roll, Update replaces it with a random interval.
	/// </summary>
	public float raiderspawn_timer;
	public float raiderspawn_timer_max;

	public float stats_check_timer;
	public float stats_check_timer_max;

	public float mission_check_timer;
	public float mission_check_timer_max;
	
	/// <summary>
	/// Counts only undocked game time. At 900 it triggers the skill point award computed from the
	/// skillpoint_bonus counters.
	/// </summary>
	public float skillpoint_check_timer;
	public float skillpoint_check_timer_max;
	
	/// <summary>
	/// Number of skills with training time left, recounted on each checkForTrainedSkill pass.
	/// </summary>
	public int skills_in_training;

	public Image xp_meter;
	/// <summary>
	/// Set when any skill finishes in checkForTrainedSkill, so the buffs are rebuilt once after the
	/// loop rather than once per finished skill.
	/// </summary>
	public bool updatebuffs;

    public RawImage pilot_face_1;
    public RawImage pilot_face_2;

	/// <summary>
	/// Filter remembered by showSkillsBoxList: All, TRAINING, or a skill type compared with
	/// SKILLtype in GlobalDatabase. SKILL_show_counter is how many skills matched it in the last
	/// listing.
	/// </summary>
	public string SKILLS_sort;
	public int SKILL_show_counter;

	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;

	/// <summary>
	/// Fade progress for DoFade. It rises from 0 toward 1 and is copied, clamped, to the
	/// CanvasGroup alpha.
	/// </summary>
	public float alpha_fade = 0f;
	/// <summary>
	/// imgtex holds the most recent texture made by loadFace. loaded_faces records every texture
	/// loadFace created that has not been released yet, and releaseFace destroys a texture only if
	/// it is in this set.
	/// </summary>
	private Texture2D imgtex;
	private HashSet<Texture> loaded_faces = new HashSet<Texture>();

	/// <summary>
	/// Scaled delta for the current frame, not a running total. It is Time.deltaTime times the
	/// world game speed, so at speed 2 every timer advances twice as fast.
	/// </summary>
	public float gametimer = 0f;

	/// <summary>
	/// Progress counters toward the undocked skill point award; this class only reads and zeroes
	/// them. Mining and salvage are divided by 5000, combat by 10000 and life support by 1000
	/// before clamping, and the others are used as they are. Each is capped at 1.25, except life
	/// support at 2.5.
	/// </summary>
	public float skillpoint_bonus_mining = 0f;
	public float skillpoint_bonus_combat = 0f;
	public float skillpoint_bonus_dock = 0f;
	public float skillpoint_bonus_salvage = 0f;
	public float skillpoint_bonus_crate = 0f;
	public float skillpoint_bonus_mission = 0f;
	public float skillpoint_bonus_market = 0f;
	public float skillpoint_bonus_warp = 0f;
	public float skillpoint_bonus_drones = 0f;
	public float skillpoint_bonus_lifesupport = 0f;

	/// <summary>
	/// Captures the static handle and sets the starting timers. Some timers start offset, so their
	/// first check comes sooner or later than their normal period.
	/// </summary>
	void Start ()
	{
		GO = this.gameObject;

		// Mode starts as SKILLS, though no view is built until showViewMode or showSkillsBox runs.
		PILOT_show_mode = "SKILLS";
		// Starting at -2 with a max of 2 delays the first skill check to about 4 scaled seconds
		// after start.
		skillcheck_timer = -2f;
		skillcheck_timer_max = 2f;
		// Starting at 200 of 300 makes the first payroll run after about 100 scaled seconds
		// instead of a full 300.
		payroll_check_timer = 200f;
		payroll_check_timer_max = 300f;
		levelup_check_timer = 0f;
		levelup_check_timer_max = 10f;
		raiderspawn_timer = -5f;
		stats_check_timer = 0f;
		stats_check_timer_max = 60f;
		mission_check_timer = 0f;
		mission_check_timer_max = 60f;
		skillpoint_check_timer = 0f;
		// The skill point award period is 900 scaled seconds of undocked time.
		skillpoint_check_timer_max = 900f;
		updatebuffs = false;
		skills_in_training = 0;
		SKILLS_sort = "All";
		SKILL_show_counter = 0;
	}
	
	/// <summary>
	/// Runs every frame. It keeps UI colours in step with the options, advances the timed checks
	/// while a ship exists and no save is loading, then refreshes the pilot read-outs.
	/// </summary>
	void Update ()
	{
		// Colours are compared before assigning, so each Image is written only when the option
		// value differs from what is shown.
		if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if(MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
		{
			MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
		{
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}

		// Computed fresh each frame; every timer below adds this value, not the raw frame time.
		gametimer = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

		// financial section of pilot panel
		var_merc_payroll_income.text = "Payroll ( <color='red'>"+merc_total_payroll.ToString("F0")+"</color> ) / Income ( <color='lime'>"+GlobalVars.PLAYER_residual_credits.ToString("F0")+" </color>)"; 



		// The timed checks run only with a live ship and while neither MAIN_generator nor
		// MAIN_vars is loading save data, so all these timers freeze during a load. The read-out
		// block further down runs regardless.
		if(GlobalGUIVars.SHIP_gameobject != null && !MAIN_generator.GO.GetComponent<MAIN_generator>().is_LOADSAVE_data  && !MAIN_vars.GO.GetComponent<MAIN_vars>().is_LOADSAVE_data)
		{
			// trained skills gain check
			skillcheck_timer = skillcheck_timer + gametimer + (gametimer * GlobalVars.PLAYER_buff_university_train_speed);
			// The trained-skill timer grows by gametimer times one plus the university train speed
			// buff. With a buff of 0.5 it fills 1.5 times as fast, so checks come about every 1.33
			// scaled seconds instead of every 2.
			if(skillcheck_timer > skillcheck_timer_max)
			{
				skillcheck_timer = 0;
				
				checkForTrainedSkill(); // check for newly trained skills
			}

			// skillpoint gain check
			if(GlobalVars.PLAYER_isdocked == false)
			{
				// Only undocked time counts toward skill points, though the comparison below still
				// runs while docked.
				skillpoint_check_timer = skillpoint_check_timer + gametimer;
			}
			if(skillpoint_check_timer > skillpoint_check_timer_max)
			{
				skillpoint_check_timer = 0;

				// Each counter is scaled and clamped, and the sum is rounded to the nearest
				// integer. Example: mining 10000 gives 2, clamped to 1.25; combat 5000 gives 0.5;
				// life support 1500 gives 1.5; the rest give 0. The sum of 3.25 rounds to 3.
				int skillpoints = Mathf.RoundToInt( 0f + Mathf.Clamp( (skillpoint_bonus_mining / 5000f) , 0f, 1.25f) + Mathf.Clamp( (skillpoint_bonus_combat / 10000f) , 0f, 1.25f) + Mathf.Clamp( (skillpoint_bonus_salvage / 5000f) , 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_dock, 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_crate, 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_mission, 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_market, 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_warp, 0f, 1.25f) + Mathf.Clamp(skillpoint_bonus_drones, 0f, 1.25f) + Mathf.Clamp( (skillpoint_bonus_lifesupport / 1000f) , 0f, 2.5f) );

				// The largest possible sum is nine caps of 1.25 plus 2.5, which is 13.75, so this
				// clamp limits an award to 5 points.
				skillpoints = Mathf.Clamp(skillpoints, 0, 5);

				// When the sum rounds to 0, nothing is awarded and the counters are not reset.
				// They keep building until a later period reaches at least one point.
				if(skillpoints > 0)
				{
					GlobalVars.PLAYER_skill_points = GlobalVars.PLAYER_skill_points + skillpoints;
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("sp_adjusted.png", "+"+skillpoints.ToString()+" Skill Points Acquired.", "Your time spent undocked has helped you to improve your skills. +"+skillpoints.ToString()+" skill points have been awarded to your pilot for use at the university.");
					
					resetSkillpointTimer(); // reset counter values
				}
			}

			// check for residual income
			payroll_check_timer = payroll_check_timer + gametimer;
			// Payroll runs on its own 300-second period, whether or not the ship is docked.
			// checkForPayroll itself skips the deduction while docked.
			if(payroll_check_timer > payroll_check_timer_max)
			{
				payroll_check_timer = 0;
				
				// Invoke's one-second delay counts Unity time, so the game speed multiplier does
				// not shorten it.
				checkForPayroll();

				Invoke("checkForResidual", 1); // residual income after 1 sec to let payroll deduct first.
			}
			
			// check for level up
			levelup_check_timer = levelup_check_timer + gametimer;
			// Every 10 scaled seconds, the level check, the game mode check and the music watchdog
			// all run on this one timer.
			if(levelup_check_timer > levelup_check_timer_max)
			{
				levelup_check_timer = 0;
				
				checkForLevelUp();
				
				// gamemode settings check
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == false && GlobalVars.SANDBOX_pilot_gamemode > 0)
				{
					// The game mode check is made only when the ship is undocked and the sandbox
					// pilot game mode is above 0.
					MAIN_generator.GO.GetComponent<MAIN_generator>().gameModeCheck();
				}

				// check if music is playing, if not reload music track
				if(MAIN_title.MAIN_title_GO != null)
				{
					// If the title object exists and its music source has stopped, a track is
					// started again. Music is therefore restarted at most every 10 scaled seconds.
					if(MAIN_title.MAIN_title_GO.GetComponent<MAIN_title>().GAME_audio_music.isPlaying == false)
					{
						MAIN_title.MAIN_title_GO.GetComponent<MAIN_title>().playMusicTrack();
					}
				}
			}
			
			// check for mission complete
			mission_check_timer = mission_check_timer + gametimer;
			// Missions age once per 60 scaled seconds. checkForMissionExpire subtracts
			// mission_check_timer_max/60, which is 1 per call, so mission timers are counted in
			// minutes.
			if(mission_check_timer > mission_check_timer_max)
			{
				mission_check_timer = 0;
				
				checkForMissionExpire("expire");
			}
			
			// Spawn Raiders
			if(GlobalVars.SANDBOX_raider_spawn_timer >= 60)
			{
				// Raiders spawn only when the sandbox raider timer setting is at least 60; below
				// that, this timer does not advance at all.
				raiderspawn_timer = raiderspawn_timer + gametimer;
				// Sector level is clamped to 0..9.9 and subtracted from 10. Level 0 gives 10,
				// level 3 gives 7, and level 9.9 or above gives 0.1.
				float sector_level_reduction = 10f - Mathf.Clamp(GlobalVars.SECTOR_level, 0f, 9.9f); // lower sector level increases spawn timer
				if(raiderspawn_timer > raiderspawn_timer_max)
				{
					raiderspawn_timer = 0;
					// The next interval is a random value between half and all of the sandbox
					// setting, plus ten times the reduction. Example: a setting of 120 at sector
					// level 3 gives 60 to 120 plus 70, so 130 to 190 scaled seconds.
					raiderspawn_timer_max = UnityEngine.Random.Range(GlobalVars.SANDBOX_raider_spawn_timer/2f, GlobalVars.SANDBOX_raider_spawn_timer) + (sector_level_reduction*10);
					
					// check if docked at station, only spawn if player is not docked
					if(GlobalVars.PLAYER_isdocked == false)
					{
						// The interval is rerolled and the timer reset even while docked, so a
						// period that ends while docked produces no raiders.
						MAIN_generator.GO.GetComponent<MAIN_generator>().spawnRaiders("","");
					}
				}
			}
		
			// medals check
			stats_check_timer = stats_check_timer + gametimer;
			// Every 60 scaled seconds, medals are checked and low-state warnings are raised. Each
			// warning repeats every period for as long as its value stays under a quarter of its
			// maximum.
			if(stats_check_timer > stats_check_timer_max)
			{
				stats_check_timer = 0;
				
				checkForMedals();

				// notify if ship armor below 25%
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor < (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_armor * 0.25f))
				{
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_armor_low.png", "Warning! Armor systems low.", "Your ship's armor is below 25% integrity. Please dock immediately and repair the hull of your ship at once.");
				}
				// notify if ship energy below 25%
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy < (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_energy * 0.25f))
				{
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_energy_low.png", "Warning! Energy systems low.", "Your ship's Energy is below 25%. If possible, it is recommended you power down the engines and give the core a few moments to recharge.");
				}
				// notify if life support below 25%
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport < (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_lifesupport * 0.25f))
				{
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_lifesupport_low.png", "Warning! Life Support Systems critical!", "The life support systems on board your ship have reached critical levels. Dock at once to avoid becoming a meat popcicle.");
				}
			}
		}

		// pilot panel updates
		if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_pilot_state)
		{
			// Pilot read-outs refresh every frame, but only while MAIN_gui reports the pilot panel
			// as open.
			var_name.text = GlobalVars.PLAYER_name;
			var_credits.text = GlobalVars.PLAYER_credits.ToString("n0");

			var_level.text = GlobalVars.PLAYER_level.ToString();
			var_experience.text = GlobalVars.PLAYER_xp.ToString("n0") + " of " + GlobalVars.PLAYER_next_level_xp.ToString("n0");

			// Progress through the current level: XP above the last threshold divided by the span
			// between thresholds. Example: last 1000, next 3000 and XP 2000 give 0.5, a
			// half-filled meter.
			float xp_percent = (GlobalVars.PLAYER_xp - GlobalVars.PLAYER_last_level_xp) / (GlobalVars.PLAYER_next_level_xp - GlobalVars.PLAYER_last_level_xp);
			xp_meter.fillAmount = xp_percent;
			
			var_skillpoints.text = GlobalVars.PLAYER_skill_points.ToString();
	
			var_profession.text = GlobalVars.PLAYER_profession.ToUpper();
			var_profession_bonus.text =  GlobalVars.PLAYER_profession_bonus;
		}
	}

	/// <summary>
	/// Clears all skill point counters. Update calls it only after an award of at least one point.
	/// </summary>
	public void resetSkillpointTimer()
	{
		skillpoint_bonus_mining = 0;
		skillpoint_bonus_combat = 0;
		skillpoint_bonus_dock = 0;
		skillpoint_bonus_salvage = 0;
		skillpoint_bonus_crate = 0;
		skillpoint_bonus_mission = 0;
		skillpoint_bonus_market = 0;
		skillpoint_bonus_warp = 0;
		skillpoint_bonus_drones = 0;
		skillpoint_bonus_lifesupport = 0;
	}

	/// <summary>
	/// Hides every box, records the mode and shows the matching view. It then moves the highlight
	/// onto that view's button and reloads both pilot portrait textures.
	/// </summary>
	public void showViewMode(string mode)
	{
		closeAllBoxes();

		PILOT_show_mode = mode;
		
		GameObject selected_btn = null;

		// selected_btn is assigned only for the eight recognised mode strings and is dereferenced
		// below, so callers must pass one of them. Buttons are located with GameObject.Find, which
		// only finds active objects.
		if(PILOT_show_mode == "SKILLS")
		{
			// SKILLS always starts with the All filter here, unlike showSkillsBox_A, which
			// reapplies the last filter.
			showSkillsBox("All");

			selected_btn = GameObject.Find("btn_skills_pilot");
		}
		if(PILOT_show_mode == "FACTIONS")
		{
			showFactionsBox();
			
			selected_btn = GameObject.Find("btn_faction_pilot");

		}
		if(PILOT_show_mode == "MISSIONS")
		{
			showMissionsBox();
			
			selected_btn = GameObject.Find("btn_mission_pilot");
		}
		if(PILOT_show_mode == "MEDALS")
		{
			showMedalsBox();

			selected_btn = GameObject.Find("btn_medals_pilot");
		}
		if(PILOT_show_mode == "ASSETS")
		{
			showAssetsBox();

			selected_btn = GameObject.Find("btn_assets_pilot");
		}
		if(PILOT_show_mode == "STATS")
		{
			showStatsBox();

			selected_btn = GameObject.Find("btn_stats_pilot");
		}
		if(PILOT_show_mode == "FLEET")
		{
			showFleetBox();

			selected_btn = GameObject.Find("btn_fleet_pilot");
		}
		if(PILOT_show_mode == "KEYS")
		{
			showKeysBox();
			
			selected_btn = GameObject.Find("btn_keys_pilot");
		}
		
		img_highlight.transform.position = selected_btn.transform.position;

        // Each portrait texture is released before the reload, so the previous texture from
        // loadFace is destroyed rather than left alive.
        releaseFace(pilot_face_1);
        pilot_face_1.texture = loadFace(GlobalVars.PLAYER_face_1);
        releaseFace(pilot_face_2);
        pilot_face_2.texture = loadFace(GlobalVars.PLAYER_face_2);
	}

	/// <summary>
	/// Hides every view box and the asset back button; box_faceedit is left as it is.
	/// </summary>
	public void closeAllBoxes()
	{
		box_skills.SetActive(false);
		box_factions.SetActive(false);
		box_assets.SetActive(false);
		box_stats.SetActive(false);
		box_fleet.SetActive(false);
		box_medals.SetActive(false);
		box_missions.SetActive(false);
		box_keys.SetActive(false);
		
		asset_back_btn.SetActive(false);
	}
	
	/// <summary>
	/// Destroys the skill list items. PLAYER_SKILL.SKILLlistobject references to them then compare
	/// equal to null under Unity's object equality, so the next listing creates fresh items.
	/// </summary>
	public void wipeSkillsBox()
	{
		foreach (Transform child in skill_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}		
	}
	
	/// <summary>
	/// Relists the skills with the last filter chosen, which is kept in SKILLS_sort.
	/// </summary>
	public void showSkillsBox_A()
	{
		showSkillsBox(SKILLS_sort);
	}
	
	public void showSkillsBox(string sort)
	{
		// Stops any listing still in progress before starting a new one, so two coroutines never
		// fill the scroll box at once. Both calls use the string form because StopCoroutine by
		// name only stops coroutines that were started by name.
		StopCoroutine("showSkillsBoxList");
		StartCoroutine("showSkillsBoxList", sort);
	}
	
	/// <summary>
	/// Lists matching skills one per frame. Items are cached on each PLAYER_SKILL and updated in
	/// place when present, and items for skills that no longer match the filter are destroyed.
	/// Totals are written once the whole list has been walked.
	/// </summary>
	IEnumerator showSkillsBoxList(string sort)
	{
		SKILLS_sort = sort;
		// The counter starts at 0 so the summary counts only the skills shown in this pass.
		SKILL_show_counter = 0;
		closeAllBoxes();
		
		box_skills.SetActive(true);
		
		// Counts every skill in training, whatever the filter, for the training total.
		int skill_in_training_counter = 0;
		
		foreach(PLAYER_SKILL skill in GlobalVars.PLAYER_skills)
		{
			if(skill.SKILLtime > 0)
			{
				skill_in_training_counter++;
			}
			// A skill is shown when the filter is All, when the filter equals its database type,
			// or when the filter is TRAINING and the skill has time left. Example: the filter
			// Weapons shows only skills whose SKILLtype is Weapons.
			if(sort == "All" || sort == GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype || (sort == "TRAINING" && skill.SKILLtime > 0))
			{
				// A new item is created only when none is cached; an existing item just receives
				// the current level and training times.
				if(skill.SKILLlistobject == null)
				{
					GameObject skill_list_go = Instantiate(skill_list_item) as GameObject;
					skill_list_go.transform.SetParent(skill_scrollbox.transform, false);
					
					skill.SKILLlistobject = skill_list_go; // store as component for quick updates
					
					// Raw database data is passed only at creation, since training does not change
					// it.
					skill_list_go.GetComponent<list_player_skill_script>().SKILL_raw_data = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLrawdata; // update list item values
					skill_list_go.GetComponent<list_player_skill_script>().SKILL_level = skill.SKILLlevel;
					skill_list_go.GetComponent<list_player_skill_script>().SKILL_traintime = skill.SKILLtime;
					skill_list_go.GetComponent<list_player_skill_script>().SKILL_traintime_total = skill.SKILLtotaltime;
					skill_list_go.GetComponent<list_player_skill_script>().skill_mouseover_box = skill_mouseover_box; // pass properties	to list item
					skill_list_go.GetComponent<list_player_skill_script>().list_skill_content_box = skill_scrollbox;
				}
				else // already exists, just update
				{
					skill.SKILLlistobject.GetComponent<list_player_skill_script>().SKILL_level = skill.SKILLlevel;
					skill.SKILLlistobject.GetComponent<list_player_skill_script>().SKILL_traintime = skill.SKILLtime;
					skill.SKILLlistobject.GetComponent<list_player_skill_script>().SKILL_traintime_total = skill.SKILLtotaltime;
				}
				
				SKILL_show_counter++;

				// Yields once per shown skill, spreading item creation over frames; filtered-out
				// skills do not yield.
				yield return null;
			}
			else
			{
				if(skill.SKILLlistobject != null)
				{
					// Hidden skills lose their item, so switching the filter back later creates a
					// new one.
					Destroy(skill.SKILLlistobject);
				}
			}
		}

		// The total counts every skill the player has, not just the ones shown.
		var_total_skills.text = GlobalVars.PLAYER_skills.Count.ToString() + "";
		var_skills_training.text = skill_in_training_counter.ToString();
        // The used-points label is always written as 0 here.
        var_Skill_points_used.text = "0";
		var_Skill_points_available.text = GlobalVars.PLAYER_skill_points.ToString();
		
		var_sort.text = "Showing (" + SKILL_show_counter.ToString() + ") " + SKILLS_sort + " skills.";
	}
	
	/// <summary>
	/// Shows the hovered sort button's text as a preview; an empty string restores the summary from
	/// the last listing.
	/// </summary>
	public void mouseOverSortBtns(string mo_text)
	{
		if(mo_text != "")
		{
			var_sort.text = mo_text + " skills.";
		}
		else
		{
			var_sort.text = "Showing (" + SKILL_show_counter.ToString() + ") " + SKILLS_sort + " skills.";
		}
	}

	/// <summary>
	/// Rebuilds the faction list from scratch, skipping factions whose score is exactly 0.
	/// </summary>
	public void showFactionsBox()
	{
		closeAllBoxes();
		
		box_factions.SetActive(true);
		
		foreach (Transform child in faction_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		foreach(PLAYER_FACTION faction in GlobalVars.PLAYER_factions)
		{
			if(faction.FACTIONscore != 0)
			{
				GameObject faction_list_go = Instantiate(faction_list_item) as GameObject;
				faction_list_go.transform.SetParent(faction_scrollbox.transform, false);
				
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_parent_id = faction.FACTIONparentid;
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_id = faction.FACTIONid;
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_name = faction.FACTIONname;
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_score = faction.FACTIONscore;
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_icon_filename = faction.FACTIONiconfilename;
				faction_list_go.GetComponent<list_player_faction_script>().FACTION_desc = faction.FACTIONdescription;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the mission list with its details box hidden, one item per mission the player
	/// holds. Each item carries the mission object and a reference to this panel.
	/// </summary>
	public void showMissionsBox()
	{
		closeAllBoxes();
		
		box_missions.SetActive(true);
		missions_scrollbox.SetActive(true);
		missions_details_box.SetActive(false);
		
		foreach (Transform child in missions_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		foreach(PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
		{
			// MISSIONid indexes GlobalDatabase.DBMISSIONS for the image, the type and, later, the
			// details.
			int key = mission.MISSIONid;
			
			GameObject mission_list_go = Instantiate(mission_list_item) as GameObject;
			mission_list_go.transform.SetParent(missions_scrollbox.transform, false);
			
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_id = mission.MISSIONid;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_img = GlobalDatabase.DBMISSIONS[ mission.MISSIONid ].MISSIONimage;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_key = mission.MISSIONkey;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_timer = mission.MISSIONtimer;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_data = mission.MISSIONdata;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_title.text = mission.MISSIONtitle;
			// MISSIONtimer is in minutes, so it is multiplied by 60 for convertToTime. Example: 90
			// minutes gives 5400 seconds, shown as 1 hr 30 min.
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_time.text = "Time Remaining: " + convertToTime( (mission.MISSIONtimer*60) );
			
			string mission_desc = "Objective " + GlobalDatabase.DBMISSIONS[key].MISSIONtype + ": ";
			// The status text is COMPLETE in lime or INCOMPLETE in red, using rich-text colour
			// tags.
			if(mission.MISSIONcomplete == true)
			{
				mission_desc = mission_desc + "<color='lime'>COMPLETE</color>";
			}
			else
			{
				mission_desc = mission_desc + "<color='red'>INCOMPLETE</color>";
			}
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_desc.text = mission_desc;
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_player_mission = mission;
			
			mission_list_go.GetComponent<list_mission_item_script>().MISSION_pilot_panel = this.gameObject;
		}
	}
	
	public void showMedalsBox()
	{
		closeAllBoxes();
		
		box_medals.SetActive(true);
		
		foreach (Transform child in medals_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		foreach(PLAYER_MEDAL medal in GlobalVars.PLAYER_medals)
		{
			GameObject medal_list_go = Instantiate(medal_list_item) as GameObject;
			medal_list_go.transform.SetParent(medals_scrollbox.transform, false);
			
			medal_list_go.GetComponent<list_metal_item_script>().MEDAL_id = medal.MEDALid;
			medal_list_go.GetComponent<list_metal_item_script>().MEDAL_img = medal.MEDALimg;
			medal_list_go.GetComponent<list_metal_item_script>().MEDAL_name.text = medal.MEDALname;
			medal_list_go.GetComponent<list_metal_item_script>().MEDAL_desc.text = medal.MEDALdesc;
		}
	}
	
	/// <summary>
	/// Scans every station save file in the current save folder. A station gets a list entry when
	/// it holds stored items, or when player_data.txt lists a ship there whose third field is
	/// false.
	/// </summary>
	public void showAssetsBox()
	{
		closeAllBoxes();
		
		box_assets.SetActive(true);
		var_asset_location.text = "";
		
		foreach (Transform child in asset_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		// The path is built from the application data folder and the current save folder name.
		// Every .txt file in the stations folder is treated as one station.
		var dir = new DirectoryInfo(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/stations/");
		var fileInfo = dir.GetFiles("*.txt");
		
		foreach (FileInfo file in fileInfo)
		{
			string name = file.Name;
			name = Path.GetFileName(name);

			string[] text = File.ReadAllLines(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/stations/"+name);
			
			int asset_found = 0;
			string fkey = "";
			string location_type = "Station";
			string location_name = "";
			string asset_list = "";
			
			// The sector id is the number between the first underscore and the first dot of the
			// filename. Example: x_12.txt gives 12. A name with no underscore, or no integer
			// there, throws.
			int location_sec_id = int.Parse( name.Split('.')[0].Split('_')[1] );
			
			for(int line = 0; line < text.Length; line++)
			{
				// Each line is a semicolon-separated record whose first field is its kind.
				string[] data = text[line].Split(';');
				// find station location name
				if(data[0] == "STATION" && data[1] == "name")
				{
					// A STATION;name;value line supplies the station's display name; if several
					// appear, the last one wins.
					fkey = data[2];
				}
				if(data[0] == "STORAGE")
				{
					asset_found++;
					// Each STORAGE;id;qty line adds one to the count and appends id-qty followed
					// by a comma. Example: lines for ids 5 and 7 with quantities 10 and 2 build
					// 5-10,7-2, including the trailing comma.
					asset_list = asset_list + data[1] + "-" + data[2] + ",";
				}
			}
			
			// if player store at this location, then check player data and ships
			string[] text2 = File.ReadAllLines(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/player_data.txt");
			
			// player_data.txt is read again for every station file, and each matching ship adds
			// one asset.
			for(int line = 0; line < text2.Length; line++)
			{
				string[] data = text2[line].Split(';');
				
				// A SHIP record counts when its third field parses as false and its fifth field
				// equals this station's filename. Its second field is the ship filename that
				// showAssetInventory passes to the list item.
				if(data[0] == "SHIP" && bool.Parse(data[2]) == false && name == data[4]) 
				{
					// found asset list container
					asset_found++;
				}
			}
			
			// display asset container
			if(asset_found > 0)
			{
				GameObject asset_list_go = Instantiate(asset_list_item) as GameObject;
				asset_list_go.transform.SetParent(asset_scrollbox.transform, false);
				
				asset_list_go.GetComponent<list_player_asset_script>().ASSET_location_filename = name;
				// The display name joins the sector name from SECITEMS and the station name taken
				// from the file.
				asset_list_go.GetComponent<list_player_asset_script>().ASSET_location_name = GlobalDatabase.SECITEMS[location_sec_id].SECname + " / " + fkey;
				asset_list_go.GetComponent<list_player_asset_script>().ASSET_location_type = location_type;
				asset_list_go.GetComponent<list_player_asset_script>().ASSET_number_of_items = asset_found;
				// The item stores the id-qty list and a reference to this panel.
				// showAssetInventory takes the same filename and list as its arguments.
				asset_list_go.GetComponent<list_player_asset_script>().ASSET_list = asset_list;
				asset_list_go.GetComponent<list_player_asset_script>().PANEL_pilot = this.gameObject;
				asset_list_go.GetComponent<list_player_asset_script>().list_asset_content_box = asset_scrollbox;
			}
		}
	}
	
	/// <summary>
	/// Replaces the station list with one station's contents and shows the back button. Ships come
	/// first, taken from player_data.txt, then one item per id-qty pair in asset_list.
	/// </summary>
	public void showAssetInventory(string asset_location_filename, string asset_location, string asset_list)
	{
		var_asset_location.text = asset_location;

		asset_back_btn.SetActive(true);

		foreach (Transform child in asset_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}

		// player docked ships
		string[] text2 = File.ReadAllLines(Application.dataPath + "/MOD/saves/"+GlobalVars.GAME_savegame_folder+"/player_data.txt");
		
		for(int line = 0; line < text2.Length; line++)
		{
			string[] data = text2[line].Split(';');
			
			// found asset in docked ships
			if(data[0] == "SHIP" && bool.Parse(data[2]) == false && asset_location_filename == data[4])
			{
				GameObject asset_list_go = Instantiate(asset_inventory_item) as GameObject;
				asset_list_go.transform.SetParent(asset_scrollbox.transform, false);
				
				asset_list_go.GetComponent<list_asset_script>().ASSET_is_ship = true;
				asset_list_go.GetComponent<list_asset_script>().ASSET_ship_filename = data[1];
			}
		}
		
		// items cargo from station storage
		foreach(string item in asset_list.Split(','))
		{
			string[] data = item.Split('-');
			
			// The trailing comma leaves an empty last entry, which the empty check skips. Every
			// other entry must be id-qty with two integers, or int.Parse throws.
			if(data.Length > 0 && data[0] != "")
			{
				int aid = int.Parse(data[0]);
				int aqty = int.Parse(data[1]);
				
				GameObject asset_list_go = Instantiate(asset_inventory_item) as GameObject;
				asset_list_go.transform.SetParent(asset_scrollbox.transform, false);
				
				asset_list_go.GetComponent<list_asset_script>().ASSET_is_ship = false;
				asset_list_go.GetComponent<list_asset_script>().ASSET_id = aid;
				asset_list_go.GetComponent<list_asset_script>().ASSET_qty = aqty;
			}
		}
	}

	/// <summary>
	/// Rebuilds the stat list, skipping entries with an empty name.
	/// </summary>
	public void showStatsBox()
	{
		closeAllBoxes();
		
		box_stats.SetActive(true);
		
		foreach (Transform child in stat_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		foreach(PLAYER_STAT stat in GlobalVars.PLAYER_stats)
		{
			if(stat.STATname != "")
			{
				GameObject stat_list_go = Instantiate(stat_list_item) as GameObject;
				stat_list_go.transform.SetParent(stat_scrollbox.transform, false);
				
				stat_list_go.GetComponent<list_player_stat_script>().STAT_id = stat.STATid;
				stat_list_go.GetComponent<list_player_stat_script>().STAT_name = stat.STATname;
				stat_list_go.GetComponent<list_player_stat_script>().STAT_points = stat.STATpoints;
				stat_list_go.GetComponent<list_player_stat_script>().STAT_type = stat.STATtype;
			}
		}
	}

	// added this to delay fleet panel from updating, which resolved two issues . 
	public void showFleetBoxDelay() // after commanding ships, delay show fleet panel to avoid NPC flicker
	{
		// Uses Invoke by method name, so the rebuild happens 0.15 seconds of Unity time later
		// rather than during this call.
		Invoke("showFleetBox", 0.15f);
	}


	/// <summary>
	/// Rebuilds the fleet list and recomputes merc_total_payroll. It does nothing while this
	/// panel's GameObject is inactive.
	/// </summary>
	public void showFleetBox()
	{
		if(this.gameObject.activeSelf)
		{
			closeAllBoxes();
			
			// Reset before summing, so the total reflects only the entries listed in this pass.
			merc_total_payroll = 0;
			
			box_fleet.SetActive(true);
			
			foreach (Transform child in fleet_scrollbox.transform)
			{
				// Portrait and ship textures of the old items are released before the items are
				// destroyed, so textures from loadFace are not left alive.
				list_fleet_script fleet_item = child.GetComponent<list_fleet_script>();
				if(fleet_item != null)
				{
					releaseFace(fleet_item.img_face_1);
					releaseFace(fleet_item.img_face_2);
					releaseFace(fleet_item.img_ship);
				}
				Destroy(child.gameObject);
			}
			
			for(int f=0;f < GlobalVars.PLAYER_fleet.Count;f++)
			{
				PLAYER_FLEET fleet = GlobalVars.PLAYER_fleet[f];
				
				// Entries whose game object is gone get no list item and add nothing to the
				// payroll.
				if(fleet.FLEETgameobject != null)
				{
					
					GameObject fleet_list_go = Instantiate(fleet_list_item) as GameObject;
					fleet_list_go.transform.SetParent(fleet_scrollbox.transform, false);
					
					fleet_list_go.GetComponent<list_fleet_script>().var_name.text = fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner;
					fleet_list_go.GetComponent<list_fleet_script>().var_type.text = fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_name;
					fleet_list_go.GetComponent<list_fleet_script>().var_class.text = fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_type + " / " + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_class;
					
					fleet_list_go.GetComponent<list_fleet_script>().var_level.text = fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_level.ToString();
					fleet_list_go.GetComponent<list_fleet_script>().var_payroll.text = "Payroll: " + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll.ToString("F1") + " per hr.";
					fleet_list_go.GetComponent<list_fleet_script>().var_morale.text = "Morale: " + (fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_morale * 100).ToString("F2") + "%";
					fleet_list_go.GetComponent<list_fleet_script>().var_loyalty.text = "Loyalty: " + (fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty * 100).ToString("F2") + "%";
					fleet_list_go.GetComponent<list_fleet_script>().var_xp.text = "XP (" + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_xp.ToString("F0") + " of " + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_next_level_xp.ToString("F0") + ")";
                    
					fleet_list_go.GetComponent<list_fleet_script>().npc_ship = fleet.FLEETgameobject;
					fleet_list_go.GetComponent<list_fleet_script>().list_fleet_content_box = fleet_scrollbox;
					
                    fleet_list_go.GetComponent<list_fleet_script>().img_face_1.texture = loadFace(fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_1);
                    fleet_list_go.GetComponent<list_fleet_script>().img_face_2.texture = loadFace(fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_2);
                    fleet_list_go.GetComponent<list_fleet_script>().img_ship.texture = loadFace(fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_icon_filename);

					fleet_list_go.GetComponent<list_fleet_script>().var_specialty.text = "Specialty: " + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_talent;
					fleet_list_go.GetComponent<list_fleet_script>().npc_mouse_over = npc_mouse_over;
					
					fleet_list_go.GetComponent<list_fleet_script>().var_location.text = fleet.FLEETstation;
					fleet_list_go.GetComponent<list_fleet_script>().PLAYER_FLEET_item = fleet;

					// This sum counts every listed entry at full payroll. checkForPayroll instead
					// counts inactive entries at a quarter and skips mission NPCs, so the
					// displayed total and the deducted amount can differ.
					merc_total_payroll = merc_total_payroll + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll;
				}
			}
			// The buff removes a fraction, then the sandbox rate scales the result. Example:
			// payrolls of 100 and 50 give 150; a merc cost buff of 0.1 leaves 135; a payroll rate
			// of 2 makes 270.
			merc_total_payroll = merc_total_payroll - (merc_total_payroll * GlobalVars.PLAYER_buff_merc_cost); 
			merc_total_payroll = merc_total_payroll * GlobalVars.SANDBOX_merc_payroll_rate;
		}
	}
	
	/// <summary>
	/// Rebuilds the key list. Each entry names the source and target sectors from SECITEMS and
	/// shows the target sector's level.
	/// </summary>
	public void showKeysBox()
	{
		closeAllBoxes();
		
		box_keys.SetActive(true);
		
		foreach (Transform child in keys_scrollbox.transform)
		{
			Destroy(child.gameObject);
		}
		
		foreach(PLAYER_KEY key in GlobalVars.PLAYER_keys)
		{
			GameObject key_list_go = Instantiate(key_list_item) as GameObject;
			key_list_go.transform.SetParent(keys_scrollbox.transform, false);
			
			key_list_go.GetComponent<list_key_item>().var_sector.text = "<color='lime'>" + GlobalDatabase.SECITEMS[key.KEYsector].SECname + "</color>  to  <color='yellow'>" + GlobalDatabase.SECITEMS[key.KEYgateto].SECname + "</color>";
			key_list_go.GetComponent<list_key_item>().var_id.text = GlobalDatabase.SECITEMS[key.KEYgateto].SEClvl.ToString();
			key_list_go.GetComponent<list_key_item>().list_key_content_box = keys_scrollbox;
		}
	}
	
	/// <summary>
	/// Swaps the mission list for the details view and fills it from the player mission and its
	/// database entry. The image is reused from the list item's RawImage instead of being loaded
	/// again.
	/// </summary>
	public void openMissionDetailsBox(PLAYER_MISSION mission, RawImage img)
	{
		missions_scrollbox.SetActive(false);
		missions_details_box.SetActive(true);

		missions_details_box.GetComponent<mission_details_box>().MISSION_player_mission = mission; // pass the player mission data object

		missions_details_box.GetComponent<mission_details_box>().MISSION_img.texture = img.texture;
		
		missions_details_box.GetComponent<mission_details_box>().MISSION_title.text = mission.MISSIONtitle;

		missions_details_box.GetComponent<mission_details_box>().MISSION_type.text = "Type: " + GlobalDatabase.DBMISSIONS[mission.MISSIONid].MISSIONtype;

		missions_details_box.GetComponent<mission_details_box>().MISSION_desc.text = mission.MISSIONdesc + "\n\nType Overview:\n" + GlobalDatabase.DBMISSIONS[mission.MISSIONid].MISSIONoverview;
		missions_details_box.GetComponent<mission_details_box>().MISSION_timer.text = "Time: " + convertToTime( (mission.MISSIONtimer*60) );
		missions_details_box.GetComponent<mission_details_box>().MISSION_rewards.text = "Payment: " + mission.MISSIONpay.ToString("n0");
		// The deposit shown is half of MISSIONcvalue.
		missions_details_box.GetComponent<mission_details_box>().MISSION_deposit.text = "Deposit: " + (mission.MISSIONcvalue * 0.5f).ToString("n0");
		// MISSIONfactionid is used as a position in the PLAYER_factions list.
		missions_details_box.GetComponent<mission_details_box>().MISSION_faction.text = GlobalVars.PLAYER_factions[ mission.MISSIONfactionid ].FACTIONname;
	}
	
	/// <summary>
	/// Returns from the details to the list without rebuilding it.
	/// </summary>
	public void closeMissionDetailsBox()
	{
		missions_scrollbox.SetActive(true);
		missions_details_box.SetActive(false);
	}

	// check to see if skill is trained, then increment. 
	public void checkForTrainedSkill()
	{
		// Walks every skill. Each skill in training loses one check's worth of time, and reaching
		// zero raises its level by exactly one.
		skills_in_training = 0;
		
		foreach(PLAYER_SKILL skill in GlobalVars.PLAYER_skills)
		{
			if(skill.SKILLtime > 0)
			{
				skills_in_training++;
				
				float skill_time_rate = skillcheck_timer_max; // reduce timer only per frame
				
				// Docked training subtracts skillcheck_timer_max times the sandbox university
				// speed per check instead of skillcheck_timer_max alone.
				if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station)
				{
					skill_time_rate = skillcheck_timer_max * GlobalVars.SANDBOX_station_university_speed; // reduce timer faster if docked for 1
				}
				// A skill completes when this check would bring its time to 0 or below, or at once
				// when instant training is on. Example: 5 seconds left while undocked becomes 3,
				// then 1, then completes on the third check.
				if( (skill.SKILLtime - skill_time_rate) <= 0 || GlobalVars.GAME_OPTIONS_instant_skill_training == true)
				{
					skill.SKILLlevel++;
					// Stat index 50 is incremented once per completed level.
					GlobalVars.PLAYER_stats[50].STATpoints++; // skills learned
					
					// Zero time takes the skill out of training; it needs new time assigned before
					// it trains again.
					skill.SKILLtime = 0;
					
					updatebuffs = true;
					
					PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_skill_training_complete.png", "Level "+skill.SKILLlevel.ToString()+" "+GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLname+" training has been completed.", " To train this skill to the next level, you will need to dock at a station with an active university.");
				}
				else
				{
					skill.SKILLtime = skill.SKILLtime - skill_time_rate;
				}
			}
			// update skill list item - if exists
			if(skill.SKILLlistobject != null)
			{
				// Any existing list item is kept in step, so an open skill list shows progress
				// without a rebuild.
				skill.SKILLlistobject.GetComponent<list_player_skill_script>().SKILL_level = skill.SKILLlevel;
				skill.SKILLlistobject.GetComponent<list_player_skill_script>().SKILL_traintime = skill.SKILLtime;
			}
		}
		
		// update buffs if skills was updated
		if(updatebuffs == true)
		{
			updatebuffs = false;
			
			// The rebuild happens once, after all skills are processed, even when several finish
			// together.
			updateSkillBuffs();
		}
	}
	
	/// <summary>
	/// Deducts fleet payroll only while the ship is undocked. A run while docked deducts nothing,
	/// and the amount is not made up later.
	/// </summary>
	public void checkForPayroll()
	{
		// perform payroll deduction
		if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == false)
		{
			float total_payroll = 0;

			for(int t=0;t < GlobalVars.PLAYER_fleet.Count;t++)
			{
				PLAYER_FLEET fleet = GlobalVars.PLAYER_fleet[t];
				
				// Mission NPC ships and entries without a game object are left out of payroll.
				if(fleet.FLEETgameobject != null && fleet.FLEETgameobject.GetComponent<NPC_SHIP>().MISSION_npc == false)
				{
					if(fleet.FLEETstatus == "Active")
					{
						total_payroll = total_payroll + fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll;
					}
					else // reduce by 75% if inactive
					{
						total_payroll = total_payroll + (fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll * 0.25f);
					}
				}
			}
			
			// Example: one active merc at 100 and one inactive merc at 40 give 100 + 10 = 110. A
			// merc cost buff of 0.2 leaves 88, and a payroll rate of 1 means 88 is deducted.
			total_payroll = total_payroll - (total_payroll * GlobalVars.PLAYER_buff_merc_cost);
			total_payroll = total_payroll * GlobalVars.SANDBOX_merc_payroll_rate;

			// Nothing is deducted or announced when the total is 0 or less.
			if(total_payroll > 0)
			{
				GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits - total_payroll;
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("notify_payroll.png", total_payroll.ToString("n0") + " in Payroll has been deducted.", " Your MERC employees cost money, and they must be paid often. Payroll checks for your active MERCS have been deducted from your account.");
			}
		}
	}

	/// <summary>
	/// Adds the residual income amount to credits each time it runs. The residual value itself is
	/// left unchanged here, so the same amount is paid every payroll period.
	/// </summary>
	public void checkForResidual()
	{
		if(GlobalVars.PLAYER_residual_credits > 0)
		{
			GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits + GlobalVars.PLAYER_residual_credits;
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("add_credits.png", GlobalVars.PLAYER_residual_credits.ToString("n0") + " in Residual Income has been deposited.", " Your MERC managers generate residual income. This daily income has been deposited into your pilot's account. You're welcome!");
		}
	}

	/// <summary>
	/// Compares XP with the next threshold and grants at most one level per call.
	/// </summary>
	public void checkForLevelUp()
	{
		// check level up
		if(GlobalVars.PLAYER_xp > GlobalVars.PLAYER_next_level_xp)
		{
			// The comparison is strictly greater, so XP equal to the threshold does not level up.
			// XP past several thresholds takes several 10-second checks to catch up.
			GlobalVars.PLAYER_level++;
			
			// The award grows with the new level. Example: reaching level 5 gives 5*3+5 = 20 skill
			// points, which are also added to stat index 51.
			int skillpoints = (GlobalVars.PLAYER_level * 3) + 5;
			GlobalVars.PLAYER_skill_points = GlobalVars.PLAYER_skill_points + skillpoints;
			GlobalVars.PLAYER_stats[51].STATpoints = GlobalVars.PLAYER_stats[51].STATpoints + skillpoints;
			
			// The old threshold becomes the meter's base, and the next one is raised by 1000 times
			// the new level. Example: reaching level 5 at a threshold of 10000 gives last 10000
			// and next 15000.
			GlobalVars.PLAYER_last_level_xp = GlobalVars.PLAYER_next_level_xp;
			GlobalVars.PLAYER_next_level_xp = GlobalVars.PLAYER_next_level_xp + (GlobalVars.PLAYER_level * 1000);
			
			// Notify Player of Level Up
			GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			// The level-up is shown in the shared message box, filled and then refreshed through
			// updateMsg, with a GUI sound.
			MSGBOX.SetActive(true);
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalVars.PLAYER_name + " has elevated to Level " + GlobalVars.PLAYER_level.ToString();
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Congratulations, your hard work and repetitive efforts have gained you a new level of experience. You have also gained " + skillpoints.ToString() + " skill points, which can be used to train additional abilities. Visit any station university for a list of available skills. \n\n Good luck out there, and be as careful as you can.";
			MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "level_up.png";
			MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
			
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1); // play level notice
		}
	}

	/// <summary>
	/// Ages each mission by one period and removes at most one expired mission per call, applying
	/// its penalty. Mode expire reports it as expired; any other value reports it as aborted.
	/// </summary>
	public void checkForMissionExpire(string mode)
	{
		// reduce timer for missions, check to see if time is passed
		PLAYER_MISSION expire_mission = null;
		// The loop stops at the first mission whose timer is already 0 or below, so missions after
		// it are not aged in that call.
		foreach(PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
		{
			// check for expired missions
			if(mission.MISSIONtimer <= 0)
			{
				expire_mission = mission;
				break;
			}
				
			// reduce timers
			mission.MISSIONtimer = mission.MISSIONtimer - (mission_check_timer_max/60);
		}

		// Tracks whether a mission left the list, so the mission view is rebuilt only when
		// something changed.
		bool mission_removed = false;
		
		// remove mission id
		if(expire_mission != null)
		{
			// update penalty
			float mission_total_penalty = 0;

			// remove escort if player has a mission to escort.
			string[] mdata = expire_mission.MISSIONdata.Split('#');
			// MISSIONdata is split on #, and an ESCORT record names the escorted ship's owner in
			// its fourth field. The first fleet entry with that owner is released from merc status
			// and dropped from the fleet.
			if(mdata[0] == "ESCORT")
			{
				for(int f=0;f < GlobalVars.PLAYER_fleet.Count;f++)
				{
					PLAYER_FLEET fleet = GlobalVars.PLAYER_fleet[f];		
					if(fleet.FLEETgameobject != null && fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner == mdata[3])
					{
                        fleet.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_merc = false;
						GlobalVars.PLAYER_fleet.Remove(fleet);
						break;
					}
				}
				
				// The fleet panel list is reloaded, and the station merc list too when docked, so
				// both reflect the removed escort.
				PANEL_fleet.GO.GetComponent<PANEL_fleet>().loadFleetList();

				if(GlobalVars.PLAYER_isdocked == true)
				{
					PANEL_station.GetComponent<PANEL_station>().showMercList();
				}
			}

			// The log title is the first 25 characters plus an ellipsis, which is appended even to
			// shorter titles. Example: a 40-character title keeps 25 characters followed by ...
			string log_title = expire_mission.MISSIONtitle.Substring(0, Mathf.Min(25, expire_mission.MISSIONtitle.Length)) + "...";

			// Special-class missions carry no penalty but are still logged, counted and removed in
			// the same way.
			if(GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONclass == "Special")
			{
				mission_total_penalty = 0;
				// update mission message
				GameObject BOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				BOX.SetActive(true);
				
				if(mode == "expire")
				{
					BOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "A Mission has Expired.";
					// Stat index 27 counts expiries and index 28 counts aborts, in both branches.
					GlobalVars.PLAYER_stats[27].STATpoints++;
					PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("EXPIRED", GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONtype, log_title, "-"+mission_total_penalty.ToString("n0"), "Ship");
				}
				else
				{
					BOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Mission Aborted.";
					GlobalVars.PLAYER_stats[28].STATpoints++;
					PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("ABORTED", GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONtype, log_title, "-"+mission_total_penalty.ToString("n0"), "Ship");
				}
				
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have failed to complete the mission ("+expire_mission.MISSIONtitle+") in the specified time. Lucky for you, tutorial missions carry no penalties when expired or aborted.";
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text + "Your current standing with the " + GlobalVars.PLAYER_factions[expire_mission.MISSIONfactionid].FACTIONname + " would normally fall, thus making future missions for this faction pay less until your earn back your lost rating points.";
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONimage;
				BOX.GetComponent<PANEL_msgbox>().updateMsg();
			}
			else
			{
				// The penalty base is three times the mission's database credits. Example: 2000
				// credits gives 6000; with a payment penalty setting of 0.5, 3000 is taken from
				// credits.
				mission_total_penalty = GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONcredits * 3;
				
				GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits - (mission_total_penalty * GlobalVars.SANDBOX_missions_payment_penalty);
				
				// check if faction points will remain
				float mission_faction_remain = GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONfactionadjust * 0.5f * GlobalVars.SANDBOX_missions_faction_penalty;
				
				// The faction score falls by half the mission's faction adjust, scaled by the
				// sandbox faction penalty. With an adjust of 10 and a setting of 1, the score
				// drops by 5.
				GlobalVars.PLAYER_factions[expire_mission.MISSIONfactionid].FACTIONscore = GlobalVars.PLAYER_factions[expire_mission.MISSIONfactionid].FACTIONscore - mission_faction_remain;
				
				// update mission message
				GameObject BOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				BOX.SetActive(true);
				
				
				if(mode == "expire")
				{
					BOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "A Mission has Expired.";
					GlobalVars.PLAYER_stats[27].STATpoints++;
					PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("EXPIRED", GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONtype, log_title, "-"+mission_total_penalty.ToString("n0"), "Ship");
				}
				else
				{
					BOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Mission Aborted.";
					GlobalVars.PLAYER_stats[28].STATpoints++;
					PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("ABORTED", GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONtype, log_title, "-"+mission_total_penalty.ToString("n0"), "Ship");
				}
				
				// The message and the log entry quote the unscaled penalty and half the unscaled
				// faction adjust, not the amounts after the sandbox settings were applied.
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You have failed to complete the mission ("+expire_mission.MISSIONtitle+") in the specified time. You have been penalized " + mission_total_penalty.ToString() + " credits.";
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = BOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text + "Your current standing with the " + GlobalVars.PLAYER_factions[expire_mission.MISSIONfactionid].FACTIONname + " has dropped by " + (GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONfactionadjust*0.5f).ToString("F1") + " points.";
				BOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = GlobalDatabase.DBMISSIONS[expire_mission.MISSIONid].MISSIONimage;
				BOX.GetComponent<PANEL_msgbox>().updateMsg();
			}

			mission_removed = true;
						
			// remove mission
			GlobalVars.PLAYER_missions.Remove(expire_mission);
			expire_mission = null; // kill it

			// update mission board if in refresh mode
			STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);
		}
		
		// update mission panel state
		if(PILOT_show_mode == "MISSIONS" && mission_removed)
		{
			// Only the MISSIONS view is rebuilt here.
			showMissionsBox();
		}
	}

	/// <summary>
	/// Zeroes the skill-derived buffs before updateSkillBuffs reapplies them. Some fields set by
	/// updateSkillBuffs are absent here: the merc combat, defense and speed values, the mission max
	/// count and structure build operation. These keep their previous value across a rebuild.
	/// </summary>
	public void resetSkillBuffs()
	{
		// weapon types		
		GlobalVars.PLAYER_buff_projectile_operation = 0;
		GlobalVars.PLAYER_buff_projectile_general = 0;
		GlobalVars.PLAYER_buff_projectile_range = 0;
		GlobalVars.PLAYER_buff_projectile_energyuse = 0;
		GlobalVars.PLAYER_buff_projectile_cyclerate = 0;
		GlobalVars.PLAYER_buff_projectile_damage = 0;
		GlobalVars.PLAYER_buff_projectile_durability = 0;
		
		GlobalVars.PLAYER_buff_laser_operation = 0;
		GlobalVars.PLAYER_buff_laser_general = 0;
		GlobalVars.PLAYER_buff_laser_range = 0;
		GlobalVars.PLAYER_buff_laser_energyuse = 0;
		GlobalVars.PLAYER_buff_laser_cyclerate = 0;
		GlobalVars.PLAYER_buff_laser_damage = 0;
		GlobalVars.PLAYER_buff_laser_durability = 0;
		
		GlobalVars.PLAYER_buff_beam_operation = 0;
		GlobalVars.PLAYER_buff_beam_general = 0;
		GlobalVars.PLAYER_buff_beam_range = 0;
		GlobalVars.PLAYER_buff_beam_energyuse = 0;
		GlobalVars.PLAYER_buff_beam_cyclerate = 0;
		GlobalVars.PLAYER_buff_beam_damage = 0;
		GlobalVars.PLAYER_buff_beam_durability = 0;
		
		GlobalVars.PLAYER_buff_launcher_operation = 0;
		GlobalVars.PLAYER_buff_launcher_general = 0;
		GlobalVars.PLAYER_buff_launcher_range = 0;
		GlobalVars.PLAYER_buff_launcher_energyuse = 0;
		GlobalVars.PLAYER_buff_launcher_cyclerate = 0;
		GlobalVars.PLAYER_buff_launcher_damage = 0;
		GlobalVars.PLAYER_buff_launcher_durability = 0;
		
		GlobalVars.PLAYER_buff_miner_operation = 0;
		GlobalVars.PLAYER_buff_miner_general = 0;
		GlobalVars.PLAYER_buff_miner_range = 0;
		GlobalVars.PLAYER_buff_miner_energyuse = 0;		
		GlobalVars.PLAYER_buff_miner_cyclerate = 0;
		GlobalVars.PLAYER_buff_miner_damage = 0;
		GlobalVars.PLAYER_buff_miner_durability = 0;
		
		GlobalVars.PLAYER_buff_salvager_operation = 0;
		GlobalVars.PLAYER_buff_salvager_general = 0;
		GlobalVars.PLAYER_buff_salvager_range = 0;
		GlobalVars.PLAYER_buff_salvager_energyuse = 0;		
		GlobalVars.PLAYER_buff_salvager_cyclerate = 0;
		GlobalVars.PLAYER_buff_salvager_damage = 0;
		GlobalVars.PLAYER_buff_salvager_durability = 0;
		
		GlobalVars.PLAYER_buff_shield_active_operation = 0;
		GlobalVars.PLAYER_buff_shield_active_general = 0;
		GlobalVars.PLAYER_buff_shield_active_energyuse = 0;		
		GlobalVars.PLAYER_buff_shield_active_cyclerate = 0;
		GlobalVars.PLAYER_buff_shield_active_damage = 0;
		GlobalVars.PLAYER_buff_shield_active_durability = 0;
		
		GlobalVars.PLAYER_buff_tractor_operation = 0;
		GlobalVars.PLAYER_buff_tractor_general = 0;
		GlobalVars.PLAYER_buff_tractor_range = 0;
		GlobalVars.PLAYER_buff_tractor_energyuse = 0;
		GlobalVars.PLAYER_buff_tractor_cyclerate = 0;
		GlobalVars.PLAYER_buff_tractor_damage = 0;
		GlobalVars.PLAYER_buff_tractor_durability = 0;
		
		GlobalVars.PLAYER_buff_torpedo_operation = 0;
		GlobalVars.PLAYER_buff_torpedo_general = 0;
		GlobalVars.PLAYER_buff_torpedo_range = 0;
		GlobalVars.PLAYER_buff_torpedo_energyuse = 0;
		GlobalVars.PLAYER_buff_torpedo_cyclerate = 0;
		GlobalVars.PLAYER_buff_torpedo_damage = 0;
		GlobalVars.PLAYER_buff_torpedo_durability = 0;
		
		GlobalVars.PLAYER_buff_ecm_operation = 0;
		GlobalVars.PLAYER_buff_ecm_strength = 0;
		GlobalVars.PLAYER_buff_ecm_energy = 0;
		GlobalVars.PLAYER_buff_ecm_range = 0;
		GlobalVars.PLAYER_buff_ecm_resistance = 0;
		
		GlobalVars.PLAYER_buff_cloak_operation = 0;
		GlobalVars.PLAYER_buff_cloak_strength = 0;
		GlobalVars.PLAYER_buff_cloak_energy = 0;
		GlobalVars.PLAYER_buff_cloak_range = 0;
		GlobalVars.PLAYER_buff_cloak_resistance = 0;
		
		// pilot bonuses (classes)
		GlobalVars.PLAYER_buff_escort_operation = 0;
		GlobalVars.PLAYER_buff_utility_operation = 0;
		GlobalVars.PLAYER_buff_frigate_operation = 0;
		GlobalVars.PLAYER_buff_cruiser_operation = 0;
		GlobalVars.PLAYER_buff_carrier_operation = 0;
		GlobalVars.PLAYER_buff_destroyer_operation = 0;
		GlobalVars.PLAYER_buff_battlecruiser_operation = 0;
		GlobalVars.PLAYER_buff_dreadnought_operation = 0;
		
		// ship bonuses
		GlobalVars.PLAYER_buff_ship_turnspeed = 0;
		GlobalVars.PLAYER_buff_ship_engine_burn = 0;
		GlobalVars.PLAYER_buff_ship_maxthrust = 0;
		GlobalVars.PLAYER_buff_ship_afterburner = 0;
		GlobalVars.PLAYER_buff_ship_mass = 0;
		
		// targeting
		GlobalVars.PLAYER_buff_ship_scanspeed = 0;
		GlobalVars.PLAYER_buff_ship_scanrange = 0;
		GlobalVars.PLAYER_buff_ship_maxtarget = 0;
		
		// cargo
		GlobalVars.PLAYER_buff_ship_maxcargo = 0;
		
		// lifesupport
		GlobalVars.PLAYER_buff_ship_maxls = 0;
		GlobalVars.PLAYER_buff_ship_foodls = 0;
		GlobalVars.PLAYER_buff_ship_waterls = 0;
		GlobalVars.PLAYER_buff_ship_thermalls = 0;
		GlobalVars.PLAYER_buff_ship_wastels = 0;
		
		// shields
		GlobalVars.PLAYER_buff_ship_maxshield = 0;
		GlobalVars.PLAYER_buff_ship_shieldregen = 0;
		
		// armor
		GlobalVars.PLAYER_buff_ship_maxarmor = 0;
		GlobalVars.PLAYER_buff_ship_armorrepair = 0;
		
		// energy 
		GlobalVars.PLAYER_buff_ship_maxenergy = 0;
		GlobalVars.PLAYER_buff_ship_energyregen = 0;
		
		// resist
		GlobalVars.PLAYER_buff_ship_impact_resistance = 0;
		GlobalVars.PLAYER_buff_ship_energy_resistance = 0;
		GlobalVars.PLAYER_buff_ship_explosive_resistance = 0;
		
		// service buffs
		GlobalVars.PLAYER_buff_refinery_size = 0;
		GlobalVars.PLAYER_buff_refinery_cost = 0;
		GlobalVars.PLAYER_buff_refinery_speed = 0;
		GlobalVars.PLAYER_buff_market_tax = 0;
		GlobalVars.PLAYER_buff_market_discount = 0;
		GlobalVars.PLAYER_buff_merc_cost = 0;
		GlobalVars.PLAYER_buff_merc_rating_required = 0;
		GlobalVars.PLAYER_buff_fabrication_speed = 0;
		GlobalVars.PLAYER_buff_fabrication_cost = 0;
		GlobalVars.PLAYER_buff_armor_repair_cost = 0;
		GlobalVars.PLAYER_buff_module_repair_cost = 0;
		GlobalVars.PLAYER_buff_storage_lease_space = 0;
		GlobalVars.PLAYER_buff_storage_lease_cost = 0;
		GlobalVars.PLAYER_buff_university_discount = 0;
		GlobalVars.PLAYER_buff_university_train_speed = 0;
		GlobalVars.PLAYER_buff_mission_payment = 0;
		GlobalVars.PLAYER_buff_mission_rating = 0;
		GlobalVars.PLAYER_buff_structure_cargo_size = 0;
		GlobalVars.PLAYER_buff_structure_build_cost = 0;
		GlobalVars.PLAYER_buff_structure_build_materials = 0;
		GlobalVars.PLAYER_buff_structure_build_time = 0;
		
		// drone buffs 
		GlobalVars.PLAYER_buff_drone_operation = 0;
		GlobalVars.PLAYER_buff_drone_range = 0;
		GlobalVars.PLAYER_buff_drone_energy = 0;
		GlobalVars.PLAYER_buff_drone_armor = 0;
		GlobalVars.PLAYER_buff_drone_cargo = 0;
		GlobalVars.PLAYER_buff_drone_speed = 0;
		GlobalVars.PLAYER_buff_drone_max = 0;
		GlobalVars.PLAYER_buff_drone_combat = 0;
		GlobalVars.PLAYER_buff_drone_mining = 0;
		GlobalVars.PLAYER_buff_drone_defense = 0; 
		GlobalVars.PLAYER_buff_drone_repair = 0;
		GlobalVars.PLAYER_buff_drone_salvage = 0;
		GlobalVars.PLAYER_buff_drone_tractor = 0;
		GlobalVars.PLAYER_buff_drone_scanner = 0;
		GlobalVars.PLAYER_buff_drone_bomber = 0;
		GlobalVars.PLAYER_buff_drone_leech = 0;
		GlobalVars.PLAYER_buff_drone_burglar = 0;
		
		// fleet buffs
		GlobalVars.PLAYER_FLEET_max_pilots = 0;

		
	}
	
	/// <summary>
	/// Adds the current profession's buffs on top of the existing values. Because it adds instead
	/// of assigning, it relies on running after the buffs have been reset and reapplied, which is
	/// where updateSkillBuffs calls it.
	/// </summary>
	public void updateProfessionBuffs()
	{
		// PROFESSIONbuffs is a comma list of key-value pairs. Example: mining-0.1,attack-0.05 adds
		// 0.1 to miner damage and 0.05 to each of the five weapon damage buffs.
		foreach(string buff in GlobalDatabase.DBPROFESSIONS[GlobalVars.PLAYER_profession_id].PROFESSIONbuffs.Split(','))
		{
			// Each pair is split on the dash. Unknown keys are ignored; a known key with a missing
			// or non-numeric value throws.
			string[] data = buff.Split('-');
			
			if(data[0] == "mining") { GlobalVars.PLAYER_buff_miner_damage = GlobalVars.PLAYER_buff_miner_damage + float.Parse(data[1]); } 
			if(data[0] == "salvaging") { GlobalVars.PLAYER_buff_salvager_damage = GlobalVars.PLAYER_buff_salvager_damage + float.Parse(data[1]); } 
			if(data[0] == "market") { GlobalVars.PLAYER_buff_market_discount = GlobalVars.PLAYER_buff_market_discount + float.Parse(data[1]); } 
			if(data[0] == "cargo") { GlobalVars.PLAYER_buff_ship_maxcargo = GlobalVars.PLAYER_buff_ship_maxcargo + float.Parse(data[1]); } 
			if(data[0] == "refine") { GlobalVars.PLAYER_buff_refinery_cost = GlobalVars.PLAYER_buff_refinery_cost + float.Parse(data[1]); } 
			if(data[0] == "fabricate") { GlobalVars.PLAYER_buff_fabrication_cost = GlobalVars.PLAYER_buff_fabrication_cost + float.Parse(data[1]); } 
			if(data[0] == "shield") { GlobalVars.PLAYER_buff_ship_shieldregen = GlobalVars.PLAYER_buff_ship_shieldregen + float.Parse(data[1]); }
			if(data[0] == "attack") { 
				GlobalVars.PLAYER_buff_laser_damage = GlobalVars.PLAYER_buff_laser_damage + float.Parse(data[1]); 
				GlobalVars.PLAYER_buff_beam_damage = GlobalVars.PLAYER_buff_beam_damage + float.Parse(data[1]); 
				GlobalVars.PLAYER_buff_projectile_damage = GlobalVars.PLAYER_buff_projectile_damage + float.Parse(data[1]); 
				GlobalVars.PLAYER_buff_launcher_damage = GlobalVars.PLAYER_buff_launcher_damage + float.Parse(data[1]); 
				GlobalVars.PLAYER_buff_torpedo_damage = GlobalVars.PLAYER_buff_torpedo_damage + float.Parse(data[1]); 
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every skill buff from scratch: reset all, then each skill assigns the buff matching
	/// its database type, class and effect. Buffs are assigned, not summed, so when two skills map
	/// to one buff, the one later in PLAYER_skills wins. With a ship present, it then adds
	/// profession buffs and pushes the results to the ship, university panel, life support, cargo
	/// and active modules.
	/// </summary>
	public void updateSkillBuffs()
	{
		resetSkillBuffs();
		
		// level and add buffs based on player skills
		foreach(PLAYER_SKILL skill in GlobalVars.PLAYER_skills)
		{
			// skill categories
			// combat
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Weapons")
			{
				// weapon class types
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Projectile")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						// Operation effects store the skill level itself, not value times level.
						GlobalVars.PLAYER_buff_projectile_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						// The other effects scale the database value by level. Example: value 0.05
						// at level 3 gives 0.15.
						GlobalVars.PLAYER_buff_projectile_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_projectile_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_projectile_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_projectile_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Damage")
					{
						GlobalVars.PLAYER_buff_projectile_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_projectile_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Laser")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_laser_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_laser_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_laser_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_laser_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_laser_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Damage")
					{
						GlobalVars.PLAYER_buff_laser_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_laser_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Beam")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_beam_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_beam_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_beam_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_beam_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_beam_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Damage")
					{
						GlobalVars.PLAYER_buff_beam_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_beam_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Launcher")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_launcher_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_launcher_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_launcher_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_launcher_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_launcher_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Damage")
					{
						GlobalVars.PLAYER_buff_launcher_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_launcher_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Torpedo")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_torpedo_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_torpedo_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_torpedo_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_torpedo_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_torpedo_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Damage")
					{
						GlobalVars.PLAYER_buff_torpedo_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_torpedo_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
			}
			// harvesting
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Excavation")
			{
				// harvest classes
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Miner")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_miner_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_miner_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_miner_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_miner_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_miner_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					// For the harvesting classes, the harvest or strength effect is stored in the
					// damage buff field.
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Harvest")
					{
						GlobalVars.PLAYER_buff_miner_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_miner_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Salvager")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_salvager_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_salvager_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_salvager_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_salvager_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_salvager_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Harvest")
					{
						GlobalVars.PLAYER_buff_salvager_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_salvager_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Tractor")
				{
					// weapon skill effects
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_tractor_operation = skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "General Bonus")
					{
						GlobalVars.PLAYER_buff_tractor_general = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_tractor_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_tractor_energyuse = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cycle Rate")
					{
						GlobalVars.PLAYER_buff_tractor_cyclerate = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Strength")
					{
						GlobalVars.PLAYER_buff_tractor_damage = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Augmented Durability")
					{
						GlobalVars.PLAYER_buff_tractor_durability = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
			}
			// pilot skills
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Pilot")
			{
				// pilot classes
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Escort")
				{
					// Pilot class skills have only an Operation effect, which stores the level for
					// each hull class.
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_escort_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Utility")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_utility_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Frigate")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_frigate_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Cruiser")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_cruiser_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Carrier")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_carrier_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Destroyer")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_destroyer_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Battlecruiser")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_battlecruiser_operation = skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Dreadnought")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_dreadnought_operation = skill.SKILLlevel;
					}
				}
			}
			// ship skills
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Ship")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Navigation")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Engine Burn")
					{
						GlobalVars.PLAYER_buff_ship_engine_burn = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Turn Speed")
					{
						GlobalVars.PLAYER_buff_ship_turnspeed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Thrust")
					{
						GlobalVars.PLAYER_buff_ship_maxthrust = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Afterburner")
					{
						GlobalVars.PLAYER_buff_ship_afterburner = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Mass Reduction")
					{
						GlobalVars.PLAYER_buff_ship_mass = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Targeting")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Scan Speed")
					{
						GlobalVars.PLAYER_buff_ship_scanspeed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Scan Range")
					{
						GlobalVars.PLAYER_buff_ship_scanrange = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Targets")
					{
						GlobalVars.PLAYER_buff_ship_maxtarget = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Cargo")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Cargo")
					{
						GlobalVars.PLAYER_buff_ship_maxcargo = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "LifeSupport")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Life Support")
					{
						GlobalVars.PLAYER_buff_ship_maxls = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Food Life Support")
					{
						GlobalVars.PLAYER_buff_ship_foodls = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Water Life Support")
					{
						GlobalVars.PLAYER_buff_ship_waterls = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Thermal Life Support")
					{
						GlobalVars.PLAYER_buff_ship_thermalls = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Waste Life Support")
					{
						GlobalVars.PLAYER_buff_ship_wastels = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Shield")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Shields")
					{
						GlobalVars.PLAYER_buff_ship_maxshield = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Shield Regeneration")
					{
						GlobalVars.PLAYER_buff_ship_shieldregen = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Armor")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Armor")
					{
						GlobalVars.PLAYER_buff_ship_maxarmor = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Armor Repair")
					{
						GlobalVars.PLAYER_buff_ship_armorrepair = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Energy")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Energy")
					{
						GlobalVars.PLAYER_buff_ship_maxenergy = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Regeneration")
					{
						GlobalVars.PLAYER_buff_ship_energyregen = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Resistance")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Impact Damage")
					{
						GlobalVars.PLAYER_buff_ship_impact_resistance = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Damage")
					{
						GlobalVars.PLAYER_buff_ship_energy_resistance  = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Explosive Damage")
					{
						GlobalVars.PLAYER_buff_ship_explosive_resistance  = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
			}
			
			// fleet
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Fleet" && GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Command")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Max Count")
				{
					// The database value is rounded before multiplying. Example: value 1 at level
					// 4 allows 4 pilots.
					GlobalVars.PLAYER_FLEET_max_pilots = Mathf.RoundToInt( GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue) * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Combat")
				{
					GlobalVars.PLAYER_FLEET_skill_combat = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue  * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Defense")
				{
					GlobalVars.PLAYER_FLEET_skill_defense = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue  * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Speed")
				{
					GlobalVars.PLAYER_FLEET_skill_speed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue  * skill.SKILLlevel;
				}
			}
			
			// missions
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Missions")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Mission Max Count")
				{
					// Mission capacity is 1 plus the rounded product. Example: value 1 at level 2
					// gives 3 missions.
					GlobalVars.PLAYER_max_missions = 1 + Mathf.RoundToInt( GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel);
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Mission Payment")
				{
					GlobalVars.PLAYER_buff_mission_payment = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue  * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Mission Rating")
				{
					GlobalVars.PLAYER_buff_mission_rating = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue  * skill.SKILLlevel;
				}
			}
			
			// services
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Service")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Refinery Max Size")
				{
					GlobalVars.PLAYER_buff_refinery_size = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Refinery Cost")
				{
					GlobalVars.PLAYER_buff_refinery_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Refinery Speed")
				{
					GlobalVars.PLAYER_buff_refinery_speed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Market Lower Tax")
				{
					GlobalVars.PLAYER_buff_market_tax = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Market Price Bonus")
				{
					// This assigns the market discount; updateProfessionBuffs later adds any
					// market profession bonus on top of it.
					GlobalVars.PLAYER_buff_market_discount = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Cost Reduction")
				{
					// The merc cost buff is the fraction that showFleetBox and checkForPayroll
					// subtract from payroll.
					GlobalVars.PLAYER_buff_merc_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Merc Rating Required")
				{
					GlobalVars.PLAYER_buff_merc_rating_required = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Fabrication Speed")
				{
					GlobalVars.PLAYER_buff_fabrication_speed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Fabrication Cost")
				{
					GlobalVars.PLAYER_buff_fabrication_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Armor Repair Cost")
				{
					GlobalVars.PLAYER_buff_armor_repair_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Module Repair Cost")
				{
					GlobalVars.PLAYER_buff_module_repair_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Storage Lease Space")
				{
					GlobalVars.PLAYER_buff_storage_lease_space = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Storage Lease Cost")
				{
					GlobalVars.PLAYER_buff_storage_lease_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "University Discount")
				{
					GlobalVars.PLAYER_buff_university_discount = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "University Train Speed")
				{
					// The train speed buff feeds the skill check timer multiplier in Update.
					GlobalVars.PLAYER_buff_university_train_speed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Structure Build Operation")
				{
					// Structure build operation stores the level directly, like the Operation
					// effects.
					GlobalVars.PLAYER_buff_structure_build_operation = skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Structure Cargo Size")
				{
					GlobalVars.PLAYER_buff_structure_cargo_size = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Structure Build Cost")
				{
					GlobalVars.PLAYER_buff_structure_build_cost = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Structure Build Materials")
				{
					GlobalVars.PLAYER_buff_structure_build_materials = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Structure Build Time")
				{
					GlobalVars.PLAYER_buff_structure_build_time = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
			}
			
			// support
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Support" && GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Drone")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
				{
					GlobalVars.PLAYER_buff_drone_operation = skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Drone Damage")
				{
					GlobalVars.PLAYER_buff_drone_combat = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Mining Yield")
				{
					GlobalVars.PLAYER_buff_drone_mining = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Defense")
				{
					GlobalVars.PLAYER_buff_drone_defense = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Repair")
				{
					GlobalVars.PLAYER_buff_drone_repair = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Range")
				{
					GlobalVars.PLAYER_buff_drone_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Energy")
				{
					GlobalVars.PLAYER_buff_drone_energy = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Armor")
				{
					GlobalVars.PLAYER_buff_drone_armor = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Cargo")
				{
					GlobalVars.PLAYER_buff_drone_cargo = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Drone Speed")
				{
					GlobalVars.PLAYER_buff_drone_speed = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Max Drone Command")
				{
					// Max drone command stores the level directly.
					GlobalVars.PLAYER_buff_drone_max = skill.SKILLlevel;
				}
			}
			
			// electronics
			if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLtype == "Electronics")
			{
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "ECM")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "ECM Resistance")
					{
						GlobalVars.PLAYER_buff_ecm_resistance = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_ecm_operation = skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Power")
					{
						GlobalVars.PLAYER_buff_ecm_strength = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_ecm_energy = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_ecm_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
				if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLclass == "Cloak")
				{
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Cloak Resistance")
					{
						GlobalVars.PLAYER_buff_cloak_resistance = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Operation")
					{
						GlobalVars.PLAYER_buff_cloak_operation = skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Increased Power")
					{
						GlobalVars.PLAYER_buff_cloak_strength = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Energy Reduction")
					{
						GlobalVars.PLAYER_buff_cloak_energy = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
					if(GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLeffect == "Improved Range")
					{
						GlobalVars.PLAYER_buff_cloak_range = GlobalDatabase.DBSKILLS[skill.SKILLid].SKILLvalue * skill.SKILLlevel;
					}
				}
			}
		}
		// Profession buffs and component refreshes run only when a ship exists; without one, only
		// the GlobalVars buff values change.
		if(GlobalGUIVars.SHIP_gameobject != null)
		{
			// update professions
			updateProfessionBuffs();
			
			// update banners
			if(PANEL_university.activeSelf)
			{
				// SendMessage by method name refreshes the university panel only while that panel
				// is active.
				PANEL_university.SendMessage("updateUniversitySC");
			}

			// update ship status
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().updateShipStats();

			// update lifesupport status
			this.PANEL_lifesupport.GetComponent<PANEL_lifesupport>().updateLS();

			// update cargo status
			this.PANEL_cargo.GetComponent<PANEL_cargo>().updateCargo();

			// update modules active
			foreach(GameObject module in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_active_modules)
			{
				if(module != null)
				{
					// Each active module receives updateBuffs through SendMessage; null slots are
					// skipped.
					module.SendMessage("updateBuffs");
				}
			}
			
			// refresh module panel sizes / activation buttons
			GameObject mlist = GameObject.Find("modules_box");
			if(mlist != null)
			{
				foreach (Transform child in mlist.transform)
				{
					// Module list items are recognised by the name Unity gives an instantiated
					// copy of a prefab named list_module_component. Each match is reset in refresh
					// mode.
					if(child.gameObject.name == "list_module_component(Clone)")
					{
						child.gameObject.GetComponent<list_module_script>().resetStart("refresh");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Awards each database medal whose requirements all hold and that the player does not yet
	/// have. The award grants the medal's credits and skill points, shows a message and reports the
	/// achievement to the active platform.
	/// </summary>
	public void checkForMedals()
	{
		foreach(DATABASE_MEDAL medal in GlobalDatabase.DBMEDALS)
		{
			if(medal != null)
			{
				// Requirements are a comma list of stat#op#value. Example: 12#>#100 holds when
				// stat 12 is at least 100; > means at least and < means strictly below.
				string[] check = medal.MEDALrequirements.Split(',');
				// Starts false, so a medal with no non-empty condition is never earned.
				bool is_earned = false;
				
				for(int c=0;c < check.Length;c++)
				{
					if(check[c] != "")
					{
						string[] cdata = check[c].Split('#');
						int stat_id = int.Parse(cdata[0]);
						string chk_fu = cdata[1];
						int chk_val = int.Parse(cdata[2]);
						
						// Any operator other than > or < fails the condition.
						if((GlobalVars.PLAYER_stats[stat_id].STATpoints >= chk_val && chk_fu == ">") || (GlobalVars.PLAYER_stats[stat_id].STATpoints < chk_val && chk_fu == "<"))
						{
							is_earned = true;
						}
						else
						{
							// One failing condition ends the check for this medal.
							is_earned = false;
							break; // stop checking when false
						}
					}
				}
				
				if(is_earned)
				{
					// Ownership is checked by MEDALid, so a medal is awarded only once however
					// long its requirements keep holding.
					bool medal_exists = false;

					foreach(PLAYER_MEDAL pmedal in GlobalVars.PLAYER_medals)
					{
						if(pmedal.MEDALid == medal.MEDALid)
						{
							medal_exists = true;
							break;
						}
					}
					
					if(!medal_exists)
					{
						// The new medal entry carries the image, title and description copied from
						// the database record.
						GlobalVars.PLAYER_medals.Add(new PLAYER_MEDAL(medal.MEDALid, true, medal.MEDALimage, medal.MEDALtitle, medal.MEDALdesc));
						GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits + medal.MEDALcredits;
						GlobalVars.PLAYER_skill_points = GlobalVars.PLAYER_skill_points + medal.MEDALskillpoints;

					
						// notify player
						GameObject MSGBOX = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						if(MSGBOX != null)
						{
							MSGBOX.SetActive(true);
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalVars.PLAYER_name + " has earned the '" + medal.MEDALtitle + "' Medal.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "In addition to this achievement, " + medal.MEDALcredits.ToString() + " credits has been deposited in your account. You have also been awarded " + medal.MEDALskillpoints.ToString() + " skillpoints.";
							MSGBOX.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = medal.MEDALimage;
							MSGBOX.GetComponent<PANEL_msgbox>().updateMsg();
						}

						// check for Steam achievement
						string chk_achieve = "ACHIEVEMENT_"+medal.MEDALid.ToString();
						// The achievement key is ACHIEVEMENT_ plus the medal id. Platform 1
						// reports through STEAM_cmd and platform 2 through GogGalaxyManager, each
						// only when that object is assigned and active.
						if(GlobalVars.GAME_OPTIONS_platform == 1 && STEAM_cmd != null && STEAM_cmd.activeSelf) // steam version
						{
							STEAM_cmd.GetComponent<STEAM_cmd>().getAchievement(chk_achieve);
						}
						// check for GOG achievement
						else if(GlobalVars.GAME_OPTIONS_platform == 2 && GOG_api != null && GOG_api.activeSelf) // GOG version
						{
							GOG_api.GetComponent<GogGalaxyManager>().getAchievement(chk_achieve);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Formats seconds as whole hours and minutes, flooring both. Example: 5400 gives 1.5 hours,
	/// floored to 1, and a remainder of 1800 seconds, which is 30 minutes. Negative input floors
	/// away from zero, so -30 seconds shows -1 hr -1 min.
	/// </summary>
	public string convertToTime(float time_secs)
	{
		float time = time_secs;
		
		float hours = time / 3600;
		float minutes = (time % 3600) / 60;
		
		return Mathf.FloorToInt(hours).ToString() + " hr " + Mathf.FloorToInt(minutes).ToString() + " min";
	}
	
	/// <summary>
	/// Advances one portrait layer to the next entry in its list, wrapping to the first. FACE_1
	/// steps through the male head list only; FACE_2 steps through the accessory list.
	/// </summary>
	public void selectFace(string face_id)
	{
        int gendercount = 0;
        foreach (string gender in GlobalDatabase.NPC_male_heads)
        {
            if (gender == GlobalVars.PLAYER_face_1)
            {
                // same gender
                break;
            }
            // If the current face is not in the list, the count ends at the list size, and the
            // wrap below then selects index 0.
            gendercount++;
        }

        int gendercount_2 = 0;
        foreach (string gender in GlobalDatabase.NPC_accessory_heads)
        {
            if (gender == GlobalVars.PLAYER_face_2)
            {
                // same gender
                break;
            }
            gendercount_2++;
        }

        if (face_id == "FACE_1")
		{
            // Example: with 5 heads and the current one at index 4, the index wraps to 0; at index
            // 2 it becomes 3.
            if (gendercount < GlobalDatabase.NPC_male_heads.Count-1)
            {
                gendercount++;
            }
            else
            {
                gendercount = 0;
            }

            GlobalVars.PLAYER_face_1 = GlobalDatabase.NPC_male_heads[gendercount];
            releaseFace(pilot_face_1);
            pilot_face_1.texture = loadFace(GlobalVars.PLAYER_face_1);
		}
		
		if (face_id == "FACE_2")
		{
            if (gendercount_2 < GlobalDatabase.NPC_accessory_heads.Count - 1)
            {
                gendercount_2++;
            }
            else
            {
                gendercount_2 = 0;
            }

			GlobalVars.PLAYER_face_2 = GlobalDatabase.NPC_accessory_heads[gendercount_2];
			releaseFace(pilot_face_2);
			pilot_face_2.texture = loadFace(GlobalVars.PLAYER_face_2);
		}
	}

	/// <summary>
	/// Moves the profession id one step in the given direction, skipping null entries and those
	/// with a negative level requirement. If no eligible entry exists in that direction, the
	/// profession is unchanged. The bonus text is then reformatted for display.
	/// </summary>
	public void scrollProfession(int mode)
	{
		if(mode == 1 && GlobalVars.PLAYER_profession_id < GlobalDatabase.DBPROFESSIONS.Length-1)
		{
			for(int p=GlobalVars.PLAYER_profession_id+1;p < GlobalDatabase.DBPROFESSIONS.Length;p++)
			{
				if(GlobalDatabase.DBPROFESSIONS[p] != null && GlobalDatabase.DBPROFESSIONS[p].PROFESSIONlvlreq >= 0)
				{
					GlobalVars.PLAYER_profession_id = p;
					GlobalVars.PLAYER_profession = GlobalDatabase.DBPROFESSIONS[p].PROFESSIONname;
					GlobalVars.PLAYER_profession_bonus = GlobalDatabase.DBPROFESSIONS[p].PROFESSIONbuffs;
					break;
				}
			}			
		}
		else if(mode == -1 && GlobalVars.PLAYER_profession_id > 0)
		{
			for(int p=GlobalVars.PLAYER_profession_id-1;p >= 0;p--)
			{
				if(GlobalDatabase.DBPROFESSIONS[p] != null && GlobalDatabase.DBPROFESSIONS[p].PROFESSIONlvlreq >= 0)
				{
					GlobalVars.PLAYER_profession_id = p;	
					GlobalVars.PLAYER_profession = GlobalDatabase.DBPROFESSIONS[p].PROFESSIONname;
					GlobalVars.PLAYER_profession_bonus = GlobalDatabase.DBPROFESSIONS[p].PROFESSIONbuffs;
					break;
				}
			}
		}

		// formate profession bonus for display
		string new_bonus = "";
		// Only a list with more than one comma-separated entry is reformatted; a single entry
		// stays as raw key-value text. A reformatted value contains no commas, so a later pass
		// leaves it unchanged.
		string[] bonuslist = GlobalVars.PLAYER_profession_bonus.Split(',');
		if(bonuslist.Length > 1)
		{
			foreach(string bon in bonuslist)
			{
				string[] bb = bon.Split('-');
				
				// Example: mining-0.1,cargo-0.2 becomes MINING +10% and CARGO +20%, each followed
				// by a newline.
				new_bonus = new_bonus + bb[0].ToUpper() + " +" + (float.Parse(bb[1])*100f).ToString() + "% \n";
			}
			GlobalVars.PLAYER_profession_bonus = new_bonus;
		}
	}
	
	public void toggleEditFace()
	{
		if(box_faceedit.activeSelf == false)
		{
			box_faceedit.SetActive(true);
		}
		else
		{
			box_faceedit.SetActive(false);
		}
	}
	
	/// <summary>
	/// Rebuilds both portrait filenames from the current ones. face_1 must look like
	/// type_number.png and face_2 like prefix_number.png, or the parse throws. Stepping keeps face
	/// numbers within 1 to the list count minus 1, so number 0 is never reached.
	/// </summary>
	public void editFace(string mode)
	{
		string[] facedata = GlobalVars.PLAYER_face_1.Split('_');
		int face_id = int.Parse(facedata[1].Split('.')[0]);
		int acc_id = int.Parse(GlobalVars.PLAYER_face_2.Split('_')[1].Split('.')[0]);
		string face_type = facedata[0];
		
		// gen+ and gen- switch to male or female face 1 and keep the accessory.
		if(mode == "gen+")
		{
			face_id = 1;
			face_type = "male";
		}
		if(mode == "gen-")
		{
			face_id = 1;
			face_type = "female";
		}
		
		if(mode == "face+")
		{
			face_id = face_id + 1;
			
			// Example: female face 5 with six female heads steps to 6, which is not below 6, so it
			// wraps to 1.
			if(face_type == "female" && face_id >= GlobalDatabase.NPC_female_heads.Count)
			{
				face_id = 1;
			}
			if(face_type == "male" && face_id >= GlobalDatabase.NPC_male_heads.Count)
			{
				face_id = 1;
			}
		}
		if(mode == "face-")
		{
			// Stepping below 1 wraps to the last number, which is the count minus 1.
			face_id = face_id - 1;
			
			if(face_type == "female" && face_id < 1)
			{
				face_id = GlobalDatabase.NPC_female_heads.Count-1;
			}
			if(face_type == "male" && face_id < 1)
			{
				face_id = GlobalDatabase.NPC_male_heads.Count-1;
			}
		}
		
		if(mode == "acc+")
		{
			acc_id = acc_id + 1;
			
			// The accessory wraps only when it reaches exactly the count.
			if(acc_id == GlobalDatabase.NPC_accessory_heads.Count)
			{
				acc_id = 1;
			}
		}
		if(mode == "acc-")
		{
			acc_id = acc_id - 1;
			
			if(acc_id < 1)
			{
				acc_id = GlobalDatabase.NPC_accessory_heads.Count-1;
			}
		}
		
		// set new names
		GlobalVars.PLAYER_face_1 = face_type+"_"+face_id.ToString()+".png";
		GlobalVars.PLAYER_face_2 = "accessory_"+acc_id.ToString()+".png";
		
		// update pilot face feed
        releaseFace(pilot_face_1);
        pilot_face_1.texture = loadFace(GlobalVars.PLAYER_face_1);
        releaseFace(pilot_face_2);
        pilot_face_2.texture = loadFace(GlobalVars.PLAYER_face_2);
	}

    /// <summary>
    /// Looks for the file first among NPC face images under the MOD folder, then among ship images
    /// in the current save. It returns a new texture decoded from the first file found, or null
    /// when neither exists.
    /// </summary>
    public Texture2D loadFace(string face)
    {
        string facefile = Application.dataPath + "/MOD/scripting/npcs/faces/" + face;
        string shipfile = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + face;
        
        // Returning before a texture is created means a missing file adds nothing to loaded_faces.
        if (!File.Exists(facefile) && !File.Exists(shipfile))
        {
            return null;
        }

        // A new texture is made on every call that finds a file, and is tracked so it can be
        // released when replaced. LoadImage replaces the 512×512 size with the
        // image's own size.
        imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false);
        loaded_faces.Add(imgtex);

        if (File.Exists(facefile))
        {
            byte[] fileData = File.ReadAllBytes(facefile);
            // LoadImage decodes the PNG or JPG bytes into the texture.
            imgtex.LoadImage(fileData);
            return imgtex;
        }
        else if (File.Exists(shipfile))
        {
            byte[] fileData = File.ReadAllBytes(shipfile);
            imgtex.LoadImage(fileData);
            return imgtex;
        }

        return null;
    }
	
	/// <summary>
	/// Destroys a portrait texture only when loadFace created it and it is still tracked.
	/// HashSet.Remove returns false for any other texture, which is left alone.
	/// </summary>
	private void releaseFace(RawImage img)
	{
		if (img != null && img.texture != null && loaded_faces.Remove(img.texture))
		{
			Destroy(img.texture);
		}
	}

	// faded load (fade into game)
	public void FadeIn()
	{
		// Activating the object first matters because Unity cannot start a coroutine on an
		// inactive GameObject.
		this.gameObject.SetActive(true);
		alpha_fade = 0f; // start alpha-blackout from 0
		StartCoroutine(DoFade());
	}
	
	/// <summary>
	/// Raises the CanvasGroup alpha by 2.5 per second of Unity time, reaching 1 after about 0.4
	/// seconds; the game speed multiplier does not affect it. It needs a CanvasGroup on this
	/// object.
	/// </summary>
	private IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1)
		{
			alpha_fade += (Time.deltaTime * 2.5f);
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1);
			yield return null;
		}
		yield return null;
	}
}
