/*
 * Loads the galaxy from a save's text files, builds the galaxy map, and creates new content:
 * wormhole sectors, stations for template sectors, and player structures. Each file holds CRLF
 * lines of semicolon-separated fields, led by a keyword such as SECTOR, STATION or WARPGATE.
 * loadGalaxyStations fills GlobalDatabase.STAITEMS and loadGalaxyMap fills
 * GlobalDatabase.SECITEMS, then calls createGalaxyMap, which adds one map object per stored
 * sector. Station names reach sector entries only through getStationName, which searches STAITEMS,
 * so stations must be loaded before the map. generateWormhole writes a sector file, reloads the
 * galaxy, and only then loads the new sector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MAIN_generator : MonoBehaviour
{
    /// <summary>
    /// Spawns the content of the current sector's wormhole type: loot adds items and crates, ambush
    /// adds raiders, and any other value does nothing.
    /// </summary>
    public void loadWormhole(string wormhole_type)
    {
		// An empty value and "null" both mean no content; "null" is also one of the three types
		// generateWormhole can write.
		if(wormhole_type == "" || wormhole_type == "null"){
        	return;
        }
        
        // loot
        if (wormhole_type == "loot")
        {
            // Integer Random.Range excludes its maximum, so this gives 1 to 4 special items.
            int r = UnityEngine.Random.Range(1,5);
            for (int i = 0; i < r; i++)
            {
                generateSpecialItem(null, 10, "unsealed");
            }

            // Likewise 5 to 19 loot crates.
            int r2 = UnityEngine.Random.Range(5,20);
            for (int i = 0; i < r2; i++)
            {
                dropLootCrate(10, "unsealed");
            }

            // The loot marker is rewritten to null in the map file on disk, so loading this sector
            // again returns at the first check instead of handing out loot twice. The match needs
            // the exact text "SECTOR;wormhole_type;loot", as generateWormhole writes it.
            string the_map_data = System.IO.File.ReadAllText(GlobalVars.PLAYER_MAP_fullpath_filename);
            the_map_data = the_map_data.Replace("SECTOR;wormhole_type;loot", "SECTOR;wormhole_type;null");
            System.IO.File.WriteAllText(GlobalVars.PLAYER_MAP_fullpath_filename, the_map_data);
        }

        // ambush
        if (wormhole_type == "ambush")
        {
            // Two separate calls, each with the same "forced" and "officer" arguments.
            spawnRaiders("forced","officer");
            spawnRaiders("forced","officer");
        }
    }

    /// <summary>
    /// Jump through a wormhole gate, whose map filename is "generate": a new sector of a random
    /// wormhole type (loot, ambush or null) is written to the save, with a gate at the wormhole's
    /// exit id that leads back to the wormhole, and the ship lands there. An unpowered wormhole
    /// uses up one jump, and the sector is saved again so the count is kept.
    /// </summary>
    public void generateWormhole(GameObject wg_gameobject)
    {
        WARPGATE wormhole = wg_gameobject.GetComponent<WARPGATE>();
        if (wormhole.WARPGATE_is_wormhole == true)
        {
            // This must run before loadMap at the end, because saveActiveMapData saves whichever
            // map is active, and after loadMap that is the new sector.
            wormhole.WARPGATE_fee -= 1f;
            MAIN_vars.GetComponent<MAIN_vars>().saveActiveMapData();
        }

        // The new sector takes the first free sector id, and its file is named after that id as
        // the path finding and mission code read it. It lies near the sector the ship came from.
        int sec_id = 0;
        // The scan relies on loadGalaxyMap having stored every saved sector at its own id, so an
        // id already used by a file is not handed out again.
        while (GlobalDatabase.SECITEMS[sec_id] != null) { sec_id++; }
        // The sector the ship is in supplies the new sector's level and faction, and its id
        // becomes the new sector's pid.
        SECTOR_ITEM origin = GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id];
        // insideUnitSphere has length at most 1, so the new map position lies within 500 units of
        // the origin sector.
        Vector3 map_pos = origin.SECposition + UnityEngine.Random.insideUnitSphere * 500f;
        string[] wormhole_types = new string[] { "loot", "ambush", "null" };

        // Every line uses the KEY;field;value layout that loadGalaxyMap splits on ';'; the leading
        // comment line matches no keyword and is ignored.
        string sector_data = "// GENERATED WORMHOLE SECTOR\r\n";
        sector_data += "SECTOR;id;" + sec_id.ToString() + "\r\n";
        sector_data += "SECTOR;pid;" + origin.SECid.ToString() + "\r\n";
        sector_data += "SECTOR;name;" + nameGenerator("station_name") + "\r\n";
        // F2 keeps two decimals, for example 3.5 is written as "3.50", which loadGalaxyMap reads
        // back with float.Parse.
        sector_data += "SECTOR;level;" + origin.SEClvl.ToString("F2") + "\r\n";
        sector_data += "SECTOR;faction;" + origin.SECfaction + "\r\n";
        sector_data += "SECTOR;filename;sector_" + sec_id.ToString() + ".txt" + "\r\n";
        sector_data += "SECTOR;is_explored;False" + "\r\n";
        // All eight sector stats start at 20; loadGalaxyMap reads exactly these eight names into
        // the sector's stat string.
        sector_data += "SECTOR;energy;20\r\nSECTOR;population;20\r\nSECTOR;habitation;20\r\nSECTOR;farming;20\r\nSECTOR;economy;20\r\nSECTOR;production;20\r\nSECTOR;defense;20\r\nSECTOR;environment;20\r\n";
        sector_data += "SECTOR;event_type;null" + "\r\n";
        sector_data += "SECTOR;gamemode_data;clear" + "\r\n";
        // Random.Range with ints excludes the maximum, so each of the three types can be picked.
        sector_data += "SECTOR;wormhole_type;" + wormhole_types[UnityEngine.Random.Range(0, 3)] + "\r\n";
        // Three decimals per axis; loadGalaxyMap turns this line into the sector's map position.
        sector_data += "SECTORXYZ;location;" + map_pos.x.ToString("F3") + ";" + map_pos.y.ToString("F3") + ";" + map_pos.z.ToString("F3") + "\r\n";

        // Integer Range(0, 2) gives 0 or 1, so fog is on or off with about even odds, written as
        // "True" or "False".
        sector_data += "FOG;foggy;" + (UnityEngine.Random.Range(0, 2) == 0).ToString() + "\r\n";
        sector_data += "FOG;distance;" + UnityEngine.Random.Range(0.001f, 0.007f).ToString("F3") + "\r\n";
        sector_data += "FOG;alpha;" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
        sector_data += "FOG;color_1;" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
        sector_data += "FOG;color_2;" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
        // Integer Range excludes the maximum, so the first field is 1 to 12 and the last 0 to 4;
        // the float fields are written with two decimals.
        sector_data += "NEBULA;cloud_1;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0.1f, 0.75f).ToString("F2") + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
        sector_data += "LIGHT;light_t;" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0.01f, 0.15f).ToString("F2") + "\r\n";
        sector_data += "LIGHT;light_b;" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0.01f, 0.15f).ToString("F2") + "\r\n";
        sector_data += "LIGHT;light_s;" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.99f).ToString("F2") + ";" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
        // onUnitSphere gives a random direction of length 1, so the star lies 25000 to 80000 units
        // from the origin, written as whole numbers.
        Vector3 star_pos = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(25000f, 80000f);
        sector_data += "STAR;object;1;" + star_pos.x.ToString("F0") + ";" + star_pos.y.ToString("F0") + ";" + star_pos.z.ToString("F0") + ";" + UnityEngine.Random.Range(1f, 10f).ToString("F2") + ";6000" + "\r\n";
        sector_data += "STARLIGHT;color_1;" + UnityEngine.Random.Range(0.1f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0.1f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0.1f, 1f).ToString("F2") + ";" + UnityEngine.Random.Range(0.15f, 0.75f).ToString("F2") + "\r\n";
        // Four LIFESUPPORT values in 0 to 1; loadGalaxyMap joins their third fields with '#' in
        // this order.
        sector_data += "LIFESUPPORT;food;" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + "\r\n";
        sector_data += "LIFESUPPORT;water;" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + "\r\n";
        sector_data += "LIFESUPPORT;thermal;" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + "\r\n";
        sector_data += "LIFESUPPORT;waste;" + UnityEngine.Random.Range(0f, 1f).ToString("F2") + "\r\n";

        // The way back: a free gate at the wormhole's exit id that leads to the wormhole itself.
        sector_data += "// WARPGATE;id;sector file;exit gate id;x;y;z;toll;faction|wormhole;rotation" + "\r\n";
        // Fields follow the header line above: gate id is the wormhole's exit id, the target file
        // is the origin sector's file, and the exit gate id is the wormhole gate itself. Integer
        // Range gives positions from -2000 to 1999 per axis, with toll 0, faction null and
        // rotation 0.0.
        sector_data += "WARPGATE;" + wormhole.WARPGATE_exit_id.ToString() + ";" + origin.SECfilename + ";" + wormhole.WARPGATE_id.ToString() + ";" + UnityEngine.Random.Range(-2000, 2000) + ";" + UnityEngine.Random.Range(-2000, 2000) + ";" + UnityEngine.Random.Range(-2000, 2000) + ";0;null;0.0" + "\r\n";

        // The path uses the same "sector_<id>.txt" name as the SECTOR;filename line, so the
        // database entry and loadMap point at this file.
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/sector_" + sec_id.ToString() + ".txt", sector_data);

        // The galaxy is read again, so the new sector has its database entry and map object.
        loadGalaxyMap();
        // Passing the exit id places the ship at the return gate written above.
        loadMap("sector_" + sec_id.ToString() + ".txt", wormhole.WARPGATE_exit_id);
    }

    /// <summary>
    /// Spawns an event from a '#'-separated string of type, end playtime and two more fields, for
    /// example "war#3600#a#b" spawns only while PLAYER_playtime is below 3600. Only the types war,
    /// mining and resources spawn anything; fewer than four parts return without spawning.
    /// </summary>
    public void loadSectorEvent(string event_data)
    {
        string[] eventfile_split = event_data.Split('#');

        if (eventfile_split[0] == "war")
        {
            // The second part is parsed as a float, so it must be a number for any of the three
            // types.
            if (GlobalVars.PLAYER_playtime < float.Parse(eventfile_split[1]))
            {
                if (eventfile_split.Length < 4) { return; }
                spawnEvent(eventfile_split[0], eventfile_split[2], eventfile_split[3]);
            }
        }
        if (eventfile_split[0] == "mining")
        {
            if (GlobalVars.PLAYER_playtime < float.Parse(eventfile_split[1]))
            {
                if (eventfile_split.Length < 4) { return; }
                spawnEvent(eventfile_split[0], eventfile_split[2], eventfile_split[3]);
            }
        }
        if (eventfile_split[0] == "resources")
        {
            if (GlobalVars.PLAYER_playtime < float.Parse(eventfile_split[1]))
            {
                if (eventfile_split.Length < 4) { return; }
                spawnEvent(eventfile_split[0], eventfile_split[2], eventfile_split[3]);
            }
        }
    }




    /// MISC

    public void delayStationLoad()
    {
        // The flag is set before the docking call so that call already sees it; its effect lies in
        // MAIN_vars.
        MAIN_vars.GetComponent<MAIN_vars>().first_load_ignore_save = true;
        MAIN_vars.GetComponent<MAIN_vars>().dockInsideStation(GlobalVars.PLAYER_STATION_filename);
    }
    public void delayStructureLoad()
    {
        MAIN_vars.GetComponent<MAIN_vars>().first_load_ignore_save = true;
        // Same as delayStationLoad, but docks into a structure and passes docked_at_gameobject
        // along with the filename.
        MAIN_vars.GetComponent<MAIN_vars>().dockInsideStructure(GlobalVars.PLAYER_STATION_filename, docked_at_gameobject);
    }

    /// <summary>
    /// Rebuilds STAITEMS from every .txt file in the save's stations folder, keeping only stations
    /// whose sector file mentions them. Stored entries fill STAITEMS from index 0 in directory
    /// order, and each gets an economy profile from station_economy.txt.
    /// </summary>
    public void loadGalaxyStations()
    {
        for (int i = 0; i < GlobalDatabase.STAITEMS.Length; i++)
        {
            // Every slot is cleared first, so entries from an earlier load do not survive.
            GlobalDatabase.STAITEMS[i] = null;
        }

        var dir_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/";
        var info = new System.IO.DirectoryInfo(dir_path);
        var fileInfo = info.GetFiles("*.txt");
        GlobalVars.GAME_loading_log += "LOADING GALAXY: (" + dir_path + ")\n";

        int c = -1;
        foreach (System.IO.FileInfo station_file in fileInfo)
        {
            string LoadedStationfile = System.IO.Path.GetFileName(station_file.Name);
            // Station files are named like "sector_5_station_0.txt", which splits on '_' into
            // "sector", "5", "station" and "0.txt", so part 1 is the sector number used to open
            // "sector_5.txt".
            var split_fn = LoadedStationfile.Split('_');
            int this_sec = int.Parse(split_fn[1]);
            string sector_filedata = System.IO.File.ReadAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/sector_" + split_fn[1] + ".txt");
            // A plain text search: the station counts as linked if its filename appears anywhere
            // in its sector file, which generateStations ensures by writing a STATION line with
            // it.
            if (sector_filedata.Contains(LoadedStationfile) == true)
            {
                // c starts at -1, so the first linked station goes to index 0.
                c++;

                var stationfile = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + LoadedStationfile);

                int sta_id = 0;
                string sta_name = "";
                string sta_type = "";
                string sta_owner = "";
                string sta_faction = "";
                string sta_material = "";
                string sta_color = "";
                int sta_level = 0;
                string sta_icon = "";
                string sta_filename = "";

                float sta_max_hp = 0;
                float sta_hp = 0;
                float sta_dockfee = 0;
                float sta_lease = 0;

                string sta_seed = "";
                string interior_seed = "";

                bool SERVICE_lounge = false;
                bool SERVICE_market = false;
                bool SERVICE_refinery = false;
                bool SERVICE_garage = false;
                bool SERVICE_university = false;
                bool SERVICE_hangar = false;
                bool SERVICE_storage = false;
                bool SERVICE_fabricator = false;
                bool SERVICE_contracts = false;
                bool SERVICE_admin = false;

                // sta_id counts the STATION;id lines seen rather than reading the value written
                // after them, so a file with one id line always gets id 0.
                int v = -1;
                foreach (string station_line in stationfile)
                {
                    // The && checks stop at sle[0], so lines without ';', such as blank lines or
                    // "<MARKET>", never reach sle[1].
                    string[] sle = station_line.Split(';');  // station line element

                    if (sle[0] == "STATION" && sle[1] == "id")          { v++; sta_id = v;  }
                    if (sle[0] == "STATION" && sle[1] == "name")        { sta_name = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "level")       { sta_level = int.Parse(sle[2]); }
                    if (sle[0] == "STATION" && sle[1] == "type")        { sta_type = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "owner")       { sta_owner = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "faction")     { sta_faction = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "material")    { sta_material = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "color")       { sta_color = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "icon")        { sta_icon = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "filename")    { sta_filename = sle[2]; }

                    if (sle[0] == "STATION" && sle[1] == "max_hp")    { sta_max_hp = float.Parse(sle[2]); }
                    if (sle[0] == "STATION" && sle[1] == "hp")    { sta_hp = float.Parse(sle[2]); }
                    if (sle[0] == "STATION" && sle[1] == "dockfee")    { sta_dockfee = float.Parse(sle[2]); }
                    if (sle[0] == "STATION" && sle[1] == "lease")    { sta_lease = float.Parse(sle[2]); }

                    if (sle[0] == "STATION" && sle[1] == "seed")        { sta_seed = sle[2]; }
                    if (sle[0] == "STATION" && sle[1] == "interior_seed")        { interior_seed = sle[2]; }

                    if (sle[0] == "SERVICES" && sle[1] == "lounge")        { SERVICE_lounge = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "market")        { SERVICE_market = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "refinery")        { SERVICE_refinery = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "garage")        { SERVICE_garage = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "university")        { SERVICE_university = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "hangar")        { SERVICE_hangar = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "storage")        { SERVICE_storage = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "fabricator")        { SERVICE_fabricator = bool.Parse(sle[2]); }
                    if (sle[0] == "SERVICES" && sle[1] == "contracts")        { SERVICE_contracts = bool.Parse(sle[2]); }
                    // Reading stops at the admin line; generateStations writes it as the last
                    // SERVICES line, so the MERC, MARKET and later sections are never scanned
                    // here.
                    if (sle[0] == "SERVICES" && sle[1] == "admin")        { SERVICE_admin = bool.Parse(sle[2]); break; }
                }

                string sta_sti_typepop = "";
                string sta_sti_typewealth = "";

                // Lines of station_economy.txt have their tabs removed and blank lines skipped; a
                // line needs at least five fields, and fields 3 and 4 give the population and
                // wealth lists.
                var file_station_ETY = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/events/station_economy.txt");
                bool rtd = false;
                if (sta_type != "")
                {
                    foreach (string station_ety_line in file_station_ETY)
                    {
                        string data = station_ety_line.Replace("\t", "");
                        if (data != null && data != "")
                        {
                            string[] alert_data = data.Split(';');
                            // The Contains test also covers the equality, so a field such as
                            // "Mining Outpost" matches the type "Mining"; the first qualifying
                            // line wins.
                            if (alert_data[1] == sta_type || alert_data[1].Contains(sta_type))
                            {
                                if (alert_data.Length >= 5)
                                {
                                    sta_sti_typepop = alert_data[3];
                                    sta_sti_typewealth = alert_data[4];
                                    rtd = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else { sta_type = "Custom"; }
                // When the type is empty (then set to "Custom") or no economy line matched, these
                // fixed default lists are used.
                if (!rtd)
                {
                    sta_sti_typepop = "353,302,351,312,300";
                    sta_sti_typewealth = "330,322,341,333,325";
                }

                // Recomputes the sector number from the filename: "sector_5_station_0.txt" gives
                // "sector_5_station_0", then part 1 "5".
                int i = int.Parse(station_file.Name.Split('.')[0].Split('_')[1]);
                GlobalDatabase.STAITEMS[c] = new STATION_ITEM(sta_id, i, sta_type, sta_name, sta_owner, sta_faction, sta_material, sta_color, sta_level, sta_icon, sta_filename, sta_max_hp, sta_hp, sta_dockfee, sta_lease, sta_seed, interior_seed, SERVICE_lounge, SERVICE_market, SERVICE_refinery, SERVICE_garage, SERVICE_university, SERVICE_hangar, SERVICE_storage, SERVICE_fabricator, SERVICE_contracts, SERVICE_admin, sta_sti_typepop, sta_sti_typewealth);
            }
            else
            {
                // Stations whose sector file does not mention them are only printed and get no
                // database slot.
                print(LoadedStationfile + "   unlinked");
            }
        }

        // Because c started at -1, this ends as the index of the last stored station: three linked
        // stations give 2, and none leaves -1.
        GlobalVars.GAME_total_stations = c;
    }

    /// <summary>
    /// Rebuilds SECITEMS from the save's sector files, then redraws the galaxy map. Each entry is
    /// stored at the id from its own SECTOR;id line, so a later file with the same id replaces an
    /// earlier one. Station names come from STAITEMS, so loadGalaxyStations should run first.
    /// </summary>
    public void loadGalaxyMap()
    {
        var dir_path = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
        var info = new System.IO.DirectoryInfo(dir_path);
        var fileInfo = info.GetFiles("*.txt");
        GlobalVars.GAME_loading_log += "LOADING GALAXY: (" + dir_path + ")\n";

        int c = -1;
        for (int i = 0; i < GlobalDatabase.SECITEMS.Length; i++) { GlobalDatabase.SECITEMS[i] = null; }

        foreach (System.IO.FileInfo cam_file in fileInfo)
        {
            string LoadedMapfile = System.IO.Path.GetFileName(cam_file.Name);
            // Files whose names end in "meta" are skipped.
            if (LoadedMapfile.Substring(LoadedMapfile.Length - 4) != "meta")
            {
                c++;

                var sectorfile = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/" + LoadedMapfile);

                // These defaults stay in place when a file has no line for that field.
                int sec_id = 0;
                int sec_pid = 0;
                string sec_name = "";
                float sec_faction_lvl = 0;
                string sec_faction = "";
                string sec_filename = "";
                Vector3 map_o = Vector3.zero;
                string warps = "";
                bool sec_explored = false;
                string LS = "";
                int sec_warpgates = 0;

                int sec_stations = 0;
                // ss counts structures whose file exists on disk, and ns counts NPC_SHIP lines.
                int ss = 0;

                int ns = 0;

                string gmd = "";
                string sec_station_names = "";

                float sec_s_energy = 0;
                float sec_s_population = 0;
                float sec_s_habitation = 0;
                float sec_s_farming = 0;
                float sec_s_economy = 0;
                float sec_s_production = 0;
                float sec_s_defense = 0;
                float sec_s_environment = 0;
                foreach (string sec_line in sectorfile)
                {
                    string[] e = sec_line.Split(';');

                    if (e[0] == "SECTOR" && e[1] == "id") { sec_id = int.Parse(e[2]); }
                    if (e[0] == "SECTOR" && e[1] == "pid") { sec_pid = int.Parse(e[2]); }
                    if (e[0] == "SECTOR" && e[1] == "name") { sec_name = e[2]; }
                    if (e[0] == "SECTOR" && e[1] == "level") { sec_faction_lvl = float.Parse(e[2]); }
                    if (e[0] == "SECTOR" && e[1] == "faction") { sec_faction = e[2]; }
                    if (e[0] == "SECTOR" && e[1] == "filename") { sec_filename = e[2]; }
                    if (e[0] == "SECTOR" && e[1] == "gamemode_data") { gmd = e[2]; }

                    if (e[0] == "SECTORXYZ" && e[1] == "location") { map_o = new Vector3(float.Parse(e[2]), float.Parse(e[3]), float.Parse(e[4])); }

                    // Each whole gate line is kept with a '#' after it, so two gates give
                    // "WARPGATE;...#WARPGATE;...#" and a count of 2.
                    if (e[0] == "WARPGATE") { warps += sec_line + "#"; sec_warpgates++; }
                    if (e[0] == "SECTOR" && e[1] == "is_explored") { sec_explored = bool.Parse(e[2]); }

                    if (e[0] == "LIFESUPPORT") { LS += e[2] + "#"; }

                    if(e[0] == "SECTOR" && e[1] == "energy") { sec_s_energy = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "population") { sec_s_population = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "habitation") { sec_s_habitation = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "farming") { sec_s_farming = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "economy") { sec_s_economy = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "production") { sec_s_production = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "defense") { sec_s_defense = float.Parse(e[2]); }
                    if(e[0] == "SECTOR" && e[1] == "environment") { sec_s_environment = float.Parse(e[2]); }

                    // getStationName returns the name followed by "\n", or an empty string if the
                    // station is not in STAITEMS, so sec_stations can count more stations than
                    // sec_station_names lists.
                    if (e[0] == "STATION") { sec_stations++; sec_station_names += getStationName(e[1]); }
                    
                    if (e[0] == "STRUCTURE")
                    {
                        // check structure if its static
                        bool is_static = false;
                        // The structure file is looked up first among the shared MOD structures
                        // and then in the save's structures folder, where makePlayerStructure puts
                        // its copies; if neither exists the line adds no effect and is not counted
                        // in ss.
                        string fpath = Application.dataPath + "/MOD/structures/" + e[1];
                        if (System.IO.File.Exists(fpath) == true) { is_static = true; }
                        //else check player structure
                        else
                        {
                            fpath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures/" + e[1];
                            if (System.IO.File.Exists(fpath) == true) { is_static = true; }
                        }

                        // add the sector effect
                        if (is_static == true) 
                        {
                            var structurefile = System.IO.File.ReadAllLines(fpath);

                            string seffect = "";
                            foreach (string str_line in structurefile)
                            {
                                // read builder \r\nSTRUCTURE;variable;value\r\n
                                string[] s = str_line.Split(';');
                                // Only the first sector_effect line is used.
                                if (s[0] == "STRUCTURE" && s[1] == "sector_effect") { seffect = s[2]; break; }
                            }

                            // sector_effect is a comma list of "stat#amount" pairs, for example
                            // "energy#5,defense#-2". A structure with no sector_effect line still
                            // gets here with an empty string, which adds nothing.
                            string[] aa = seffect.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string seffs in aa)
                            {
                                string[] ab = seffs.Split('#');
                                float ofs = float.Parse(ab[1]);

                                // Each amount is added to the stat as it stands at this point in
                                // the file, so a SECTOR stat line coming after the STRUCTURE line
                                // would replace the sum; makePlayerStructure appends its STRUCTURE
                                // lines at the end of the map file. Unknown stat names are
                                // ignored.
                                if (ab[0] == "energy") { sec_s_energy += float.Parse(ab[1]); }
                                if (ab[0] == "population") { sec_s_population += float.Parse(ab[1]); }
                                if (ab[0] == "habitation") { sec_s_habitation += float.Parse(ab[1]); }
                                if (ab[0] == "farming") { sec_s_farming += float.Parse(ab[1]); }
                                if (ab[0] == "economy") { sec_s_economy += float.Parse(ab[1]); }
                                if (ab[0] == "production") { sec_s_production += float.Parse(ab[1]); }
                                if (ab[0] == "defense") { sec_s_defense += float.Parse(ab[1]); }
                                if (ab[0] == "environment") { sec_s_environment += float.Parse(ab[1]); }
                            }

                            // Counted whether or not the structure had any effect.
                            ss++;
                        }
                    }
                    if (e[0] == "NPC_SHIP") { ns++; }
                }

                // add to database
                int f_fid = 1;
                foreach (PLAYER_FACTION f in GlobalVars.PLAYER_factions)
                {
                    if (f.FACTIONname == sec_faction)
                    {
                        f_fid = f.FACTIONid;
                        break;
                    }
                }
                // The eight stats are joined in a fixed order (energy, population, habitation,
                // farming, economy, production, defense, environment), so base 20 with "energy#5"
                // gives "25,20,20,20,20,20,20,20".
                string sec_s_data = sec_s_energy.ToString() + "," + sec_s_population.ToString() + "," + sec_s_habitation.ToString() + "," + sec_s_farming.ToString() + "," + sec_s_economy.ToString() + "," + sec_s_production.ToString() + "," + sec_s_defense.ToString() + "," + sec_s_environment.ToString();
                GlobalDatabase.SECITEMS[sec_id] = new SECTOR_ITEM(sec_id, f_fid, sec_pid, sec_name, sec_faction_lvl, sec_faction, sec_filename, map_o, warps, sec_explored, LS, sec_warpgates, sec_stations, ss, ns, gmd, sec_station_names, sec_s_data);
            }
        }

        // spawn galaxy map objects
        createGalaxyMap();
    }
    /// <summary>
    /// Returns the first stored station with this filename, with "\n" appended so names can be
    /// listed one per line, or an empty string when none matches.
    /// </summary>
    public string getStationName(string filename)
    {
        string found_station_name = "";
        foreach (STATION_ITEM i in GlobalDatabase.STAITEMS)
        {
            if (i != null)
            {
                if (i.STATIONfilename == filename)
                {
                    found_station_name = i.STATIONname + "\n";
                    break;
                }
            }
        }
        return found_station_name;
    }
    /// <summary>
    /// Removes every old map object, then adds one map object per stored sector.
    /// </summary>
    public void createGalaxyMap()
    {
        // first remove old map items
        foreach (Transform child in GALAXY_UI_map.transform) { Destroy(child.gameObject); }
        // remove sectors
        GameObject[] gobjs = GameObject.FindGameObjectsWithTag("GALAXY_SECTOR");
        // Destroy takes effect at the end of the frame, so the old objects still exist while the
        // new ones are created below.
        foreach (GameObject g in gobjs) { Destroy(g); }
        // remove lines
        gobjs = GameObject.FindGameObjectsWithTag("GALAXY_LINE");
        foreach (GameObject g in gobjs) { Destroy(g); }

        // add galaxy map items from DB
        for (int i = 0; i < 1000; i++)
        {
            // Only indices 0 to 999 are read, so a sector stored above 999 gets no map object.
            if (GlobalDatabase.SECITEMS[i] != null) { addGalaxyMapItem(i); }
        }
    }
    /// <summary>
    /// Creates one galaxy map object for a stored sector and links the two both ways.
    /// </summary>
    public void addGalaxyMapItem(int sec_id)
    {
        // instantiate
        GameObject new_item = Instantiate(GALAXY_MAP_prefab) as GameObject;

        // For UI map display:
        new_item.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_objects.transform, false);

        // update section db
        new_item.transform.position = GlobalDatabase.SECITEMS[sec_id].SECposition;
        // Storing the object on the entry lets other code reach a sector's map object from the
        // database.
        GlobalDatabase.SECITEMS[sec_id].SECmapobject = new_item;
        // The MAP_sector component receives copies of the entry's values and shared references to
        // the map camera, HUD item and UI map.
        new_item.GetComponent<MAP_sector>().MAP_sector_id = sec_id;
        new_item.GetComponent<MAP_sector>().MAP_sector_fid = GlobalDatabase.SECITEMS[sec_id].SECfid;
        new_item.GetComponent<MAP_sector>().MAP_sector_name = GlobalDatabase.SECITEMS[sec_id].SECname;
        new_item.GetComponent<MAP_sector>().MAP_sector_level = GlobalDatabase.SECITEMS[sec_id].SEClvl;
        new_item.GetComponent<MAP_sector>().MAP_sector_faction = GlobalDatabase.SECITEMS[sec_id].SECfaction;
        new_item.GetComponent<MAP_sector>().MAP_sector_filename = GlobalDatabase.SECITEMS[sec_id].SECfilename;
        new_item.GetComponent<MAP_sector>().MAP_sector_position = GlobalDatabase.SECITEMS[sec_id].SECposition;
        new_item.GetComponent<MAP_sector>().MAP_sector_warpgates = GlobalDatabase.SECITEMS[sec_id].SECwarpgates;
        new_item.GetComponent<MAP_sector>().MAP_camera = MAP_camera;
        new_item.GetComponent<MAP_sector>().MAP_hud_item = galaxy_map_hud_item;
        new_item.GetComponent<MAP_sector>().GALAXY_UI_map = GALAXY_UI_map;
    }






    public void makePlayerStructure(string filename)
    {
        // The work runs as a coroutine so the file copies and the scene object are spread over
        // several frames.
        StartCoroutine(makePlayerStructure_DO(filename));
    }
    /// <summary>
    /// Copies a template structure's .txt and .png into the save under a random name, rewrites the
    /// copy, records it in the current map file at the ship's position, and spawns it. The steps
    /// must run in this order, since each reads what the one before wrote; the pauses add about 0.7
    /// seconds in all.
    /// </summary>
    IEnumerator makePlayerStructure_DO(string filename)
    {
        // Integer Range gives 100000 to 999998; copies use overwrite, so a repeated name replaces
        // the earlier player structure.
        string new_name = "structure_player_" + UnityEngine.Random.Range(100000, 999999).ToString();
        string Pdir = (Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/structures");
        string new_file = (Pdir + "/" + new_name);
        string from_filename = (Application.dataPath + "/MOD/structures/" + filename);

        if (System.IO.Directory.Exists(Pdir) == false)
        {
            System.IO.Directory.CreateDirectory(Pdir);
        }

        System.IO.FileInfo copyfile = new System.IO.FileInfo(from_filename + ".txt");
        copyfile.CopyTo(new_file + ".txt", true);

        yield return new WaitForSeconds(0.2f);

        System.IO.FileInfo copyfile_img = new System.IO.FileInfo(from_filename + ".png");
        copyfile_img.CopyTo(new_file + ".png", true);

        yield return new WaitForSeconds(0.2f);

        var structure_data_text = System.IO.File.ReadAllText(new_file + ".txt");
        // Every occurrence of the template name in the text is replaced, not only the filename
        // field.
        structure_data_text = structure_data_text.Replace(filename, new_name);
        // Only a timer written exactly as "upgrade_timer;0" is changed; for example, playtime 1200
        // writes "upgrade_timer;1290".
        structure_data_text = structure_data_text.Replace("upgrade_timer;0", "upgrade_timer;" + (GlobalVars.PLAYER_playtime + 90).ToString());
        
        yield return new WaitForSeconds(0.1f);

        System.IO.File.WriteAllText(new_file + ".txt", structure_data_text);

        yield return new WaitForSeconds(0.1f);

        // record in map
        string new_structure_str = "\r\nSTRUCTURE;" + new_name + ".txt;" + GlobalGUIVars.SHIP_gameobject.transform.position.x.ToString() + ";" + GlobalGUIVars.SHIP_gameobject.transform.position.y.ToString() + ";" + GlobalGUIVars.SHIP_gameobject.transform.position.z.ToString();
        // The leading CRLF starts a new line even when the map file does not end with one;
        // loadGalaxyMap later finds this file in the save's structures folder through the
        // STRUCTURE line.
        System.IO.File.AppendAllText(GlobalVars.PLAYER_MAP_fullpath_filename, new_structure_str);

        yield return new WaitForSeconds(0.1f);

        // instantiate in scene
        GameObject newStruct = Instantiate(GlobalPrefabs.ITEMPF[11], Vector3.zero, Quaternion.identity) as GameObject;
        newStruct.transform.SetParent(GO.GetComponent<MAIN_generator>().MAP_objects, false);
        newStruct.GetComponent<STRUCTURE>().STRUCTURE_filename = new_name + ".txt";
        // The line id and object name use MAP_line_count + 1, one past the map's current line
        // count; this method does not change MAP_line_count.
        newStruct.GetComponent<STRUCTURE>().STRUCTURE_line_id = MAP_line_count + 1;
        newStruct.GetComponent<STRUCTURE>().STRUCTURE_start_pos = GlobalGUIVars.SHIP_gameobject.transform.position;
        newStruct.name = "STRUCTURE_" + (MAP_line_count + 1).ToString();
        newStruct.tag = "STRUCTURE";
    }










    /// <summary>
    /// Spawns maxnum copies of a prefab, each offset by up to dist on every axis from spawnpos,
    /// which gives a cube of side 2 × dist. The random amount is added to the prefab's own scale,
    /// so a prefab of scale 1 with minscale 0.5 and maxscale 2 ends up 1.5 to 3 on each axis. The
    /// copies are not parented.
    /// </summary>
    public void makeMapItem(int map_prefab_id, int maxnum, float minscale, float maxscale, float dist, Vector3 spawnpos)
    {
        for (var i = 0; i < maxnum; i ++)
        {
            float rand_x = UnityEngine.Random.Range(-dist, dist);
            float rand_y = UnityEngine.Random.Range(-dist, dist);
            float rand_z = UnityEngine.Random.Range(-dist, dist);
            Vector3 spawnpos2 = new Vector3(spawnpos.x + rand_x, spawnpos.y + rand_y, spawnpos.z + rand_z);
            GameObject new_item = Instantiate(GlobalPrefabs.ITEMPF[map_prefab_id], spawnpos2, Quaternion.identity) as GameObject;
            new_item.transform.localScale += new Vector3(UnityEngine.Random.Range(minscale, maxscale), UnityEngine.Random.Range(minscale, maxscale), UnityEngine.Random.Range(minscale, maxscale));
        }
    }

    /// <summary>
    /// For each template sector in MOD/sectors, writes one or two new station files into the save
    /// and a copy of the sector file that lists them. Market, skill and hangar contents are drawn
    /// from the item database, the skill database and the MOD/ships folder.
    /// </summary>
    public void generateStations()
    {
        var dir_path = Application.dataPath + "/MOD/sectors/";
        var info = new System.IO.DirectoryInfo(dir_path);
        var fileInfo = info.GetFiles("*.txt");

        int c = 0;

        // db_items
        List<DATABASE_ITEM> i_in_db = new List<DATABASE_ITEM>();
        // The lists hold new objects built from each database entry's raw data, so the draws below
        // pick only from filled slots.
        for (var i = 0; i <= GlobalDatabase.DBITEMS.Length - 1; i++)
        {
            if (GlobalDatabase.DBITEMS[i] != null) { i_in_db.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[i].DBrawdata, 1, 1, "")); }
        }

        // db_skills
        List<DATABASE_SKILL> s_in_db = new List<DATABASE_SKILL>();
        for (var i = 0; i <= GlobalDatabase.DBSKILLS.Length - 1; i++)
        {
            if (GlobalDatabase.DBSKILLS[i] != null) { s_in_db.Add(new DATABASE_SKILL(GlobalDatabase.DBSKILLS[i].SKILLrawdata, 1)); }
        }

        // ships
        var dir_path_ships = Application.dataPath + "/MOD/ships/";
        var info_ship = new System.IO.DirectoryInfo(dir_path_ships);
        var fileInfo_ship = info_ship.GetFiles("*.txt");

        // create new ones
        foreach (System.IO.FileInfo L_file in fileInfo)
        {
            var file_SEC = System.IO.Path.GetFileName(L_file.Name);
            var file_SEC_split = file_SEC.Split('.');

            // station filename and icon
            string file_SEC_PS_filename = "";
            string file_SEC_PS_filename_img = "";

            var sreadfile = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/sectors/" + file_SEC);
            string sta_faction = "";
            // If a template has several faction lines, the last one wins.
            foreach (string scline in sreadfile)
            {
                string[] secsplt = scline.Split(';');
                // get faction
                if (secsplt[0] == "SECTOR" && secsplt[1] == "faction") { sta_faction = secsplt[2]; }
            }

            // new file
            string nFile = "";
            // loop stations
            int tst = UnityEngine.Random.Range(1, 3);
            // tst is 1 or 2; arr keeps the station filenames for the sector-file rewrite below.
            string[] arr = new string[10];
            for (var i = 0; i < tst; i++)
            {
                // A template "sector_5.txt" gives "sector_5_station_0.txt", the form
                // loadGalaxyStations splits on '_' to find the sector.
                file_SEC_PS_filename = file_SEC_split[0] + "_station_" + i.ToString() + ".txt";
                arr[i] = file_SEC_PS_filename;
                file_SEC_PS_filename_img = file_SEC_split[0] + "_station_" + i.ToString() + ".png";
                // Integer Range gives levels 1 to 9, which set the market, skill and hangar sizes
                // below.
                int sta_level = UnityEngine.Random.Range(1, 10);

                int market_cap = 10; // 10 max per level
                int skill_cap = 2;
                int hangar_cap = 2;  // 2 max per level

                string sta_name = nameGenerator("station_name");
                string sta_type = nameGenerator("station_type");
                string sta_owner = nameGenerator("npc_name");
                string sta_seed = exteriorStationSeedGenerator();
                string interior_seed = interiorStationSeedGenerator();
                string sta_material = "station_material_" + sta_faction + ".png";

                string sta_color = "";
                // Each known faction gets a fixed string of four comma-separated components; any
                // other faction gets "1, 1, 1, 1".
                if (sta_faction == "Alpha") { sta_color = "1 , .46, .19, 1"; }
                else if (sta_faction == "Trade") { sta_color = ".70 , 1, .23 , 1"; }
                else if (sta_faction == "Pirate") { sta_color = "1 , .1 , .1 , 1"; }
                else if (sta_faction == "Temple") { sta_color = ".60 , .20 , .80 , 1"; }
                else if (sta_faction == "Labor") { sta_color = "1 , .80 , .7 , 1"; }
                else if (sta_faction == "Law") { sta_color = "0 , .60 , 1 , 1"; }
                else { sta_color = "1, 1, 1, 1"; }

                nFile = "// STATION DATA (Astrox Imperium) \r\n";
                nFile += "// STATION;variable;value\r\n";
                // The id is the loop index, 0 or 1, matching the number in the filename.
                nFile += "STATION;id;" + i.ToString() + "\r\n";
                nFile += "STATION;name;" + sta_name + "\r\n";
                nFile += "STATION;type;" + sta_type + "\r\n";
                nFile += "STATION;owner;" + sta_owner + "\r\n";
                nFile += "STATION;faction;" + sta_faction + "\r\n";
                nFile += "STATION;material;" + sta_material + "\r\n";
                nFile += "STATION;color;" + sta_color + "\r\n";
                nFile += "STATION;level;" + sta_level.ToString() + "\r\n";
                nFile += "STATION;icon;" + file_SEC_PS_filename_img + "\r\n";
                nFile += "STATION;filename;" + file_SEC_PS_filename + "\r\n";
                nFile += "STATION;max_hp;25000\r\n";
                nFile += "STATION;hp;25000\r\n";
                nFile += "STATION;dockfee;100\r\n";
                nFile += "STATION;lease;1\r\n";
                nFile += "STATION;seed;" + sta_seed + "\r\n";
                nFile += "STATION;interior_seed;" + interior_seed + "\r\n\r\n";

                nFile += "// SERVICES;servicename;bool\r\n";
                nFile += "SERVICES;lounge;True\r\n";
                nFile += "SERVICES;market;True\r\n";
                nFile += "SERVICES;refinery;True\r\n";
                nFile += "SERVICES;garage;True\r\n";
                nFile += "SERVICES;university;True\r\n";
                nFile += "SERVICES;hangar;True\r\n";
                nFile += "SERVICES;storage;True\r\n";
                nFile += "SERVICES;fabricator;True\r\n";
                nFile += "SERVICES;contracts;True\r\n";
                // admin must remain the last SERVICES line, because loadGalaxyStations stops
                // reading there.
                nFile += "SERVICES;admin;True\r\n\r\n";

                nFile += "// MERC;level;Price_modifier;Ship_filename\r\n<MERC>\r\n";

                nFile += "</MERC>\r\n\r\n";

                // MARKET
                nFile += "// MARKET;Item_id;Qty;Price_modifier\r\n<MARKET>\r\n\r\n";
                
                // The bound is inclusive, so level 3 gives 3 × 10 + 1 = 31 ITEM lines; an item can
                // be drawn more than once, with quantity 1 to 20 × level − 1.
                for (var m = 0; m <= (sta_level * market_cap); m++)
                {
                    int rr = UnityEngine.Random.Range(1, i_in_db.Count);
                    nFile = (nFile + "ITEM;" + i_in_db[rr].DBid.ToString() + ";" + UnityEngine.Random.Range(1, 20 * sta_level).ToString() + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n");
                }
                

                nFile += "</MARKET>\r\n\r\n";

                // SKILLS, Skillid, price_mod
                nFile += "// SKILLS;Skill_id;Price_modifier\r\n<SKILLS>\r\n\r\n";
                // Again inclusive, so level 3 gives 7 SKILL lines; a skill whose faction differs
                // from the station's gets a price modifier of 5 to 10 instead of 0.75 to 2.
                for (var s = 0; s <= (sta_level * skill_cap); s++)
                {
                    int rr = UnityEngine.Random.Range(1, s_in_db.Count);
                    float sf = UnityEngine.Random.Range(0.75f, 2f);
                    if (s_in_db[rr].SKILLfaction != sta_faction) { sf = (UnityEngine.Random.Range(5f, 10f)); }
                    nFile = (nFile + "SKILL;" + s_in_db[rr].SKILLid.ToString() + ";" + sf.ToString("F2") + "\r\n");
                }
                nFile += "</SKILLS>\r\n\r\n";

                // CONTRACTS
                nFile += "// MISSION , dbid , timer, id, data, title, factionid\r\n<MISSIONS>\r\n</MISSIONS>\r\n";

                // SHIP HANGAR
                nFile += "// SHIP HANGAR;count;Price_modifier;Ship_filename\r\n<HANGAR>\r\n\r\n";
                // h runs 1 to level × 2, so level 3 lists 6 ships, with h written as the count
                // field.
                for (var h = 1; h <= (sta_level * hangar_cap); h++)
                {
                    int rr = UnityEngine.Random.Range(0, fileInfo_ship.Length - 1);
                    nFile = (nFile + "SHIP;" + h.ToString() + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + ";" + System.IO.Path.GetFileName(fileInfo_ship[rr].Name) + "\r\n");
                }
                nFile += "</HANGAR>\r\n\r\n";

                // STORAGE BIN
                nFile += "// STORAGE;item_id;Qty;0\r\n<STORAGE>\r\n</STORAGE>\r\n\r\n";

                // Save the Station data
                System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/stations/" + file_SEC_PS_filename, nFile);
            }

            // alter the sector file to include the stations
            string n_sector_file = "";
            // Every old STATION line is dropped and the new ones are inserted right after the line
            // whose first field is exactly "// STATION"; a template without that line ends up with
            // no STATION lines, and its stations are then reported as unlinked by
            // loadGalaxyStations.
            foreach (string scline in sreadfile)
            {
                string[] secsplt = scline.Split(';');
                if (secsplt[0] == "// STATION")
                {
                    n_sector_file += scline + "\r\n";
                    for (var x = 0; x < tst; x++)
                    {
                        // Each station gets a random position of ±5000 on x and z and ±1000 on y.
                        n_sector_file += "STATION;" + arr[x] + ";" + UnityEngine.Random.Range(-5000f, 5000f).ToString() + ";" + UnityEngine.Random.Range(-1000f, 1000f).ToString() + ";" + UnityEngine.Random.Range(-5000f, 5000f).ToString() + "\r\n";
                    }
                }
                else if (secsplt[0] != "STATION")
                {
                    n_sector_file += scline + "\r\n";
                }
            }
            // The result goes to the save's sectors folder under the template's name; the template
            // in MOD/sectors is only read.
            System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/" + file_SEC, n_sector_file);
        }
        c++;
    }

}
