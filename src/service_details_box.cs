/*
 * Runs the panel that assigns a fleet merc to a station service, where the service is an entry in
 * GlobalDatabase.DBMANAGERS. setupMercs shows the selected member of GlobalVars.PLAYER_fleet and
 * enables the assign button only when the merc's level and the player's credits meet the service's
 * requirement and fee. cycleMercs steps through the fleet, and clickAssignMercToService opens the
 * shared message box in SERVICE_MANAGER mode. doAssignMercToService charges the fee, adds residual
 * income, deletes the merc's ship save files, logs it, rewrites the station file to switch the
 * service on and add an office line, and removes the merc from the fleet. SERVICE_id and
 * merc_select_id are the state all of these read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class service_details_box : MonoBehaviour
{

    public GameObject PANEL_offices;
    public RawImage SERVICE_img;
    public RawImage SERVICE_img_1;
    public RawImage SERVICE_img_2;
    public string SERVICE_img_filename;
    public string SERVICE_img_1_filename;
    public string SERVICE_img_2_filename;
    public Text SERVICE_text_1;
    public Text SERVICE_text_2;
    /// <summary>
    /// Index into GlobalDatabase.DBMANAGERS, written by service_list_item.openServiceBox before
    /// setupMercs runs.
    /// </summary>
    public int SERVICE_id;
    /// <summary>
    /// Index into GlobalVars.PLAYER_fleet for the merc on show. It is set to 0 on Start and on each
    /// opening, and cycleMercs wraps it back to 0.
    /// </summary>
    public int merc_select_id;
    public GameObject assign_button;
    public string SERVICE_img_1_filename_default;
    public string SERVICE_img_2_filename_default;

    void Start()
    {
        merc_select_id = 0;
        // Default images for an empty fleet, built from Application.dataPath so they resolve
        // inside the MOD folder.
        SERVICE_img_1_filename_default = Application.dataPath + "/MOD/objects/avatar_pilot.png";
        SERVICE_img_2_filename_default = Application.dataPath + "/MOD/scripting/npcs/faces/accessory_33.png";
    }
  

    /// <summary>
    /// Takes a full path, unlike service_list_item.loadIcon, which prefixes the objects folder. The
    /// 2x2 size is only a start, because LoadImage resizes the texture to the file's image. A
    /// missing file leaves the icon's current texture in place.
    /// </summary>
    public void loadIcon(RawImage icon, string icon_filename)
    {
        string filePath = icon_filename;
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex.LoadImage(fileData);
            icon.texture = tex;
        }

    }


    public void setupMercs()
    {
        // Handles an empty fleet before any PLAYER_fleet[merc_select_id] lookup: it shows default
        // faces, hides the assign button and returns.
        if(GlobalVars.PLAYER_fleet.Count < 1)
        {
            this.loadIcon(this.SERVICE_img_1, this.SERVICE_img_1_filename_default);
            this.loadIcon(this.SERVICE_img_2, this.SERVICE_img_2_filename_default);
            this.assign_button.SetActive(false);
            SERVICE_text_2.text = "<color='red'>No Merc available.</color>\n";
            return;
        }

        this.SERVICE_text_2.text = "<color='grey'>Merc Details</color>\n" + GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner + "\n";
        this.SERVICE_text_2.text += "Level: " + GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_level.ToString() + "\n";
        // Loyalty is a fraction shown as a whole percent, so 0.756 becomes 75.6 and "F0" prints
        // 76%.
        this.SERVICE_text_2.text += "Loyalty: " + (GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty * 100).ToString("F0") + "%\n";
        this.SERVICE_text_2.text += "Type: " + GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_type + "\n";
        int service_lvl_req = GlobalDatabase.DBMANAGERS[SERVICE_id].MANAGERlvlreq;
        float service_training_fee = GlobalDatabase.DBMANAGERS[SERVICE_id].MANAGERfee;
        // Pay scales with loyalty. For example, pay rate 2000 and loyalty 0.75 give 1500, which
        // "n0" prints with the culture's group separator.
        float service_pay_rate = GlobalDatabase.DBMANAGERS[SERVICE_id].MANAGERpayrate * GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty;

        // Both checks must pass to enable assigning, and equality passes. A level 5 requirement
        // with a level 5 merc and a 1000 fee with exactly 1000 credits both show the payroll line.
        if (service_lvl_req > GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_level || service_training_fee > GlobalVars.PLAYER_credits)
        {
            this.SERVICE_text_2.text += "<color='red'>Requirments not met.</color>\n";
            this.assign_button.SetActive(false);
        }
        else
        {
            this.SERVICE_text_2.text += "<color='lime'>Payroll " + service_pay_rate.ToString("n0") + "</color>\n";
            this.assign_button.SetActive(true);
        }
        //Load Avatars
        string filePathPlayer;
        string filePathNPC;
        // Face files come from the merc's NPC_SHIP and sit in the faces folder; a missing file
        // keeps the image already showing.
        filePathPlayer = Application.dataPath + "/MOD/scripting/npcs/faces/" + GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_1;
        filePathNPC = Application.dataPath + "/MOD/scripting/npcs/faces/" + GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_pilot_face_2;
        this.loadIcon(this.SERVICE_img_1, filePathPlayer);
        this.loadIcon(this.SERVICE_img_2, filePathNPC);

        //Load Service Icon
        this.loadIcon(this.SERVICE_img, Application.dataPath + "/MOD/objects/" + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERimage);
    }


    public void clickAssignMercToService()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
        GameObject msgBox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
        msgBox.SetActive(true);
        // The box is only filled in here; no credits, files or fleet entries change until
        // doAssignMercToService runs.
        msgBox.GetComponent<PANEL_msgbox>().MSGBOX_mode = "SERVICE_MANAGER";
        msgBox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Assign Merc to Station";
        msgBox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "By clicking CONFIRM, this Merc will be assigned to this station permanently as a " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERname + ". This will activate the " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype +" of this station making it available to any docked pilot. Once confirmed, the training fee will be deducted from your credits. This merc will generate a residual income based on the payrate for this position.";
        msgBox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "station_service.png";
        msgBox.GetComponent<PANEL_msgbox>().MSGBOX_value_1 = "";
        msgBox.GetComponent<PANEL_msgbox>().updateMsg();

    }

    public void cycleMercs()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
        this.merc_select_id++;
        // With 3 mercs the index goes 0, 1, 2, 0. With an empty fleet it becomes 0, and setupMercs
        // takes its empty-fleet branch.
        if(this.merc_select_id >= GlobalVars.PLAYER_fleet.Count)
        {
            this.merc_select_id = 0;
        }
        this.setupMercs();

    }


    public void doAssignMercToService()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(18);
        // The fee is taken without a new check, relying on setupMercs having shown the assign
        // button only when credits covered it.
        GlobalVars.PLAYER_credits -= GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERfee;
        // Adds the same payrate × loyalty figure that setupMercs showed as Payroll.
        GlobalVars.PLAYER_residual_credits += (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERpayrate * GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_loyalty);

        string FLEET_MERCfilename = GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_filename;
        // Removes the merc's ship save text and image under the current save folder's ships
        // directory, named by SHIP_filename.
        File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + FLEET_MERCfilename + ".txt");
        File.Delete(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + FLEET_MERCfilename + ".png");

        //Update Log
        this.updateMercLog("ASSIGNED", GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_level.ToString(), GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner, GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll.ToString(), GlobalVars.SECTOR_name);
        // Finds the first fleet entry holding the selected merc's game object and keeps the entry
        // and the object for the station office line and the final removal; SHIP_is_merc is
        // cleared on the way.
        GameObject MERC_gameOBJ = null;
        PLAYER_FLEET vertTarget = null;
        foreach (PLAYER_FLEET p in GlobalVars.PLAYER_fleet)
        {
            if (p.FLEETgameobject == GlobalVars.PLAYER_fleet[merc_select_id].FLEETgameobject)
            {
                MERC_gameOBJ = p.FLEETgameobject;
                p.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_merc = false;
                vertTarget = p;
                break;
            }
        }

        // The merc list refreshes while the merc is still in PLAYER_fleet, because the removal
        // happens at the end.
        GameObject.Find("panel_STATION").GetComponent<PANEL_station>().showMercList();
        // Active mercs are renumbered 0, 1, 2… in fleet order and each is placed back into
        // formation; entries with no game object are skipped.
        int my_id = 0;
        foreach (PLAYER_FLEET p in GlobalVars.PLAYER_fleet)
        {
            if (p.FLEETgameobject != null)
            {
                if (p.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_merc_status == "Active")
                {
                    p.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_formation_id = my_id;
                    p.FLEETgameobject.GetComponent<NPC_SHIP>().setShipFormation();
                    my_id++;
                }
            }
        }

        //Update Station Data
        string strFile = System.IO.File.ReadAllText(GlobalVars.PLAYER_STATION_fullpath_filename);
        // The type is lowercased and matched against nine service names, and only an exact
        // "SERVICES;<type>;False" text turns True. Other types and flags that are already True
        // leave the file unchanged.
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "lounge") { strFile = strFile.Replace("SERVICES;lounge;False", "SERVICES;lounge;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "market") { strFile = strFile.Replace("SERVICES;market;False", "SERVICES;market;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "refinery") { strFile = strFile.Replace("SERVICES;refinery;False", "SERVICES;refinery;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "garage") { strFile = strFile.Replace("SERVICES;garage;False", "SERVICES;garage;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "university") { strFile = strFile.Replace("SERVICES;university;False", "SERVICES;university;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "hangar") { strFile = strFile.Replace("SERVICES;hangar;False", "SERVICES;hangar;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "storage") { strFile = strFile.Replace("SERVICES;storage;False", "SERVICES;storage;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "fabricator") { strFile = strFile.Replace("SERVICES;fabricator;False", "SERVICES;fabricator;True"); }
        if (GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERtype.ToLower() == "contracts") { strFile = strFile.Replace("SERVICES;contracts;False", "SERVICES;contracts;True"); }

        string officeNPC;
        // If the file has <OFFICE>, the new OFFICE line is inserted after every occurrence of it.
        // Otherwise a commented header, the marker and the line are appended after each </HANGAR>,
        // and with neither tag no office is written.
        if (strFile.Contains("<OFFICE>"))
        {
            string val_replace = "<OFFICE>\r\n";
            // Semicolon fields in order: "(SERVICE) " plus the manager name, the merc's owner,
            // faction id, 0.0, level, station.png, both face files, the script file and 10.
            officeNPC = "OFFICE;(SERVICE) " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERname + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_owner + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_faction_id.ToString() + ";0.0;" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_level.ToString() + ";station.png;" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_pilot_face_1 + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_pilot_face_2 + ";office_merc_1.txt;10";
            val_replace = val_replace + officeNPC;
            strFile = strFile.Replace("<OFFICE>", val_replace);
        }
        else
        {
            string deb = "// OFFICES;office_name;npc_name;faction_id;faction_req;level;img;scripting_file;scripting_id;\r\n<OFFICE>\r\n";
            officeNPC = "OFFICE;(SERVICE) " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERname + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_owner + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_faction_id.ToString() + ";0.0;" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_level.ToString() + ";station.png;" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_pilot_face_1 + ";" + MERC_gameOBJ.GetComponent<NPC_SHIP>().SHIP_pilot_face_2 + ";office_merc_1.txt;10";
            deb = deb + officeNPC;
            strFile = strFile.Replace("</HANGAR>", "</HANGAR>\r\n" + deb);
        }
        // Replaces the whole station file with the edited text.
        System.IO.File.WriteAllText(GlobalVars.PLAYER_STATION_fullpath_filename, strFile);

        GameObject.Find("panel_STATION").GetComponent<PANEL_station>().updateStationPanelData();
        this.PANEL_offices.GetComponent<PANEL_offices>().loadServicesFromStation();

        // Removal and Destroy come last because every earlier step reads the merc through
        // PLAYER_fleet[merc_select_id] or MERC_gameOBJ.
        GlobalVars.PLAYER_fleet.Remove(vertTarget);
        Destroy(MERC_gameOBJ);
        PANEL_fleet.GO.GetComponent<PANEL_fleet>().showFleetList();
        PANEL_pilot.GO.GetComponent<PANEL_pilot>().showFleetBoxDelay();
    }


    /// <summary>
    /// Rebuilds log_merc.txt as a header, then the new entry, then the first 45 older entries.
    /// Lines whose first ';' field is "//" (such as the old header) are dropped, so the newest
    /// entry comes first and at most 46 remain; 50 old entries lose their last 5. A missing log
    /// file makes ReadAllLines throw.
    /// </summary>
    public void updateMercLog(string type, string level, string ship, string pay, string location)
    {
        string[] file = System.IO.File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt");
        int count = 0;
        int max_count = 45;
        string retFile = "//;LOG DATA FILE (Astrox Imperium)\r\n";
        retFile += type +";" + level +";" + ship+";"+ pay+";" + location +"\r\n";
        foreach(string line in file)
        {
            string[] split = line.Split(new char[] { ';' });
            if (split[0] != "//")
            {
                count++;
                if (count <= max_count)
                {
                    retFile += line + "\r\n";
                }
            }
        }

        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_merc.txt", retFile);
    }

}
