/*
 * Builds a new sandbox save for the pilot as a Unity coroutine, writing a folder of text files
 * under MOD/saves and then handing off to the saved-game loader. The work runs in passes that must
 * stay in this order. First the template player files are copied and their placeholders filled,
 * the sandbox settings are appended to the options file, the faction and start-ship files are
 * copied, and one sector file is generated per sector from the SANDBOX_ fields. A second pass
 * reads those sector files back in name order, writes the station files and rewrites each sector's
 * station list; a third pass reads them by index and adds paired warpgate lines to both ends of
 * each link. Most steps post a status line to sandbox_console and yield a short wait, and when the
 * pilot folder already exists nothing is written at all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System.IO.Compression;
using System;

public partial class MAIN_new_sandbox : MonoBehaviour
{

    /// <summary>
    /// Must be started with StartCoroutine; calling it as a plain method only builds the iterator
    /// and runs none of the body. It reads the SANDBOX_ settings and the LIST_ tables held
    /// elsewhere in the class, so those must be filled before it starts. SANDBOX_pilot_name is used
    /// both as the save folder name and as the text put in place of the name placeholder.
    /// </summary>
    public IEnumerator createNewSandboxData()
    {
        string folderpath = Application.dataPath + "/MOD/saves/";
        string foldername = SANDBOX_pilot_name;

        // The existence check is the only guard against reuse of a folder. An existing pilot
        // folder sends control to the else branch at the end, which only reports the clash, so
        // every later step can count on an empty folder; the faction copies, for example, use
        // CopyTo without the overwrite flag.
        if (!System.IO.Directory.Exists(folderpath + foldername))
        {
            // Each console write assigns the whole text rather than appending to it, so only the
            // latest status message is on screen at any moment.
            sandbox_console.text = "Pilot injection sequence initiated.\nLocating Astrox files.\n";

            // generate structure of save folder
            System.IO.Directory.CreateDirectory(folderpath + foldername);
            sandbox_console.text = "Generating " + foldername + "/\n";
            // The quarter-second waits only pace the status display between steps; the directory
            // calls before them have already finished when the wait starts.
            yield return new WaitForSeconds(0.25f);

            // The six subfolders must exist before the later writes target them: sectors and
            // stations are filled by the generation passes, and ships and factions by the copies.
            // Journal and structures are created here and written nowhere else in this method.
            System.IO.Directory.CreateDirectory(folderpath + foldername + "/sectors");
            sandbox_console.text = "Generating " + foldername + "/sectors\n";
            yield return new WaitForSeconds(0.25f);

            System.IO.Directory.CreateDirectory(folderpath + foldername + "/stations");
            sandbox_console.text = "Generating " + foldername + "/stations\n";
            yield return new WaitForSeconds(0.25f);

            System.IO.Directory.CreateDirectory(folderpath + foldername + "/ships");
            sandbox_console.text = "Generating " + foldername + "/ships\n";
            yield return new WaitForSeconds(0.25f);

            System.IO.Directory.CreateDirectory(folderpath + foldername + "/factions");
            sandbox_console.text = "Generating " + foldername + "/factions\n";
            yield return new WaitForSeconds(0.25f);

            System.IO.Directory.CreateDirectory(folderpath + foldername + "/journal");
            sandbox_console.text = "Generating " + foldername + "/journal\n";
            yield return new WaitForSeconds(0.25f);

            System.IO.Directory.CreateDirectory(folderpath + foldername + "/structures");
            sandbox_console.text = "Generating " + foldername + "/structures\n";
            yield return new WaitForSeconds(0.25f);

            // The new-pilot templates sit directly in the saves folder, beside the pilot folders.
            // Both template files must exist, or FileInfo.CopyTo throws and the coroutine stops
            // with the pilot folder already created, so a rerun with the same name then takes the
            // already-exists branch.
            string data_file = folderpath + "newplayer_data.txt";
            string create_data_file = folderpath + foldername + "/player_data.txt";

            FileInfo tmp_file = new FileInfo(data_file);
            tmp_file.CopyTo(create_data_file, true);

            sandbox_console.text = "Generating " + foldername + "/player_data.txt\n";
            yield return new WaitForSeconds(0.25f);

            string opt_file = folderpath + "newplayer_options.txt";
            string create_opt_file = folderpath + foldername + "/player_options.txt";

            tmp_file = new FileInfo(opt_file);
            tmp_file.CopyTo(create_opt_file, true);

            sandbox_console.text = "Generating " + foldername + "/player_options.txt\n";
            yield return new WaitForSeconds(0.25f);

            // The database file gets one header line, and each of the eight log files starts with
            // the same one-line header and no trailing line break; nothing later in this method
            // writes to them again.
            System.IO.File.WriteAllText(folderpath + foldername + "/player_database.txt", "// SPECIAL ITEMS DATABASE \r\n");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_notifications.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_market.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_university.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_refinery.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_fabricator.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_missions.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_shipyard.txt", "//; LOG DATA (Astrox Imperium) ");
            System.IO.File.WriteAllText(folderpath + foldername + "/log_merc.txt", "//; LOG DATA (Astrox Imperium) ");

            // GENERATING PILOT SAVE ------------------------------------
            string last_save = System.IO.File.ReadAllText(create_data_file);
            // Placeholders in the copied template are filled with string.Replace, which swaps
            // every occurrence, so a placeholder used several times in the template is filled in
            // every place.
            last_save = last_save.Replace("<PILOTNAME>", SANDBOX_pilot_name);

            // Order matters for the next two replacements: "<STARTSHIP>.txt;True;True" must be
            // rewritten before "<STARTSHIP>" alone is swapped for the ship filename. After that
            // swap the longer pattern no longer exists in the text and its last flag would stay
            // True. The docked flag is changed the same way, so the saved player line reads
            // isdocked False.
            last_save = last_save.Replace("PLAYER;isdocked;True", "PLAYER;isdocked;False");
            last_save = last_save.Replace("<STARTSHIP>.txt;True;True", "<STARTSHIP>.txt;True;False");
            last_save = last_save.Replace("<STARTSHIP>", SANDBOX_pilot_startship);
            last_save = last_save.Replace("<FACE1>", SANDBOX_pilot_face_image_filename);
            // The second face placeholder takes an entry of LIST_accessory_heads indexed by
            // SANDBOX_pilot_accessory, so that index must lie inside the list or the indexer
            // throws.
            last_save = last_save.Replace("<FACE2>", LIST_accessory_heads[SANDBOX_pilot_accessory]);

            // The skill block starts with the "<SKILLS>" marker itself, so when the block replaces
            // the template's marker the tag survives at its top and the file keeps it.
            string skill_list = "<SKILLS>\r\n";

            // set profession
            string[] profession_to_write = LIST_professions_data[SANDBOX_pilot_profession].Split(';');
            // A profession record is a semicolon line: field 1 is written as the profession id and
            // field 7 supplies the starting skills, so every record needs at least eight fields.
            last_save = last_save.Replace("<PROFESSION_ID>", profession_to_write[1]);

            // we need to generate the rest of this file, for profession and skills.
            string[] pilot_skills = profession_to_write[7].Split(',');

            // Field 7 is a comma list of two-part entries split on '-'. For example, "12-3,7-1"
            // yields "SKILL;12;3;0;0" and "SKILL;7;1;0;0", each ending in CRLF; the two trailing
            // zeros are fixed for every starting skill.
            foreach (string skill in pilot_skills)
            {
                string[] skill_data = skill.Split('-');
                skill_list += "SKILL;" + skill_data[0] + ";" + skill_data[1] + ";0;0" + "\r\n";
            }

            // The built skill block replaces the marker in one pass, and the finished text then
            // overwrites player_data.txt, which until this point still held the raw template copy.
            last_save = last_save.Replace("<SKILLS>", skill_list);

            // last, we write the file
            System.IO.File.WriteAllText(create_data_file, last_save);
            sandbox_console.text = "Updating " + foldername + "/player_data.txt\n";
            yield return new WaitForSeconds(0.25f);

            // SANDOX Save - APPEND
            string last_sandbox = "\r\n ------------- SANDBOX -------------- \r\n";
            {
                // Settings are written as "name;value" lines in a fixed order, numbers and bools
                // in their default ToString form, so bools appear as True or False. The bare
                // braces around this block only group the lines and change no behaviour.
                last_sandbox += "SANDBOX_galaxy_number_of_sectors;" + SANDBOX_galaxy_number_of_sectors.ToString() + "\r\n";
                last_sandbox += "SANDBOX_galaxy_sector_layout;" + SANDBOX_galaxy_sector_layout.ToString() + "\r\n";
                last_sandbox += "SANDBOX_galaxy_show_unexplored;" + SANDBOX_galaxy_show_unexplored.ToString() + "\r\n";
                last_sandbox += "SANDBOX_galaxy_allow_warpdrive;" + SANDBOX_galaxy_allow_warpdrive.ToString() + "\r\n";
                last_sandbox += "SANDBOX_galaxy_sector_environment;" + SANDBOX_galaxy_sector_environment.ToString() + "\r\n";
                last_sandbox += "SANDBOX_galaxy_sector_security;" + SANDBOX_galaxy_sector_security.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_spawn_frequency;" + SANDBOX_resource_spawn_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_spawn_rarity;" + SANDBOX_resource_spawn_rarity.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_spawn_value;" + SANDBOX_resource_spawn_value.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_cluster_value;" + SANDBOX_resource_cluster_value.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_respawn;" + SANDBOX_resource_respawn.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_harvest_rate;" + SANDBOX_resource_harvest_rate.ToString() + "\r\n";
                last_sandbox += "SANDBOX_resource_harvest_ratio;" + SANDBOX_resource_harvest_ratio.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_market_frequency;" + SANDBOX_economy_market_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_shipyard_frequency;" + SANDBOX_economy_shipyard_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_buy_item_mod;" + SANDBOX_economy_buy_item_mod.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_sell_item_mod;" + SANDBOX_economy_sell_item_mod.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_buy_order_profit;" + SANDBOX_economy_buy_order_profit.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_sell_order_profit;" + SANDBOX_economy_sell_order_profit.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_buy_ship_mod;" + SANDBOX_economy_buy_ship_mod.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_base_tax;" + SANDBOX_economy_base_tax.ToString() + "\r\n";
                last_sandbox += "SANDBOX_economy_event_frequency;" + SANDBOX_economy_event_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_generation_rate;" + SANDBOX_missions_generation_rate.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_payment_mod;" + SANDBOX_missions_payment_mod.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_bonus_value;" + SANDBOX_missions_bonus_value.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_bonus_size;" + SANDBOX_missions_bonus_size.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_faction_penalty;" + SANDBOX_missions_faction_penalty.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_payment_penalty;" + SANDBOX_missions_payment_penalty.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_deposit_req;" + SANDBOX_missions_deposit_req.ToString() + "\r\n";
                last_sandbox += "SANDBOX_missions_available;" + SANDBOX_missions_available.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_speed;" + SANDBOX_npc_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_attack;" + SANDBOX_npc_attack.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_intelligence;" + SANDBOX_npc_intelligence.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_law;" + SANDBOX_npc_law.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_fdrop_shot;" + SANDBOX_npc_fdrop_shot.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_fdrop_kill;" + SANDBOX_npc_fdrop_kill.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_take_dmg;" + SANDBOX_npc_take_dmg.ToString() + "\r\n";
                last_sandbox += "SANDBOX_npc_crate_drop;" + SANDBOX_npc_crate_drop.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_level_progression;" + SANDBOX_merc_level_progression.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_payroll_rate;" + SANDBOX_merc_payroll_rate.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_loyalty_drain;" + SANDBOX_merc_loyalty_drain.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_loyalty_bonus;" + SANDBOX_merc_loyalty_bonus.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_faction_hire_modifier;" + SANDBOX_merc_faction_hire_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_takedmg_modifier;" + SANDBOX_merc_takedmg_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_merc_death_faction_penalty;" + SANDBOX_merc_death_faction_penalty.ToString() + "\r\n";
                last_sandbox += "SANDBOX_raider_spawn_timer;" + SANDBOX_raider_spawn_timer.ToString() + "\r\n";
                last_sandbox += "SANDBOX_raider_speed;" + SANDBOX_raider_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_raider_attack;" + SANDBOX_raider_attack.ToString() + "\r\n";
                last_sandbox += "SANDBOX_raider_defense;" + SANDBOX_raider_defense.ToString() + "\r\n";
                last_sandbox += "SANDBOX_raider_takedmg_modifier;" + SANDBOX_raider_takedmg_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_station_frequency;" + SANDBOX_station_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_station_level;" + SANDBOX_station_level.ToString() + "\r\n";
                last_sandbox += "SANDBOX_station_refinery_speed;" + SANDBOX_station_refinery_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_station_fabricator_speed;" + SANDBOX_station_fabricator_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_station_university_speed;" + SANDBOX_station_university_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_repair_armor_modfier;" + SANDBOX_repair_armor_modfier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_repair_module_modfier;" + SANDBOX_repair_module_modfier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_storage_lease_space;" + SANDBOX_storage_lease_space.ToString() + "\r\n";
                last_sandbox += "SANDBOX_storage_lease_cost;" + SANDBOX_storage_lease_cost.ToString() + "\r\n";
                last_sandbox += "SANDBOX_dock_fee_modifier;" + SANDBOX_dock_fee_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_lifesupport_drain;" + SANDBOX_ship_lifesupport_drain.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_afterburner_drain;" + SANDBOX_ship_afterburner_drain.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_shield_recharge;" + SANDBOX_ship_shield_recharge.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_energy_recharge;" + SANDBOX_ship_energy_recharge.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_critical_hit;" + SANDBOX_ship_critical_hit.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_critical_chance;" + SANDBOX_ship_critical_chance.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_module_damage;" + SANDBOX_ship_module_damage.ToString() + "\r\n";
                last_sandbox += "SANDBOX_ship_takedmg_modifier;" + SANDBOX_ship_takedmg_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_economic;" + SANDBOX_events_economic.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_political;" + SANDBOX_events_political.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_research;" + SANDBOX_events_research.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_raider;" + SANDBOX_events_raider.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_environment;" + SANDBOX_events_environment.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_security;" + SANDBOX_events_security.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_social;" + SANDBOX_events_social.ToString() + "\r\n";
                last_sandbox += "SANDBOX_events_faction;" + SANDBOX_events_faction.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_game_speed;" + SANDBOX_extras_game_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_death_penalty;" + SANDBOX_extras_death_penalty.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_ship_slow;" + SANDBOX_extras_ship_slow.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_interior_speed;" + SANDBOX_extras_interior_speed.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_turret_accuracy;" + SANDBOX_extras_turret_accuracy.ToString() + "\r\n";
                last_sandbox += "SANDBOX_extras_star_recharge;" + SANDBOX_extras_star_recharge.ToString() + "\r\n";
                last_sandbox += "SANDBOX_skybox_layer_frequency;" + SANDBOX_skybox_layer_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_skybox_color_variation;" + SANDBOX_skybox_color_variation.ToString() + "\r\n";
                last_sandbox += "SANDBOX_skybox_fog_frequency;" + SANDBOX_skybox_fog_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_skybox_prop_frequency;" + SANDBOX_skybox_prop_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_links;" + SANDBOX_warpgates_links.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_toll_frequency;" + SANDBOX_warpgates_toll_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_toll_modifier;" + SANDBOX_warpgates_toll_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_locked_frequency;" + SANDBOX_warpgates_locked_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_key_frequency;" + SANDBOX_warpgates_key_frequency.ToString() + "\r\n";
                last_sandbox += "SANDBOX_warpgates_key_modifier;" + SANDBOX_warpgates_key_modifier.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_gender;" + SANDBOX_pilot_gender.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_face;" + SANDBOX_pilot_face.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_accessory;" + SANDBOX_pilot_accessory.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_faction;" + SANDBOX_pilot_faction.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_profession;" + SANDBOX_pilot_profession.ToString() + "\r\n";
                last_sandbox += "SANDBOX_pilot_gamemode;" + SANDBOX_pilot_gamemode.ToString() + "\r\n";
                // The last three settings are strings and go in unescaped, so a semicolon inside
                // the pilot name or ship filename would add fields to its "name;value" line.
                last_sandbox += "SANDBOX_pilot_name;" + SANDBOX_pilot_name + "\r\n";
                last_sandbox += "SANDBOX_pilot_startship;" + SANDBOX_pilot_startship + "\r\n";
                last_sandbox += "SANDBOX_pilot_face_image_filename;" + SANDBOX_pilot_face_image_filename + "\r\n";
            }

            // The block is appended after the text copied from newplayer_options.txt; it starts
            // with a CRLF, so the first setting begins on its own line even when the template has
            // no trailing break.
            System.IO.File.AppendAllText(create_opt_file, last_sandbox);
            yield return new WaitForSeconds(0.25f);

            // FACTION GEN TOOLS - gather list of possible factions, and generate starting data.
            FileInfo[] faction_list = new DirectoryInfo(Application.dataPath + "/MOD/factions/").GetFiles();
            // Every file in MOD/factions is copied flat into the pilot's factions folder. CopyTo
            // without the overwrite flag throws when the target exists, which the fresh folder
            // rules out. Yielding null waits a single frame per file.
            foreach (FileInfo faction_file in faction_list)
            {
                var targetPath = Path.Combine(folderpath + foldername + "/factions/", faction_file.Name);
                faction_file.CopyTo(targetPath);
                sandbox_console.text = "Generating " + foldername + "/factions/" + faction_file.Name + "\n";
                yield return null;
            }

            // factions_database.txt must be among the copied files, or ReadAllText throws here.
            string faction_data = File.ReadAllText(folderpath + foldername + "/factions/factions_database.txt");
            string[] faction_data_start_fix = LIST_factions_data[SANDBOX_pilot_faction].Split(';');
            string faction_data_start = faction_data_start_fix[3] + ";" + "0.0";
            // Field 3 of the chosen faction's LIST_factions_data record is the key: every
            // occurrence of "key;0.0" in the database becomes "key;5.0". For a record whose field
            // 3 is Law, "Law;0.0" turns into "Law;5.0"; a value written in any other form, such as
            // "0", is not matched.
            string faction_data_last = faction_data.Replace(faction_data_start, faction_data_start_fix[3] + ";" + "5.0");
            File.WriteAllText(folderpath + foldername + "/factions/factions_database.txt", faction_data_last);
            sandbox_console.text = "Factions Generation Complete\n";
            yield return new WaitForSeconds(0.25f);

            // SHIPS GEN TOOLS - copy the start ship data and image.
            string data_ship_path = Application.dataPath + "/MOD/ships/" + SANDBOX_pilot_startship + ".txt";
            string create_ship_txt_file = folderpath + foldername + "/ships/" + SANDBOX_pilot_startship + ".txt";

            FileInfo tmp_data_ship = new FileInfo(data_ship_path);
            tmp_data_ship.CopyTo(create_ship_txt_file, true);

            string face_img_path = Application.dataPath + "/MOD/ships/" + SANDBOX_pilot_startship + ".png";
            string face_img_path_last = folderpath + foldername + "/ships/" + SANDBOX_pilot_startship + ".png";

            FileInfo tmp_tip_img = new FileInfo(face_img_path);
            tmp_tip_img.CopyTo(face_img_path_last, true);

            sandbox_console.text = "Generating start ship" + tmp_data_ship.Name + "\n";
            yield return new WaitForSeconds(0.25f);

            // Clearing the console leaves it blank until the first sector status line appears.
            sandbox_console.text = "";

            // These four values carry layout state from one sector to the next. sec_start marks
            // that no hub has been opened yet, and sec_pid is the index of the hub that new
            // children attach to. branch_count counts the children under that hub, and branch_loop
            // counts hubs so the chain layout can widen its radius.
            int branch_count = 0;
            int branch_loop = 1;
            int sec_pid = 0;
            bool sec_start = true;

            // The starting centre is a random point inside a sphere of radius 10000. The branch
            // and cubes layouts put their first hub here; the chain layout overwrites it before
            // using it, and the ring, cone and stars layouts do not read it.
            Vector3 branch_pos = UnityEngine.Random.insideUnitSphere * 10000;
            sector_names.Clear();

            // One file, sector_<i>.txt, is built for each index from 0 to
            // SANDBOX_galaxy_number_of_sectors minus one. The only yield is at the end of the
            // body, so each sector is built within a single frame. Time.time, which several
            // layouts pass to Sin and Cos, is therefore fixed within a sector and changes only
            // between sectors.
            for (int i = 0; i < SANDBOX_galaxy_number_of_sectors; i++)
            {
                // The text is built as one string of CRLF-terminated "TAG;field;value" lines with
                // "//" header lines. Later passes rely on two of those headers: "// STATION" marks
                // where stations go, and the "<WARPGATE>" at the end of the warpgate header marks
                // where gates go.
                string sector_data = "// GENERATED SECTOR MAP 2019\r\n";
                sector_data += "SECTOR;id;" + i.ToString() + "\r\n";
                sector_data += "SECTOR;name;" + nameGenerator() + "\r\n";

                  // if new game we need to assign a type to sector
                if (SANDBOX_pilot_gamemode == 1)
                {
                    // In game mode 1, only sector 0 is written as clear and every other sector as
                    // infested; other modes write no gamemode_data line at all.
                    if (i == 0)
                    {
                        sector_data += "SECTOR;gamemode_data;clear\r\n";
                    }
                    else
                    {
                        sector_data += "SECTOR;gamemode_data;infested\r\n";
                    }
                }


                // Sector Level ----------------------------------------------------------------
                float count_sectors_max = Mathf.Clamp(SANDBOX_galaxy_number_of_sectors, 0, 50);
                float inc_sectors = 10f / count_sectors_max; // how much should each sector decrease in lvl (max 10)
                // Each point of SANDBOX_galaxy_sector_security subtracts 2 from every sector's
                // level before the clamp to 0..10, so higher security values bring later sectors
                // down to 0 sooner.
                float sec_lvl_bonus = SANDBOX_galaxy_sector_security * -2;
                // Worked example: with 20 sectors inc_sectors is 0.5 and security 1 gives a bonus
                // of -2, so sector 4 gets 10 - 2 - 2 = 6, written as "6.00". Past 50 sectors the
                // divisor stays 50, so the step is 0.2; with a bonus of 0, sector 50 and every
                // later sector clamp to 0.
                float sec_lvl = Mathf.Clamp(10f - ((float)i * inc_sectors) + sec_lvl_bonus, 0f, 10f);

                sector_data += "SECTOR;level;" + sec_lvl.ToString("F2") + "\r\n";

                // The sector's owner is a random LIST_factions_data record. Its field 3 is written
                // here, and the station pass later reads it back as sec_faction and matches it
                // against the faction names in the colour table.
                string[] sector_faction_data = LIST_factions_data[UnityEngine.Random.Range(0, LIST_factions_data.Count - 1)].Split(';');

                sector_data += "SECTOR;faction;" + sector_faction_data[3] + "\r\n";
                sector_data += "SECTOR;filename;sector_" + i.ToString() + ".txt" + "\r\n";
                sector_data += "SECTOR;is_explored;False" + "\r\n";
                // The six development figures are a fixed 20 in every sector, and event_type is
                // the literal text null.
                sector_data += "SECTOR;population;20" + "\r\n";
                sector_data += "SECTOR;habitation;20" + "\r\n";
                sector_data += "SECTOR;farming;20" + "\r\n";
                sector_data += "SECTOR;economy;20" + "\r\n";
                sector_data += "SECTOR;defense;20" + "\r\n";
                sector_data += "SECTOR;environment;20" + "\r\n";
                sector_data += "SECTOR;event_type;null" + "\r\n";
                // The pid and location lines written by the layout branches below follow this
                // header; a layout value outside 0 to 5 leaves both lines out.
                sector_data += "// SECTORXYZ;Variable;Value    Parent ID (pid) " + "\r\n";

                // if chain - layout is a long chain of sectors, depending on number of links, they may derive from a previous branch.
                if (SANDBOX_galaxy_sector_layout == 0)
                {
                    // Random.Range with int arguments excludes its upper bound, so the link
                    // threshold is drawn from 1 to SANDBOX_warpgates_links minus one. The
                    // threshold is drawn again for every sector, so a branch ends as soon as its
                    // child count passes the draw of the sector being built.
                    int num_links_chain = UnityEngine.Random.Range(1, SANDBOX_warpgates_links);

                    // The first chain sector opens the first hub. Its centre is derived from
                    // Time.time at a radius of branch_loop + 5, and its pid is i - 1, which is -1
                    // for sector 0.
                    if (sec_start)
                    {
                        branch_pos = new Vector3((Mathf.Sin(Time.time * num_links_chain) * (branch_loop + 5)), (Mathf.Cos(Time.time * num_links_chain) * (branch_loop + 5)), (Mathf.Cos(Time.time) * (branch_loop + 5)));
                        sec_start = false;
                        sec_pid = i;

                        sector_data += "SECTOR;pid;" + (i - 1).ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString("F3") + ";" + branch_pos.x.ToString("F3") + ";" + branch_pos.x.ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count <= num_links_chain)
                    {
                        // Children are placed within 500 units of the hub on each axis and point
                        // to it through sec_pid; branch_count rises with each one until it passes
                        // the threshold.
                        branch_count++;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + (branch_pos.x + UnityEngine.Random.Range(-500, 500)).ToString("F3") + ";" + (branch_pos.y + UnityEngine.Random.Range(-500, 500)).ToString("F3") + ";" + (branch_pos.z + UnityEngine.Random.Range(-500, 500)).ToString("F3") + "\r\n";

                    }
                    else if (!sec_start && branch_count > num_links_chain)
                    {
                        // A new hub is opened here. branch_loop grows, so the new centre lies on a
                        // radius of branch_loop × 100 around the origin. The opening sector is
                        // written at that centre with no offset and parented to the previous hub,
                        // and only then does sec_pid move to it, so later children attach here.
                        branch_loop++;
                        branch_count = 0;
                        branch_pos = new Vector3((Mathf.Sin(Time.time * num_links_chain) * (branch_loop * 100)), (Mathf.Cos(Time.time * num_links_chain) * (branch_loop * 100)), (Mathf.Cos(Time.time) * (branch_loop * 100)));
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString("F3") + ";" + branch_pos.y.ToString("F3") + ";" + branch_pos.z.ToString("F3") + "\r\n";
                        sec_pid = i;

                    }
                }
                // if ring - sectors are all in a large circle around the same area / position.
                else if (SANDBOX_galaxy_sector_layout == 1)
                {
                    // Ring sectors form a plain parent line, each pid being the previous index.
                    // The int draws of 25 to 49 spread x and z: sector 10, for example, gets x
                    // between -4750 and -4510 and z between 250 and 490, while y is any value
                    // within ±5000.
                    sector_data += "SECTOR;pid;" + (i - 1).ToString() + "\r\n";
                    sector_data += "SECTORXYZ;location;" + (((i) * UnityEngine.Random.Range(25, 50)) - 5000).ToString("F3") + ";" + (UnityEngine.Random.Range(-5000f, 5000f)).ToString("F3") + ";" + ((i) * UnityEngine.Random.Range(25, 50)).ToString("F3") + "\r\n";
                }
                // if branch - galaxy branches out in different directions
                else if (SANDBOX_galaxy_sector_layout == 2)
                {
                    // The link threshold is drawn as in the chain layout, from 1 to
                    // SANDBOX_warpgates_links minus one, once per sector.
                    int num_links_branch = UnityEngine.Random.Range(1, SANDBOX_warpgates_links);

                    // The first branch sector is the root hub, placed at branch_pos with pid -1,
                    // so it has no parent.
                    if (sec_start)
                    {
                        sec_start = false;
                        sec_pid = i;

                        sector_data += "SECTOR;pid;-1\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString("F3") + ";" + branch_pos.y.ToString("F3") + ";" + branch_pos.z.ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count <= num_links_branch)
                    {
                        // Children scatter within 1500 units of the hub on each axis and attach to
                        // sec_pid.
                        branch_count++;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + (branch_pos.x + UnityEngine.Random.Range(-1500, 1500)).ToString("F3") + ";" + (branch_pos.y + UnityEngine.Random.Range(-1500, 1500)).ToString("F3") + ";" + (branch_pos.z + UnityEngine.Random.Range(-1500, 1500)).ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count > num_links_branch)
                    {
                        // Opening a new hub resets the child count and moves branch_pos by one of
                        // six cases drawn from 1 to 6, each adding or subtracting 1500 to 1999 on
                        // one or two axes. The shift builds on the previous centre, so the galaxy
                        // walks further from the root with every new hub.
                        branch_count = 0;

                        int new_axis = UnityEngine.Random.Range(1, 7);

                        if (new_axis == 1)
                        {
                            branch_pos.x += UnityEngine.Random.Range(1500, 2000);
                        }

                        if (new_axis == 2)
                        {
                            branch_pos.z += UnityEngine.Random.Range(1500, 2000);
                        }

                        if (new_axis == 3)
                        {
                            branch_pos.z -= UnityEngine.Random.Range(1500, 2000);
                            branch_pos.x += UnityEngine.Random.Range(1500, 2000);
                        }

                        if (new_axis == 4)
                        {
                            branch_pos.z += UnityEngine.Random.Range(1500, 2000);
                            branch_pos.x -= UnityEngine.Random.Range(1500, 2000);
                        }

                        if (new_axis == 5)
                        {
                            branch_pos.y -= UnityEngine.Random.Range(1500, 2000);
                            branch_pos.x += UnityEngine.Random.Range(1500, 2000);
                        }

                        if (new_axis == 6)
                        {
                            branch_pos.y += UnityEngine.Random.Range(1500, 2000);
                            branch_pos.x -= UnityEngine.Random.Range(1500, 2000);
                        }

                        // The new hub is parented to the previous hub before sec_pid moves to this
                        // sector, which links each hub to the one before it. Its coordinates use
                        // the default ToString rather than the three-decimal format of the other
                        // location lines.
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString() + ";" + branch_pos.y.ToString() + ";" + branch_pos.z.ToString() + "\r\n";
                        sec_pid = i;
                    }
                }
                // if cone - galaxy sectors spiral out from a center point up/down
                else if (SANDBOX_galaxy_sector_layout == 3)
                {
                    // Cone sectors are parented to the previous index as well. Radius and height
                    // both grow by 200 per sector, and the angle is Time.time, which moves between
                    // sectors because each one ends with a wait. Sector 5, for example, sits at
                    // height 1000 on a circle of radius 1000.
                    sector_data += "SECTOR;pid;" + (i - 1).ToString() + "\r\n";
                    sector_data += "SECTORXYZ;location;" + (Mathf.Sin(Time.time) * (i * 200)).ToString("F3") + ";" + (i * 200).ToString("F3") + ";" + (Mathf.Cos(Time.time) * (i * 200)).ToString("F3") + "\r\n";
                }
                // if cubes - layout where each branch creates X number of grid sectors, then new branches doesn't need to bridge.
                else if (SANDBOX_galaxy_sector_layout == 4)
                {
                    // The cubes layout uses a fixed group size instead of a drawn threshold.
                    // Sector 0 is the root with pid -1, and sectors 1 to 4 become its children as
                    // branch_count goes 0, 1, 2, 3 at the check. Sector 5 then finds branch_count
                    // at 4, opens a new hub with pid 0 at a fresh random point and takes over
                    // sec_pid, so sectors 6 to 9 point to 5.
                    if (sec_start)
                    {
                        sec_start = false;
                        sec_pid = i;

                        sector_data += "SECTOR;pid;-1\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString("F3") + ";" + branch_pos.y.ToString("F3") + ";" + branch_pos.z.ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count <= 3)
                    {
                        branch_count++;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        // Children land within 750 units of their hub's centre on each axis.
                        sector_data += "SECTORXYZ;location;" + (branch_pos.x + UnityEngine.Random.Range(-750, 750)).ToString("F3") + ";" + (branch_pos.y + UnityEngine.Random.Range(-750, 750)).ToString("F3") + ";" + (branch_pos.z + UnityEngine.Random.Range(-750, 750)).ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count > 3)
                    {
                        branch_count = 0;
                        // Each new group centre is a fresh random point within radius 10000, so
                        // groups are not placed relative to one another.
                        branch_pos = UnityEngine.Random.insideUnitSphere * 10000;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + branch_pos.x.ToString("F3") + ";" + branch_pos.y.ToString("F3") + ";" + branch_pos.z.ToString("F3") + "\r\n";
                        sec_pid = i;
                    }
                }
                // If stars - Collection of grouped clusters closer together
                else if (SANDBOX_galaxy_sector_layout == 5)
                {
                    // Hubs and children are counted as in the branch layout, but every position,
                    // hub or child, is an independent int draw within ±5000 on each axis. The
                    // parent links group these sectors, but their coordinates do not.
                    int num_links_branch = UnityEngine.Random.Range(1, SANDBOX_warpgates_links);

                    if (sec_start)
                    {
                        sec_start = false;
                        sec_pid = i;

                        sector_data += "SECTOR;pid;-1\r\n";
                        sector_data += "SECTORXYZ;location;" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count <= num_links_branch)
                    {
                        branch_count++;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + "\r\n";
                    }
                    else if (!sec_start && branch_count > num_links_branch)
                    {
                        branch_count = 0;
                        branch_pos = UnityEngine.Random.insideUnitSphere * 10000;
                        sector_data += "SECTOR;pid;" + sec_pid.ToString() + "\r\n";
                        sector_data += "SECTORXYZ;location;" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + ";" + UnityEngine.Random.Range(-5000, 5000).ToString("F3") + "\r\n";
                        sec_pid = i;
                    }
                }

                sector_data += "\r\n";
                sector_data += "// FOG;Variable;Value" + "\r\n";

                // The fog test compares an int draw of 0 to 5 with SANDBOX_skybox_fog_frequency: a
                // setting of 0 gives fog one time in six, a setting of 2 three times in six, and 5
                // or more every time.
                if (UnityEngine.Random.Range(0, 6) <= SANDBOX_skybox_fog_frequency)
                {
                    sector_data += "FOG;foggy;True" + "\r\n";
                }
                else
                {
                    sector_data += "FOG;foggy;False" + "\r\n";
                }

                // Distance, alpha and both colours are written whatever the foggy flag says. Each
                // colour line holds red, green and blue of 0 to 0.5 and an alpha of 0.05 to 0.5.
                sector_data += "FOG;distance;" + UnityEngine.Random.Range(0.001f, 0.007f).ToString("F2") + "\r\n";
                sector_data += "FOG;alpha;" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
                sector_data += "FOG;color_1;" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";
                sector_data += "FOG;color_2;" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0f, 0.5f).ToString("F2") + ";" + UnityEngine.Random.Range(0.05f, 0.5f).ToString("F2") + "\r\n";

                sector_data += "\r\n";

                sector_data += "// NEBULA;Variable;Cloud id;Red;Green;Blue;Alpha;Size;Rotation" + "\r\n";

                // we have our layer frequency which is a possible layer count of up to 12
                // we apply our color variation where a cloud can have a slightly different color than previous/next cloud
                int cloud_freq = Mathf.RoundToInt(UnityEngine.Random.Range(2f, (SANDBOX_skybox_layer_frequency * 2.25f)));
                // The colour variation sets the top of each nebula red, green and blue draw to
                // cloud_color_var / 5, so a setting of 5 allows channels up to 1.0 and a setting
                // of 1 keeps them within 0.2.
                float cloud_color_var = (float)SANDBOX_skybox_color_variation;

                // All twelve NEBULA lines are always written; cloud_freq only decides which form
                // each line takes. Clouds numbered up to cloud_freq get a blue channel from the
                // variation range and an alpha of 0.1 to 0.75, and the rest get blue from 0 to 0.5
                // and an alpha written as 0.0. With a layer setting of 4, for example, the draw
                // spans 2 to 9, and a draw of 6.4 rounds to 6, so clouds 7 to 12 take the 0.0
                // alpha.
                if (cloud_freq >= 1)
                {
                    // Each line holds a cloud id of 1 to 12, red, green, blue, alpha, a fixed size
                    // of 150000 and a rotation index of 0 to 4; the int upper bounds are
                    // exclusive. The values use the default float ToString, with no fixed number
                    // of decimals.
                    sector_data += "NEBULA;cloud_1;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_1;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 2)
                {
                    sector_data += "NEBULA;cloud_2;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_2;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 3)
                {
                    sector_data += "NEBULA;cloud_3;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_3;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 4)
                {
                    sector_data += "NEBULA;cloud_4;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_4;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 5)
                {
                    sector_data += "NEBULA;cloud_5;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_5;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 6)
                {
                    sector_data += "NEBULA;cloud_6;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_6;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 7)
                {
                    sector_data += "NEBULA;cloud_7;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_7;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 8)
                {
                    sector_data += "NEBULA;cloud_8;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_8;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 9)
                {
                    sector_data += "NEBULA;cloud_9;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_9;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 10)
                {
                    sector_data += "NEBULA;cloud_10;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_10;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                if (cloud_freq >= 11)
                {
                    sector_data += "NEBULA;cloud_11;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_11;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                // The last cloud takes the active form only when cloud_freq is 12. That needs a
                // raw draw of at least 11.5, so the layer setting must exceed about 5.1, because
                // 11.5 / 2.25 is roughly 5.11.
                if (cloud_freq >= 12)
                {
                    sector_data += "NEBULA;cloud_12;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, 0.75f) + ";150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }
                else
                {
                    sector_data += "NEBULA;cloud_12;" + UnityEngine.Random.Range(1, 13) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0f, 0.5f) + ";" + "0.0;150000;" + UnityEngine.Random.Range(0, 5) + "\r\n";
                }

                sector_data += "\r\n";

                sector_data += "// LIGHT;Variable;Red;Green;Blue;Alpha" + "\r\n";

                // The three light lines light_t, light_b and light_s each take red, green and blue
                // of 0 to 0.99; the first two take an alpha of 0.01 to 0.15, and light_s a wider
                // 0.05 to 0.5.
                sector_data += "LIGHT;light_t;" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0.01f, 0.15f) + "\r\n";
                sector_data += "LIGHT;light_b;" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0.01f, 0.15f) + "\r\n";
                sector_data += "LIGHT;light_s;" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0f, 0.99f) + ";" + UnityEngine.Random.Range(0.05f, 0.5f) + "\r\n";

                sector_data += "\r\n";

                sector_data += "// STAR;Variable;Star id;X position;Y position;Z position;Scale ;light distance" + "\r\n";

                // CENTER of the world for star position, adjust to keep preset world positions acting as clusters around one central point
                float tmpx = UnityEngine.Random.Range(-25000, -80000);
                // tmpy is an int draw of 25000 to 49999 and tmpx comes from the negative pair
                // above. The star position then combines these two values in one of seven fixed
                // patterns.
                float tmpy = UnityEngine.Random.Range(25000, 50000);
                float sun_size = 10f;
                float sun_size_fract = UnityEngine.Random.Range(1f, sun_size);
                // Worked example for the light distance: with sun_size 10 and a drawn scale of 2,
                // startx is 10 × 1000 + (1 + (10 - 2 × 1500)), which is 10000 + 1 + 10 - 3000 =
                // 7011; each extra unit of scale lowers it by 1500.
                float startx = sun_size * 1000f + ((1f + (sun_size - sun_size_fract * 1500)));

                // An int draw of 0 to 6 picks the coordinate pattern written below. The star scale
                // and light distance are the same whichever pattern is chosen.
                int rand_sun_pos = UnityEngine.Random.Range(0, 7);

                if (rand_sun_pos == 0)
                {
                    sector_data += "STAR;object;1;" + tmpx + ";" + tmpx + ";" + tmpx + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 1)
                {
                    sector_data += "STAR;object;1;" + tmpx + ";" + tmpx + ";" + tmpy + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 2)
                {
                    sector_data += "STAR;object;1;" + tmpx + ";" + tmpy + ";" + tmpy + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 3)
                {
                    sector_data += "STAR;object;1;" + tmpy + ";" + tmpy + ";" + tmpy + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 4)
                {
                    sector_data += "STAR;object;1;" + tmpy + ";" + tmpy + ";" + tmpx + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 5)
                {
                    sector_data += "STAR;object;1;" + tmpy + ";" + tmpx + ";" + tmpx + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 6)
                {
                    sector_data += "STAR;object;1;" + tmpx + ";" + tmpy + ";" + tmpx + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                if (rand_sun_pos == 7)
                {
                    sector_data += "STAR;object;1;" + tmpy + ";" + tmpx + ";" + tmpy + ";" + sun_size_fract.ToString() + ";" + startx.ToString() + "\r\n";
                }

                sector_data += "\r\n";
                sector_data += "// LIFESUPPORT;type;value" + "\r\n";

                // Supplies grow with the sector index, scaled by the environment setting (1-5): 
                // we add 1 + env and divide by 5 to get a fractional multiplier.
                float resourcex = inc_sectors * i * ((SANDBOX_galaxy_sector_environment + 1) / 5f);

                // Worked example: with 20 sectors inc_sectors is 0.5, so sector 4 with environment
                // 2 gives resourcex = 0.5 × 4 × (3 / 5) = 1.2, and each supply is drawn from 0.6
                // to 1.2. Sector 0 always writes 0 for all four, because resourcex is 0 there.
                sector_data += "LIFESUPPORT;food;" + UnityEngine.Random.Range((resourcex) / 2, (resourcex)) + "\r\n";
                sector_data += "LIFESUPPORT;water;" + UnityEngine.Random.Range((resourcex) / 2, (resourcex)) + "\r\n";
                sector_data += "LIFESUPPORT;thermal;" + UnityEngine.Random.Range((resourcex) / 2, (resourcex)) + "\r\n";
                sector_data += "LIFESUPPORT;waste;" + UnityEngine.Random.Range((resourcex) / 2, (resourcex)) + "\r\n";

                sector_data += "\r\n";

                sector_data += "// STARLIGHT;Variable;Red;Green;Blue;Alpha" + "\r\n";

                // Starlight colours reuse the nebula colour bound but start at 0.1, so each
                // channel lies between 0.1 and cloud_color_var / 5. All five lines end with a
                // trailing semicolon.
                sector_data += "STARLIGHT;color_1;" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.15f, 0.75f) + ";\r\n";
                sector_data += "STARLIGHT;color_2;" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.15f, 0.75f) + ";\r\n";
                sector_data += "STARLIGHT;color_3;" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.15f, 0.75f) + ";\r\n";
                sector_data += "STARLIGHT;color_4;" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.15f, 0.75f) + ";\r\n";
                sector_data += "STARLIGHT;color_5;" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.1f, cloud_color_var / 5f) + ";" + UnityEngine.Random.Range(0.15f, 0.75f) + ";\r\n";


                sector_data += "\r\n";

                // This header stays empty for now. The station pass later finds it by its first
                // field, "// STATION", and writes the sector's STATION lines right after it.
                sector_data += "// STATION;Sector filename;X poisition;Y position;Z position" + "\r\n";

                sector_data += "\r\n";

                sector_data += "// STRUCTURE;Sector filename;X poisition;Y position;Z position" + "\r\n";

                // The loop bound is a fresh Random.Range(0, 10) at every check, so the loop stops
                // the first time se exceeds a new draw. At least one structure is always written,
                // because a se of 0 never exceeds any draw, and each further one needs a draw at
                // least as large as the current count.
                for (int se = 0; se <= UnityEngine.Random.Range(0, 10); se++)
                {
                    // Each STRUCTURE line is an entry from LIST_structures_data followed by a
                    // position within ±5000 on each axis.
                    sector_data +=
                        "STRUCTURE;" +
                        LIST_structures_data[UnityEngine.Random.Range(0, LIST_structures_data.Count - 1)] +
                        ";" +
                        UnityEngine.Random.Range(-5000f, 5000f) +
                        ";" +
                        UnityEngine.Random.Range(-5000f, 5000f) +
                        ";" +
                        UnityEngine.Random.Range(-5000f, 5000f) +
                        "\r\n";
                }

                sector_data += "\r\n";

                // New - we store resources paired up in clusters for mineable entities, most we want to generate X clusters per sector
                // and we need to generate the clusters, however, x clusters should be more resources at the start clusters than at end node
                // clusters. So we need to generate a multiplier to begin with, shortly after the brane roll.

                int[] miner_id_list_clusters = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 20, 21, 22, 23 };
                // Worked example: with 15 ids, 20 sectors and rarity 1, sector 4 gives 15 / 20 ×
                // (4 × 2) = 6. The id index is then a rounded draw of 0 to 6, so only the first
                // seven ids can appear. Sector 0 gives 0 and always the first id, and far sectors
                // push the bound past 14, where the clamp holds the index on the last id.
                float multiplier = Mathf.Round(miner_id_list_clusters.Length) / Mathf.Round(SANDBOX_galaxy_number_of_sectors) * (i * (1f + SANDBOX_resource_spawn_rarity));
                // The index set here is redrawn at the start of every cluster below, so each
                // cluster gets its own id.
                int miner_id_rand = Mathf.Clamp(Mathf.RoundToInt(UnityEngine.Random.Range(0f, multiplier)), 0, miner_id_list_clusters.Length - 1);

                // flip a coin - do we add the resource near a special mineable clusters x, y, z and then spawn more resources randomly around that point?
                sector_data += "// CLUSTER;Resource ID ;Num Resources ;Min Size ;Max Size ;Spread Distance ;Center X;Center Y;Center z" + "\r\n";
                sector_data += "// RESOURCE;Resource id;X position;Y position;Z position;Max value;Current value" + "\r\n";

                // Both loops below run with <=, so a frequency of 1 gives resources_max 3 and four
                // clusters, each with four RESOURCE lines: sixteen resources in the sector.
                int resources_max = Mathf.RoundToInt(3f * SANDBOX_resource_spawn_frequency); // maximum number of clusters in sector
                int resources_child = Mathf.RoundToInt(3f * SANDBOX_resource_spawn_frequency);// children resources around cluster in radius
                // An int draw of 0 to 3 picks one spread shape for every cluster in the sector: 0
                // keeps the default Sin and Cos shape, and 1 to 3 replace it with the shapes set
                // below.
                int resources_axis = UnityEngine.Random.Range(0, 4); // should we use the random value, or axis to generate positions around cluster central point?

                for (int mc = 0; mc <= resources_max; mc++)
                {
                    // Cluster centres lie within radius 5000 of the sector origin.
                    Vector3 miner_cluster_pos = UnityEngine.Random.insideUnitSphere * 5000f;

                    miner_id_rand = Mathf.Clamp(Mathf.RoundToInt(UnityEngine.Random.Range(0f, multiplier)), 0, miner_id_list_clusters.Length - 1);

                    // A CLUSTER line holds the chosen id, a resource count of 50 to 100 times the
                    // cluster value rounded, a minimum and maximum size of 50 and 500 times that
                    // value, a spread of 2500 to 4999, and the centre. With a cluster value of 2,
                    // that is a count of 100 to 200 and sizes of 100 and 1000.
                    sector_data +=
                        "CLUSTER;" +
                        miner_id_list_clusters[miner_id_rand] +
                        ";" +
                        Mathf.RoundToInt(UnityEngine.Random.Range(SANDBOX_resource_cluster_value * 50f, SANDBOX_resource_cluster_value * 100f)) +
                        ";" +
                        SANDBOX_resource_cluster_value * 50 +
                        ";" +
                        SANDBOX_resource_cluster_value * 500 +
                        ";" + UnityEngine.Random.Range(2500, 5000) + ";" +
                        miner_cluster_pos.x + ";" + miner_cluster_pos.y + ";" + miner_cluster_pos.z + ";\r\n";

                    // In the default shape Time.time is fixed for the whole sector, so every
                    // child's x is a draw scaled by one shared Sin value and y by one shared Cos
                    // value. When Sin is near 0, for example, all children sit close to the
                    // centre's x.
                    for (int mcc = 0; mcc <= resources_child; mcc++)
                    {

                        // Each child's value is drawn from 25 to 1000 times the spawn value,
                        // rounded, and written twice, as both the max and the current value, so a
                        // spawn value of 1 gives 25 to 1000 in both fields.
                        int resource_val = Mathf.RoundToInt(UnityEngine.Random.Range(25f * SANDBOX_resource_spawn_value, 1000f * SANDBOX_resource_spawn_value));

                        // set a random spread of mineables in a defined spread area around cluster center.
                        Vector3 miner_child_pos = new Vector3((Mathf.Sin(Time.time) * UnityEngine.Random.Range(-200f, 200f)), (Mathf.Cos(Time.time) * UnityEngine.Random.Range(-200f, 200f)), (UnityEngine.Random.Range(-200f, 200f)));

                        // try x (left's) spread of mineables
                        if (resources_axis == 1)
                        {
                            // Shape 1 spreads the children evenly through a cube of ±500 around
                            // the centre.
                            miner_child_pos = new Vector3(UnityEngine.Random.Range(-500f, 500f), UnityEngine.Random.Range(-500f, 500f), UnityEngine.Random.Range(-500f, 500f));
                        }

                        // try z (belt's) spread of mineables
                        if (resources_axis == 2)
                        {
                            // Shape 2 keeps x and z within ±100 and stretches y to ±600, giving a
                            // tall, thin column.
                            miner_child_pos = new Vector3((UnityEngine.Random.Range(-100f, 100f)), (UnityEngine.Random.Range(-600f, 600f)), (UnityEngine.Random.Range(-100f, 100f)));
                        }

                        // try x (hyphen's) spread of mineables
                        if (resources_axis == 3)
                        {
                            // Shape 3 moves every child 100 to 300 along positive x, with y and z
                            // within ±100, so the group sits off to one side of its centre.
                            miner_child_pos = new Vector3((UnityEngine.Random.Range(100f, 300f)), (UnityEngine.Random.Range(-100f, 100f)), (UnityEngine.Random.Range(-100f, 100f)));
                        }

                        // Child positions are offsets added to their cluster centre, and every
                        // child carries its cluster's id.
                        sector_data +=
                            "RESOURCE;" +
                            miner_id_list_clusters[miner_id_rand] +
                            ";" +
                            (miner_cluster_pos.x + miner_child_pos.x) +
                            ";" +
                            (miner_cluster_pos.y + miner_child_pos.y) +
                            ";" +
                            (miner_cluster_pos.z + miner_child_pos.z) +
                            ";" +
                            resource_val +
                            ";" +
                            resource_val +
                            "\r\n";

                    }
                }

                sector_data += "\r\n";

                sector_data += "// WARPGATE; Warpgate id ; Sector filename ; Exit Warpgate id ; X position ; Y position ; Z position;Toll ; Faction ; Level ; <WARPGATE>" + "\r\n";

                sector_data += "\r\n";

                sector_data += "// NPC_SHIP;ship_filename;xpos;ypos;zpos;faction_id;level" + "\r\n";

                // we ask for ship data files and foreach its an option sort of thing, but, we need a limit or the game is like flying in
                // an endless orbital ship safety trap.

                DirectoryInfo dir_ships_npc = new DirectoryInfo(Application.dataPath + "/MOD/ships_npc/");
                // Only .txt files in MOD/ships_npc are candidates, and the ship name written is
                // the file name up to its first dot.
                FileInfo[] ships_list_npc = dir_ships_npc.GetFiles("*.txt");
                // The int draw gives 1 to 4 and the loop runs with <=, so each sector gets 2 to 5
                // NPC ships.
                int random_ship_count_npc = UnityEngine.Random.Range(1, 5);

                for (int np = 0; np <= random_ship_count_npc; np++)
                {
                    int id = UnityEngine.Random.Range(0, ships_list_npc.Length - 1);
                    string ship_name_npc = Path.GetFileName(ships_list_npc[id].Name).Split('.')[0];

                    Vector3 tmp_pos = new Vector3(UnityEngine.Random.Range(-5000, 5000), UnityEngine.Random.Range(-5000, 5000), UnityEngine.Random.Range(-5000, 5000));

                    // Each ship takes its own random faction record. Field 2 of that record is
                    // parsed as an integer and written minus one, so it must be numeric; the ship
                    // level is an int draw of 1 to 99.
                    string[] faction_id = LIST_factions_data[UnityEngine.Random.Range(0, LIST_factions_data.Count - 1)].Split(';');

                    sector_data +=
                        "NPC_SHIP;" +
                        ship_name_npc +
                        ";" +
                        tmp_pos.x + ";" +
                        tmp_pos.y + ";" +
                        tmp_pos.z + ";" +
                        (int.Parse(faction_id[2]) - 1) +
                        ";" +
                        UnityEngine.Random.Range(1, 100) +
                        "\r\n";
                }

                sector_data += "\r\n";

                sector_data += "// PROPS;Prefab Id;Xpos;Ypos;Zpos;Xrot;Yrot;Zrot;Value 1" + "\r\n";

                // We want a list of possible props, but I don't want to put them all in a big cohesive list, since it might accidentally allow me
                // to have a conveyer belt floating like a slab, instead of sticking to the 'props' which are more decorational in nature.

                int[] props_id_list = new int[] { 15, 16, 17, 18, 19, 25, 26, 27 };
                // Each pick draws an index uniformly over the whole array, duplicates included, so
                // repeated ids are more likely: 40 fills four of the 33 slots and is chosen with
                // odds of 4 in 33.
                int[] props_id_list_2 = new int[] { 0, 6, 7, 10, 11, 12, 13, 14, 20, 21, 22, 23, 24, 30, 40, 40, 40, 40, 41, 41, 41, 41, 42, 42, 42, 42, 43, 43, 43, 44, 44, 44, 45 };

                // Both props share this one position within ±500 and this one rotation, so when
                // both appear they are placed at the same spot.
                Vector3 prop_pos = new Vector3(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-500, 500));
                Vector3 prop_rot = new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));

                string prop_more_data = UnityEngine.Random.Range(0.01f, 0.5f).ToString("F2") + "," + UnityEngine.Random.Range(0.01f, 0.5f).ToString("F2") + "," + UnityEngine.Random.Range(0.01f, 0.5f).ToString("F2") + "," + UnityEngine.Random.Range(0.01f, 0.5f).ToString("F2");

                // Each prop needs an int draw of 0 to 99 at or below 20 times the prop frequency:
                // a setting of 2 passes 41 times in 100, and 5 or more always passes. The first
                // prop carries the four comma-separated values, and the second leaves its last
                // field empty.
                if (UnityEngine.Random.Range(0, 100) <= (SANDBOX_skybox_prop_frequency * 20))
                {
                    int rand_num = UnityEngine.Random.Range(0, props_id_list.Length);
                    int value_num = props_id_list[rand_num];

                    sector_data += "PROP;" + value_num + ";" + prop_pos.x + ";" + prop_pos.y + ";" + prop_pos.z + ";" + prop_rot.x + ";" + prop_rot.y + ";" + prop_rot.z + ";" + prop_more_data + "\r\n";
                }

                if (UnityEngine.Random.Range(0, 100) <= (SANDBOX_skybox_prop_frequency * 20))
                {
                    int rand_num_2 = UnityEngine.Random.Range(0, props_id_list_2.Length);
                    int value_num_2 = props_id_list_2[rand_num_2];

                    sector_data += "PROP;" + value_num_2 + ";" + prop_pos.x + ";" + prop_pos.y + ";" + prop_pos.z + ";" + prop_rot.x + ";" + prop_rot.y + ";" + prop_rot.z + ";" + "" + "\r\n";
                }

                sector_data += "\r\n";

                // The path equals folderpath + foldername, and the name matches the filename field
                // written at the top, so the later passes find each file as sector_<i>.txt.
                System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + i.ToString() + ".txt", sector_data);
                sandbox_console.text = "Generating SECTOR File " + i.ToString() + "\n";
                yield return new WaitForSeconds(0.05f);
            }

            // We get a list of files from the saved directory, 
            DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/");
            // Every .txt file in the sectors folder is processed, sorted by name so that sector_0
            // comes first. Only files written above should be here, since the folder was created
            // by this run.
            FileInfo[] fi = dir.GetFiles("*.txt");
            // Ordinal order compares character by character, and '.' sorts before digits, so the
            // sequence runs sector_0, sector_1, sector_10, sector_11 and on before sector_2.
            // Stations are built in that order, and the level floor below falls by position in
            // this list, not by sector number.
            Array.Sort(fi, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            List<string> database_station_names = new List<string>();
            // We use the sector to specify what station names should be applied, the max to total means a few stations per sector needs specific names and info data.
            string[] station_names_data = File.ReadAllLines(Application.dataPath + "/MOD/objects/station_names.txt");
            // Only lines whose first field is STATION are kept, after tabs are stripped. Field 2
            // of a kept line later becomes a station name and field 3 its icon.
            foreach (string text_line in station_names_data)
            {
                string fixstring = text_line.Replace("\t", "");
                string[] split = fixstring.Split(';');
                if (split[0] == "STATION")
                {
                    database_station_names.Add(fixstring);
                }
            }

            // available_market_items is scratch space: each market category below clears it and
            // refills it from its own list, so the category lists themselves are never changed.
            List<string> available_market_items = new List<string>();
            List<string> available_market_active = new List<string>();
            List<string> available_market_passives = new List<string>();
            List<string> available_market_resources = new List<string>();
            List<string> available_market_ammo = new List<string>();
            List<string> available_market_materials = new List<string>();
            List<string> available_market_components = new List<string>();
            List<string> available_market_tradegood = new List<string>();
            List<string> available_market_document = new List<string>();
            List<string> available_market_support = new List<string>();
            List<string> available_market_usable = new List<string>();

            // Items are sorted into category lists by field 0 and, for ITEM lines, by field 3, and
            // Support items are split again on field 4 so that Usable ones are kept apart. The
            // tests exclude one another, so a line lands in at most one list, and lines of any
            // other kind are dropped.
            foreach (string fixed_key in File.ReadAllLines(Application.dataPath + "/MOD/items/items_database.txt"))
            {
                string remove_tabs = fixed_key.Replace("\t", "");
                string[] spl = remove_tabs.Split(';');

                if (spl[0] == "MODULE")
                {
                    available_market_active.Add(remove_tabs);
                }

                if (spl[0] == "PMODULE")
                {
                    available_market_passives.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Resource")
                {
                    available_market_resources.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Ammo")
                {
                    available_market_ammo.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Material")
                {
                    available_market_materials.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Component")
                {
                    available_market_components.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Trade Good")
                {
                    available_market_tradegood.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Document")
                {
                    available_market_document.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Support" && spl[4] != "Usable")
                {
                    available_market_support.Add(remove_tabs);
                }

                if (spl[0] == "ITEM" && spl[3] == "Support" && spl[4] == "Usable")
                {
                    available_market_usable.Add(remove_tabs);
                }
            }

            List<string> available_skill_items = new List<string>();
            List<string> available_skill_list = new List<string>();
            // available_skill_remaining is shared by every station in the run; whatever it still
            // holds after the stations are built is appended to the start station at the end.
            List<string> available_skill_remaining = new List<string>();

            foreach (string fixed_key in File.ReadAllLines(Application.dataPath + "/MOD/skills/skills_database.txt"))
            {
                string remove_tabs = fixed_key.Replace("\t", "");
                string[] spl = remove_tabs.Split(';');

                if (spl[0] == "SKILL")
                {
                    available_skill_items.Add(remove_tabs);
                }
            }

            available_skill_remaining.Clear();
            available_skill_remaining.AddRange(available_skill_items);

            // Hangar ships come from MOD/ships, the folder the start ship was copied from, while
            // mercs and NPC ships use MOD/ships_npc.
            DirectoryInfo dir_2 = new DirectoryInfo(Application.dataPath + "/MOD/ships/");
            FileInfo[] ships_list = dir_2.GetFiles("*.txt");

            // A. Create stations and observatory in the Player's start sector.
            int sector_id = 0;

            // calculated to upscale stations as the sectors progress. if there are sectors that have stations, we reduce? only by this nmuber, and its rounded num sectors / sector with stations.
            int sector_station_counter = 0;
            // Worked example: 25 sector files give 25 / 10 = 2 by integer division before the
            // rounding. The floor stays 10 for the first two sectors and drops by one on every
            // third, since the counter must pass 2 before it resets. With fewer than ten files the
            // ratio is 0, the counter passes it at once, and even sector_0 starts with a floor of
            // 9.
            int sector_station_ratio = Mathf.RoundToInt(fi.Length / 10); // sectors per level upgrade 
            // This value is the lower bound of the station level clamp, with 10 as the upper
            // bound, so while it is 10 every station is forced to level 10.
            int sector_station_lvlbonus = 10; // station lvl bonus

            // we need to create a list of stations in here somewhere, we need station ids to make warpgates. 
            // we also need each level to change in terms of station powerlevel, and items, 
            // and we need to mimick warpgate logic.

            foreach (FileInfo sector_filepath in fi)
            {
                // The sector files are read back from disk, so their faction and level lines are
                // the only data this pass takes from the first one; prefix[0] is the name before
                // the dot, such as sector_3.
                string sector_file = Path.GetFileName(sector_filepath.Name);
                string[] prefix = sector_file.Split('.');

                string station_filename = "";
                string station_icon = "";
                string saved_station = "";

                // Progile sector to determine how to generate stations within it, warpgates, entities.
                String[] sec_data = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/" + sector_file);

                string sec_faction = "";
                float sec_level = 10f;

                // Without a faction line sec_faction stays empty, which gives the white colour and
                // the material name station_material_.png; without a level line sec_level stays at
                // 10.
                foreach (string sec_line in sec_data)
                {
                    string[] ssplit = sec_line.Split(';');
                    if (ssplit[0] == "SECTOR" && ssplit[1] == "faction")
                    {
                        sec_faction = ssplit[2];
                    }
                    if (ssplit[0] == "SECTOR" && ssplit[1] == "level")
                    {
                        // The level is parsed back from the "F2" text written in the first pass,
                        // such as "6.00".
                        sec_level = float.Parse(ssplit[2]);
                    }
                }

                int number_of_stations_in_sector = 0;

                saved_station = "";

                // Worked example: with a station frequency of 3 the first draw spans 0 to 300 and
                // beats 75 about three times in four, and the count then comes from 1 to 2, the
                // upper bound being exclusive. A frequency of 1 passes only a quarter of the time
                // and then yields exactly 1.
                if (UnityEngine.Random.Range(0f, SANDBOX_station_frequency * 100f) > 75f)
                {
                    number_of_stations_in_sector = UnityEngine.Random.Range(1, SANDBOX_station_frequency);
                }

                // The station filenames of this sector are kept here for rewriting the sector file
                // once all its stations exist. The array holds ten, so a sector can have at most
                // ten stations.
                string[] station_name_for_sector = new string[10];

                // B. Stations - Copy the names list, remove from the list as you're getting to not use the same name twice.

                List<string> available_station_names = new List<string>();
                available_station_names.Clear();
                // The name pool is refilled from the full list for every sector, so names are
                // unique within a sector but can repeat across sectors. Each pick removes its
                // entry, so a sector cannot have more stations than there are names.
                available_station_names.AddRange(database_station_names);

                // for our starting point we don't want any randomly generated stations.
                if (prefix[0] == "sector_0" && number_of_stations_in_sector < 1)
                {
                    // Forcing one station into sector_0 guarantees that sector_0_station_0.txt
                    // exists for the tutorial offices and for the bonus skills added at the end.
                    number_of_stations_in_sector = 1;
                }

                // The counter advances once per sector file, whether or not that sector has
                // stations, so the level floor falls with list position alone.
                sector_station_counter++;

                if (sector_station_counter > sector_station_ratio)
                {
                    sector_station_lvlbonus--;
                    sector_station_counter = 0;
                }

                for (int counter_station = 0; counter_station < number_of_stations_in_sector; counter_station++)
                {
                    // station name -----------------------------------------------------
                    station_filename = prefix[0] + "_station_" + counter_station + ".txt";

                    // Filenames join the sector prefix and the station's index within the sector,
                    // such as sector_3_station_1.txt, and the same index is written as the station
                    // id.
                    station_name_for_sector[counter_station] = station_filename;

                    // B2) Bump up the minimum data in regards to station lvl decreasing - each sector starts with a certain base level, and then decreases abit.
                    int station_level = SANDBOX_station_level + Mathf.RoundToInt(sec_level * .5f);
                    // Worked example: a station level setting of 2 and a sector level of 6.00 give
                    // 2 + 3 = 5, which a floor of 9 raises to 9; once the floor has fallen to 4,
                    // the same station stays at 5.
                    station_level = Mathf.Clamp(station_level, sector_station_lvlbonus, 10); // slight bonus to stations - lower progressively more and more as it becomes obvious that endgame stations should be harder tofind.

                    // B3) Bump up scarcity, the ships they buy and sell for a multiplier based on how often theyre scarce.
                    int sscar_modifier = 2;

                    int modifer_lvl = UnityEngine.Random.Range(0, available_station_names.Count - 1);

                    string[] tmp_station_data = available_station_names[modifer_lvl].Split(';');

                    available_station_names.RemoveAt(modifer_lvl);

                    // Field 2 of the picked name record becomes the station name and field 3 its
                    // icon.
                    string station_name = tmp_station_data[2];
                    station_icon = tmp_station_data[3];

                    // B4) Station Type - types should be adjusted to general area - if its a farming community there should be more farming stations, 
                    // if pirate attack they should have the best loot and info, but be a random location, and of course research areas,
                    // wild type junk, trade hubs - it would also be cool if a star system burning up had a survival capsule, so players
                    // don't have to have 14 game spaceships - and surviors left stuff like store rooms with junk, medical kits, and some hair sorrel.
                    string station_type = nameGenerator2("station_type");
                    string station_owner = nameGenerator2("npc_name");

                    // B5) Station seed varibale, we want to be able to mess up stations seeds to make mod specific stations. so we use the sector/faction variable as well as random to 
                    // save out 3x3 values like 2.34.23.2243 etc. A seed needs a pattern that matches vectors, and all values under 10 are single digit. 
                    // We do it for exterior and interior both.

                    string seed_val = exteriorStationSeedGenerator();
                    string interior_seed_val = interiorStationSeedGenerator();

                    string station_material = "station_material_" + sec_faction + ".png";
                    string station_color = "";
                    
                    // The colour is chosen from the sector faction in groups of three names, and
                    // any faction not listed, the empty one included, gets white. The colour is
                    // written as the literal text shown, spaces and all.
                    if (sec_faction == "Alpha" || sec_faction == "Science" || sec_faction == "Civil")
                    {
                        station_color = "1 , .46, .19, 1";
                    }
                    else if (sec_faction == "Trade" || sec_faction == "Financial" || sec_faction == "Commerce")
                    {
                        station_color = ".70 , 1, .23 , 1";
                    }
                    else if (sec_faction == "Pirate" || sec_faction == "Outlaw" || sec_faction == "Sovereign")
                    {
                        station_color = "1 , .1 , .1 , 1";
                    }
                    else if (sec_faction == "Temple" || sec_faction == "Missionary" || sec_faction == "Orthodox")
                    {
                        station_color = ".60 , .20 , .80 , 1";
                    }
                    else if (sec_faction == "Labor" || sec_faction == "Contractor" || sec_faction == "Extractors")
                    {
                        station_color = "1 , .80 , .7 , 1";
                    }
                    else if (sec_faction == "Law" || sec_faction == "Enforcement" || sec_faction == "Judicial")
                    {
                        station_color = "0 , .60 , 1 , 1";
                    }
                    else
                    {
                        station_color = "1, 1, 1, 1";
                    }

                    // Each station file is one string: header lines, the STATION fields, ten
                    // SERVICES lines all set True, then tagged blocks for entertainment, mercs,
                    // market, skills, missions, hangar, offices and storage, each opened and
                    // closed by a pair of tags.
                    saved_station = "// STATION DATA (Astrox Imperium) \r\n";
                    saved_station = saved_station + "// STATION;variable;value\r\n";
                    saved_station = saved_station + "STATION" + ";" + "id;" + counter_station + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "name;" + station_name + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "type;" + station_type + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "owner;" + station_owner + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "faction;" + sec_faction + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "material;" + station_material + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "color;" + station_color + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "level;" + station_level + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "icon;" + station_icon + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "filename;" + station_filename + "\r\n";
                    // Hit points, dock fee and lease are the same for every generated station:
                    // 25000, 100 and 1.
                    saved_station = saved_station + "STATION" + ";" + "max_hp;" + "25000" + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "hp;" + "25000" + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "dockfee;" + "100" + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "lease;" + "1" + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "seed;" + seed_val + "\r\n";
                    saved_station = saved_station + "STATION" + ";" + "interior_seed;" + interior_seed_val + "\r\n";
                    saved_station = saved_station + "// SERVICES;servicename;bool\r\n";
                    saved_station = saved_station + "SERVICES;lounge;True\r\n";
                    saved_station = saved_station + "SERVICES;market;True\r\n";
                    saved_station = saved_station + "SERVICES;refinery;True\r\n";
                    saved_station = saved_station + "SERVICES;garage;True\r\n";
                    saved_station = saved_station + "SERVICES;university;True\r\n";
                    saved_station = saved_station + "SERVICES;hangar;True\r\n";
                    saved_station = saved_station + "SERVICES;storage;True\r\n";
                    saved_station = saved_station + "SERVICES;fabricator;True\r\n";
                    saved_station = saved_station + "SERVICES;contracts;True\r\n";
                    saved_station = saved_station + "SERVICES;admin;True" + "\r\n\r\n";
                    saved_station = saved_station + "\r\n";

                    saved_station = saved_station + "// ENTERTAINMENT;title;bonus morale, bonus loyalty;price;type;image;description" + "\r\n<ENTERTAINMENT>\r\n";

                    // Generate random entertainment for stations to be able to give bonus morale and loyalty for players hanging out? wut wut?
                    int entertainment_random_amt = UnityEngine.Random.Range(1, 6);
                    // Between 1 and 5 entertainment entries are picked without repeats from a
                    // fresh copy of LIST_entertainment_data, so the shared list stays whole. The
                    // copy must hold enough entries for every pick; once it is empty, the index
                    // draw returns 0 and the indexer throws.
                    int entertainment_counter = 0;
                    List<string> entertainment_list = new List<string>(LIST_entertainment_data);
                    while (entertainment_counter < entertainment_random_amt)
                    {
                        entertainment_counter++;
                        int entertainment_random_rand = UnityEngine.Random.Range(0, entertainment_list.Count);
                        saved_station += entertainment_list[entertainment_random_rand] + "\r\n";
                        entertainment_list.Remove(entertainment_list[entertainment_random_rand]);
                    }

                    saved_station += "\r\n</ENTERTAINMENT>\r\n";

                    // MERC;level;Price_modifier;Ship_filename.txt
                    saved_station = saved_station + "// MERC;level;Price_modifier;Ship_filename.txt" + "\r\n<MERC>\r\n";


                    // The merc count is an int draw of 0 to 3, so a station can have none; the
                    // block's tags are written either way.
                    int merc_random_amt = UnityEngine.Random.Range(0, 4); ;


                    DirectoryInfo dir_npc = new DirectoryInfo(Application.dataPath + "/MOD/ships_npc/");
                    // The ships_npc folder is listed again for every station. Each merc line holds
                    // a level from 1 up to one below station_level, a price modifier of 0.50 to
                    // 2.00, and the full ship filename with its extension.
                    FileInfo[] ships_list_npc = dir_npc.GetFiles("*.txt");

                    for (int merc_index = 0; merc_index < merc_random_amt; merc_index++)
                    {
                        int ship_id = UnityEngine.Random.Range(0, ships_list_npc.Length - 1);
                        string ship_name = Path.GetFileName(ships_list_npc[ship_id].Name);
                        saved_station += "MERC;" + UnityEngine.Random.Range(1, station_level) + ";" + UnityEngine.Random.Range(0.5f, 2f).ToString("F2") + ";" + ship_name + "\r\n";
                    }
                    saved_station += "</MERC>\r\n\r\n";
                    // ITEMS;ID;Qty;Price_modifier - we need to control and stagger how items can be put on sale, some may not even 
                    // belong on the lcoal station based on its faction,  we'll need a faction gen strategy, and we could even assign
                    // a faction to a station. Which might come into play when we control who owns what, and if NPCs try to take
                    // possessions they can or can't based on who is their boss.

                    int saved_station_level_bonus_tmp = station_level * 5 + UnityEngine.Random.Range(1, 10);
                    // These budgets set how many picks each category gets and scale with station
                    // level; for level 5, for example, the active-module budget is 25 plus 1 to 9.
                    // The budgets pair as tmp for active modules, 1 for passive, b for ammo, h for
                    // support, g for usable, e for trade goods, 25 for resources, c for materials,
                    // d for components and f for documents.
                    int saved_station_level_bonus_1 = station_level * 5 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_25 = station_level * 4 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_b = station_level * 5 + UnityEngine.Random.Range(1, 10);

                    int saved_station_level_bonus_c = station_level * 10 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_d = station_level * 10 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_e = station_level * 10 + UnityEngine.Random.Range(1, 10);

                    int saved_station_level_bonus_f = station_level * 7 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_g = station_level * 8 + UnityEngine.Random.Range(1, 10);
                    int saved_station_level_bonus_h = station_level * 8 + UnityEngine.Random.Range(1, 10);

                    saved_station = saved_station + "// MARKET;Item_id;Qty;Price_modifier" + "\r\n<MARKET>\r\n";

                    // active modules
                    available_market_items.Clear();
                    // Items whose field 10 exceeds the station level are removed first, so a level
                    // 5 station keeps only items with 5 or less there. The loop runs backwards so
                    // that each RemoveAt leaves the entries still to be checked at their indices.
                    available_market_items.AddRange(available_market_active);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    // Each pick loop runs from 0 to its budget inclusive, one attempt more than
                    // the budget, and the Count check makes the leftover attempts do nothing once
                    // the category list is empty.
                    for (int i = 0; i <= saved_station_level_bonus_tmp; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            // Picks are uniform over what is left and the picked entry is removed,
                            // so an item appears at most once per station. The ITEM line holds
                            // field 1 of the item, a quantity of 1 up to 10 × level minus one, and
                            // a price modifier of 0.75 to 2.00.
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 10 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // passive modules
                    available_market_items.Clear();
                    // Passive modules use the same level filter and the same quantity range as
                    // active ones.
                    available_market_items.AddRange(available_market_passives);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_1; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 10 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // ammo
                    available_market_items.Clear();
                    // Ammo has no level filter, so every ammo item is a candidate at any station;
                    // quantities run up to 50 × level minus one.
                    available_market_items.AddRange(available_market_ammo);
                    for (int i = 0; i <= saved_station_level_bonus_b; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 50 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // support
                    available_market_items.Clear();
                    // Support items also skip the level filter, and their quantities run up to 20
                    // × level minus one.
                    available_market_items.AddRange(available_market_support);
                    for (int i = 0; i <= saved_station_level_bonus_h; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 20 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // usable
                    available_market_items.Clear();
                    // Usable items are level-filtered, and their quantities run up to 5 × level
                    // minus one.
                    available_market_items.AddRange(available_market_usable);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_g; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 5 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // trade goods
                    available_market_items.Clear();
                    // Trade goods are level-filtered and draw quantities up to 10 × level minus
                    // one, with a budget of 10 × level plus 1 to 9.
                    available_market_items.AddRange(available_market_tradegood);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_e; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 10 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // resources
                    available_market_items.Clear();
                    // Resources are level-filtered with the smallest budget, 4 × level plus 1 to
                    // 9, but large stocks of up to 100 × level minus one.
                    available_market_items.AddRange(available_market_resources);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_25; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 100 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // materials
                    available_market_items.Clear();
                    // Materials carry the largest stocks, up to 150 × level minus one.
                    available_market_items.AddRange(available_market_materials);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_c; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 150 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // components
                    available_market_items.Clear();
                    // Components draw stocks of up to 100 × level minus one.
                    available_market_items.AddRange(available_market_components);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_d; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 100 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    // documents
                    available_market_items.Clear();
                    // Documents draw stocks of up to 10 × level minus one.
                    available_market_items.AddRange(available_market_document);
                    for (int i = available_market_items.Count - 1; i >= 0; i--)
                    {
                        if (int.Parse(available_market_items[i].Split(';')[10]) > station_level) available_market_items.RemoveAt(i);
                    }
                    for (int i = 0; i <= saved_station_level_bonus_f; i++)
                    {
                        if (available_market_items.Count > 0)
                        {
                            int rand = UnityEngine.Random.Range(0, available_market_items.Count);
                            string[] tmp_array = available_market_items[rand].Split(';');
                            saved_station = saved_station + "ITEM;" + tmp_array[1] + ";" + UnityEngine.Random.Range(1, 10 * station_level) + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + "\r\n";
                            // you don't want to add the same item more than once.
                            available_market_items.RemoveAt(rand);
                        }
                    }

                    saved_station = saved_station + "</MARKET>\r\n\r\n";

                    // SKILL;ID;Price_modifier
                    int skill_resource_mod = 20;

                    // The skill budget is an int draw from 20 up to 20 × station level minus one,
                    // so a level 5 station gets 20 to 99. At level 1 both bounds are 20 and the
                    // draw returns 20.
                    int skill_rand = UnityEngine.Random.Range(skill_resource_mod, station_level * skill_resource_mod);

                    available_skill_list.Clear();
                    // Each station starts from the full skill list, so different stations can
                    // offer the same skill.
                    available_skill_list.AddRange(available_skill_items);

                    // remove skills from the list that are above the sectors level
                    float skill_max_lvl = Mathf.Clamp(Mathf.Floor(sec_level), 0F, 10F);

                    // The level cap is random per skill: each skill's field 16 is compared with a
                    // fresh draw of 1 to skill_max_lvl + 1, rounded. For a sector level of 6.00
                    // the draw rounds to 1 through 7, so a level 4 skill survives whenever it
                    // rounds to 4 or more, and skills above 7 never survive.
                    for (int i = available_skill_list.Count - 1; i >= 0; i--)
                    {
                        string[] skill_data = available_skill_list[i].Split(';');
                        float skill_lvl_rnd = UnityEngine.Random.Range(1f, skill_max_lvl + 1F);
                        if (int.Parse(skill_data[16]) > Mathf.RoundToInt(skill_lvl_rnd)) available_skill_list.RemoveAt(i);
                    }

                    saved_station = saved_station + "// SKILLS;Skill_id;Price_modifier" + "\r\n<SKILLS>\r\n";

                    // counter_skill stays 0, so skills are taken from the front of the filtered
                    // list in file order, not at random, and each one is written once and then
                    // removed.
                    int counter_skill = 0;

                    for (int i = 0; i <= skill_rand; i++)
                    {
                        if (available_skill_list.Count > 0)
                        {
                            string[] tmp_array = available_skill_list[counter_skill].Split(';');

                            // Field 6 of the skill is compared with the sector faction; any
                            // mismatch, including an empty faction, replaces the 0.75 to 2.00
                            // modifier with one of 5.00 to 10.00.
                            float gen_modifier = UnityEngine.Random.Range(.75f, 2f);

                            // faction modifier - the skill is being placed on a wrong faction, make the price high to be assumed biased (ex: alpha doesn't teach trade, so giving alpha skills of trade are completly biased.)
                            if (tmp_array[6] != sec_faction) { gen_modifier = UnityEngine.Random.Range(5f, 10f); }

                            saved_station = saved_station + "SKILL" + ";" + tmp_array[1] + ";" + gen_modifier.ToString("F2") + "\r\n";
                            available_skill_list.RemoveAt(counter_skill);

                            for (int i1 = 0; i1 < available_skill_remaining.Count - 1; i1++)
                            {
                                if (available_skill_list.Count > 0 && available_skill_remaining[i1] == available_skill_list[counter_skill])
                                {
                                    available_skill_remaining.RemoveAt(i1);
                                    break;
                                }
                            }
                        }

                    }

                    saved_station = saved_station + "</SKILLS>\r\n\r\n";
                    // Missions are written as an empty tagged block.
                    saved_station = saved_station + "// MISSION , dbid , timer, id, data, title, factionid" + "\r\n<MISSIONS>\r\n</MISSIONS>\r\n";
                    saved_station = saved_station + "// SHIP HANGAR;count;Price_modifier;Ship_filename" + "\r\n<HANGAR>\r\n";

                    // loop random ship amount
                    for (int i = 1; i <= station_level * sscar_modifier; i++)
                    {
                        // The hangar gets station_level × 2 SHIP lines numbered from 1, each with
                        // a 0.75 to 2.00 price modifier and a filename from MOD/ships. Picks are
                        // not removed, so the same ship can appear more than once.
                        int rand = UnityEngine.Random.Range(0, ships_list.Length - 1); ;
                        saved_station = saved_station + "SHIP;" + i + ";" + UnityEngine.Random.Range(0.75f, 2f).ToString("F2") + ";" + Path.GetFileName(ships_list[rand].Name) + "\r\n";
                    }

                    saved_station = saved_station + "</HANGAR>\r\n\r\n";


                    saved_station = saved_station + "// OFFICES;office_name;npc_name;faction_id;faction_req;level;img;scripting_file;scripting_id" + "\r\n";
                    // sector_id counts stations here, not sectors. Only the first station written
                    // gets the tutorial offices: the sector files are sorted by name, so that is
                    // the start station, sector_0_station_0.
                    if (sector_id == 0)
                    {

                        saved_station = saved_station + "<OFFICE>\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Camera Basics;Ratamaq Guru;1;0.0;26;station.png;male_2.png;accessory_18.png;tutorial_camera_basics.txt;2\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Navigation Basics;Arji Darn;1;0.0;26;station.png;male_3.png;accessory_18.png;tutorial_navigation_basics.txt;2\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Life Support Basics;Carter Burke;1;0.0;26;station.png;male_4.png;accessory_19.png;tutorial_life_support.txt;2\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Introduction;Jessa Din;1;0.0;26;station.png;female_2.png;accessory_22.png;tutorial_intro.txt;2\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Basic Combat;Fredric Din;1;0.0;43;station.png;male_1.png;accessory_18.png;tutorial_combat_basics.txt;10\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Basic Drones;Daniel Traek;1;0.0;43;station.png;male_4.png;accessory_17.png;tutorial_drones.txt;2\r\n";
                        saved_station = saved_station + "OFFICE;(Tutorial Office) Basic Fleet Command;Jacob Salis;1;0.0;43;station.png;male_5.png;accessory_16.png;tutorial_mercs.txt;2\r\n";
                        saved_station = saved_station + "</OFFICE>\r\n";
                        // Incrementing sector_id here sends every later station, in any sector, to
                        // the empty-office branch.
                        sector_id++;
                    }
                    else
                    {
                        saved_station = saved_station + "<OFFICE>\r\n</OFFICE>\r\n\r\n";
                    }

                    // Storage is written as an empty tagged block as well.
                    saved_station = saved_station + "// STORAGE;item_id;Qty;0" + "\r\n<STORAGE>\r\n</STORAGE>\r\n\r\n";

                    // Each station is written to the stations folder under its own filename, and
                    // the short wait after it paces the console.
                    System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/stations/" + station_filename, saved_station);
                    sandbox_console.text = "Station " + station_filename + " Created.\n";
                    yield return new WaitForSeconds(0.05f);
                }

                // Once the sector's stations exist, its file is rebuilt line by line. The "//
                // STATION" header is kept and followed by one STATION line per station, any older
                // STATION lines are dropped, and every other line is copied as it was. A sector
                // with no stations keeps only the header.
                string rewrite_file = "";

                foreach (string line in System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/" + sector_file))
                {
                    string[] spl = line.Split(';');

                    if (spl[0] == "// STATION")
                    {
                        rewrite_file += line + "\r\n";
                        for (int sa = 0; sa < number_of_stations_in_sector; sa++)
                        {
                            // Station positions span ±5000 on x and z but only ±1000 on y, a
                            // flatter band than the other objects in the sector.
                            rewrite_file += "STATION;" + station_name_for_sector[sa] + ";" + UnityEngine.Random.Range(-5000f, 5000f) + ";" + UnityEngine.Random.Range(-1000f, 1000f) + ";" + UnityEngine.Random.Range(-5000f, 5000f) + "\r\n";
                        }
                    }
                    else if (spl[0] != "STATION")
                    {
                        // ReadAllLines strips line breaks, so each line is rejoined with CRLF;
                        // this keeps the "<WARPGATE>\r\n" text that the gate pass searches for.
                        rewrite_file += line + "\r\n";
                    }
                }

                System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/" + sector_file, rewrite_file);

                yield return new WaitForSeconds(0.1f);

            }

            // C. Go into each file and create 
            sandbox_console.text = " Warpgate generation initiating.";

            // Gates are added one sector at a time by numeric index, and each link is written into
            // both sector files, so a sector's own pass already sees the gates that earlier passes
            // created toward it.
            for (int i = 0; i < SANDBOX_galaxy_number_of_sectors; i++)
            {

                // We want a list of warpgates made from config variables count.
                List<string> wgates = new List<string>();
                wgates.Clear();

                List<string> available_station_names = new List<string>();
                available_station_names.Clear();

                List<int> available_sectors = new List<int>();
                available_sectors.Clear();

                // available_sectors starts as the identity list, entry a holding a; an entry set
                // to -1 marks a sector this one may not link to.
                for (int a = 0; a < SANDBOX_galaxy_number_of_sectors; a++)
                {
                    available_sectors.Add(a);
                }

                String[] tmp_sector_data = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + i.ToString() + ".txt");

                // station_count counts this sector's existing WARPGATE lines, and adding one to it
                // gives the id of the next gate here.
                int station_count = 0;
                int parent_id = -1;


                foreach (string line in tmp_sector_data)
                {
                    string[] fix = line.Split(';');

                    if (fix[0] == "SECTOR" && fix[1] == "pid")
                    {
                        parent_id = int.Parse(fix[2]);
                    }

                    // Only real gate lines match, because the header splits to "// WARPGATE". Each
                    // existing gate's target, such as sector_7.txt, is reduced to 7, and that
                    // sector is marked as taken.
                    if (fix[0] == "WARPGATE")
                    {
                        wgates.Add(line);
                        station_count++;
                        string tmp_string = fix[2].Replace("sector_", "");
                        tmp_string = tmp_string.Replace(".txt", "");

                        available_sectors[int.Parse(tmp_string)] = -1;
                    }
                }

                // The sector itself is marked too, so it never links to itself.
                available_sectors[i] = -1;

                // With gate_count at 1 each pass adds at most one gate, so a sector ends up with
                // the gate from its own pass plus any made to it by other sectors.
                int gate_count = 1;

                for (int ii = 1; ii <= gate_count; ii++)
                {
                    station_count++;
                    // A first target is drawn over all sectors; the branches below may replace it.
                    int r_e = UnityEngine.Random.Range(0, SANDBOX_galaxy_number_of_sectors);

                    // force a backtrack behind so gates become reachable without needing to warpgate drive - can get stuck if all sector nodes are already assigned :(
                    if (station_count == 1)
                    {
                        // When the sector has no gates yet, the new gate goes back to the parent
                        // in its pid line, found by scanning for the entry still equal to
                        // parent_id. If the parent is already linked no entry matches and the
                        // random draw stands. If the pid is -1, as for a root sector, the scan
                        // stops at an entry already set to -1, such as the sector's own, and the
                        // guard below adds no gate in this pass.
                        for (int j = 0; j <= available_sectors.Count - 1; j++)
                        {
                            if (available_sectors[j] == parent_id)
                            {
                                r_e = j;
                                break;
                            }
                        }
                    }
                    else
                    {

                        // Otherwise up to 100 redraws search for a sector not yet marked; if every
                        // try lands on a marked entry, r_e stays there and the guard skips the
                        // gate.
                        int cnt_until_move = 0;

                        while (available_sectors[r_e] == -1 && cnt_until_move < 100)
                        {
                            cnt_until_move++;
                            r_e = UnityEngine.Random.Range(0, SANDBOX_galaxy_number_of_sectors);
                        }
                    }


                    if (available_sectors[r_e] > -1)
                    {
                        // The target's existing gate lines are counted to give fix_a, the id the
                        // new gate takes in the target file: two gates already there make fix_a 3.
                        string[] fdata = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + available_sectors[r_e] + ".txt");

                        int fix_a = 1;

                        foreach (string lin in fdata)
                        {
                            string[] spl = lin.Split(';');
                            if (spl[0] == "WARPGATE")
                            {
                                available_station_names.Add(lin);
                                fix_a = fix_a + 1;
                            }
                        }

                        // Worked example: a toll is set when an int draw of 1 to 99 falls under 20
                        // × the toll frequency. A frequency of 2 succeeds 39 times in 99, and a
                        // toll modifier of 1.5 then makes the toll 150. Both ends of the link
                        // carry the same toll, written without decimals.
                        float random_toll_gen = UnityEngine.Random.Range(1, 100);
                        float toll_here_out = 0.0f;

                        if (random_toll_gen < SANDBOX_warpgates_toll_frequency * 20) { toll_here_out = SANDBOX_warpgates_toll_modifier * 100; }

                        // Gate positions lie within radius 7000 of the sector origin, drawn
                        // separately for each end.
                        Vector3 gate_spawn = UnityEngine.Random.insideUnitSphere * 7000f;

                        string saved_gates = System.IO.File.ReadAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + i.ToString() + ".txt");

                        // The two lines point at each other: this sector's gate has id
                        // station_count and names fix_a as its exit, and the target's gate has id
                        // fix_a and names station_count. For example, if sector 3 gains its second
                        // gate to sector 8, which already has one, sector 3 writes gate 2 with
                        // exit 2, and sector_8 gets gate 2 with exit 2 pointing back.
                        string gen_str = "WARPGATE;" + station_count.ToString() + ";sector_" + available_sectors[r_e].ToString() + ".txt;" + fix_a.ToString() + ";" + gate_spawn.x + ";" + gate_spawn.y + ";" + gate_spawn.z + ";" + toll_here_out.ToString("F0") + ";null;0.0\r\n";
                        // The new line goes directly after the "<WARPGATE>\r\n" that ends the
                        // warpgate header, so newer gates sit above older ones.
                        saved_gates = saved_gates.Replace("<WARPGATE>\r\n", "<WARPGATE>\r\n" + gen_str);
                        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + i.ToString() + ".txt", saved_gates);

                        Vector3 n_gate_spawn = UnityEngine.Random.insideUnitSphere * 7000f;
                        string new_saved_gates = System.IO.File.ReadAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + available_sectors[r_e].ToString() + ".txt");
                        string new_gen_str = "WARPGATE;" + (fix_a).ToString() + ";sector_" + i.ToString() + ".txt;" + station_count.ToString() + ";" + n_gate_spawn.x + ";" + n_gate_spawn.y + ";" + n_gate_spawn.z + ";" + toll_here_out.ToString("F0") + ";null;0.0\r\n";
                        new_saved_gates = new_saved_gates.Replace("<WARPGATE>\r\n", "<WARPGATE>\r\n" + new_gen_str);
                        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/sectors/sector_" + available_sectors[r_e].ToString() + ".txt", new_saved_gates);

                        sandbox_console.text = "Gates from Sector (" + i.ToString() + ") to (" + available_sectors[r_e] + ").\n";

                    }

                    available_sectors[r_e] = -1;
                    yield return new WaitForSeconds(0.05f);
                }

                yield return new WaitForSeconds(0.05f);
            }

            // finish skill file to have a bonus skill for each extra skill in list (even categories) so we sacrifice a skill by making so many possible imbalances.
            if (available_skill_remaining.Count > 1)
            {
                // Leftover skills become SKILL lines with a modifier of 0.75 to 2.00 and are
                // inserted before the closing </SKILLS> tag of sector_0_station_0.txt, which
                // exists because sector_0 always receives a station.
                string bonus_skill = "";

                for (int i = 0; i < available_skill_remaining.Count - 1; i++)
                {
                    if (available_skill_remaining[i] != null)
                    {
                        string[] spl = available_skill_remaining[i].Split(';');

                        float modifier = UnityEngine.Random.Range(.75f, 2f);

                        bonus_skill = bonus_skill + "SKILL" + ";" + spl[1] + ";" + modifier.ToString("F2") + "\r\n";
                    }
                }

                // add the bonus skills to the starting station, then wait a moment so it saves properly.
                string fname = Application.dataPath + "/MOD/saves/" + SANDBOX_pilot_name + "/stations/sector_0_station_0.txt";
                string fread = System.IO.File.ReadAllText(fname);
                fread = fread.Replace("</SKILLS>", bonus_skill + "\r\n</SKILLS>");
                System.IO.File.WriteAllText(fname, fread);
                yield return new WaitForSeconds(0.1f);
            }

            // The fade animation starts here, and loadSavedGameSlot is called by name through
            // Invoke three seconds later, outside this coroutine; the string must match a method
            // name on this component.
            FADER_anime.Play("new_campaign_fadeout");
            Invoke("loadSavedGameSlot", 3);

            yield return null;
        }
        else
        {
            // A name clash only updates the console: the existing folder and its files are left as
            // they were and no load is scheduled.
            sandbox_console.text = "Pilot name " + SANDBOX_pilot_name + " already exists.\n";
            yield return null;
        }
    }
}
