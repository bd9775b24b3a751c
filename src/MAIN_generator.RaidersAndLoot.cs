/*
 * Spawns pirate raider groups near the player, turns database modules into randomly boosted loot
 * items, moves each sector through a raider game mode, patches sector save files and fills loot
 * crates. spawnRaiders picks a raider group row by sector level and creates one NPC ship per name
 * in that row. gameModeCheck calls spawnRaiders with forced officer and boss modes as a sector's
 * game-mode string moves from infested to officer to boss or clear. dropLootCrate fills a crate
 * from a loot table row and then passes it to generateSpecialItem. generateSpecialItem may write a
 * new item record both to the save's player_database.txt and into GlobalDatabase.DBITEMS. All of
 * these read and write shared static state in GlobalVars and GlobalDatabase rather than instance
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System.IO.Compression;
using UnityEngine.Video;

//////////////////////////////////////////////////////////////////////////
//					     GENERATOR SCRIPT         				        // 
//////////////////////////////////////////////////////////////////////////

public partial class MAIN_generator : MonoBehaviour
{
  // raiders
  public void spawnRaiders(string mode, string extra)
  {
    // exit
    if (GlobalVars.SANDBOX_pilot_gamemode == 1 && mode == "" && extra == "")
    {
      // In game modes 1 and 2 a call with both arguments empty spawns nothing, so in those modes
      // raiders appear only through calls that pass a mode or extra, such as the forced calls from
      // gameModeCheck.
      return;
    }
    if (GlobalVars.SANDBOX_pilot_gamemode == 2 && mode == "" && extra == "")
    {
      return;
    }

    // # CHECK RAIDER COUNT !! -------------------------------
    GameObject[] npc_ships = GameObject.FindGameObjectsWithTag("NPC_SHIP");
    // Every object tagged NPC_SHIP must carry an NPC_SHIP component, because the component is read
    // without a null check.
    int curr_raiders = 0;
    foreach (GameObject shp in npc_ships)
    {
      if (shp.GetComponent<NPC_SHIP>().SHIP_is_raider == true)
      {
        curr_raiders = curr_raiders + 1;
      }
    }

    // exit
    if (curr_raiders >= (15 - Mathf.RoundToInt(GlobalVars.SECTOR_level)))
    {
      // The cap shrinks as sector level rises: level 3 allows at most 12 raiders and level 10 at
      // most 5. Forced calls are also subject to this cap, so no officer or boss group spawns
      // while the sector is already at it.
      return;
    }

    // # -------------------------------
    float chance = Random.Range(0, 100) - (GlobalVars.SECTOR_level * 10);

    // spawner
    if ((GlobalVars.SECTOR_id > 0 && chance > 0) || mode == "forced")
    {
      // # -------------------------------
      float maxlevel = 10;
      // Reached only when the sector id is above zero and the roll beats the level penalty, or the
      // call is forced. Random.Range(0,100) yields 0 to 99, so at level 3 the chance is positive
      // for rolls 31 to 99 (69 in 100). From level 10 up it is never positive, which leaves only
      // forced spawns. The raider table is split into ten level bands.
      float step_size = (float)(GlobalVars.WORLD_OPTIONS_max_raider_table / maxlevel);
      // Higher sector levels map to lower table rows: with 20 rows the step is 2, and level 3
      // gives floor(7*2)=14 as the base row.
      float min_lvl_por = Mathf.Floor(((maxlevel - GlobalVars.SECTOR_level)) * step_size);

      // Moves the base row by up to 1.25 either way, then rounds and clamps it into the table.
      // Base 14 yields row 13, 14 or 15; level 10 yields row 0 or 1 after clamping.
      int raider_group_index = Mathf.RoundToInt(Mathf.Clamp(Random.Range(-1.25f, 1.25f) + min_lvl_por, 0, GlobalVars.WORLD_OPTIONS_max_raider_table - 1));

      string raider_group = GlobalDatabase.DBRAIDERS[raider_group_index];
      // Each row is a comma-separated list of ship file names, one ship per entry; empty entries
      // are skipped below.
      string[] rgShips = raider_group.Split(',');
      // Clamped to 1..10 for the spawn distance, so sector level 0 still spawns 1000 units away.
      float raider_level = Mathf.Clamp(GlobalVars.SECTOR_level, 1, 10);

      // # -------------------------------
      Vector3 random_pos_vector = (Random.onUnitSphere * (1000 * raider_level)) + GlobalGUIVars.SHIP_gameobject.transform.position;
      // The group centre lies 1000 units per raider level from the player ship (3000 at level 3).
      // Both vectors are drawn once, so every ship in the group gets the same start position.
      Vector3 random_offset_vector = Random.onUnitSphere * 100;
      if (extra == "hideout")
      {
        // Hideout groups instead appear within 250 units of the player; the shared 100-unit offset
        // is still added at spawn.
        random_pos_vector = Random.insideUnitSphere * 250 + GlobalGUIVars.SHIP_gameobject.transform.position;
      }

      // SPAWN RAIDERS!

      // Loop Group
      int rgcount = 0;
      foreach (string rsh in rgShips)
      {
        if (rsh != "")
        {
          // rgcount counts only non-empty names, so the final-ship checks below match only when no
          // entry in the row is empty.
          rgcount = rgcount + 1;

          // Strength follows player level, not sector level. At player level 10 the float range
          // 5..20 is floored and one is added, giving 6 to 21.
          float strength = Mathf.Floor(Random.Range(GlobalVars.PLAYER_level * 0.5f, GlobalVars.PLAYER_level * 2)) + 1;
          if (rgcount == rgShips.Length && extra == "officer")
          {
            // Only the last ship of an officer group is doubled.
            strength = strength * 2;
          }
          if (rgcount == rgShips.Length && extra == "boss")
          {
            strength = strength * 5;
          }
          // Clamped to 1..150 before rounding; for example a boss roll of 40 times 5 is 200, which
          // becomes 150.
          int use_strength = Mathf.RoundToInt(Mathf.Clamp(strength, 1, 150));

          // Spawn
          GameObject new_shp = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[6], Vector3.zero, Quaternion.identity);
          // The prefab at ITEMPF index 6 must carry an NPC_SHIP component. It is created at the
          // origin, and the computed position is passed only through SHIP_start_position.
          new_shp.GetComponent<NPC_SHIP>().SHIP_filename = rsh;
          new_shp.GetComponent<NPC_SHIP>().SHIP_start_position = random_pos_vector + random_offset_vector;
          new_shp.GetComponent<NPC_SHIP>().SHIP_faction = "Pirate";
          new_shp.GetComponent<NPC_SHIP>().SHIP_raider_level = use_strength;
          // This flag makes the ship count toward the raider cap above and toward the stage checks
          // in gameModeCheck.
          new_shp.GetComponent<NPC_SHIP>().SHIP_is_raider = true;

          if (rgcount == rgShips.Length && extra == "officer")
          {
            // The OFFICER and COMMANDER titles go to the same final ship that received the
            // strength multiplier.
            new_shp.GetComponent<NPC_SHIP>().SHIP_owner = "OFFICER: " + nameGenerator("npc_name_nt");
          }
          if (rgcount == rgShips.Length && extra == "boss")
          {
            new_shp.GetComponent<NPC_SHIP>().SHIP_owner = "COMMANDER: " + nameGenerator("npc_name_nt");
          }
        }
      }

      // notify player if not docked
      if(!GlobalVars.PLAYER_isdocked)
      {
        // Docked players get no notification, but the raiders still spawn.
        PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("event_raider_alert.png", "Raiders have been detected.", "Raiders have been detected in this area. It is recommended that you dock and seek protection until this raider is removed from the sector.");
      }

      // refresh gui
      if (GlobalVars.PLAYER_tactical_overlay)
      {
        // Refreshes the overlay only when it is already shown.
        MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
      }
    }
  }

  // # SPAWN SPECIAL ITEM --------------------------------------------------------------
  public void generateSpecialItem(GameObject target, int target_level)
  {
    // Passes an empty mode, so any crate created for the item stays sealed.
    generateSpecialItem(target, target_level, "");
  }
  public void generateSpecialItem(GameObject target, int target_level, string mode)
  {
    // First, find a module in the database that we can modify...
    string modifier = "";

    // Stays 0 until the scan finds an empty DBITEMS slot at index 4000 or above. In the rebuild
    // branch, 0 ends the whole call.
    int spawn_db_id = 0;

    // Load all Modules up to the target level into the list...
    List<DATABASE_ITEM> modules = new System.Collections.Generic.List<DATABASE_ITEM>();
    modules.Clear();

    // Load unused DB ids into list...
    List<DATABASE_ITEM> unuseddbids = new System.Collections.Generic.List<DATABASE_ITEM>();
    unuseddbids.Clear();

    // load module list...
    for (int i = 0; i < GlobalDatabase.DBITEMS.Length; i++)
    {
      // Indices below 4000 hold base items. Only Active and Passive Modules at or below
      // target_level become candidates, each as a new DATABASE_ITEM built from its raw data.
      if (i < 4000 && GlobalDatabase.DBITEMS[i] != null)
      {
        // Check item type and compare level...
        if (GlobalDatabase.DBITEMS[i].DBtype == "Active Module" || GlobalDatabase.DBITEMS[i].DBtype == "Passive Module")
        {
          if (GlobalDatabase.DBITEMS[i].DBlevel <= target_level)
          {
            // Copy output of item raw data string into list...
            modules.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[i].DBrawdata, 1, 1, ""));
          }
        }
      }

      // # LOAD UNUSED ID IN NEW RANGE
      if (i >= 4000)
      {
        // Filled slots from 4000 up hold earlier generated items, which may be handed out again.
        // The first empty slot becomes the id for a new item.
        if (GlobalDatabase.DBITEMS[i] != null)
        {
          unuseddbids.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[i].DBrawdata, 1, 1, ""));
        }
        else if (GlobalDatabase.DBITEMS[i] == null && spawn_db_id == 0)
        {
          spawn_db_id = i;
        }
      }
    }
    // done loading list...

    // check
    if (modules.Count <= 0) { return; }

    // Attempt to spawn module by random index...
    int stat_id = Random.Range(0, modules.Count);
    // The candidate's DBid is later used to index back into DBITEMS for the source module.
    int targetid = modules[stat_id].DBid;

    // Loop to find a SPECIAL data that matches the level...
    int luck = 1;
    // luck is how many distinct stats receive the bonus. Its default of 1 matters only if no
    // special row is picked, and that case exits below.
    float bonus = 0;
    modifier = "";
    float rn, hp, rd, kr, kc, speed, reload;
    float price;
    string special_desc = "";
    string desc = "";
    string finalstring = "";
    // Every special row is rolled in order, and each success overwrites the previous one. The last
    // row whose roll succeeds decides the modifier, bonus, luck and text, and a row with chance
    // 100 or more always succeeds.
    for (int s = 0; s < GlobalDatabase.DBSPECIAL.Length; s++)
    {
      if (GlobalDatabase.DBSPECIAL[s] != null)
      {
        if (Random.Range(0f, 100f) <= GlobalDatabase.DBSPECIAL[s].SPECIALchance)
        {
          modifier = GlobalDatabase.DBSPECIAL[s].SPECIALtype;
          bonus = GlobalDatabase.DBSPECIAL[s].SPECIALbonus;
          luck = GlobalDatabase.DBSPECIAL[s].SPECIALluck;
          special_desc = GlobalDatabase.DBSPECIAL[s].SPECIALdesc;
        }
      }
    }

    // No successful roll, or a roll landing on the Default row, produces no item at all.
    if (modifier == "" || modifier == "Default") { return; }

    // making unique module? ---------------------------
    if (Random.Range(0, 1000) < 500 && unuseddbids.Count > 0)
    {
      // Half the time (500 of 1000 rolls), when generated items exist, an existing generated item
      // is delivered as it is, and no new record is written.
      stat_id = Random.Range(0, unuseddbids.Count);
      targetid = unuseddbids[stat_id].DBid;
      spawn_db_id = targetid;
    }

    // existing?
    else
    {
      // double check
      if (targetid > GlobalDatabase.DBITEMS.Length - 1 || GlobalDatabase.DBITEMS[targetid] == null || spawn_db_id <= 0) { return; }

      // DB rebuild ACTIVE module...
      if (GlobalDatabase.DBITEMS[targetid].DBtype == "Active Module")
      {
        // Getting here needs a valid source module and an empty slot from the scan. Active module
        // stats are stored as strings in the DBvalue fields and must each parse as a float.
        rn = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_3);
        hp = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_4);
        rd = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_6);
        kr = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_8);
        kc = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_9);
        speed = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_7);
        reload = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_2);
        // The active module keeps its price unchanged; only the passive branch scales price by the
        // bonus.
        price = GlobalDatabase.DBITEMS[targetid].DBbaseprice;

        // Modify values...
        bool mod_rn = false;
        bool mod_hp = false;
        bool mod_rd = false;
        bool mod_kr = false;
        bool mod_kc = false;
        bool mod_sp = false;
        bool mod_re = false;

        // Applies the bonus to luck distinct stats picked at random, each at most once. A draw of
        // an already boosted stat is retried, and the 1000-iteration guard ends the loop if luck
        // exceeds the seven stats.
        int d = 0;
        int maxloopc = 0;
        while (d < luck && maxloopc < 1000)
        {
          maxloopc = maxloopc + 1;
          int rand = Random.Range(0, 7);

          // RANGE
          if (rand == 0 && mod_rn == false)
          {
            d = d + 1;
            mod_rn = true;
            // The bonus is a fraction: bonus 0.2 turns range 500 into 600.
            rn = rn + (rn * bonus);
          }

          // HP
          if (rand == 1 && mod_hp == false)
          {
            d = d + 1;
            mod_hp = true;
            hp = hp + (hp * bonus);
          }

          // DURATION
          if (rand == 2 && mod_rd == false)
          {
            d = d + 1;
            mod_rd = true;
            rd = rd + (rd * bonus);
          }

          // KICK REACTION
          if (rand == 3 && mod_kr == false)
          {
            d = d + 1;
            mod_kr = true;
            kr = kr + (kr * bonus);
          }

          // KICK CHANCE
          if (rand == 4 && mod_kc == false)
          {
            d = d + 1;
            mod_kc = true;
            kc = kc + (kc * bonus);
          }

          // SPEED
          if (rand == 5 && mod_sp == false)
          {
            d = d + 1;
            mod_sp = true;
            // Speed and reload drop by half the bonus instead of rising: with bonus 0.2, speed 10
            // becomes 9.
            speed = speed - (speed * bonus * 0.5f);
          }

          // RELOAD
          if (rand == 6 && mod_re == false)
          {
            d = d + 1;
            mod_re = true;
            // Reload 2.0 with bonus 0.2 becomes 1.8; the clamp below keeps the result within 0.1
            // to 30.
            reload = reload - (reload * bonus * 0.5f);
          }
        }
        // end modify...

        reload = Mathf.Clamp(reload, 0.1f, 30f);

        // DBvalue_10 must hold at least five comma fields. Field 3 is set to the source module id
        // and field 4 to the modifier, and only the first five fields are kept.
        string[] specsplit = GlobalDatabase.DBITEMS[targetid].DBvalue_10.Split(char.Parse(","));
        if (specsplit.Length < 5) { return; }
        specsplit[3] = targetid.ToString();
        specsplit[4] = modifier;
        desc = specsplit[0] + "," + specsplit[1] + "," + specsplit[2] + "," + specsplit[3] + "," + specsplit[4];
        // Builds a semicolon-separated record for the new id, named as the modifier plus the base
        // name. Boosted stats are written as whole numbers, except reload (two decimals) and speed
        // and kick chance (one decimal).
        finalstring = "MODULE;" + spawn_db_id.ToString() + ";" + modifier + " " + GlobalDatabase.DBITEMS[targetid].DBname + ";" + GlobalDatabase.DBITEMS[targetid].DBtype + ";" + GlobalDatabase.DBITEMS[targetid].DBclass + ";" + GlobalDatabase.DBITEMS[targetid].DBsubclass;
        finalstring = finalstring + ";" + GlobalDatabase.DBITEMS[targetid].DBimage + ";" + GlobalDatabase.DBITEMS[targetid].DBsize.ToString("F2") + ";" + price.ToString("F2") + ";" + GlobalDatabase.DBITEMS[targetid].DBprefab_id.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBlevel.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBmode;
        finalstring = finalstring + ";" + GlobalDatabase.DBITEMS[targetid].DBis_stackable.ToString() + ";" + reload.ToString("F2") + ";" + Mathf.RoundToInt(rn).ToString() + ";" + Mathf.RoundToInt(hp).ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_5;
        finalstring = finalstring + ";" + Mathf.RoundToInt(rd).ToString() + ";" + speed.ToString("F1") + ";" + Mathf.RoundToInt(kr).ToString() + ";" + kc.ToString("F1") + ";" + desc + ";" + special_desc + " " + GlobalDatabase.DBITEMS[targetid].DBdesc + "; ; ; ; ; ;";

        // The record is appended to the save's player_database.txt before it goes into memory, so
        // a failed write throws before DBITEMS changes. Later scans see the slot as filled and may
        // hand the item out again.
        File.AppendAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_database.txt", finalstring + "\r\n");

        // Add to DB immediately...
        GlobalDatabase.DBITEMS[spawn_db_id] = new DATABASE_ITEM(finalstring, 0, 0, "");

      }

      // DB rebuild PASSIVE module...
      if (GlobalDatabase.DBITEMS[targetid].DBtype == "Passive Module")
      {
        // Passive modules scale the price and the single value in DBvalue_4 by the bonus; the
        // other DBvalue fields are copied as stored.
        price = GlobalDatabase.DBITEMS[targetid].DBbaseprice;
        price = price + (price * bonus);
        float use_value = float.Parse(GlobalDatabase.DBITEMS[targetid].DBvalue_4);
        // For Max Targets and Max Command the boosted value is rounded up, so 3 with bonus 0.2
        // gives 3.6 and then 4.
        use_value = use_value + (use_value * bonus);

        // ceil values...
        if (modifier == "Max Targets" || modifier == "Max Command") { use_value = Mathf.CeilToInt(use_value); }

        // make description...
        string[] specsplit = GlobalDatabase.DBITEMS[targetid].DBvalue_10.Split(char.Parse(","));
        if (specsplit.Length < 5) { return; }
        specsplit[3] = targetid.ToString();
        specsplit[4] = modifier;

        desc = specsplit[0] + "," + specsplit[1] + "," + specsplit[2] + "," + specsplit[3] + "," + specsplit[4];

        // output string...
        finalstring = "PMODULE;" + spawn_db_id.ToString() + ";" + modifier + " " + GlobalDatabase.DBITEMS[targetid].DBname + ";" + GlobalDatabase.DBITEMS[targetid].DBtype + ";" + GlobalDatabase.DBITEMS[targetid].DBclass + ";" + GlobalDatabase.DBITEMS[targetid].DBsubclass;
        // Uses the same field layout as the active record but is tagged PMODULE, and use_value is
        // written with default formatting.
        finalstring = finalstring + ";" + GlobalDatabase.DBITEMS[targetid].DBimage + ";" + GlobalDatabase.DBITEMS[targetid].DBsize.ToString("F2") + ";" + price.ToString("F2") + ";" + GlobalDatabase.DBITEMS[targetid].DBprefab_id.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBlevel.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBmode;
        finalstring = finalstring + ";" + GlobalDatabase.DBITEMS[targetid].DBis_stackable.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_2 + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_3 + ";" + use_value.ToString() + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_5;
        finalstring = finalstring + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_6 + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_7 + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_8 + ";" + GlobalDatabase.DBITEMS[targetid].DBvalue_9 + ";" + desc + ";" + special_desc + " " + GlobalDatabase.DBITEMS[targetid].DBdesc + "; ; ; ; ; ;";
        // Written to file first and then placed in memory, in the same order as the active branch.
        File.AppendAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/player_database.txt", finalstring + "\r\n");

        // Add to DB immediately...
        GlobalDatabase.DBITEMS[spawn_db_id] = new DATABASE_ITEM(finalstring, 0, 0, "");
      }
    }

    // deliver to target...
    if (target != null && target.tag == "CRATE") { target.GetComponent<CRATE>().addToCrateCargo(spawn_db_id, 1); return; }
    // A CRATE-tagged target gets the item directly and no crate is made. Otherwise a new crate
    // holding the item is placed at a random point within 5000 units of the world origin.
    GameObject newcr = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[7], Random.insideUnitSphere * 5000, Quaternion.identity);
    newcr.GetComponent<CRATE>().CRATE_max_capacity = 2000f;
    newcr.GetComponent<CRATE>().CRATE_name = "Special Loot (" + Random.Range(100, 999).ToString() + ")";
    newcr.GetComponent<CRATE>().CRATE_owner = "Unknown";
    newcr.GetComponent<CRATE>().CRATE_class = "Special Crate";
    // The inventory is emptied first, so this crate holds only the special item.
    newcr.GetComponent<CRATE>().CRATE_inventory.Clear();
    newcr.GetComponent<CRATE>().addToCrateCargo(spawn_db_id, 1);
    if(mode == "unsealed")
    {
      // Unsealed crates also get a lifetime drawn between 120 and 600.
      newcr.GetComponent<CRATE>().CRATE_unsealed = true;
      newcr.GetComponent<CRATE>().CRATE_lifetime = Random.Range(120.0f, 600.0f);
    } 
  }

  // game modes check...
  public void gameModeCheck()
  {
    // Runs only in game mode 1 while undocked, and each call moves the current sector at most one
    // step. Infested goes to officer, officer to clear or boss, and boss to clear, each only once
    // no raider ship remains.
    if (GlobalVars.SANDBOX_pilot_gamemode == 1 && GlobalVars.PLAYER_isdocked == false)
    {
      // get npc ship objects...
      GameObject[] npc_ships = GameObject.FindGameObjectsWithTag("NPC_SHIP");
      bool foundraiders = false;

      // Start with ZERO RAIDERS...
      if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "infested")
      {
        // Check for independant raider; if found, exit...
        foreach (GameObject shp in npc_ships)
        {
          // Null entries are skipped, and any raider, spawned by this mode or not, keeps the
          // sector at its current stage.
          if (shp != null && shp.GetComponent<NPC_SHIP>().SHIP_is_raider == true) { foundraiders = true; break; }
        }
        if (foundraiders == false)
        {
          // The stage is changed before spawning, so the next call checks the officer group.
          GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data = "officer";
          spawnRaiders("forced", "officer");
          return;
        }
      }

      // Officer Pirate?
      else if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "officer")
      {
        // Check for independant raider; if found, exit...
        foreach (GameObject shp in npc_ships)
        {
          if (shp != null && shp.GetComponent<NPC_SHIP>().SHIP_is_raider == true) { foundraiders = true; break; }
        }
        // Clearing any sector but the last pays credits in proportion to the sector id.
        if (foundraiders == false && GlobalVars.PLAYER_sector_id < (GlobalVars.SANDBOX_galaxy_number_of_sectors - 1))
        {
          GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data = "clear";
          // award player ...
          float base_p = (1000000f / GlobalVars.SANDBOX_galaxy_number_of_sectors);
          // With 20 sectors the base is 50,000, so sector 5 pays 250,000 and sector 0 pays
          // nothing.
          int award_p = Mathf.RoundToInt(GlobalVars.PLAYER_sector_id * base_p);
          GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits + award_p;
          GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
          msgbox.SetActive(true);
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECname + " has been cleared. ";
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Congratulations, this sector has been cleared of all hostile threats and is safe for peaceful excavation. Raiders will not return to this area. You have been awarded " + award_p.ToString("n0") + " credits for your brave efforts to make this sector a safer place.";
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "raiders_clear.png";
          msgbox.GetComponent<PANEL_msgbox>().updateMsg();
          MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
          MAIN_vars.GetComponent<MAIN_vars>().saveActiveMapData();
          return;
        }

        // FINAL BOSS SPAWN CHECK...
        else if (foundraiders == false && GlobalVars.PLAYER_sector_id == (GlobalVars.SANDBOX_galaxy_number_of_sectors - 1))
        {
          // In the last sector the officer stage leads to a boss group instead of a payout.
          GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data = "boss";
          spawnRaiders("forced", "boss");
          return;
        }

      }

      // Raider BOSS !!!
      else if (GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data == "boss")
      {
        // Check for independant raider; if found, exit...
        foreach (GameObject shp in npc_ships)
        {
          if (shp != null && shp.GetComponent<NPC_SHIP>().SHIP_is_raider == true) { foundraiders = true; break; }
        }
        // The boss stage pays a fixed 1,000,000 once its raiders are gone, and the id check limits
        // this to the last sector.
        if (foundraiders == false && GlobalVars.PLAYER_sector_id == (GlobalVars.SANDBOX_galaxy_number_of_sectors - 1))
        {
          GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECgamemode_data = "clear";
          // award player ...
          int award_p = 1000000;
          GlobalVars.PLAYER_credits = GlobalVars.PLAYER_credits + award_p;
          GameObject msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
          msgbox.SetActive(true);
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = GlobalDatabase.SECITEMS[GlobalVars.PLAYER_sector_id].SECname + " has been cleared. ";
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Congratulations, the final boss has been defeated, the galaxy is safe once again. You have been awarded " + award_p.ToString("n0") + " credits for kind service to the people of Astrox.";
          msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "raiders_clear.png";
          msgbox.GetComponent<PANEL_msgbox>().updateMsg();
          MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
          MAIN_vars.GetComponent<MAIN_vars>().saveActiveMapData();
          return;
        }
      }
    }
  }

  // # ---------- GALAXY FIX -----------
  public void fixSavegame()
  {
    // target folder...
    string folder_sectors = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/";
    // Covers every .txt file in the save's sectors folder; GetFiles throws if the folder does not
    // exist.
    var info_sectors = new DirectoryInfo(folder_sectors);
    var fileInfoSectors = info_sectors.GetFiles("*.txt");

    // sector load loop...
    int cs = -1;
    foreach (FileInfo file in fileInfoSectors)
    {
      string use_filename = Path.GetFileName(file.Name);
      cs = cs + 1;

      string createText = System.IO.File.ReadAllText(folder_sectors + use_filename);

      // Each unexplored-flag line is kept and followed by eight stat lines, each set to 20 and
      // joined with CRLF. Files whose flag is True or absent are written back unchanged.
      string findstr = "SECTOR;is_explored;False\r\nSECTOR;energy;20\r\nSECTOR;population;20\r\nSECTOR;habitation;20\r\nSECTOR;farming;20\r\nSECTOR;economy;20\r\nSECTOR;production;20\r\nSECTOR;defense;20\r\nSECTOR;environment;20";
      string replacestr = createText.Replace("SECTOR;is_explored;False", findstr);

      // Overwrites the sector file in place with the patched text.
      File.WriteAllText(folder_sectors + use_filename, replacestr);
    }
  }

  // loot crate
  public void dropLootCrate(int crate_level)
  {
    // Defaults to a sealed crate at a random position.
    dropLootCrate(crate_level, "", null);
  }
  public void dropLootCrate(int crate_level, string mode)
  {
    dropLootCrate(crate_level, mode, null);
  }
  public void dropLootCrate(int crate_level, string mode, GameObject crate_obj_position)
  {
    // The crate prefab at ITEMPF index 7 starts within 5000 units of the origin and is moved only
    // when a position object is given.
    GameObject newcr = (GameObject)Instantiate(GlobalPrefabs.ITEMPF[7], Random.insideUnitSphere * 5000, Quaternion.identity);
    newcr.GetComponent<CRATE>().CRATE_max_capacity = 2000f;
    newcr.GetComponent<CRATE>().CRATE_name = "Unknown Loot (" + Random.Range(100, 999).ToString() + ")";
    newcr.GetComponent<CRATE>().CRATE_owner = "Unknown";
    newcr.GetComponent<CRATE>().CRATE_class = "Wormhole Crate";
    newcr.GetComponent<CRATE>().CRATE_inventory.Clear();
    if(mode == "unsealed")
    {
      newcr.GetComponent<CRATE>().CRATE_lifetime = Random.Range(120.0f, 600.0f);
      newcr.GetComponent<CRATE>().CRATE_unsealed = true;
    }
    // ship replaces the class and name set above; mode holds one value, so a ship crate is never
    // unsealed.
    if(mode == "ship")
    {
      newcr.GetComponent<CRATE>().CRATE_class = "Ship Crate";
      newcr.GetComponent<CRATE>().CRATE_name = "Ship Loot (" + Random.Range(100, 999).ToString() + ")";
    }

    if (crate_obj_position != null){ newcr.GetComponent<CRATE>().transform.position = crate_obj_position.transform.position; }

    // get random crate stats...
    int rolled_crate_id = Random.Range(0, (crate_level * 3));
    // The int Random.Range excludes its upper bound, and the clamp lifts 0 to 1. Level 4 draws
    // 0..11 and so uses rows 1..11, level 0 always uses row 1, and rows above 30 are never used.
    rolled_crate_id = Mathf.Clamp(rolled_crate_id, 1, 30);
    // Each loot entry reads as id, max count and threshold, and all three fields must parse.
    string[] item_1 = GlobalDatabase.DBLOOT[rolled_crate_id].LOOTitem1.Split(char.Parse(","));
    string[] item_2 = GlobalDatabase.DBLOOT[rolled_crate_id].LOOTitem2.Split(char.Parse(","));
    string[] item_3 = GlobalDatabase.DBLOOT[rolled_crate_id].LOOTitem3.Split(char.Parse(","));
    string[] item_4 = GlobalDatabase.DBLOOT[rolled_crate_id].LOOTitem4.Split(char.Parse(","));
    string[] item_5 = GlobalDatabase.DBLOOT[rolled_crate_id].LOOTitem5.Split(char.Parse(","));

    // add cargo
    newcr.GetComponent<CRATE>().CRATE_credits = Random.Range(GlobalDatabase.DBLOOT[rolled_crate_id].LOOTcredits / 2f, GlobalDatabase.DBLOOT[rolled_crate_id].LOOTcredits);

    // An entry is added when a roll in 0..1 reaches its threshold, so threshold 0.75 adds it about
    // a quarter of the time. The count runs from 1 to the max count. Credits above fall between
    // half and all of the row's amount.
    if (Random.Range(0.0f, 1.0f) >= float.Parse(item_1[2])) { newcr.GetComponent<CRATE>().addToCrateCargo(int.Parse(item_1[0]), Random.Range(1, 1 + int.Parse(item_1[1]))); }
    if (Random.Range(0.0f, 1.0f) >= float.Parse(item_2[2])) { newcr.GetComponent<CRATE>().addToCrateCargo(int.Parse(item_2[0]), Random.Range(1, 1 + int.Parse(item_2[1]))); }
    if (Random.Range(0.0f, 1.0f) >= float.Parse(item_3[2])) { newcr.GetComponent<CRATE>().addToCrateCargo(int.Parse(item_3[0]), Random.Range(1, 1 + int.Parse(item_3[1]))); }
    if (Random.Range(0.0f, 1.0f) >= float.Parse(item_4[2])) { newcr.GetComponent<CRATE>().addToCrateCargo(int.Parse(item_4[0]), Random.Range(1, 1 + int.Parse(item_4[1]))); }
    if (Random.Range(0.0f, 1.0f) >= float.Parse(item_5[2])) { newcr.GetComponent<CRATE>().addToCrateCargo(int.Parse(item_5[0]), Random.Range(1, 1 + int.Parse(item_5[1]))); }

    // spawn special item!
    generateSpecialItem(newcr, crate_level);

    // spawn key!
    float rm = Random.Range(1f, 100f);
    // The crate itself is the target of the special item call above, so any special item goes into
    // it. A key is added when a roll of 1..100 is at most 10 plus the crate level; at level 5 that
    // means rolls up to 15.
    float rmp = 10 + crate_level;

    int[] kyid = { 2022, 311, 400 };
    if(rm <= rmp)
    {
      // One of the three key ids is chosen with equal chance.
      int rndkey = Random.Range(0, kyid.Length);
      newcr.GetComponent<CRATE>().addToCrateCargo(kyid[rndkey], 1);
    }
  }
}
