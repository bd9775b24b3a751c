/*
 * One row of the mercenary hire list, holding the merc's display texts, faction figures and image
 * filenames. Hovering fills a shared mouseover panel with rich-text details. Clicking opens the
 * hire dialog and hands it this row; the dialog later calls hireMerc, which checks the faction
 * rating and either passes the hire to MAIN_vars or shows a message box. The hover handlers act
 * only while the hire dialog is closed, so the selected merc's details stay on screen until the
 * dialog closes.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class merc_market_list_item : MonoBehaviour {

    public Text merc_pilot;
    public Text merc_name;
    public Text merc_type;
    public Text merc_class;
    public Text merc_payroll;
    public Text merc_level;
    public Text merc_specialty;
    public Text merc_desc;

    public string merc_owner;
    public string merc_face1_img_filename;
    public string merc_face2_img_filename;
    public string merc_module;
    public string merc_filename;
    public string merc_faction;
    public string merc_details;

    public float merc_payroll_price;
    public float merc_faction_rating;
    public float merc_faction_required;

    public RawImage merc_img_icon;
    public RawImage merc_img_state;
    public RawImage merc_face_1_icon;
    public RawImage merc_face_2_icon;

    public GameObject btn_hire_merc;
    public GameObject list_merc_content_box;

    public GameObject merc_mouseover;
    public GameObject merc_buy_item;
    public GameObject merc_log_box;

    public void updateImages(){
        merc_img_icon.texture = loadIcon(merc_filename);
        merc_face_1_icon.texture = loadIcon(merc_face1_img_filename);
        merc_face_2_icon.texture = loadIcon(merc_face2_img_filename);
        
        // Expects a child named btn_action with an Image component; otherwise Find returns null
        // and this line throws.
        this.gameObject.transform.Find("btn_action").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    public void hireMerc(){
        // A rating equal to the requirement is enough: 10.00 against a required 10.00 hires.
        if(merc_faction_rating >= merc_faction_required){
            // merc_level.text must parse as a whole number, or int.Parse throws before the hire is
            // passed on.
            MAIN_vars.GO.GetComponent<MAIN_vars>().hireMerc(merc_filename, int.Parse(merc_level.text), merc_owner, "", 0, merc_face1_img_filename, merc_face2_img_filename);
        } else {
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
            GameObject panel = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            panel.SetActive(true);
            panel.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Insuffecient faction rating\n" + merc_faction;
            panel.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You currently do not have enough of a positive standing with this faction to be able to hire this merc. Perhaps a few missions might help improve your ratings with this faction.";
            panel.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_faction.png";
            panel.GetComponent<PANEL_msgbox>().updateMsg();
        }
    }

    public void clickMerc(){
        // The dialog is hidden first because mouseRollOver only fills the details while the dialog
        // is inactive. This refreshes them for this row even if the dialog was open for another.
        merc_buy_item.SetActive(false);
        mouseRollOver();
        merc_buy_item.SetActive(true);
        merc_buy_item.GetComponent<merc_buy_item>().merc_filename = merc_filename;
        merc_buy_item.GetComponent<merc_buy_item>().merc_level = int.Parse(merc_level.text);
        merc_buy_item.GetComponent<merc_buy_item>().merc_owner = merc_owner;
        merc_buy_item.GetComponent<merc_buy_item>().merc_market_list_item = this.gameObject;
    }

    /// <summary>
    /// Tries the ship folder with .png appended, then the faces folder with the name as given, and
    /// returns null when neither file exists. LoadImage resizes the 2×2 placeholder to the image's
    /// own size.
    /// </summary>
    public Texture2D loadIcon(string icon_filename){
        string filename = Application.dataPath + "/MOD/ships_npc/" + icon_filename + ".png";
        string filenameface = Application.dataPath + "/MOD/scripting/npcs/faces/" + icon_filename;

        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        if (File.Exists(filename)) {
            byte[] fileData = File.ReadAllBytes(filename);
            tex.LoadImage(fileData);
            return tex;
        } else if (File.Exists(filenameface)) {
            byte[] fileData = File.ReadAllBytes(filenameface);
            tex.LoadImage(fileData);
            return tex;
        } else {
            return null;
        }
    }

    public void mouseRollOver(){
        if(!merc_buy_item.activeSelf){
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
            merc_mouseover.SetActive(true);
            merc_log_box.SetActive(false);

            merc_mouseover.GetComponent<merc_mouseover>().var_pilotname.text = merc_name.text;
            // The row's already loaded textures are reused, not loaded again.
            merc_mouseover.GetComponent<merc_mouseover>().img_ship.texture = merc_img_icon.texture;
            merc_mouseover.GetComponent<merc_mouseover>().img_face_1.texture = merc_face_1_icon.texture;
            merc_mouseover.GetComponent<merc_mouseover>().img_face_2.texture = merc_face_2_icon.texture;

            string mlog = "<size='30'><color='cyan'>Mercenary Details</color></size>\n";
            mlog += "Pilot Name: " + merc_owner + "\n";
            mlog += "Pilot Level: " + merc_level.text + "\n";
            mlog += "Ship Name: " + merc_name.text + "\n";
            mlog += "Ship Type: " + merc_type.text + "\n";
            mlog += "Ship Class: " + merc_class.text + "\n\n";
            mlog += "<size='25'><color='orange'>Specialty: " + merc_specialty.text + "</color></size>\n";
            mlog += "<size='25'><color='lime'>" + merc_payroll.text + "</color></size>\n\n";
            mlog += "<size='25'><color='cyan'>Faction Details</color></size>\n";
            mlog += "Name: " + merc_faction + "\n";
            mlog += "Current Rating: " + merc_faction_rating.ToString("F2") + "\n";
            mlog += "Required: " + merc_faction_required.ToString("F2") + "\n\n";
            mlog += "<size='25'><color='cyan'>Active Modules</color></size>\n" + merc_module + "\n";
            mlog += "<size='25'><color='cyan'>Ship Stats</color></size>\n" + merc_details + "\n\n";
            mlog += "<size='25'><color='cyan'>Description</color></size>\n" + merc_desc.text + "\n\n";
            merc_mouseover.GetComponent<merc_mouseover>().var_merc_data.text = mlog;
        }
    }

    public void mouseRollOut(){
        if(!merc_buy_item.activeSelf){
            merc_mouseover.SetActive(false);
            merc_log_box.SetActive(true);
        }
    }

    public void mouseScroll() {
        var toolpos = list_merc_content_box.transform.position;
        // Wheel input is inverted and scaled by 100 and the sensitivity option: an axis value of
        // 0.1 at sensitivity 2 gives -20, moving the content down by 20. The z position is always
        // set to 1.
        float scroll = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100.0f);
        list_merc_content_box.transform.position = new Vector3(toolpos.x, toolpos.y + scroll, 1.0f);
    }

}
