/*
 * Runs the player's contract missions: it builds new mission records, stocks goods, spawns
 * in-sector targets, marks objectives done after in-world events, and pays out missions handed in
 * at a station. Each mission is a PLAYER_MISSION in GlobalVars.PLAYER_missions. Its MISSIONdata is
 * a '#'-separated string with the type in field 0. Every method re-splits that string and reads
 * fields by fixed position, so the layout written by generateNewMission must match the readers in
 * createMissionObject, checkMissionObjectives and checkForCompleteMissions index for index. The
 * usual path is: setupMission and createMissionObject prepare goods and targets,
 * checkMissionObjectives sets MISSIONcomplete or rewrites progress, and checkForCompleteMissions
 * settles at most one mission per call. All state is shared through static globals, the save
 * folder on disk and the static GO handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MAIN_missions : MonoBehaviour
{
    /// <summary>
    /// Its PANEL_station component supplies the station name written to the mission log, and
    /// refreshes the merc list after an escort is handed in.
    /// </summary>
    public GameObject PANEL_station;
    /// <summary>
    /// Receives a "COMPLETED" log entry for each mission that checkForCompleteMissions pays out.
    /// </summary>
    public GameObject PANEL_missions;
    /// <summary>
    /// checkForCompleteMissions sets levelup_check_timer to -1 on this panel's PANEL_pilot at the
    /// end of every call, whether or not a mission was paid.
    /// </summary>
    public GameObject PILOT_panel;
    /// <summary>
    /// Every pass that can change mission state ends with scrollMissions(0) on this box, so the
    /// shown list goes back to its top after each change.
    /// </summary>
    public GameObject STATS_mission_box;

    /// <summary>
    /// Static handle to this component's GameObject so other scripts can reach it without a scene
    /// search. It stays null until Start has run.
    /// </summary>
    public static GameObject GO;

    /// <summary>
    /// Kind of event the current objective check is for: "SCAN", "PICKUP", or empty for any other
    /// event. checkMissionObjectivesType sets it and checkMissionObjectives clears it to "" at its
    /// end, so it only lasts for one call.
    /// </summary>
    public string CHECK_MISSION_TYPE;
    /// <summary>
    /// Set to true once a mission is paid out and cleared again before checkForCompleteMissions
    /// returns, so between calls it always reads false.
    /// </summary>
    private bool found_complete_mission;

    void Start()
    {
        GO = this.gameObject;
    }

    /// <summary>
    /// Places the goods a newly set-up mission needs, based only on the parsed m_data. A TRANSPORT
    /// mission writes the stack into the storage section of the station file named in field 3. A
    /// DELIVERY mission puts the stack straight into the player's ship cargo. Other types are left
    /// untouched.
    /// </summary>
    public void setupMission(int m_id, float m_time, int m_key, string m_data, string m_title, int m_factionid, float m_pay)
    {
        // For TRANSPORT and DELIVERY, field 1 is the unit count and field 2 the item id, matching
        // what generateNewMission writes. Field 3 is a station filename under the save's stations
        // folder.
        string[] MDATA = m_data.Split('#');
        if (MDATA[0] == "TRANSPORT")
        {
            string DBPATH = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + MDATA[3];
            string SCANSTATION = File.ReadAllText(DBPATH);
            // Adds a line directly after the "<STORAGE>" tag. For item 42 and 126 units the new
            // line is "STORAGE;42;126;0". The text is rewritten wherever the tag occurs, and if
            // the tag is absent nothing is added.
            SCANSTATION = SCANSTATION.Replace("<STORAGE>", "<STORAGE>" + "\r\nSTORAGE;" + MDATA[2] + ";" + MDATA[1] + ";0");
            // Turns the station's storage service on so the stocked goods can be reached there. A
            // station already set to True is left as it is.
            SCANSTATION = SCANSTATION.Replace("SERVICES;storage;False", "SERVICES;storage;True");
            File.WriteAllText(DBPATH, SCANSTATION);
            // Compares the full path of the player's current station file with the one just
            // edited. When they match, the stack is also added to the storage panel, so the
            // panel's inventory agrees with the file that was just written.
            if (
                Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" +
                    GlobalVars.PLAYER_STATION_filename == DBPATH)
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().addToStorageInventory(int.Parse(MDATA[2]), int.Parse(MDATA[1]));
            }
        }
        // DELIVERY cargo goes into the ship immediately. checkForCompleteMissions later takes the
        // same item id and count back out at the station named in field 3.
        if (MDATA[0] == "DELIVERY")
        {
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MDATA[2]), int.Parse(MDATA[1]));
        }
    }

    /// <summary>
    /// Spawns in-world objects for missions. "ALL" handles every player mission, "ESCORT" only
    /// those whose field 0 is ESCORT, and "SINGLE" handles only newmission, skipping it when it is
    /// null. Any other mode spawns nothing. In every case the mission box is still refreshed.
    /// </summary>
    public void setupMissionObjects(string mode, PLAYER_MISSION newmission)
    {
        if (mode == "ALL" || mode == "ESCORT")
        {
            // Escort missions are run through createMissionObject as well, and it only hires the
            // escort ship while docked at the departure station with objective 0.
            foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
            {
                if (mode == "ALL")
                {
                    createMissionObject(mission);
                }
                if (mode == "ESCORT")
                {
                    if (mission.MISSIONdata.Split('#')[0] == "ESCORT")
                    {
                        createMissionObject(mission);
                    }
                }
            }
        }
        else if (mode == "SINGLE")
        {
            if (newmission != null)
            {
                createMissionObject(newmission);
            }
        }
        STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);
    }

    /// <summary>
    /// Turns one mission into objects in the current sector when the mission targets the sector
    /// whose filename matches GlobalVars.SECTOR_filename and is not yet complete. Each type keeps
    /// its target sector at a fixed field: field 2 for pilot, structure, chat and raider missions,
    /// and field 3 for RECOVER and HARVEST. Each spawned object stores MISSIONkey so
    /// checkMissionObjectives can find its mission again later.
    /// </summary>
    public void createMissionObject(PLAYER_MISSION mission_check)
    {
        string[] MISSIONDATA = mission_check.MISSIONdata.Split('#');
        // Layout for these four types: 1 return station, 2 target sector, 3 owner name, 4 ship or
        // structure file, 5 level, 6 extra data. KILL_RECOVER also puts a unit count in field 6
        // and an item id in field 7.
        if (MISSIONDATA[0] == "SCAN_PILOT" || MISSIONDATA[0] == "SCAN_STRUCTURE" || MISSIONDATA[0] == "KILL_PILOT" || MISSIONDATA[0] == "KILL_RECOVER")
        {
            if (MISSIONDATA[2] == GlobalVars.SECTOR_filename)
            {
                if (!mission_check.MISSIONcomplete)
                {
                    if (MISSIONDATA[0] == "SCAN_PILOT" || MISSIONDATA[0] == "KILL_PILOT" || MISSIONDATA[0] == "KILL_RECOVER")
                    {
                        // The ship is created at the origin, and its real placement is handed over
                        // through SHIP_start_position from getEmptyPosition.
                        GameObject NEWITEM1 = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
                        NEWITEM1.GetComponent<NPC_SHIP>().SHIP_filename = MISSIONDATA[4];
                        NEWITEM1.GetComponent<NPC_SHIP>().SHIP_start_position = getEmptyPosition();
                        NEWITEM1.GetComponent<NPC_SHIP>().SHIP_faction_id = mission_check.MISSIONfactionid;
                        // PLAYER_factions is indexed by MISSIONfactionid, so this must be a valid
                        // zero-based index into that list.
                        NEWITEM1.GetComponent<NPC_SHIP>().SHIP_faction = GlobalVars.PLAYER_factions[mission_check.MISSIONfactionid].FACTIONname;
                        NEWITEM1.GetComponent<NPC_SHIP>().SHIP_level = int.Parse(MISSIONDATA[5]);
                        // generateNewMission copies KILL_PILOT requirement field 6 into mission
                        // field 6, and these two values turn the spawned ship hostile or into a
                        // raider. SCAN_PILOT and KILL_RECOVER put "null" or a quantity there,
                        // which matches neither value.
                        if (MISSIONDATA[6] == "is_hostile") { NEWITEM1.GetComponent<NPC_SHIP>().SHIP_is_hostile = true; }
                        if (MISSIONDATA[6] == "is_raider") { NEWITEM1.GetComponent<NPC_SHIP>().SHIP_is_raider = true; }
                        NEWITEM1.GetComponent<NPC_SHIP>().MISSION_ship_owner = MISSIONDATA[3];
                        NEWITEM1.GetComponent<NPC_SHIP>().MISSION_npc = true;
                        NEWITEM1.GetComponent<NPC_SHIP>().MISSION_key = mission_check.MISSIONkey;
                        NEWITEM1.GetComponent<NPC_SHIP>().MISSION_mode = MISSIONDATA[0];
                        // While the player is docked, the new object is added to
                        // GlobalVars.SECTOR_map_objects and deactivated instead of being left
                        // active in the scene. Every spawn block in this method follows the same
                        // pattern.
                        if (GlobalVars.PLAYER_isdocked)
                        {
                            GlobalVars.SECTOR_map_objects.Add(NEWITEM1);
                            NEWITEM1.SetActive(false);
                        }
                    }
                    else if (MISSIONDATA[0] == "SCAN_STRUCTURE")
                    {
                        // Structure targets use ITEMPF[11], which carries a STRUCTURE component.
                        // Its MISSION_obj flag is what lets the scan check in
                        // checkMissionObjectives match it.
                        GameObject NEWITEM2 = Instantiate(GlobalPrefabs.ITEMPF[11], Vector3.zero, Quaternion.identity);
                        NEWITEM2.GetComponent<STRUCTURE>().STRUCTURE_filename = MISSIONDATA[4];
                        NEWITEM2.GetComponent<STRUCTURE>().STRUCTURE_start_pos = getEmptyPosition();
                        NEWITEM2.GetComponent<STRUCTURE>().STRUCTURE_faction_id = mission_check.MISSIONfactionid;
                        NEWITEM2.GetComponent<STRUCTURE>().STRUCTURE_faction = GlobalVars.PLAYER_factions[mission_check.MISSIONfactionid].FACTIONname;
                        NEWITEM2.GetComponent<STRUCTURE>().STRUCTURE_level = int.Parse(MISSIONDATA[5]);
                        NEWITEM2.GetComponent<STRUCTURE>().MISSION_structure_owner = MISSIONDATA[3];
                        NEWITEM2.GetComponent<STRUCTURE>().MISSION_obj = true;
                        NEWITEM2.GetComponent<STRUCTURE>().MISSION_key = mission_check.MISSIONkey;
                        if (GlobalVars.PLAYER_isdocked)
                        {
                            GlobalVars.SECTOR_map_objects.Add(NEWITEM2);
                            NEWITEM2.SetActive(false);
                        }
                    }
                }
            }
        }
        // CHAT_PILOT layout: 1 return station, 2 target sector, 3 pilot name, 4 ship file, 5
        // level, 6 script file, 7 script id. Field 7 must parse as an integer.
        if (MISSIONDATA[0] == "CHAT_PILOT" && MISSIONDATA[2] == GlobalVars.SECTOR_filename && !mission_check.MISSIONcomplete)
        {
            GameObject NEWITEM3 = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_filename = MISSIONDATA[4];
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_start_position = getEmptyPosition();
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_faction_id = mission_check.MISSIONfactionid;
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_faction = GlobalVars.PLAYER_factions[mission_check.MISSIONfactionid].FACTIONname;
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_level = int.Parse(MISSIONDATA[5]);
            NEWITEM3.GetComponent<NPC_SHIP>().MISSION_ship_owner = MISSIONDATA[3];
            NEWITEM3.GetComponent<NPC_SHIP>().MISSION_npc = true;
            NEWITEM3.GetComponent<NPC_SHIP>().MISSION_key = mission_check.MISSIONkey;
            NEWITEM3.GetComponent<NPC_SHIP>().MISSION_mode = MISSIONDATA[0];
            // The script file and id go onto the ship so that talking to it can run the chat
            // defined by the mission.
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_scripting_filename = MISSIONDATA[6];
            NEWITEM3.GetComponent<NPC_SHIP>().SHIP_scripting_id = int.Parse(MISSIONDATA[7]);
            if (GlobalVars.PLAYER_isdocked)
            {
                GlobalVars.SECTOR_map_objects.Add(NEWITEM3);
                NEWITEM3.SetActive(false);
            }
        }

        // RECOVER layout: 1 units, 2 item id, 3 target sector, 4 return station, 8 units still
        // left in the crate. Field 8 holds "null" until a partial loot rewrites it.
        if (MISSIONDATA[0] == "RECOVER" && MISSIONDATA[3] == GlobalVars.SECTOR_filename && !mission_check.MISSIONcomplete)
        {
            Vector3 RESPAWN = getEmptyPosition();
            GameObject NEWITEM4 = Instantiate(GlobalPrefabs.ITEMPF[7], RESPAWN, Quaternion.identity);
            // Random.Range with float bounds gives a value from 10000 to 99999, printed with two
            // decimals. The crate label changes every time the crate is spawned.
            NEWITEM4.GetComponent<CRATE>().CRATE_name = "Derelict Crate ID:" + Random.Range(10000f, 99999f).ToString("F2");
            NEWITEM4.GetComponent<CRATE>().CRATE_faction = GlobalVars.PLAYER_factions[mission_check.MISSIONfactionid].FACTIONname;
            NEWITEM4.GetComponent<CRATE>().MISSION_obj = true;
            NEWITEM4.GetComponent<CRATE>().MISSION_key = mission_check.MISSIONkey;
            NEWITEM4.GetComponent<CRATE>().MISSION_crate_owner = "Unknown";
            // The crate's inventory is emptied first so that it holds exactly one stack, the
            // mission item.
            NEWITEM4.GetComponent<CRATE>().CRATE_inventory.Clear();
            NEWITEM4.GetComponent<CRATE>().CRATE_lifetime = 0;
            // The crate normally holds the full mission count. Once checkMissionObjectives has
            // written a leftover count into field 8, TryParse succeeds and the crate respawns with
            // only that many. For example, 300 units with 120 left after looting gives 120. A
            // "null" field 8 fails TryParse and leaves ni2 at 0, so the full count is kept.
            int ni = int.Parse(MISSIONDATA[1]);
            int ni2 = 0;
            int.TryParse(MISSIONDATA[8], out ni2);
            if(ni2 > 0)
            {
                ni = ni2;
            }
            // Capacity is sized to fit the stack exactly: an item of size 4 with 120 units gives a
            // capacity of 480.
            NEWITEM4.GetComponent<CRATE>().CRATE_max_capacity = GlobalDatabase.DBITEMS[int.Parse(MISSIONDATA[2])].DBsize * ni;
            NEWITEM4.GetComponent<CRATE>().CRATE_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[int.Parse(MISSIONDATA[2])].DBrawdata, ni, 0, ""));
            if (GlobalVars.PLAYER_isdocked)
            {
                GlobalVars.SECTOR_map_objects.Add(NEWITEM4);
                NEWITEM4.SetActive(false);
            }
        }

        // HARVEST layout: 1 units wanted, 2 resource item id, 3 target sector, 4 return station.
        if (MISSIONDATA[0] == "HARVEST" && MISSIONDATA[3] == GlobalVars.SECTOR_filename && !mission_check.MISSIONcomplete)
        {
            int i = int.Parse(MISSIONDATA[2]);
            // Only the amount still to be gathered is put on the node. With 200 wanted and
            // MISSIONobjective at 80, the node gets 120, while its max value stays at 200.
            int val = int.Parse(MISSIONDATA[1]) - mission_check.MISSIONobjective;
            // The item's raw database row is split on ';' and read by position. Field 9 picks the
            // prefab from ITEM_resources, and fields 2, 3, 6, 10, 11 and 15 to 20 fill the
            // resource's properties. A row with fewer fields would throw here.
            string[] RESOURCEDATA = GlobalDatabase.DBITEMS[i].DBrawdata.Split(';');
            int id = int.Parse(RESOURCEDATA[1]);
            int item_id = int.Parse(RESOURCEDATA[9]);
            Vector3 RESPAWN = getEmptyPosition();
            GameObject NEWITEM5 = Instantiate(GlobalPrefabs.ITEM_resources[item_id], RESPAWN, Quaternion.identity);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_value = val;
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_max_value = int.Parse(MISSIONDATA[1]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_id = id;
            // The "Special " prefix sets this mission node's display name apart from ordinary
            // resources of the same kind.
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_name = "Special " + RESOURCEDATA[2];
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_icon = RESOURCEDATA[6];
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_type = RESOURCEDATA[11];
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_class = RESOURCEDATA[3];
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_subclass = RESOURCEDATA[20];
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_level = int.Parse(RESOURCEDATA[10]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_base_harvestability = float.Parse(RESOURCEDATA[15]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_can_grow = bool.Parse(RESOURCEDATA[16]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_grow_rate = float.Parse(RESOURCEDATA[17]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_grow_value = float.Parse(RESOURCEDATA[18]);
            NEWITEM5.GetComponent<RESOURCE>().RESOURCE_items = RESOURCEDATA[19];
            NEWITEM5.GetComponent<RESOURCE>().MISSION_obj = true;
            NEWITEM5.GetComponent<RESOURCE>().MISSION_key = mission_check.MISSIONkey;
            if (GlobalVars.PLAYER_isdocked)
            {
                GlobalVars.SECTOR_map_objects.Add(NEWITEM5);
                NEWITEM5.SetActive(false);
            }
        }

        // KILL_RAIDERS layout: 3 raider count, 4 level bound, 5 to 8 ship files used in rotation.
        if (MISSIONDATA[0] == "KILL_RAIDERS" && MISSIONDATA[2] == GlobalVars.SECTOR_filename && !mission_check.MISSIONcomplete)
        {
            int m = 0;
            // Only the raiders not yet killed are spawned. A count of 5 with MISSIONobjective 2
            // spawns 3 ships, and a count at or below the objective spawns none.
            for (int i = int.Parse(MISSIONDATA[3]) - mission_check.MISSIONobjective, e = 0; e < i; e++)
            {
                GameObject NEWITEM6 = Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
                // m steps through 0, 1, 2, 3 and then wraps, so ship files from fields 5 to 8 are
                // reused in turn. The fifth raider takes field 5 again.
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_filename = MISSIONDATA[5 + m];
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_start_position = getEmptyPosition();
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_faction_id = mission_check.MISSIONfactionid;
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_faction = GlobalVars.PLAYER_factions[mission_check.MISSIONfactionid].FACTIONname;
                // The integer form of Random.Range excludes the upper bound. A bound of 5 gives
                // levels 1 to 4, and a bound of 1 always gives level 1.
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_level = Random.Range(1, int.Parse(MISSIONDATA[4]));
                // Each raider gets a freshly generated name from the scene's MAIN_generator, found
                // by name. This call throws if that object is missing.
                NEWITEM6.GetComponent<NPC_SHIP>().MISSION_ship_owner = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
                NEWITEM6.GetComponent<NPC_SHIP>().MISSION_npc = true;
                NEWITEM6.GetComponent<NPC_SHIP>().MISSION_key = mission_check.MISSIONkey;
                NEWITEM6.GetComponent<NPC_SHIP>().MISSION_mode = MISSIONDATA[0];
                NEWITEM6.GetComponent<NPC_SHIP>().SHIP_is_raider = true;
                m++;
                if (m > 3) { m = 0; }
                if (GlobalVars.PLAYER_isdocked)
                {
                    GlobalVars.SECTOR_map_objects.Add(NEWITEM6);
                    NEWITEM6.SetActive(false);
                }
            }
        }

        // Escort layout: 1 departure station, 2 destination station, 3 pilot name, 4 ship file, 5
        // level. The escort ship is hired only while docked at the departure station, and only
        // while MISSIONobjective is 0.
        if (GlobalVars.PLAYER_isdocked && MISSIONDATA[0] == "ESCORT" && MISSIONDATA[1] == GlobalVars.PLAYER_STATION_filename && !mission_check.MISSIONcomplete && mission_check.MISSIONobjective == 0)
        {
            MAIN_vars.GO.GetComponent<MAIN_vars>().hireMerc(MISSIONDATA[4], int.Parse(MISSIONDATA[5]), MISSIONDATA[3], "mission", mission_check.MISSIONkey, "", "");
            // Setting the objective to 1 stops a second hire on later calls.
            // checkForCompleteMissions also requires this value before it pays an escort.
            mission_check.MISSIONobjective = 1;
        }
    }

    /// <summary>
    /// Sets the event type for a single objective pass. checkMissionObjectives resets
    /// CHECK_MISSION_TYPE at its end, so the type must be passed again for each event.
    /// </summary>
    public void checkMissionObjectivesType(GameObject target_object, string type)
    {
        CHECK_MISSION_TYPE = type;
        checkMissionObjectives(target_object);
    }

    /// <summary>
    /// Matches an interacted object against the player's missions and sets MISSIONcomplete, or for
    /// a partly looted crate records progress in the mission data. The object's tag and
    /// CHECK_MISSION_TYPE choose which rules apply. Ships, structures and crates find their mission
    /// through the MISSION_key they got when spawned, while a station checks every mission by its
    /// data fields.
    /// </summary>
    public void checkMissionObjectives(GameObject target_object)
    {
        if (target_object.tag == "NPC_SHIP")
        {
            // A SCAN_PILOT target is completed only by a "SCAN" event. KILL_PILOT ships are not
            // handled in this method.
            if (target_object.GetComponent<NPC_SHIP>().MISSION_mode == "SCAN_PILOT" && CHECK_MISSION_TYPE == "SCAN")
            {
                int mission_key = target_object.GetComponent<NPC_SHIP>().MISSION_key;
                foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
                {
                    if (mission.MISSIONkey == mission_key && !mission.MISSIONcomplete)
                    {
                        mission.MISSIONcomplete = true;
                        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", mission.MISSIONtitle);
                        // Only the first unfinished mission with this key is completed, even if
                        // more than one shares it.
                        break;
                    }
                }
            }
            // A chat target is completed by any event except a scan, including a call with the
            // type still "", such as a direct call to checkMissionObjectives.
            if (target_object.GetComponent<NPC_SHIP>().MISSION_mode == "CHAT_PILOT" && CHECK_MISSION_TYPE != "SCAN")
            {
                int mission_key = target_object.GetComponent<NPC_SHIP>().MISSION_key;
                foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
                {
                    if (mission.MISSIONkey == mission_key && !mission.MISSIONcomplete)
                    {
                        mission.MISSIONcomplete = true;
                        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", mission.MISSIONtitle);
                        break;
                    }
                }
            }
        }

        // Only structures spawned for a mission, marked by MISSION_obj, can complete a scan
        // mission. Scanning any other structure does nothing.
        if(target_object.tag == "STRUCTURE" && target_object.gameObject.GetComponent<STRUCTURE>().MISSION_obj && CHECK_MISSION_TYPE == "SCAN")
        {
            int mission_key = target_object.GetComponent<STRUCTURE>().MISSION_key;
            foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
            {
                if (mission.MISSIONkey == mission_key && !mission.MISSIONcomplete)
                {
                    mission.MISSIONcomplete = true;
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objectives Complete", mission.MISSIONtitle);
                    break;
                }
            }
        }

        // A station "PICKUP" event checks every mission without stopping early, so one visit can
        // complete several missions.
        if (target_object.tag == "STATION" && CHECK_MISSION_TYPE == "PICKUP")
        {
            foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
            {
                string[] MISSIONDATA = mission.MISSIONdata.Split('#');
                // TRANSPORT is completed at the station in field 3, where setupMission stocked the
                // goods, once the full count of that item is in the ship's cargo.
                // checkShipForCargo receives the item id first and the count second.
                if (MISSIONDATA[0] == "TRANSPORT" && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[3] && !mission.MISSIONcomplete)
                {
                    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1])))
                    {
                        mission.MISSIONcomplete = true;
                        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objective Complete", mission.MISSIONtitle);
                    }
                }

                // An escort counts as done at the station in field 1 once the hired fleet ship
                // with the mission's key reports the status "Active".
                if (MISSIONDATA[0] == "ESCORT" && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1] && !mission.MISSIONcomplete)
                {
                    foreach (PLAYER_FLEET fp in GlobalVars.PLAYER_fleet)
                    {
                        if (fp.FLEETgameobject.GetComponent<NPC_SHIP>().MISSION_key == mission.MISSIONkey && fp.FLEETstatus == "Active")
                        {
                            mission.MISSIONcomplete = true;
                            PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objective Complete", mission.MISSIONtitle);
                            break;
                        }
                    }
                }

                // COLLECT has no station condition. The full count in either the ship or station
                // storage completes it, but the two sources are not added together here.
                if (MISSIONDATA[0] == "COLLECT" && !mission.MISSIONcomplete)
                {
                    if (
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])) || 
                        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])))
                    {
                        mission.MISSIONcomplete = true;
                        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objective Complete", mission.MISSIONtitle);
                    }
                }
            }
        }

        // Crates that were not spawned for a mission are skipped.
        if (target_object.tag == "CRATE" && target_object.gameObject.GetComponent<CRATE>().MISSION_obj)
        {
            int mission_key = target_object.GetComponent<CRATE>().MISSION_key;
            foreach (PLAYER_MISSION mission in GlobalVars.PLAYER_missions)
            {
                if (mission.MISSIONkey == mission_key && !mission.MISSIONcomplete)
                {
                    string[] MISSIONDATA = mission.MISSIONdata.Split('#');
                    if (MISSIONDATA[0] == "RECOVER")
                    {
                        // If the crate is empty, the player is assumed to have looted it. The
                        // mission completes only if the ship now holds the full item count, which
                        // for RECOVER is item field 2 and count field 1.
                        if (target_object.GetComponent<CRATE>().CRATE_inventory.Count <= 0)
                        {
                            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1])))
                            {
                                mission.MISSIONcomplete = true;
                                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objective Complete", mission.MISSIONtitle);
                            }
                        }
                        else
                        {
                            // If the crate still holds the mission item, the data string is
                            // rebuilt with field 8 set to the remaining count, so
                            // createMissionObject refills a respawned crate with only that many.
                            // Only fields 0 to 7 are copied, so anything after field 8 would be
                            // lost.
                            if (target_object.GetComponent<CRATE>().CRATE_inventory[0].DBid == int.Parse(MISSIONDATA[2]))
                            {
                                int nqty = target_object.GetComponent<CRATE>().CRATE_inventory[0].DBqty;
                                mission.MISSIONdata = MISSIONDATA[0] + "#" + MISSIONDATA[1] + "#" + MISSIONDATA[2] + "#" + MISSIONDATA[3] + "#" + MISSIONDATA[4] + "#" + MISSIONDATA[5] + "#" + MISSIONDATA[6] + "#" + MISSIONDATA[7] + "#" + nqty.ToString();
                            }
                        }
                        // Any RECOVER mission with a matching key ends the search, whether or not
                        // it was completed.
                        break;
                    }
                    else if (MISSIONDATA[0] == "KILL_RECOVER")
                    {
                        // KILL_RECOVER keeps its item id in field 7 and its count in field 6, the
                        // reverse of RECOVER's order.
                        if (target_object.GetComponent<CRATE>().CRATE_inventory.Count <= 0)
                        {
                            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(Int32.Parse(MISSIONDATA[7]), Int32.Parse(MISSIONDATA[6])))
                            {
                                mission.MISSIONcomplete = true;
                                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("mission_obj_complete.png", "Mission Objective Complete", mission.MISSIONtitle);
                            }
                        }
                        else
                        {
                            if (target_object.GetComponent<CRATE>().CRATE_inventory[0].DBid == int.Parse(MISSIONDATA[7]))
                            {
                                int nqty = target_object.GetComponent<CRATE>().CRATE_inventory[0].DBqty;
                                mission.MISSIONdata = MISSIONDATA[0] + "#" + MISSIONDATA[1] + "#" + MISSIONDATA[2] + "#" + MISSIONDATA[3] + "#" + MISSIONDATA[4] + "#" + MISSIONDATA[5] + "#" + MISSIONDATA[6] + "#" + MISSIONDATA[7] + "#" + nqty.ToString();
                            }
                        }
                        break;
                    }
                }
            }
        }

        // The type is cleared after the mission box refresh, so the next call begins with no event
        // type unless one is set again.
        STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);
        CHECK_MISSION_TYPE = "";
    }

    /// <summary>
    /// Hands in at most one finished mission per call, at the player's current station. It finds
    /// the first mission in list order that meets its type's rules, removes any goods it requires,
    /// and increments that type's counter in PLAYER_stats. It then pays all rewards, shows the
    /// message box, logs the mission, removes it from the list and saves. Missions that cannot be
    /// handed in here are skipped, and the loop moves on to the next one.
    /// </summary>
    public void checkForCompleteMissions()
    {
        PLAYER_MISSION FOUND_MISSION = null;
        string factionname = "";
        string MISSIONREWARD = "";

        bool FOUND_IN_SHIP_CARGO = false;
        bool FOUND_IN_STORAGE = false;
        bool FOUND_IN_STORAGE_PARTIAL = false;
        int FOUND_IN_SHIP_PARTIAL = 0;

        // Set to true only when the player's current station is the hand-in station for the
        // mission being checked.
        bool ISST;
        found_complete_mission = false;
        foreach (PLAYER_MISSION mission_check in GlobalVars.PLAYER_missions)
        {
            string[] MISSIONDATA = mission_check.MISSIONdata.Split('#');
            // Goods missions are checked without looking at MISSIONcomplete. Having the goods at
            // the right station is enough.
            if (MISSIONDATA[0] == "TRANSPORT" || MISSIONDATA[0] == "COLLECT" || MISSIONDATA[0] == "DELIVERY")
            {
                FOUND_IN_SHIP_CARGO = false;
                FOUND_IN_STORAGE = false;
                FOUND_IN_STORAGE_PARTIAL = false;
                FOUND_IN_SHIP_PARTIAL = 0;
                // Goods are looked for in a fixed order: the full count in the ship, then the full
                // count in storage, then a split. For the split, the ship's partial amount is
                // taken and storage must cover the rest. For example, needing 100 with 30 aboard
                // and 70 stored succeeds, while needing 100 with 30 aboard and 60 stored fails and
                // the mission is skipped.
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])))
                {
                    FOUND_IN_SHIP_CARGO = true;
                } else if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])))
                {
                    FOUND_IN_STORAGE = true;
                } else  if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[2])) > 0)
                {
                    FOUND_IN_SHIP_PARTIAL = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[2]));
                    if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL))
                    {
                        FOUND_IN_STORAGE_PARTIAL = true;
                    }
                }
                // TRANSPORT is handed in at field 4, while COLLECT and DELIVERY are handed in at
                // field 3.
                ISST = false;
                if((MISSIONDATA[0] != "TRANSPORT" && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[3]) || (MISSIONDATA[0] == "TRANSPORT" && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[4]))
                {
                    ISST = true;
                }
                if (ISST)
                {
                    // The item is removed by adding a negative count to ship cargo. The split case
                    // removes the ship's partial amount plus the remainder from storage, together
                    // exactly the required count. Stats 29, 30 and 31 count TRANSPORT, COLLECT and
                    // DELIVERY hand-ins.
                    if (FOUND_IN_SHIP_CARGO)
                    {
                        FOUND_MISSION = mission_check;
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) * -1);
                        if (MISSIONDATA[0] == "TRANSPORT") { GlobalVars.PLAYER_stats[29].STATpoints += 1; }
                        if (MISSIONDATA[0] == "COLLECT") { GlobalVars.PLAYER_stats[30].STATpoints += 1; }
                        if (MISSIONDATA[0] == "DELIVERY") { GlobalVars.PLAYER_stats[31].STATpoints += 1; }
                        break;
                    }
                    else if (FOUND_IN_STORAGE)
                    {
                        FOUND_MISSION = mission_check;
                        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]));
                        if (MISSIONDATA[0] == "TRANSPORT") { GlobalVars.PLAYER_stats[29].STATpoints += 1; }
                        if (MISSIONDATA[0] == "COLLECT") { GlobalVars.PLAYER_stats[30].STATpoints += 1; }
                        if (MISSIONDATA[0] == "DELIVERY") { GlobalVars.PLAYER_stats[31].STATpoints += 1; }
                        break;
                    }
                    else if (FOUND_IN_STORAGE_PARTIAL)
                    {
                        FOUND_MISSION = mission_check;
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), FOUND_IN_SHIP_PARTIAL * -1);
                        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL);
                        if (MISSIONDATA[0] == "TRANSPORT") { GlobalVars.PLAYER_stats[29].STATpoints += 1; }
                        if (MISSIONDATA[0] == "COLLECT") { GlobalVars.PLAYER_stats[30].STATpoints += 1; }
                        if (MISSIONDATA[0] == "DELIVERY") { GlobalVars.PLAYER_stats[31].STATpoints += 1; }
                        break;
                    }
                }
            }
            // Scan missions need MISSIONcomplete from checkMissionObjectives, and they are handed
            // in at the return station in field 1.
            if (MISSIONDATA[0] == "SCAN_PILOT" || MISSIONDATA[0] == "SCAN_STRUCTURE")
            {
                if(GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1])
                {
                    if (mission_check.MISSIONcomplete)
                    {
                        FOUND_MISSION = mission_check;
                        GlobalVars.PLAYER_stats[32].STATpoints += 1;
                        break;
                    }
                }
            }
            // HARVEST needs both MISSIONcomplete and the gathered units, found with the same ship,
            // storage and split search, at the return station in field 4.
            if (MISSIONDATA[0] == "HARVEST")
            {
                if (mission_check.MISSIONcomplete)
                {
                    FOUND_IN_SHIP_CARGO = false;
                    FOUND_IN_STORAGE = false;
                    FOUND_IN_STORAGE_PARTIAL = false;
                    FOUND_IN_SHIP_PARTIAL = 0;
                    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])))
                    {
                        FOUND_IN_SHIP_CARGO = true;
                    }
                    else if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1])))
                    {
                        FOUND_IN_STORAGE = true;
                    }
                    else if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[2])) > 0)
                    {
                        FOUND_IN_SHIP_PARTIAL = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[2]));
                        if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL))
                        {
                            FOUND_IN_STORAGE_PARTIAL = true;
                        }
                    }
                    ISST = false;
                    if (GlobalVars.PLAYER_STATION_filename == MISSIONDATA[4])
                    {
                        ISST = true;
                    }
                    if (ISST)
                    {
                        if (FOUND_IN_SHIP_CARGO)
                        {
                            FOUND_MISSION = mission_check;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) * -1);
                            GlobalVars.PLAYER_stats[33].STATpoints += 1;
                            break;
                        }
                        else if (FOUND_IN_STORAGE)
                        {
                            FOUND_MISSION = mission_check;
                            MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]));
                            GlobalVars.PLAYER_stats[33].STATpoints += 1;
                            break;
                        }
                        else if (FOUND_IN_STORAGE_PARTIAL)
                        {
                            FOUND_MISSION = mission_check;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), FOUND_IN_SHIP_PARTIAL * -1);
                            MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL);
                            GlobalVars.PLAYER_stats[33].STATpoints += 1;
                            break;
                        }
                    }
                }
            }
            // An escort is handed in at the destination in field 2 once MISSIONobjective is 1,
            // which createMissionObject set at hire. MISSIONcomplete is not checked here. The ship
            // is then removed from the fleet.
            if (MISSIONDATA[0] == "ESCORT" && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[2] && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[2] && mission_check.MISSIONobjective == 1)
            {
                FOUND_MISSION = mission_check;
                GlobalVars.PLAYER_stats[34].STATpoints += 1;
                // The pilot panel is looked up by its scene name and its fleet box refreshed only
                // if it exists, since it may not be in the scene.
                GameObject PILOTPAN = GameObject.Find("panel_SHIP_PILOT");
                if (PILOTPAN != null)
                {
                    PILOTPAN.GetComponent<PANEL_pilot>().showFleetBox();
                }
                PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("escort_ship.png", "Mission Escort objectives complete.", "You have successfully escorted " + MISSIONDATA[3] + " to their destination.");
                // The hired escort is matched to the mission by the MISSION_key it was given at
                // hire.
                foreach (PLAYER_FLEET fp in GlobalVars.PLAYER_fleet)
                {
                    if (fp.FLEETgameobject.GetComponent<NPC_SHIP>().MISSION_key == mission_check.MISSIONkey)
                    {
                        // The entry is removed while the loop is still enumerating the list. The
                        // break straight after keeps the enumerator from advancing over the
                        // changed list, which would throw.
                        GlobalVars.PLAYER_fleet.Remove(fp);
                        string fn = fp.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_filename;
                        // The merc's saved ship text and image files are deleted from the save's
                        // ships folder. The ship object stays in the scene with its merc and
                        // mission flags cleared and its AI reset.
                        File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + fn + ".txt");
                        File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + fn + ".png");
                        fp.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_merc = false;
                        fp.FLEETgameobject.GetComponent<NPC_SHIP>().MISSION_npc = false;
                        fp.FLEETgameobject.GetComponent<NPC_SHIP>().resetAI();
                        break;
                    }
                }
                if (GlobalVars.PLAYER_isdocked)
                {
                    this.PANEL_station.GetComponent<PANEL_station>().showMercList();
                }
                // An escort hand-in ends the search without falling through to the later type
                // checks.
                break;
            }
            // RECOVER needs MISSIONcomplete and the player docked at the return station in field
            // 4. The goods search matches the goods missions, using field 2 as the item and field
            // 1 as the count.
            if (MISSIONDATA[0] == "RECOVER" && mission_check.MISSIONcomplete && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[4])
            {
                FOUND_IN_SHIP_CARGO = false;
                FOUND_IN_STORAGE = false;
                FOUND_IN_STORAGE_PARTIAL = false;
                FOUND_IN_SHIP_PARTIAL = 0;
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1])))
                {
                    FOUND_IN_SHIP_CARGO = true;
                }
                else if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1])))
                {
                    FOUND_IN_STORAGE = true;
                }
                else if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(int.Parse(MISSIONDATA[2])) > 0)
                {
                    FOUND_IN_SHIP_PARTIAL = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[2]));
                    if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[2]), Int32.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL))
                    {
                        FOUND_IN_STORAGE_PARTIAL = true;
                    }
                }
                if (FOUND_IN_SHIP_CARGO)
                {
                    FOUND_MISSION = mission_check;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) * -1);
                    GlobalVars.PLAYER_stats[35].STATpoints += 1;
                    break;
                }
                else if (FOUND_IN_STORAGE)
                {
                    FOUND_MISSION = mission_check;
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]));
                    GlobalVars.PLAYER_stats[35].STATpoints += 1;
                    break;
                }
                else if (FOUND_IN_STORAGE_PARTIAL)
                {
                    FOUND_MISSION = mission_check;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[2]), FOUND_IN_SHIP_PARTIAL * -1);
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[2]), int.Parse(MISSIONDATA[1]) - FOUND_IN_SHIP_PARTIAL);
                    GlobalVars.PLAYER_stats[35].STATpoints += 1;
                    break;
                }
            }
            // Kill and chat missions need only MISSIONcomplete at the return station in field 1,
            // with no goods. Each type adds to its own counter: 36 for KILL_PILOT, 45 for
            // KILL_RAIDERS and 42 for CHAT_PILOT.
            if (MISSIONDATA[0] == "KILL_PILOT" && mission_check.MISSIONcomplete && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1] && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1])
            {
                FOUND_MISSION = mission_check;
                GlobalVars.PLAYER_stats[36].STATpoints += 1;
                break;
            }
            // KILL_RECOVER also needs the looted goods, with item field 7 and count field 6,
            // searched in the same ship, storage and split order.
            if (MISSIONDATA[0] == "KILL_RECOVER" && mission_check.MISSIONcomplete && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1])
            {
                FOUND_IN_SHIP_CARGO = false;
                FOUND_IN_STORAGE = false;
                FOUND_IN_STORAGE_PARTIAL = false;
                FOUND_IN_SHIP_PARTIAL = 0;
                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipForCargo(Int32.Parse(MISSIONDATA[7]), Int32.Parse(MISSIONDATA[6])))
                {
                    FOUND_IN_SHIP_CARGO = true;
                }
                else if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[7]), Int32.Parse(MISSIONDATA[6])))
                {
                    FOUND_IN_STORAGE = true;
                }
                else if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[7])) > 0)
                {
                    FOUND_IN_SHIP_PARTIAL = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().checkShipCargoForQty(Int32.Parse(MISSIONDATA[7]));
                    if (MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().checkStorageForCargo(Int32.Parse(MISSIONDATA[7]), Int32.Parse(MISSIONDATA[6]) - FOUND_IN_SHIP_PARTIAL))
                    {
                        FOUND_IN_STORAGE_PARTIAL = true;
                    }
                }
                if (FOUND_IN_SHIP_CARGO)
                {
                    FOUND_MISSION = mission_check;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[7]), int.Parse(MISSIONDATA[6]) * -1);
                    GlobalVars.PLAYER_stats[37].STATpoints += 1;
                    break;
                }
                else if (FOUND_IN_STORAGE)
                {
                    FOUND_MISSION = mission_check;
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[7]), int.Parse(MISSIONDATA[6]));
                    GlobalVars.PLAYER_stats[37].STATpoints += 1;
                    break;
                }
                else if (FOUND_IN_STORAGE_PARTIAL)
                {
                    FOUND_MISSION = mission_check;
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(int.Parse(MISSIONDATA[7]), FOUND_IN_SHIP_PARTIAL * -1);
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().removeSoldCargo(int.Parse(MISSIONDATA[7]), int.Parse(MISSIONDATA[6]) - FOUND_IN_SHIP_PARTIAL);
                    GlobalVars.PLAYER_stats[37].STATpoints += 1;
                    break;
                }
            }
            if (MISSIONDATA[0] == "KILL_RAIDERS" && mission_check.MISSIONcomplete && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1] && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1])
            {
                FOUND_MISSION = mission_check;
                GlobalVars.PLAYER_stats[45].STATpoints += 1;
                break;
            }
            if(MISSIONDATA[0] == "CHAT_PILOT" && mission_check.MISSIONcomplete && GlobalVars.PLAYER_STATION_filename == MISSIONDATA[1])
            {
                FOUND_MISSION = mission_check;
                GlobalVars.PLAYER_stats[42].STATpoints += 1;
                break;
            }
        }
        // Rewards are applied once, for the single mission the loop picked. Each reward adds a
        // sentence to MISSIONREWARD, which ends up in the message box body.
        if (FOUND_MISSION != null)
        {
            string[] MISSIONDATA = FOUND_MISSION.MISSIONdata.Split('#');
            if (FOUND_MISSION.MISSIONpay > 0)
            {
                GlobalVars.PLAYER_credits += FOUND_MISSION.MISSIONpay;
                MISSIONREWARD = "As payment for completing this mission, you have received <color='lime'>" + FOUND_MISSION.MISSIONpay.ToString("n0") + " credits. </color>";
            }
            // COLLECT also pays back the goods at the database base price. For example, 100 units
            // at a base price of 12 adds 1,200 credits on top of the mission pay.
            if (MISSIONDATA[0] == "COLLECT")
            {
                int qty = Int32.Parse(MISSIONDATA[1]);
                int itemid = Int32.Parse(MISSIONDATA[2]);
                // get price of good
                float value = GlobalDatabase.DBITEMS[itemid].DBbaseprice;
                // calculate value
                float total = qty * value;
                // add credits to bank
                GlobalVars.PLAYER_credits += total;
                // inform player
                MISSIONREWARD += "You have been reimbursed for the items you have collected, " + total.ToString("n0") + " credits. ";
            }
            float credback = 0;
            // A quarter of the mission's cvalue is paid back as a returned deposit. A cvalue of
            // 8,000 returns 2,000 credits, and a cvalue of 0 or less returns nothing.
            if (FOUND_MISSION.MISSIONcvalue > 0)
            {
                credback = FOUND_MISSION.MISSIONcvalue * 0.25f;
                GlobalVars.PLAYER_credits += credback;
                MISSIONREWARD += "Your Insurance Deposit for this mission has been returned." + "<color='yellow'> " + credback.ToString("n0") + " credits</color> have been returned to your account. ";
            }
            // Skill points come from the mission's database entry looked up by MISSIONid. The same
            // amount is added to stat 51.
            if(GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONskillpoints > 0)
            {
                GlobalVars.PLAYER_skill_points += GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONskillpoints;
                MISSIONREWARD += "A bonus of <color='cyan'>" + GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONskillpoints.ToString() + " skill points</color> have been awarded. ";
                GlobalVars.PLAYER_stats[51].STATpoints += GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONskillpoints;
            }
            // A positive MISSIONitemid adds one unit of that item to ship cargo as a gift.
            if(GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONitemid > 0)
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONitemid, 1);
                MISSIONREWARD += "A gift has been awarded, and delievered to your cargo bay. ";
            }
            // The faction score changes by the database value. The message always shows a "+"
            // before the value as formatted.
            factionname = GlobalVars.PLAYER_factions[FOUND_MISSION.MISSIONfactionid].FACTIONname;
            GlobalVars.PLAYER_factions[FOUND_MISSION.MISSIONfactionid].FACTIONscore += GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONfactionadjust;
            MISSIONREWARD += "Your standing with " + factionname + " has been adjusted by +" + GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONfactionadjust.ToString("F1") + " points. ";
            // Stat 26 counts handed-in missions, and generateNewMission divides it by 10 to raise
            // the mission level on offer.
            GlobalVars.PLAYER_stats[26].STATpoints += 1;
            // Experience is 500 per mission level, so a level 3 mission grants 1,500 XP.
            float xpearned = GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONlevel * 500;
            GlobalVars.PLAYER_xp += xpearned;
            MISSIONREWARD += "You have gained " + xpearned.ToString("n0") + " experience points. " + "\n";
            MAIN_gui.UI_PANEL[14].GetComponent<PANEL_pilot>().skillpoint_bonus_mission += 0.2f;
            GameObject MSGBOXPAN = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            MSGBOXPAN.SetActive(true);
            MSGBOXPAN.GetComponent<PANEL_msgbox>().MSGBOX_title.text = factionname + " Contract Mission Complete.";
            MSGBOXPAN.GetComponent<PANEL_msgbox>().MSGBOX_body.text = FOUND_MISSION.MISSIONtitle + "\n\n" + MISSIONREWARD;
            MSGBOXPAN.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONimage;
            MSGBOXPAN.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MISSION";
            MSGBOXPAN.GetComponent<PANEL_msgbox>().updateMsg();
            // Titles are cut to 25 characters for the log, and "..." is added in every case. A
            // 40-character title becomes its first 25 characters plus "...", and a 10-character
            // title keeps all 10 followed by "...".
            string shorttitle = FOUND_MISSION.MISSIONtitle.Length > 25 ? FOUND_MISSION.MISSIONtitle.Substring(0, 25) : FOUND_MISSION.MISSIONtitle;
            this.PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("COMPLETED", GlobalDatabase.DBMISSIONS[FOUND_MISSION.MISSIONid].MISSIONtype, shorttitle + "...", FOUND_MISSION.MISSIONpay.ToString("n0"), this.PANEL_station.GetComponent<PANEL_station>().txt_station_name.text);
            // A scripted follow-up opens only when both a script file and a positive script id are
            // set on the mission.
            if(FOUND_MISSION.MISSIONscript != "" && FOUND_MISSION.MISSIONscriptid > 0)
            {
                MAIN_scripting.GO.GetComponent<MAIN_scripting>().openStationDialogBox("",1,"","",FOUND_MISSION.MISSIONscript,FOUND_MISSION.MISSIONscriptid);
            }
            // The mission is removed after the loop has finished, so the list is not changed while
            // it is being enumerated.
            GlobalVars.PLAYER_missions.Remove(FOUND_MISSION);
            FOUND_MISSION = null;
            // Player data and active ship data are saved straight away, so the changed credits,
            // cargo and mission list are written to disk.
            MAIN_vars.GO.GetComponent<MAIN_vars>().savePlayerData();
            MAIN_vars.GO.GetComponent<MAIN_vars>().saveActiveShipData();
            found_complete_mission = true;
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(9);
        }
        if (found_complete_mission)
        {
            found_complete_mission = false;
        }
        PILOT_panel.GetComponent<PANEL_pilot>().levelup_check_timer = -1;
        STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);
    }


    /// <summary>
    /// Runs checkForCompleteMissions again after one second through Invoke, which finds the method
    /// by its name. Renaming that method would quietly stop this delayed call from working.
    /// </summary>
    public void recheckMissions()
    {
        Invoke("checkForCompleteMissions", 1f);
    }

    /// <summary>
    /// Builds one mission as a ';'-separated record:
    /// "MISSION;id;time;key;data;title;faction;desc;pay;jumpbonus". The data field uses the '#'
    /// layout the other methods read. It returns "error" when a chosen place is rejected or
    /// missing, or when the pay is out of range. The pre_ arguments force a mission id, key,
    /// faction or current station, and a positive pre_mission_id skips the same-place and pay
    /// checks.
    /// </summary>
    public string generateNewMission(string pre_station_filename, int pre_mission_id, int pre_mission_key, int pre_faction)
    {
        // basic data
        string OUTPUT_DATA = "";
        string DEST = "";
        string SRC = "";
        string STATION_S = "";
        string STATION_D = "";
        string SECTOR_S = "";
        string SECTOR_D = "";
        int DEST_ID = 0;
        int SRC_ID = 0;
        string MISSIONTITLE = "";
        string MISSIONDESC = "";
        float PAY = 100f;
        string NPC_SHIP = "";
        string FACTION_NAME = "";
        int MISSION_FACTION = -1;
        string MISSION_NAME = "";
        string MISSION_NAME_NT = "";
        float valueitem = 0f;
        // The mission level cap rises with the sandbox setting and with stat 26. For example, a
        // setting of 2 and 34 handed-in missions gives 3 + round(3.4) = 6.
        int level = UnityEngine.Mathf.RoundToInt(GlobalVars.SANDBOX_missions_available + 1) + UnityEngine.Mathf.RoundToInt(GlobalVars.PLAYER_stats[26].STATpoints / 10);
        List<DATABASE_MISSION> AVAILABLE_MISSIONS = new List<DATABASE_MISSION>();
        // Every non-null database mission at or below the cap, except class "Special", can be
        // drawn at random. Each is copied from its raw data rather than referenced.
        for (int i = 0; i <= GlobalDatabase.DBMISSIONS.Length - 1; i++)
        {
            if (GlobalDatabase.DBMISSIONS[i] != null)
            {
                if (GlobalDatabase.DBMISSIONS[i].MISSIONlevel <= level && GlobalDatabase.DBMISSIONS[i].MISSIONclass != "Special")
                {
                    AVAILABLE_MISSIONS.Add(new DATABASE_MISSION(GlobalDatabase.DBMISSIONS[i].MISSIONrawdata));
                }
            }
        }
        int mission_count = AVAILABLE_MISSIONS.Count;
        // Picks a random entry from the list. Random.Range with integers excludes the upper bound,
        // so any index from 0 to Count-1 can be chosen.
        int mission_random = Random.Range(0, mission_count);
        int rand_mission = AVAILABLE_MISSIONS[mission_random].MISSIONid;
        string[] MISSREQ = new string[20];
        // A valid forced id replaces the random choice. Its requirement string, split on '#', then
        // decides the type and the fixed or "random" value of each field.
        if (pre_mission_id > 0 && GlobalDatabase.DBMISSIONS[pre_mission_id] != null)
        {
            rand_mission = pre_mission_id;
            MISSREQ = GlobalDatabase.DBMISSIONS[pre_mission_id].MISSIONrequirements.Split('#');
        }
        else
        {
            MISSREQ = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONrequirements.Split('#');
        }
        // Collects candidate station files. Field 1 of each underscore-separated file name, before
        // the extension, is read as the sector id.
        string SPATH = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
        DirectoryInfo DI = new DirectoryInfo(SPATH);
        FileInfo[] LOCATIONS = DI.GetFiles("*.txt");
        List<string> sectors = new List<string>();
        foreach (FileInfo LOCATION in LOCATIONS)
        {
            int int_sector = Int32.Parse(Path.GetFileName(LOCATION.Name).Split('.')[0].Split('_')[1]);
            bool sectorfound = false;
            if(GlobalDatabase.SECITEMS[int_sector].SECexplored == true)
            {
                sectorfound = true;
            }
            else
            {
                // 25% chance to randomly explore now
                int chancerr = Random.Range(0, 100);
                // For an unexplored sector, chancerr values 76 to 99 out of 0 to 99 allow a check
                // of its neighbours. The station is kept if any neighbour is explored, and
                // otherwise it is dropped.
                if (chancerr > 75)
                {
                    // but could still check neighbors
                    string[] nsectors = GlobalDatabase.SECITEMS[int_sector].SECneighbors.Split(',');
                    foreach (string s in nsectors)
                    {
                        int ss = Int32.Parse(s);
                        if(GlobalDatabase.SECITEMS[ss].SECexplored == true)
                        {
                            sectorfound = true;
                            // just one as chance
                            break;
                        }
                    }
                }
            }
            if(sectorfound == true)
            {
                sectors.Add(Path.GetFileName(LOCATION.Name));
            }
        }

        // The same explored or neighbour test is applied to sector files. These names have the
        // form "sector_N.txt", and sectors2 supplies the target sectors for most mission types.
        string SPATH2 = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
        DirectoryInfo DI2 = new DirectoryInfo(SPATH2);
        FileInfo[] LOCATIONS2 = DI2.GetFiles("*.txt");
        List<string> sectors2 = new List<string>();
        foreach (FileInfo LOCATION in LOCATIONS2)
        {
            int int_sector = Int32.Parse(Path.GetFileName(LOCATION.Name).Split('.')[0].Split('_')[1]);
            bool sectorfound = false;
            if (GlobalDatabase.SECITEMS[int_sector].SECexplored == true)
            {
                sectorfound = true;
            }
            else
            {
                // 25% chance to randomly explore now
                int chancerr = Random.Range(0, 100);
                if (chancerr > 75)
                {
                    // but could still check neighbors
                    string[] nsectors = GlobalDatabase.SECITEMS[int_sector].SECneighbors.Split(',');
                    foreach (string s in nsectors)
                    {
                        int ss = Int32.Parse(s);
                        if (GlobalDatabase.SECITEMS[ss].SECexplored == true)
                        {
                            sectorfound = true;
                            // just one as chance
                            break;
                        }
                    }
                }
            }
            if (sectorfound == true)
            {
                sectors2.Add(Path.GetFileName(LOCATION.Name));
            }
        }

        List<DATABASE_ITEM> ITEMS = new List<DATABASE_ITEM>();

        // Scans item ids 0 to 3,999 for goods that can be chosen at random, leaving out ammo,
        // usable items and fuel.
        for (int i = 0; i < 4000; i++)
        {
            if (GlobalDatabase.DBITEMS[i] != null)
            {
                if (GlobalDatabase.DBITEMS[i].DBtype != "Ammo" && GlobalDatabase.DBITEMS[i].DBclass != "Usable" && GlobalDatabase.DBITEMS[i].DBsubclass != "Fuel")
                {
                    // Add all items except ammo, usables and fuel to list
                    ITEMS.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[i].DBrawdata, 1, 1, ""));
                }
            }
        }

        // GENERATE LIST OF SHIPS
        DirectoryInfo SHIP2 = new DirectoryInfo(Application.dataPath + "/MOD/ships_npc/");
        // NPC ship choices are the .txt file names in the ships_npc folder, with everything after
        // the first dot removed.
        FileInfo[] SHIPS2 = SHIP2.GetFiles("*.txt");
        List<string> NPC_SHIPS2 = new List<string>();
        foreach (FileInfo HULL in SHIPS2)
        {
            string[] HD = HULL.Name.Split('.');
            NPC_SHIPS2.Add(HD[0]);
        }
        // OUTPUT MISSION HEADER
        int random_mission_key = Random.Range(100000, 999999);
        // A random key falls between 100,000 and 999,998. A positive pre_mission_key replaces it
        // so that a rebuilt mission keeps its key.
        if(pre_mission_key > 0)
        {
            random_mission_key = pre_mission_key;
        }
        // Both names start empty in this method, so a generated pilot name and a generated contact
        // name are always produced here.
        if (MISSION_NAME == "" || MISSION_NAME == "random")
        {
            MISSION_NAME = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().nameGenerator("npc_name");
        }
        if (MISSION_NAME_NT == "" || MISSION_NAME_NT == "random")
        {
            MISSION_NAME_NT = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().nameGenerator("npc_name_nt");
        }
        // With no forced faction, any faction index can be drawn. A forced faction may instead
        // pass to a child faction whose parent id is pre_faction + 1, about one time in four for
        // each child checked, with the first success taken.
        if (pre_faction < 0)
        {
            MISSION_FACTION = Random.Range(0, GlobalVars.PLAYER_factions.Count);
        } else
        {
            MISSION_FACTION = pre_faction;
            foreach (PLAYER_FACTION f in GlobalVars.PLAYER_factions)
            {
                if (f.FACTIONparentid == pre_faction + 1 && Random.Range(0f, 100f) >= 75f)
                {
                    MISSION_FACTION = (f.FACTIONid - 1);
                    break;
                }
            }
        }
        if (FACTION_NAME == "") { FACTION_NAME = GlobalVars.PLAYER_factions[MISSION_FACTION].FACTIONname; }
        // Delivery => Collect => Transport
        if (MISSREQ[0] == "DELIVERY" || MISSREQ[0] == "COLLECT" || MISSREQ[0] == "TRANSPORT" )
        {
            // For goods missions, requirement fields 1 to 4 give the count, item, destination
            // station and source station. Any of them can be "random".
            if (MISSREQ[3] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                DEST = sectors[rand_sector];
            }
            else
            {
                DEST = MISSREQ[3];
            }
            if (MISSREQ[4] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                SRC = sectors[rand_sector];
            }
            else
            {
                SRC = MISSREQ[4];
            }
            // check if destination and source are same
            if(pre_mission_id <= 0)
            {
                // Unless the mission id is forced, a mission is rejected if both ends are the same
                // station or either end is the station passed in.
                if (DEST == SRC || DEST == pre_station_filename || SRC == pre_station_filename)
                {
                    // try again
                    return "error";
                }
            }
            if (!File.Exists(SPATH + DEST))
            {
                // skip this, not found, try again
                return "error";
            }
            if (!File.Exists(SPATH + SRC))
            {
                // skip this, not found, try again
                return "error";
            }
            // Each station file is scanned for its first "STATION;name;..." line. STATION_S takes
            // its name from DEST and STATION_D from SRC, and a file without that line leaves the
            // name empty.
            string[] DESTS = File.ReadAllLines(SPATH + DEST);
            string[] SRCS = File.ReadAllLines(SPATH + SRC);
            foreach (string LINE in DESTS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_D = R[2];
                        break;
                    }
                }
            }
            int ITEM_ID = 0;
            if (MISSREQ[2] == "random")
            {
                int rand_goods = Random.Range(0, ITEMS.Count);
                ITEM_ID = ITEMS[rand_goods].DBid;
            }
            else
            {
                ITEM_ID = Int32.Parse(MISSREQ[2]);
            }
            int ITEM_QTY = 0;
            if (MISSREQ[1] == "random")
            {
                // A random count is drawn from 100 to 999.
                ITEM_QTY = Random.Range(100, 1000);
            }
            else
            {
                ITEM_QTY = Int32.Parse(MISSREQ[1]);
            }
            // Units are the count divided by the item size, clamped to 1 to 1,000, plus one. A
            // count of 500 with size 4 gives 1 + 125 = 126 units, valued at 126 times the base
            // price for the deposit cap check.
            float ib = Mathf.Clamp(GlobalDatabase.DBITEMS[ITEM_ID].DBsize, 1, 1000);
            int total_units = 1 + Mathf.RoundToInt(ITEM_QTY / ib);
            valueitem = total_units * GlobalDatabase.DBITEMS[ITEM_ID].DBbaseprice;
            string ITEM = GlobalDatabase.DBITEMS[ITEM_ID].DBname;
            int DEST_SECTOR = Int32.Parse(DEST.Split('.')[0].Split('_')[1]);
            int SRC_SECTOR = Int32.Parse(SRC.Split('.')[0].Split('_')[1]);
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            SECTOR_S = GlobalDatabase.SECITEMS[DEST_SECTOR].SECname;
            SECTOR_D = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
            MISSIONTITLE = MISSIONTITLE.Replace("(QTY)", total_units.ToString());
            MISSIONTITLE = MISSIONTITLE.Replace("(ITEM)", ITEM);
            MISSIONTITLE = MISSIONTITLE.Replace("(STATION_1)", STATION_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(STATION_2)", STATION_D);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_2)", SECTOR_D);
            MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
            MISSIONDESC = MISSIONDESC.Replace("(QTY)", total_units.ToString());
            MISSIONDESC = MISSIONDESC.Replace("(ITEM)", ITEM);
            MISSIONDESC = MISSIONDESC.Replace("(STATION_1)", STATION_S);
            MISSIONDESC = MISSIONDESC.Replace("(STATION_2)", STATION_D);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_2)", SECTOR_D);
            MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
            MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
            // The data layout written here is type#units#item#DEST#SRC with four "null" fields
            // after it. Field 8 is the slot that crate progress overwrites later. The <MISSIONPAY>
            // and <JUMPBONUS> markers are filled in after the pay is calculated.
            OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + total_units.ToString() 
                + "#" + ITEM_ID.ToString() + "#" + DEST + "#" + SRC + "#null#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
        }
        // SCAN_STRUCTURE => SCAN_PILOT => KILL_PILOT => KILL_RECOVER => KILL_RAIDERS
        if (MISSREQ[0] == "SCAN_PILOT" || MISSREQ[0] == "SCAN_STRUCTURE" || MISSREQ[0] == "KILL_PILOT" || 
            MISSREQ[0] == "KILL_RECOVER" || MISSREQ[0] == "KILL_RAIDERS")
        {
            // Scan, kill and raider missions take their return station from requirement field 1
            // and their target sector from field 2. The target sector comes from the sector file
            // list.
            string SRC_SECTORs = "";
            if (MISSREQ[1] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                SRC_SECTORs = sectors[rand_sector];
            }
            else
            {
                SRC_SECTORs = MISSREQ[1];
            }
            int SRC_SECTOR = Int32.Parse(SRC_SECTORs.Split('.')[0].Split('_')[1]);
            int DEST_SECTOR = 0;
            string DEST_SECTORs = "";
            if (MISSREQ[2] == "random")
            {
                // DEST_SECTOR is only an index into sectors2 at this point. DEST_ID is set to the
                // parsed sector number further down.
                DEST_SECTOR = UnityEngine.Random.Range(0, sectors2.Count - 1);
                DEST_SECTORs = sectors2[DEST_SECTOR];
            }
            else
            {
                DEST_SECTORs = MISSREQ[2];
            }
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            // Removing "sector_" and ".txt" leaves the sector number. A fixed name that does not
            // reduce to a number rejects the mission.
            string SECTOR_NUMBER = DEST_SECTORs.Replace("sector_", "").Replace(".txt", "");
            int SECTOR_ID = -1;
            if(int.TryParse(SECTOR_NUMBER, out SECTOR_ID) == false)
            {
                return "error";
            }
            // Unless the mission id is forced, the target sector must differ from the return
            // sector, and neither may be the sector the player is in now.
            if (pre_mission_id <= 0)
            {
                // check if destination and source are same
                if (SECTOR_ID == SRC_SECTOR || SECTOR_ID == GlobalVars.SECTOR_id || SRC_SECTOR == GlobalVars.SECTOR_id)
                {
                    // try again
                    return "error";
                }
            }
            DEST_ID = SECTOR_ID;
            SECTOR_S = GlobalDatabase.SECITEMS[SECTOR_ID].SECname;
            string RETURN_SECTOR = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            STATION_S = "";
            // station name
            if (!File.Exists(SPATH + SRC_SECTORs))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] SRCS = File.ReadAllLines(SPATH + SRC_SECTORs);
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            // pilot mission data
            string SPILOT = "";
            int SLEVEL = 1;
            // Pilot types take requirement fields 3 to 5 as name, ship file and level. A random
            // level is 1 to 24, and a random ship comes from the NPC ship list.
            if (MISSREQ[0] == "SCAN_PILOT" || MISSREQ[0] == "KILL_PILOT" || MISSREQ[0] == "KILL_RECOVER")
            {
                if (MISSREQ[3] == "random") { MISSION_NAME = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>().nameGenerator("npc_name"); } else { MISSION_NAME = MISSREQ[3]; }
                if (MISSREQ[4] == "random") { SPILOT = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { SPILOT = MISSREQ[4]; }
                if (MISSREQ[5] == "random") { SLEVEL = Random.Range(1, 25); } else { SLEVEL = Int32.Parse(MISSREQ[5]); }
            }
            // structure mission data
            string RSTRUCT = "";
            string S_NAME = "";
            int STRUCTLEVEL = 1;
            if (MISSREQ[0] == "SCAN_STRUCTURE")
            {
                // A random structure is drawn from the fixed file list, and its display name is
                // read from that file's "STRUCTURE;name;..." line. A fixed structure file leaves
                // S_NAME empty, so "(STRUCTURE)" is replaced with nothing.
                if (MISSREQ[4] == "random")
                {
                    List<string> STRUCTURES = new List<string>();
                    STRUCTURES.Clear();
                    STRUCTURES.Add("structure_dock_1.txt");
                    STRUCTURES.Add("structure_energy_gen_1.txt");
                    STRUCTURES.Add("structure_farm_1.txt");
                    STRUCTURES.Add("structure_gun_platform_1.txt");
                    STRUCTURES.Add("structure_habitat_1.txt");
                    STRUCTURES.Add("structure_machine_1.txt");
                    STRUCTURES.Add("structure_medical_1.txt");
                    STRUCTURES.Add("structure_office_1.txt");
                    STRUCTURES.Add("structure_raider_hideout.txt");
                    STRUCTURES.Add("structure_recon_1.txt");
                    STRUCTURES.Add("structure_storage_1.txt");
                    string SPATH3 = Application.dataPath + "/MOD/structures/";
                    RSTRUCT = STRUCTURES[Random.Range(0, STRUCTURES.Count)];
                    string[] SCANSTATION = File.ReadAllLines(SPATH3 + RSTRUCT);
                    foreach (string LINE in SCANSTATION)
                    {
                        string[] R = LINE.Split(';');
                        if (R[0] == "STRUCTURE")
                        {
                            if (R[1] == "name")
                            {
                                S_NAME = R[2];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    RSTRUCT = MISSREQ[4];
                }
            }
            MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
            MISSIONTITLE = MISSIONTITLE.Replace("(PILOT)", MISSION_NAME);
            MISSIONTITLE = MISSIONTITLE.Replace("(STRUCTURE)", S_NAME);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_STATION)", STATION_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
            MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
            MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(PILOT)", MISSION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(STRUCTURE)", S_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONDESC = MISSIONDESC.Replace("(RETURN_STATION)", STATION_S);
            MISSIONDESC = MISSIONDESC.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
            MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
            // All these records share fields 1 to 5 (return station, target sector, name, ship or
            // structure file, level), matching what createMissionObject reads.
            if (MISSREQ[0] == "SCAN_PILOT")
            {
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC_SECTORs + "#" + DEST_SECTORs + "#" + MISSION_NAME + "#" + SPILOT
                    + "#" + SLEVEL.ToString() +"#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
            if (MISSREQ[0] == "SCAN_STRUCTURE")
            {
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC_SECTORs + "#" + DEST_SECTORs + "#" + S_NAME + "#" + RSTRUCT
                    + "#" + STRUCTLEVEL.ToString() +"#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
            if (MISSREQ[0] == "KILL_PILOT")
            {
                // Requirement field 6 is copied into data field 6, where createMissionObject looks
                // for "is_hostile" or "is_raider".
                string KILLDATA = MISSREQ[6];
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC_SECTORs + "#" + DEST_SECTORs + "#" + MISSION_NAME + "#" + SPILOT
                    + "#" + SLEVEL.ToString() + "#" + KILLDATA + "#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
            if (MISSREQ[0] == "KILL_RECOVER")
            {
                // The item to recover comes from requirement field 7 and the amount from field 6.
                // A random amount is 10 to 99.
                int RESOURCEID = 1;
                if (MISSREQ[7] == "random")
                {
                    int rand_goods = Random.Range(0, ITEMS.Count);
                    RESOURCEID = ITEMS[rand_goods].DBid;
                }
                else
                {
                    RESOURCEID = Int32.Parse(MISSREQ[7]);
                }
                string RESOURCENAME = "";
                RESOURCENAME = GlobalDatabase.DBITEMS[RESOURCEID].DBname;
                int RESOURCEQTY = 0;
                if (MISSREQ[6] == "random") { RESOURCEQTY = Random.Range(10, 100); } else { RESOURCEQTY = Int32.Parse(MISSREQ[6]); }
                // The amount becomes units of the item size: 60 with size 4 gives 15. A result
                // below 1 is raised to 1.
                int total_units = Mathf.RoundToInt(RESOURCEQTY / GlobalDatabase.DBITEMS[RESOURCEID].DBsize);
                if (total_units < 1) { total_units = 1; }
                valueitem = (total_units * GlobalDatabase.DBITEMS[RESOURCEID].DBbaseprice);
                MISSIONTITLE = MISSIONTITLE.Replace("(QTY)", total_units.ToString());
                MISSIONTITLE = MISSIONTITLE.Replace("(ITEM)", RESOURCENAME);
                MISSIONDESC = MISSIONDESC.Replace("(QTY)", total_units.ToString());
                MISSIONDESC = MISSIONDESC.Replace("(ITEM)", RESOURCENAME);
                // Units go in data field 6 and the item id in field 7, which is where
                // checkMissionObjectives and checkForCompleteMissions read them.
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC_SECTORs + "#" + DEST_SECTORs + "#" + MISSION_NAME + "#" + SPILOT
                    + "#" + SLEVEL.ToString() + "#" + total_units.ToString() + "#" + RESOURCEID.ToString() + "#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
            if (MISSREQ[0] == "KILL_RAIDERS")
            {
                // A fixed bound N in field 3 gives 1 to N-1 raiders, and "random" gives 1 to 9. A
                // random level is 1 to 24.
                int RAIDERS_QTY = 1;
                if (MISSREQ[3] == "random") { RAIDERS_QTY = Random.Range(1, 10); } else { RAIDERS_QTY = Random.Range(1, Int32.Parse(MISSREQ[3])); }
                if (MISSREQ[4] == "random") { SLEVEL = Random.Range(1, 25); } else { SLEVEL = Int32.Parse(MISSREQ[4]); }
                string RAIDER_1 = "null";
                string RAIDER_2 = "null";
                string RAIDER_3 = "null";
                string RAIDER_4 = "null";
                // Requirement fields 5 to 8 give the ship files for raiders one to four. A random
                // slot is filled from the NPC ship list only while the raider count reaches that
                // slot.
                if (RAIDERS_QTY > 0 && MISSREQ[5] == "random") { RAIDER_1 = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { RAIDER_1 = MISSREQ[5]; }
                if (RAIDERS_QTY > 1 && MISSREQ[6] == "random") { RAIDER_2 = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { RAIDER_2 = MISSREQ[6]; }
                if (RAIDERS_QTY > 2 && MISSREQ[7] == "random") { RAIDER_3 = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { RAIDER_3 = MISSREQ[7]; }
                if (RAIDERS_QTY > 3 && MISSREQ[8] == "random") { RAIDER_4 = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { RAIDER_4 = MISSREQ[8]; }
                MISSIONTITLE = MISSIONTITLE.Replace("(QTY_RAIDERS)", RAIDERS_QTY.ToString());
                MISSIONTITLE = MISSIONTITLE.Replace("(LVL_RAIDERS)", SLEVEL.ToString());
                MISSIONDESC = MISSIONDESC.Replace("(QTY_RAIDERS)", RAIDERS_QTY.ToString());
                MISSIONDESC = MISSIONDESC.Replace("(LVL_RAIDERS)", SLEVEL.ToString());
                // Data fields 3 and 4 hold the raider count and level bound, and fields 5 to 8
                // hold the ship files that createMissionObject uses in rotation.
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC_SECTORs + "#" + DEST_SECTORs + "#" + RAIDERS_QTY.ToString()
                    + "#" + SLEVEL.ToString() + "#" + RAIDER_1 + "#" + RAIDER_2 + "#" + RAIDER_3 + "#" + RAIDER_4 + ";" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
        }
        // resource mission
        if (MISSREQ[0] == "HARVEST")
        {
            // HARVEST uses requirement field 4 for the return station and field 3 for the target
            // sector, the reverse of the scan types' order.
            string SRC_SECTORs = "";
            if (MISSREQ[4] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                SRC_SECTORs = sectors[rand_sector];
            }
            else
            {
                SRC_SECTORs = MISSREQ[4];
            }
            int SRC_SECTOR = Int32.Parse(SRC_SECTORs.Split('.')[0].Split('_')[1]);
            int DEST_SECTOR = 0;
            string DEST_SECTORs = "";
            if (MISSREQ[3] == "random")
            {
                DEST_SECTOR = UnityEngine.Random.Range(0, sectors2.Count - 1);
                DEST_SECTORs = sectors2[DEST_SECTOR];
            }
            else
            {
                DEST_SECTORs = MISSREQ[3];
            }
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            int DEST_SECTOR_2 = 0;
            DEST_SECTOR_2 = Int32.Parse(DEST_SECTORs.Split('.')[0].Split('_')[1]);
            DEST_ID = DEST_SECTOR_2;
            // The target sector's SEClvl sets which resource is drawn when the resource is random.
            float sector_threat = GlobalDatabase.SECITEMS[DEST_SECTOR_2].SEClvl;
            SECTOR_S = GlobalDatabase.SECITEMS[DEST_SECTOR_2].SECname;
            string RETURN_SECTOR = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            STATION_S = "";
            // station name
            if (!File.Exists(SPATH + SRC_SECTORs))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] SRCS = File.ReadAllLines(SPATH + SRC_SECTORs);
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            // harvest mission resource data
            if (MISSREQ[0] == "HARVEST")
            {
                int RESOURCEID = 1;
                if (MISSREQ[2] == "random")
                {
                    // A random resource id is 10 minus the rounded threat level, kept between 1
                    // and 10. A threat of 3 gives id 7, and a threat of 12 gives id 1.
                    RESOURCEID = Mathf.Clamp(10 - Mathf.RoundToInt(sector_threat), 1, 10);
                }
                else
                {
                    RESOURCEID = Int32.Parse(MISSREQ[2]);
                }
                string RESOURCENAME = "";
                RESOURCENAME = GlobalDatabase.DBITEMS[RESOURCEID].DBname;
                int RESOURCEQTY = 50;
                // A random amount is 50 to 249. A fixed N gives N/2 to N-1, so N = 200 yields 100
                // to 199 units, with no division by item size.
                if (MISSREQ[1] == "random") { RESOURCEQTY = Random.Range(50, 250); } else { RESOURCEQTY = Random.Range((Int32.Parse(MISSREQ[1]) / 2), Int32.Parse(MISSREQ[1])); }
                int total_units = RESOURCEQTY;
                if (total_units < 1) { total_units = 1; }
                valueitem = (total_units * GlobalDatabase.DBITEMS[RESOURCEID].DBbaseprice);
                MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
                MISSIONTITLE = MISSIONTITLE.Replace("(QTY)", total_units.ToString());
                MISSIONTITLE = MISSIONTITLE.Replace("(RESOURCE_NAME)", RESOURCENAME);
                MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
                MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_STATION)", STATION_S);
                MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
                MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
                MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
                MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
                MISSIONDESC = MISSIONDESC.Replace("(QTY)", total_units.ToString());
                MISSIONDESC = MISSIONDESC.Replace("(RESOURCE_NAME)", RESOURCENAME);
                MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
                MISSIONDESC = MISSIONDESC.Replace("(RETURN_STATION)", STATION_S);
                MISSIONDESC = MISSIONDESC.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
                // Written as HARVEST#units#resource#target sector#return station, matching the
                // fields createMissionObject and checkForCompleteMissions read.
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";HARVEST#" + total_units.ToString()
                    + "#" + RESOURCEID.ToString() + "#" + DEST_SECTORs + "#" + SRC_SECTORs + "#null#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
        }
        // ESCORT
        if (MISSREQ[0] == "ESCORT")
        {
            // departure
            if (MISSREQ[1] == "random")
            {
                // Escort requirement fields 1 and 2 give the departure and destination stations,
                // both drawn from the station list when random.
                int rand_sector = Random.Range(0, sectors.Count);
                SRC = sectors[rand_sector];
            }
            else
            {
                SRC = MISSREQ[1];
            }
            // In a station file name split on '_', index 1 is the sector number and index 3 the
            // station number. A name with fewer parts throws here.
            string[] SRT1 = SRC.Split('.')[0].Split('_');
            int SRC_SECTOR = Int32.Parse(SRT1[1]);
            int SRC_STATION = Int32.Parse(SRT1[3]);
            if (!File.Exists(SPATH + SRC))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] SRCS = File.ReadAllLines(SPATH + SRC);
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            // destination
            if (MISSREQ[2] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                DEST = sectors[rand_sector];
            }
            else
            {
                DEST = MISSREQ[2];
            }
            string[] SRT2 = DEST.Split('.')[0].Split('_');
            int DEST_SECTOR = Int32.Parse(SRT2[1]);
            int DEST_STATION = Int32.Parse(SRT2[3]);
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            // make sure stations not the same
            if (pre_mission_id <= 0)
            {
                // Unless the mission id is forced, the mission is rejected when the two station
                // numbers from index 3 match. The sector numbers are not part of this test.
                if (SRC_STATION == DEST_STATION)
                {
                    // try again
                    return "error";
                }
            }
            if (!File.Exists(SPATH + DEST))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] DESTS = File.ReadAllLines(SPATH + DEST);
            foreach (string LINE in DESTS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_D = R[2];
                        break;
                    }
                }
            }
            SECTOR_S = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            SECTOR_D = GlobalDatabase.SECITEMS[DEST_SECTOR].SECname;
            if (MISSREQ[3] != "random")
            {
                MISSION_NAME = MISSREQ[3];
            }
            // ship
            if (MISSREQ[4] == "random") { NPC_SHIP = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { NPC_SHIP = MISSREQ[4]; }
            int SHIPLVL = 1;
            // A random escort ship level is 0 to 24.
            if (MISSREQ[5] == "random") { SHIPLVL = Random.Range(0, 25); } else { SHIPLVL = Int32.Parse(MISSREQ[5]); }
            // outputs
            MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
            MISSIONTITLE = MISSIONTITLE.Replace("(PILOT)", MISSION_NAME);
            MISSIONTITLE = MISSIONTITLE.Replace("(STATION_1)", STATION_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(STATION_2)", STATION_D);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_2)", SECTOR_D);
            MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
            MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
            MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(PILOT)", MISSION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(STATION_1)", STATION_S);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONDESC = MISSIONDESC.Replace("(STATION_2)", STATION_D);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_2)", SECTOR_D);
            // Written as ESCORT#departure#destination#pilot#ship#level, matching what
            // createMissionObject passes to hireMerc.
            OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                + ";" + random_mission_key.ToString() + ";ESCORT#" + SRC + "#" + DEST + "#" + MISSION_NAME 
                + "#" + NPC_SHIP + "#" + SHIPLVL.ToString() + "#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
        }
        // RECOVER
        if (MISSREQ[0] == "RECOVER")
        {
            // RECOVER takes its return station from requirement field 4, its target sector from
            // field 3, its item from field 2 and its amount from field 1.
            string SRC_SECTORs = "";
            if (MISSREQ[4] == "random")
            {
                int rand_sector = Random.Range(0, sectors.Count);
                SRC_SECTORs = sectors[rand_sector];
            }
            else
            {
                SRC_SECTORs = MISSREQ[4];
            }
            int SRC_SECTOR = Int32.Parse(SRC_SECTORs.Split('.')[0].Split('_')[1]);
            int DEST_SECTOR = 0;
            string DEST_SECTORs = "";
            if (MISSREQ[3] == "random")
            {
                DEST_SECTOR = UnityEngine.Random.Range(0, sectors2.Count - 1);
                DEST_SECTORs = sectors2[DEST_SECTOR];
            }
            else
            {
                DEST_SECTORs = MISSREQ[3];
            }
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            int DEST_SECTOR_2 = 0;
            DEST_SECTOR_2 = Int32.Parse(DEST_SECTORs.Split('.')[0].Split('_')[1]);
            DEST_ID = DEST_SECTOR_2;
            if (pre_mission_id <= 0)
            {
                if (DEST_SECTOR == DEST_SECTOR_2)
                {
                    // try again
                    return "error";
                }
            }
            SECTOR_S = GlobalDatabase.SECITEMS[DEST_SECTOR_2].SECname;
            string RETURN_SECTOR = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            STATION_S = "";
            // station name
            if (!File.Exists(SPATH + SRC_SECTORs))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] SRCS = File.ReadAllLines(SPATH + SRC_SECTORs);
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            // recover mission crate data
            if (MISSREQ[0] == "RECOVER")
            {
                int RESOURCEID = 1;
                if (MISSREQ[2] == "random")
                {
                    int rand_goods = Random.Range(0, ITEMS.Count);
                    RESOURCEID = ITEMS[rand_goods].DBid;
                }
                else
                {
                    RESOURCEID = Int32.Parse(MISSREQ[2]);
                }
                string RESOURCENAME = "";
                RESOURCENAME = GlobalDatabase.DBITEMS[RESOURCEID].DBname;
                int RESOURCEQTY = 0;
                // A random amount is 10 to 999 before it is divided by item size, and the result
                // is never less than 1 unit.
                if (MISSREQ[1] == "random") { RESOURCEQTY = Random.Range(10, 1000); } else { RESOURCEQTY = Int32.Parse(MISSREQ[1]); }
                int total_units = Mathf.RoundToInt(RESOURCEQTY / GlobalDatabase.DBITEMS[RESOURCEID].DBsize);
                if (total_units < 1) { total_units = 1; }
                valueitem = (total_units * GlobalDatabase.DBITEMS[RESOURCEID].DBbaseprice);
                MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
                MISSIONTITLE = MISSIONTITLE.Replace("(QTY)", total_units.ToString());
                MISSIONTITLE = MISSIONTITLE.Replace("(ITEM)", RESOURCENAME);
                MISSIONTITLE = MISSIONTITLE.Replace("(NAME)", MISSION_NAME_NT);
                MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
                MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_STATION)", STATION_S);
                MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
                MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
                MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
                MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
                MISSIONDESC = MISSIONDESC.Replace("(QTY)", total_units.ToString());
                MISSIONDESC = MISSIONDESC.Replace("(ITEM)", RESOURCENAME);
                MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
                MISSIONDESC = MISSIONDESC.Replace("(RETURN_STATION)", STATION_S);
                MISSIONDESC = MISSIONDESC.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
                // Field 8 is written as "null". It is later replaced by the crate's leftover count
                // during looting.
                OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                    + ";" + random_mission_key.ToString() + ";RECOVER#" + total_units.ToString() + "#" + RESOURCEID.ToString() + "#" + DEST_SECTORs 
                    + "#" + SRC_SECTORs + "#null#null#null#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                    + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
            }
        }
        
        // CHAT_PILOT
        if (MISSREQ[0] == "CHAT_PILOT")
        {
            // departure
            if (MISSREQ[1] == "random")
            {
                // CHAT_PILOT takes the return station from requirement field 1 and the target
                // sector from field 2, followed by pilot, ship, level, script and script id in
                // fields 3 to 7.
                int rand_sector = Random.Range(0, sectors.Count);
                SRC = sectors[rand_sector];
            }
            else
            {
                SRC = MISSREQ[1];
            }
            int SRC_SECTOR = Int32.Parse(SRC.Split('.')[0].Split('_')[1]);
            // destination
            int DEST_SECTOR = 0;
            if (MISSREQ[2] == "random")
            {
                DEST_SECTOR = Random.Range(0, sectors2.Count - 1);
                DEST = sectors2[DEST_SECTOR];
            }
            else
            {
                DEST = MISSREQ[2];
            }
            DEST_ID = DEST_SECTOR;
            SRC_ID = SRC_SECTOR;
            int DEST_SECTOR_2 = Int32.Parse(DEST.Split('.')[0].Split('_')[1]);
            DEST_ID = DEST_SECTOR_2;
            // Unless the mission id is forced, the two sectors must differ, and neither may be the
            // sector the player is in now.
            if (pre_mission_id <= 0)
            {
                // make sure sectors not the same
                if (SRC_SECTOR == DEST_SECTOR_2 || DEST_SECTOR_2 == GlobalVars.SECTOR_id || SRC_SECTOR == GlobalVars.SECTOR_id)
                {
                    // try again
                    return "error";
                }
            }
            SECTOR_S = GlobalDatabase.SECITEMS[DEST_SECTOR_2].SECname;
            string RETURN_SECTOR = GlobalDatabase.SECITEMS[SRC_SECTOR].SECname;
            STATION_S = "";
            // station name
            if (!File.Exists(SPATH + SRC))
            {
                // skip this, not found, try again
                return "error";
            }
            string[] SRCS = File.ReadAllLines(SPATH + SRC);
            foreach (string LINE in SRCS)
            {
                string[] R = LINE.Split(';');
                if (R[0] == "STATION")
                {
                    if (R[1] == "name")
                    {
                        STATION_S = R[2];
                        break;
                    }
                }
            }
            // mission chat pilot data
            if (MISSREQ[3] != "random")
            {
                MISSION_NAME = MISSREQ[3];
            }
            string CHATSHIP = "";
            if (MISSREQ[4] == "random") { CHATSHIP = NPC_SHIPS2[Random.Range(0, NPC_SHIPS2.Count - 1)]; } else { CHATSHIP = MISSREQ[4]; }
            int CHATLVL = 1;
            if (MISSREQ[5] == "random") { CHATLVL = Random.Range(0, 25); } else { CHATLVL = Int32.Parse(MISSREQ[5]); }
            string CHATSCRIPT = "";
            // A random script falls back to one fixed script file, and a random script id becomes
            // 0.
            if (MISSREQ[6] == "random") { CHATSCRIPT = "missions_debt_collection.txt"; } else { CHATSCRIPT = MISSREQ[6]; }
            int CHATSID = 0;
            if (MISSREQ[7] == "random") { CHATSID = 0; } else { CHATSID = Int32.Parse(MISSREQ[7]); }
            MISSIONTITLE = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtitle;
            MISSIONTITLE = MISSIONTITLE.Replace("(PILOT)", MISSION_NAME);
            MISSIONTITLE = MISSIONTITLE.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_STATION)", STATION_S);
            MISSIONTITLE = MISSIONTITLE.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
            MISSIONDESC = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONdesc;
            MISSIONDESC = MISSIONDESC.Replace("(FACTION_NAME)", FACTION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(PILOT)", MISSION_NAME);
            MISSIONDESC = MISSIONDESC.Replace("(SECTOR_1)", SECTOR_S);
            MISSIONDESC = MISSIONDESC.Replace("(RETURN_STATION)", STATION_S);
            MISSIONDESC = MISSIONDESC.Replace("(RETURN_SECTOR)", RETURN_SECTOR);
            MISSIONDESC = MISSIONDESC.Replace("(NAME)", MISSION_NAME_NT);
            // Data fields 6 and 7 carry the script file and id, which createMissionObject puts on
            // the spawned chat ship.
            OUTPUT_DATA = OUTPUT_DATA + "MISSION;" + rand_mission.ToString() + ";" + GlobalDatabase.DBMISSIONS[rand_mission].MISSIONtime.ToString() 
                + ";" + random_mission_key.ToString() + ";" + MISSREQ[0] + "#" + SRC + "#" + DEST + "#" + MISSION_NAME 
                + "#" + CHATSHIP + "#" + CHATLVL.ToString() + "#" + CHATSCRIPT + "#" + CHATSID.ToString() + "#null;" + MISSIONTITLE + ";" + MISSION_FACTION.ToString()
                        + ";" + MISSIONDESC + ";<MISSIONPAY>;<JUMPBONUS>";
        }
        // Calculate pay
        int sss1 = -1; int sss2 = -1;
        // Sector ids are found by matching names against SECTOR_S and SECTOR_D. If two sectors
        // share a name, the last one found wins, and a name with no match falls back to the
        // player's sector.
        foreach(SECTOR_ITEM s in GlobalDatabase.SECITEMS)
        {
            if(s != null)
            {
                if(s.SECname == SECTOR_S)
                {
                    sss1 = s.SECid;
                }
                if(s.SECname == SECTOR_D)
                {
                    sss2 = s.SECid;
                }
            }
        }
        if(sss1 < 0) { sss1 = GlobalVars.PLAYER_sector_id; }
        if(sss2 < 0) { sss2 = GlobalVars.PLAYER_sector_id; }
        // The integer from the path finder between the two sectors is taken as the jump count for
        // the distance bonus.
        int JUMPPATHCHECK = MAIN_vars.GO.GetComponent<MAIN_vars>().PATHFINDER_start(sss1, sss2);
        // Pay starts at the mission's base credits, and several multiples of that base are then
        // added. For example, a base of 1,000 at player level 2, with no buff and a payment
        // modifier of 1, gives 1,000 + 700 = 1,700.
        PAY = GlobalDatabase.DBMISSIONS[rand_mission].MISSIONcredits;
        if(pre_mission_id > 0)
        {
            // Only a forced mission adds a faction score bonus, worth a tenth of the score times
            // the base credits.
            PAY += (GlobalVars.PLAYER_factions[MISSION_FACTION].FACTIONscore * 0.1f) * GlobalDatabase.DBMISSIONS[rand_mission].MISSIONcredits;
        }
        PAY += (GlobalVars.PLAYER_buff_mission_payment * GlobalDatabase.DBMISSIONS[rand_mission].MISSIONcredits);
        PAY += GlobalDatabase.DBMISSIONS[rand_mission].MISSIONcredits * (GlobalVars.SANDBOX_missions_payment_mod - 1);
        PAY += (GlobalVars.PLAYER_level * 0.35f * GlobalDatabase.DBMISSIONS[rand_mission].MISSIONcredits);
        // Each jump adds a quarter of the pay so far. In the 1,700 example, 2 jumps add 850, for a
        // total of 2,550.
        float JUMPBONUS = (JUMPPATHCHECK * 0.25f) * PAY;
        PAY += JUMPBONUS;
        // An unexplored destination and an unexplored source each multiply pay by 1.3. One
        // unexplored end turns 2,550 into 3,315.
        if(GlobalDatabase.SECITEMS[DEST_ID].SECexplored == false) { PAY *= 1.3f; }
        if(GlobalDatabase.SECITEMS[SRC_ID].SECexplored == false) { PAY *= 1.3f; }
        // The pay and the jump bonus are written into the record as whole numbers, replacing the
        // markers left by the type branches.
        OUTPUT_DATA = OUTPUT_DATA.Replace("<MISSIONPAY>", PAY.ToString("F0"));
        OUTPUT_DATA = OUTPUT_DATA.Replace("<JUMPBONUS>", JUMPBONUS.ToString("F0"));
        // The deposit requirement setting scales the goods value before the cap check.
        valueitem *= GlobalVars.SANDBOX_missions_deposit_req;
        // A random mission is kept only when its pay is positive and both the pay and the scaled
        // goods value are below 75,000 per player level, so 150,000 at level 2. A forced mission
        // is always returned.
        if(pre_mission_id > 0 || (PAY < GlobalVars.PLAYER_level * 75000 && valueitem < GlobalVars.PLAYER_level * 75000 && PAY > 0))
        {
            return OUTPUT_DATA;
        }
        else
        {
            return "error";
        }
    }

    /// <summary>
    /// Looks for a spawn point within 4,000 units of the origin. It tries up to five random points
    /// and takes the first with no collider within 2 units. If all five are blocked, it returns the
    /// origin.
    /// </summary>
    public Vector3 getEmptyPosition()
    {
        Vector3 newPos = new Vector3(0, 0, 0);
        // try 5 time to find clear space
        for (int i = 0; i < 5; i++)
        {
            Vector3 testPos = (UnityEngine.Random.insideUnitSphere * 4000);
            // if nothing found then return this position
            if (Physics.OverlapSphere(testPos, 2).Length == 0)
            {
                newPos = testPos;
                break;
            }
        }
        return newPos;
    }
}
