/*
 * Drives a mission detail panel. showMissionDesc reads the '#'-separated mission data and the
 * comma-separated payment breakdown, works out cargo space and the insurance deposit, writes it
 * all as rich text into the body, and picks which buttons show. acceptMission then checks mission
 * slots, cargo room and credits, and charges the deposit. It registers the mission, deletes the
 * offer's line from the station file and refreshes the surrounding panels. Both methods use
 * deposit_rate and size_required, which showMissionDesc sets, so it has to run for the current
 * mission before acceptMission. LateUpdate keeps four button images in the theme colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class mission_overview_box : MonoBehaviour
{
  /// <summary>
  /// Index into GlobalDatabase.DBMISSIONS for the level, type, time, skill points and item bonus.
  /// </summary>
  public int MISSION_id;
  /// <summary>
  /// Identifies this offer in the station file; acceptMission drops every MISSION line whose fourth
  /// ';' field parses to this value.
  /// </summary>
  public int MISSION_key;
  public bool MISSION_is_active;
  /// <summary>
  /// Index into GlobalVars.PLAYER_factions for the faction name and rating lines.
  /// </summary>
  public int MISSION_factionid;
  public RawImage MISSION_img;
  public Text MISSION_title;
  public Text MISSION_body;
  public Text MISSION_details;
  public Text MISSION_faction;
  public string MISSION_image;
  /// <summary>
  /// Positional '#'-separated fields; field 0 is the mission type and decides which later fields
  /// hold the count, the item index and the sector names.
  /// </summary>
  public string MISSION_data;
  public string MISSION_payment_data;
  public float MISSION_pay;
  /// <summary>
  /// Cargo value the insurance deposit is taken from; zero shows no deposit.
  /// </summary>
  public float MISSION_cvalue;
  public string MISSION_desc;
  public string MISSION_overview;

  /// <summary>
  /// Set to 0.25 by showMissionDesc and read again by acceptMission, so the shown and the charged
  /// deposit use the same share of MISSION_cvalue.
  /// </summary>
  public float deposit_rate;
  /// <summary>
  /// Cargo volume from the last showMissionDesc call; acceptMission compares it with free cargo
  /// space.
  /// </summary>
  public float size_required;

  //PANELS

  public GameObject STATS_mission_box;
  public GameObject MISSION_overview_box;
  public GameObject MISSION_log_box;
  public GameObject PANEL_station;
  public GameObject PANEL_missions;
  public GameObject MAIN_missions;

  public GameObject btn_cancel;
  public GameObject btn_accept;
  public GameObject btn_abort;

  //COLOR CHANGE
  public Image MAIN_image_btn_1;
  public Image MAIN_image_btn_2;
  public Image MAIN_image_btn_3;
  public Image MAIN_image_btn_4;


  /// <summary>
  /// Runs every frame and writes a colour only when an image differs from the theme, so a colour
  /// changed in the options shows on the next frame.
  /// </summary>
  void LateUpdate()
  {

    if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
    {
      MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
    {
      MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    if (MAIN_image_btn_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
    {
      MAIN_image_btn_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    if (MAIN_image_btn_4.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
    {
      MAIN_image_btn_4.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

  }

  public void showMissionDesc()
  {

    string[] mparam = MISSION_data.Split('#');

    float payment_calc = 0;
    float space_calc = 0;
    int cargo_index = 0;

    float space_size = 0;
    float item_price = 0;
    // Reset on each call so the values left for acceptMission belong to the mission shown last.
    deposit_rate = 0.25f;
    size_required = 0;

    // For these types field 1 is the unit count and field 2 an index into GlobalDatabase.DBITEMS.
    // For example, 5 units of an item with size 2 and base price 100 give space_calc 10 and
    // payment_calc 500. Types matched neither here nor by KILL_RECOVER leave both at zero.
    if (mparam[0] == "DELIVERY" || mparam[0] == "COLLECT" || mparam[0] == "TRANSPORT" || mparam[0] == "HARVEST" || mparam[0] == "RECOVER")
    {
      int num = int.Parse(mparam[1]);
      cargo_index = int.Parse(mparam[2]);

      space_size = GlobalDatabase.DBITEMS[cargo_index].DBsize;
      item_price = GlobalDatabase.DBITEMS[cargo_index].DBbaseprice;

      payment_calc = num * item_price;
      space_calc = num * space_size;

    }

    //KILL AND RECOVER
    if (mparam[0] == "KILL_RECOVER")
    {
      // KILL_RECOVER keeps its count and item index in fields 6 and 7, while its sectors stay in
      // the default fields 1 and 2.
      int num = int.Parse(mparam[6]);
      cargo_index = int.Parse(mparam[7]);

      space_size = GlobalDatabase.DBITEMS[cargo_index].DBsize;
      item_price = GlobalDatabase.DBITEMS[cargo_index].DBbaseprice;

      payment_calc = num * item_price;
      space_calc = num * space_size;
    }

    // Default sector fields, kept for KILL_RECOVER and any type not listed below; DELIVERY, the
    // cargo types and ESCORT each override them with their own positions.
    string to_sector = mparam[1];
    string from_sector = mparam[2];



    if (mparam[0] == "DELIVERY")
    {
      to_sector = mparam[3];
      from_sector = mparam[4];
    }

    // Same fields as DELIVERY but with the roles swapped: field 3 is the origin and field 4 the
    // destination.
    if (mparam[0] == "COLLECT" || mparam[0] == "TRANSPORT" || mparam[0] == "HARVEST" || mparam[0] == "RECOVER")
    {
      to_sector = mparam[4];
      from_sector = mparam[3];
    }

    if (mparam[0] == "ESCORT")
    {
      to_sector = mparam[2];
      from_sector = mparam[1];
    }



    // Indexes 0 to 6 are read unconditionally, so the string needs at least seven comma parts; an
    // eighth is shown as the jump bonus when present.
    string[] paybits = MISSION_payment_data.Split(',');

    this.MISSION_details.text = "";

    string bckstory = "<size='24'><color='lime'>Payment: z " + this.MISSION_pay.ToString("n0") + "</color></size>\n";

    bckstory += "Mission Level: " + GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONlevel.ToString();

    bckstory = bckstory + "\nBase Payment: " + paybits[0] +
      "\nCargo Bonus: " + paybits[1] +
      "\nSpace Bonus: " + paybits[2] +
      "\nFaction Bonus: " + paybits[3] +
      "\nSkill Bonus: " + paybits[4] +
      "\nBounty Bonus: " + paybits[5] +
      "\nMod Bonus: " + paybits[6] + "\n";

    if (paybits.Length > 7)
    {
      bckstory += "Jump Bonus: " + paybits[7] + "\n";
    }

    // COLLECT never shows a deposit, matching acceptMission, which charges zero for it. Other
    // types show MISSION_cvalue times deposit_rate, so a cargo value of 40000 shows z 10,000.
    if (mparam[0] == "COLLECT")
    {
      bckstory += "Insurance Deposit:None Required \n";
    }
    else
    {
      if (MISSION_cvalue == 0)
      {
        bckstory += "Insurance Deposit:None Required \n";
      }
      else
      {
        bckstory += "Insurance Deposit:<color='yellow'>z " + (MISSION_cvalue * deposit_rate).ToString("n0") + "</color> \n";
      }
    }

    bckstory += "Space Required:" + space_calc.ToString("n0") + " m3 \n";

    // This only warns and compares against total capacity. The blocking check in acceptMission
    // uses free space instead.
    if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo < space_calc)
    {
      bckstory += "<color='red'>WARNING: Additional Cargo Space is required to complete this mission.</color>\n";
    }

    size_required = space_calc;


    this.MISSION_body.text = MISSION_desc + "\n\n" + bckstory + "\n\n<color='cyan'>" + MISSION_overview + "</color>\n\n";

    // Each sector id is the text before the first '.' and after the first '_'; a value shaped like
    // a_7.b gives 7. A missing '_' or a non-numeric part throws here.
    int toid = int.Parse(to_sector.Split('.')[0].Split('_')[1]);
    int fromid = int.Parse(from_sector.Split('.')[0].Split('_')[1]);

    bool new_sec = false;

    // Skips null records and stops at the first unexplored sector matching either end; only the
    // warning text depends on it, and no payment value is changed here.
    foreach (SECTOR_ITEM sec in GlobalDatabase.SECITEMS)
    {
      if (sec != null)
      {

        if (sec.SECid == toid || sec.SECid == fromid)
        {

          if (sec.SECexplored == false)
          {
            new_sec = true;
            break;
          }
        }
      }
    }

    if (new_sec == true)
    {
      MISSION_body.text += "<color='red'><size='22'>WARNING:</size>\n This mission requires exploring a sector you have not yet visited. As compensation, a bonus has been applied to the payment.</color>\n\n";
      MISSION_body.text += "<color='lime'><size='22'>BONUS:</size>\n a bonus multiplier to the base payment of this mission has been applied.</color>\n\n";

    }


    //TRANSPORT MISSIONS
    if (mparam[0] == "TRANSPORT")
    {
      MISSION_body.text += "<color='yellow'><size='22'>NOTICE:</size>\n TRANSPORT missions require a visit to the station storage to retrieve the goods for transport.</color>\n\n";
    }

    //DELIVERY MISSIONS
    if (mparam[0] == "DELIVERY")
    {
      MISSION_body.text += "<color='yellow'><size='22'>NOTICE:</size>\n DELIVERY missions require ample cargo space, as the goods are delivered directly to the ship's cargo bay.</color>\n\n";
    }

    this.MISSION_body.text += "Mission Type: " + GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONtype + "\n";
    // Buff fractions are shown multiplied by 100, so 0.15 shows as roughly 15%.
    this.MISSION_body.text += "Rating Requirement Bonus: " + (GlobalVars.PLAYER_buff_mission_rating * 100).ToString() + "% \n";
    this.MISSION_body.text += "Negotiation Bonus: " + (GlobalVars.PLAYER_buff_mission_payment * 100).ToString() + "% \n";
    this.MISSION_body.text += "Cargo Value: " + payment_calc.ToString("n0") + " \n";




    if (GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONskillpoints > 0)
    {
      this.MISSION_body.text += "Skill point Bonus: " + GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONskillpoints.ToString() + "\n";
    }

    if (GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONitemid > 0)
    {
      int itid = GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONitemid;
      this.MISSION_body.text += "Item Bonus: " + GlobalDatabase.DBITEMS[itid].DBname + "\n\n";

    }

    // MISSIONtime is multiplied by 60 because convertToTime takes seconds, so it is treated as
    // minutes.
    this.MISSION_body.text += "Mission Time: <color='cyan'>" + convertToTime(GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONtime * 60) + "</color> \n";

    this.MISSION_body.text += "Faction: " + GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONname + " \n";
    this.MISSION_body.text += "Current Faction Rating: (" + GlobalVars.PLAYER_factions[MISSION_factionid].FACTIONscore.ToString("F2") + ") \n";


    //mission is logged
    if (MISSION_is_active)
    {
      // An accepted mission can only be aborted; an offer shows accept and cancel instead.
      btn_cancel.SetActive(false);
      btn_accept.SetActive(false);
      btn_abort.SetActive(true);
    }
    else
    {
      btn_cancel.SetActive(true);
      btn_accept.SetActive(true);
      btn_abort.SetActive(false);
    }


    // Same parsing as toid and fromid, stored in GlobalVars for other code to read.
    GlobalVars.MISSION_preview_to_id = int.Parse(to_sector.Split('.')[0].Split('_')[1]);
    GlobalVars.MISSION_preview_from_id = int.Parse(from_sector.Split('.')[0].Split('_')[1]);



  }

  /// <summary>
  /// Switches from the detail view back to the mission log list.
  /// </summary>
  public void closeMissionOverview()
  {
    this.MISSION_log_box.SetActive(true);
    this.MISSION_overview_box.SetActive(false);

  }

  public void acceptMission()
  {
    // Three gates in order: a free mission slot, then cargo room for the listed types, then
    // credits for the deposit. Each failure only opens the shared message box.
    if (GlobalVars.PLAYER_missions.Count < GlobalVars.PLAYER_max_missions)
    {

      // Uses deposit_rate as left by showMissionDesc; if that has not run, the field keeps
      // whatever it held before.
      float deposit = MISSION_cvalue * deposit_rate;

      // Free space is capacity minus current load.
      float maxcargo_available = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;



      //CARGO SPACE REQUIRED CHECK
      string[] mparam = MISSION_data.Split('#');

      // Only these three types are blocked by size_required; TRANSPORT, HARVEST and RECOVER also
      // compute a size but are not checked here.
      if (mparam[0] == "COLLECT" || mparam[0] == "DELIVERY" || mparam[0] == "KILL_RECOVER")
      {
        if (size_required > maxcargo_available)
        {
          GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
          mbox.SetActive(true);
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not enough cargo space.";
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently do not have enough room to cover the space required to complete this mission. Make some cargo modifacations to your ship to increase the space available, or get rid of some items in your cargo bay.";
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
          mbox.GetComponent<PANEL_msgbox>().updateMsg();
          return;
        }
      }


      //STORAGE DOES NOT COST ANYTHING
      if (mparam[0] == "COLLECT")
      {
        deposit = 0;
      }



      // With a deposit of 0 this passes unless credits are negative.
      if (GlobalVars.PLAYER_credits >= deposit)
      {

        GlobalVars.PLAYER_credits -= deposit;

        if (GlobalVars.GAME_OPTIONS_mission_accept_popup)
        {
          GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
          mbox.SetActive(true);
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "MISSION_POPUP";
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Mission contract has been accepted.";
          mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Be sure to follow the detailed instructions outlined in this mission contract. You can open a small OBJECTIVES window to help you along. This is located on your SHIP STATS panel.";

          if (mparam[0] != "COLLECT")
          {

            mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "An Insurance Deposit of " + deposit.ToString("n0") + " has been deducted. and will be returned upon completion.";

          }

          if (mparam[0] == "COLLECT")
          {
            mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text += "No insurance deposit is required since you will collect these items on your own.";
          }

          mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "mission_1.png";
          mbox.GetComponent<PANEL_msgbox>().updateMsg();
        }

        //CLOSE MENU AND STATS
        MISSION_log_box.SetActive(true);
        MISSION_overview_box.SetActive(false);


        //add the mission to the list
        PLAYER_MISSION mm = new PLAYER_MISSION(MISSION_id, GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONtime, MISSION_key,
                                               MISSION_data, MISSION_title.text, MISSION_factionid, 0, false, MISSION_pay, MISSION_cvalue, MISSION_desc);

        // The mission is added before the station file is rewritten, so an exception while reading
        // or writing the file leaves it accepted but still listed in that file.
        GlobalVars.PLAYER_missions.Add(mm);
        MAIN_missions.GetComponent<MAIN_missions>().setupMission(MISSION_id, GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONtime, MISSION_key,
                                               MISSION_data, MISSION_title.text, MISSION_factionid, MISSION_pay);

        MAIN_missions.GetComponent<MAIN_missions>().setupMissionObjects("SINGLE", mm);

        //REMOVE FROM STATION ARRAY
        string[] src = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
        // Rebuilds the file without every MISSION line whose key matches. Other lines keep their
        // order and get \r\n endings, and duplicate keys are all removed.
        string ntxt = "";

        for (int i = 0; i < src.Length; i++)
        {
          string[] obj = src[i].Split (';');
          // The short-circuit && means int.Parse runs only for MISSION lines, and it throws if
          // their fourth field is not a number.
          if ((obj[0] == ("MISSION")) && (MISSION_key == int.Parse(obj[3])))
          {
            //found the mission , no need to write to new file
          }
          else
          {

            ntxt += src[i] + "\r\n";
          }

        }

        //write the update
        File.WriteAllText(GlobalVars.PLAYER_STATION_fullpath_filename, ntxt);

        //ADD TO MISSION LOG
        string log_title = MISSION_title.text.Length > 25 ? MISSION_title.text.Substring(0, 25) : MISSION_title.text;
        // The title is cut to 25 characters, and '...' is appended either way. The logged amount
        // is the unformatted deposit with a minus sign, which gives -0 for COLLECT.
        PANEL_missions.GetComponent<PANEL_missions>().updateMissionLog("ACCEPTED",
                                                                       GlobalDatabase.DBMISSIONS[MISSION_id].MISSIONtype,
                                                                       log_title + "...","-"+deposit.ToString(),
                                                                       GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);

        //update station missions
        PANEL_missions.GetComponent<PANEL_missions>().loadMissionsFromStation();


        //update the player mission stats
        STATS_mission_box.GetComponent<stats_mission_box_script>().scrollMissions(0);


        //UPDATE STATS PANEL
        closeMissionOverview();

        PANEL_station.GetComponent<PANEL_station>().updateStationPanelData();

        // After the log and the station list are refreshed, the stats panel and its mission box
        // are opened if they are hidden.
        if (!MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_stats_state)
        {
          MAIN_gui.GO.GetComponent<MAIN_gui>().toggleSTATSpanel("");
        }

        if (!MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.activeSelf)
        {
          MAIN_gui.GO.GetComponent<MAIN_gui>().STATSbox_mission.SetActive(true);
        }

        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(8);


      }
      else
      {
        GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        mbox.SetActive(true);
        mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Need Credits for Insurance Deposit.";
        mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently do not have enough credits to cover the Insurance Deposit. This cargo is be very valuable, and it requires a hefty deposit to insure the safe delivery of every crate.";
        mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_credits.png";
        mbox.GetComponent<PANEL_msgbox>().updateMsg();
      }
    }
    else
    {
      GameObject mbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
      mbox.SetActive(true);
      mbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Maximum Active missions.";
      mbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You need to complete an active mission before you are able to accept any new ones. Train your mission skills to increase the maximum number of active missions allowed.";
      mbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "missions_maxed.png";
      mbox.GetComponent<PANEL_msgbox>().updateMsg();
    }

  }

  /// <summary>
  /// Splits seconds into whole hours and leftover whole minutes, dropping seconds; 5400 gives 1.5
  /// and 30, shown as 1 hr 30 min.
  /// </summary>
  public string convertToTime(float time_secs)
  {
    float num = time_secs;
    float t1 = (num / 3600);
    float t2 = ((num % 3600) / 60);

    return Mathf.FloorToInt(t1) + " hr " + Mathf.FloorToInt(t2) + " min";
  }
}
