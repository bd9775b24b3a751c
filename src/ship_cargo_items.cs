/*
 * Drives the hover tooltip for cargo items and the dragged cargo icon. cargo_mouse_over_item
 * follows the mouse, keeps itself on screen, and hides itself when the screen fader is showing,
 * when its source button is gone or inactive, or when an NPC_SHIP item's panel closes. Callers set
 * the ITEM_ fields and ITEM_id and then call UpdateValues, which fills the labels and builds a
 * rich-text description from the GlobalDatabase record. FadeIn then shows the box after a delay.
 * drag_cargo_script destroys the dragged visual once its source item is destroyed, and asks the
 * item to release the cargo while it is inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class cargo_mouse_over_item : MonoBehaviour
{
    public Text var_item_name;
    public Text var_item_type;
    public Text var_item_class;
    public Text var_item_size;
    public Text var_item_level;
    public Text var_item_baseprice;
    public Text var_item_description;
    public RawImage img_icon;
    public RawImage img_icon_state;

    public int ITEM_id;

    public string ITEM_name;
    public string ITEM_type;
    public string ITEM_class;
    public string ITEM_subclass;
    public GameObject CARGO_item_btn;
    public string CARGO_location;

    public float ITEM_size;
    public int ITEM_level;
    public float ITEM_baseprice;
    public string ITEM_description;
    public RawImage ITEM_icon;
    public RawImage ITEM_icon_state;

    /// <summary>
    /// The field initializer reads the option once, when the component is created; starting the
    /// fade at minus the delay keeps the box invisible for a while after FadeIn.
    /// </summary>
    public float mouseover_delay_timer = GlobalVars.GAME_OPTIONS_mouseover_delay * -1;
    /// <summary>
    /// Canvas units are multiplied by this factor to compare box sizes with Input.mousePosition,
    /// which is in screen pixels.
    /// </summary>
    public float ui_scalefactor;
    public float alpha_fade;

    public Image MAIN_image_background;
    public RectTransform box_rect;
    public RectTransform box_text_rect;

    void Start() {
        this.ui_scalefactor = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.scaleFactor;
        this.box_rect = this.GetComponent<RectTransform>();

    }

    void Update() {
        // Any visible fader alpha hides the tooltip, so it does not stay on screen during screen
        // transitions.
        if (MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color.a > 0.00f) {
            this.gameObject.SetActive(false);
        }

        // While box_rect is missing, each frame only tries to fetch it again and skips
        // positioning.
        if (this.box_rect != null) {
            //Auto position mouse over while form still active
            Vector3 pos = Input.mousePosition;
            //right
            if (pos.x > Screen.width - 435 * this.ui_scalefactor) {
                pos.x = pos.x - (435 * this.ui_scalefactor - (Screen.width - pos.x));
            }
            //bottom
            if (pos.y < this.box_rect.sizeDelta.y * this.ui_scalefactor) {
                pos.y = pos.y + (this.box_rect.sizeDelta.y * this.ui_scalefactor - pos.y);
            }

            this.transform.position = pos;

            //confirm location still valid
            if (this.CARGO_item_btn == null) {
                this.gameObject.SetActive(false);
            }
            else {
                //check that parent btn isnt disabled
                if (this.CARGO_item_btn.activeSelf == false) {
                    this.gameObject.SetActive(false);
                }

                // Tooltips for items on an NPC ship depend on UI_PANEL[5] being open, in addition
                // to their button being active.
                if (this.CARGO_location == "NPC_SHIP" && MAIN_gui.UI_PANEL[5].activeSelf == false ) {
                    this.gameObject.SetActive(false);
                }
            }

            //set background color:
            if (this.MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
                this.MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
            }
            // The height follows the text block plus 50 units of padding. Because this runs after
            // positioning, the bottom clamp in the same frame uses the previous frame's height.
            this.box_rect.sizeDelta = new Vector2(this.box_rect.sizeDelta.x, this.box_text_rect.sizeDelta.y + 50);
        }
        else {
            this.box_rect = this.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// The caller must have set ITEM_id and ITEM_icon first. ITEM_icon.texture is read directly,
    /// and ITEM_id indexes GlobalDatabase.DBITEMS.
    /// </summary>
    public void UpdateValues() {
        // F3 and F2 fix the decimals, for example a size of 2.5 shows as "2.500" and a price of 10
        // as "10.00".
        var_item_size.text = this.ITEM_size.ToString("F3");
        var_item_level.text = this.ITEM_level.ToString();
        var_item_baseprice.text = this.ITEM_baseprice.ToString("F2");

        var_item_description.text = this.ITEM_description;

        img_icon.texture = this.ITEM_icon.texture;
        // The state overlay is optional; without ITEM_icon_state its image object is switched off,
        // so it cannot show a texture left over from an earlier item.
        if (this.ITEM_icon_state != null) {
            img_icon_state.gameObject.SetActive(true);
            img_icon_state.texture = this.ITEM_icon_state.texture;
        }
        else {
            img_icon_state.gameObject.SetActive(false);
        }

        string desc = "";

        // Everything below the basic labels is built from this database record, not from the ITEM_
        // fields.
        DATABASE_ITEM DBITEM = GlobalDatabase.DBITEMS[ITEM_id];

        DATABASE_ITEM DBITEM_parent = null;

        // DBvalue_10 is split up front because, for upgraded modules, index 3 holds the parent
        // item id used for comparison.
        string[] SET_DBvalue_10 = DBITEM.DBvalue_10.Split(',');

        //NAME
        desc = desc + "<size='23'><color='white'>" + DBITEM.DBname + "</color></size>" + "\n";
        desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

        //LEVEL & PRICE
        desc = desc + "<size='16'><color='grey'>ITEM LEVEL: </color>" + DBITEM.DBlevel.ToString() + "</size>" + "\n";
        desc = desc + "<size='16'><color='grey'>TYPE: </color>" + DBITEM.DBtype + "</size>" + "\n";
        desc = desc + "<size='16'><color='grey'>CLASS: </color>" + DBITEM.DBclass + "</size>" + "\n";
        desc = desc + "<size='16'><color='grey'>SUBCLASS: </color>" + DBITEM.DBsubclass + "</size>" + "\n";
        desc = desc + "<size='16'><color='grey'>SIZE: </color>" + DBITEM.DBsize.ToString() + "</size>" + "\n";
        desc = desc + "<size='16'><color='grey'>BASE PRICE: </color>" + DBITEM.DBbaseprice.ToString() + "</size>" + "\n";
        desc = desc + "\n";

        desc = desc + "<size='16'><color='grey'>DESCRIPTION: </color></size>" + "\n";
        desc = desc + "<size='16'>" + DBITEM.DBdesc + "</size>" + "\n";
        desc = desc + "\n";


        // For modules, DPS is strength (DBvalue_9) divided by cycle rate (DBvalue_2), for example
        // 90 / 1.5 = 60. A launcher with 4 in DBvalue_10[0] shows 240, and an auto turret shows
        // 360. A cycle rate of "0" makes the float division infinite rather than throwing.
        if (DBITEM.DBcategory == "MODULE")
        {
            //MODULE
            float DPS = float.Parse(DBITEM.DBvalue_9) / float.Parse(DBITEM.DBvalue_2);

            string[] DBvalue_10_DATA = DBITEM.DBvalue_10.Split(',');
            if (DBITEM.DBclass == "Missile Launcher" || DBITEM.DBclass == "Torpedo Launcher")
            {
                DPS = DPS * int.Parse(DBvalue_10_DATA[0]);
            }
            if (DBITEM.DBclass == "20mm Auto Turret" || DBITEM.DBclass == "60mm Auto Turret")
            {
                DPS = DPS * 6;
            }

            //Compare Against Parent?
            if (this.ITEM_id >= 4000) {
                DBITEM_parent = GlobalDatabase.DBITEMS[int.Parse(SET_DBvalue_10[3])];

                desc = desc + "<size='20'><color='cyan'>Active Module</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='20'><color='yellow'>DPS: " + DPS.ToString("F2") + "</color></size>\n";

                desc = desc + "<size='16'><color='grey'>CYCLE RATE: </color>" + DBITEM.DBvalue_2 + " Seconds";
                // The subtraction order is reversed here compared with turn rate and range,
                // because a shorter cycle counts as an improvement.
                if (float.Parse(DBITEM_parent.DBvalue_2) - float.Parse(DBITEM.DBvalue_2) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM_parent.DBvalue_2) - float.Parse(DBITEM.DBvalue_2)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>TURN RATE: </color>" + DBITEM.DBvalue_3 + " ";
                if (float.Parse(DBITEM.DBvalue_3) - float.Parse(DBITEM_parent.DBvalue_3) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM.DBvalue_3) - float.Parse(DBITEM_parent.DBvalue_3)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>MAX RANGE: </color>" + DBITEM.DBvalue_4 + " ";
                if (float.Parse(DBITEM.DBvalue_4) - float.Parse(DBITEM_parent.DBvalue_4) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM.DBvalue_4) - float.Parse(DBITEM_parent.DBvalue_4)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>VELOCITY: </color>" + DBITEM.DBvalue_6 + " ";
                if (float.Parse(DBITEM.DBvalue_6) - float.Parse(DBITEM_parent.DBvalue_6) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM.DBvalue_6) - float.Parse(DBITEM_parent.DBvalue_6)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>ENERGY REQ: </color>" + DBITEM.DBvalue_7 + " ";
                // Energy follows the same rule as cycle rate: the bonus appears only when the item
                // needs less than its parent.
                if (float.Parse(DBITEM_parent.DBvalue_7) - float.Parse(DBITEM.DBvalue_7) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM_parent.DBvalue_7) - float.Parse(DBITEM.DBvalue_7)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>DURABILITY: </color>" + DBITEM.DBvalue_8 + " ";
                if (float.Parse(DBITEM.DBvalue_8) - float.Parse(DBITEM_parent.DBvalue_8) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM.DBvalue_8) - float.Parse(DBITEM_parent.DBvalue_8)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";

                desc = desc + "<size='16'><color='grey'>STRENGTH: </color>" + DBITEM.DBvalue_9 + " ";
                if (float.Parse(DBITEM.DBvalue_9) - float.Parse(DBITEM_parent.DBvalue_9) > 0)
                {
                    desc = desc + " <color='lime'>  " + (float.Parse(DBITEM.DBvalue_9) - float.Parse(DBITEM_parent.DBvalue_9)).ToString("F2") + "</color>";
                }
                desc = desc + "</size>\n";
            }
            else
            {
                // Modules below id 4000 list the same stats without any parent comparison.
                desc = desc + "<size='20'><color='cyan'>Active Module</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";


                desc = desc + "<size='20'><color='yellow'>DPS: " + DPS.ToString("F2") + "</color></size>" + "\n";

                desc = desc + "<size='16'><color='grey'>CYCLE RATE: </color>" + DBITEM.DBvalue_2 + " Seconds</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>TURN RATE: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>MAX RANGE: </color>" + DBITEM.DBvalue_4 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>VELOCITY: </color>" + DBITEM.DBvalue_6 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>ENERGY REQ: </color>" + DBITEM.DBvalue_7 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>DURABILITY: </color>" + DBITEM.DBvalue_8 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>STRENGTH: </color>" + DBITEM.DBvalue_9 + "</size>" + "\n";


                // For miners, DBvalue_10 holds an ore item id and a fraction, and an id of "0"
                // means no special. For example, "12,0.25" adds "+25% " followed by the name of
                // item 12.
                if (DBITEM.DBsubclass == "MINER") {
                    string[] MINER_DBvalue_10 = DBITEM.DBvalue_10.Split(',');
                    int ORE_MOD_id = 0;
                    float ORE_MOD_value = 0;
                    if (MINER_DBvalue_10[0] != "0") {
                        ORE_MOD_id = int.Parse(MINER_DBvalue_10[0]);
                        ORE_MOD_value = float.Parse(MINER_DBvalue_10[1]) * 100;

                        desc = desc + "<size='16'><color='grey'>SPECIAL: </color></size> ";
                        desc = desc + "<size='16'><color='white'>+" + ORE_MOD_value.ToString("F0") + "% " + GlobalDatabase.DBITEMS[ORE_MOD_id].DBname + "</color></size>" + "\n";
                    }

                }

            }

        }

        // These checks are separate ifs, not else-ifs, so a record that matches a category and a
        // type gets both sections, one after the other. For passive modules, DBvalue_4 is a
        // fraction, so 0.15 shows as "15% to " followed by the mode in DBvalue_3.
        if (DBITEM.DBcategory == "PMODULE")
        {
            //MODULE
            desc = desc + "<size='20'><color='cyan'>Passive Module</color></size>" + "\n";
            desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

            desc = desc + "<size='16'><color='grey'>TYPE: </color>" + DBITEM.DBvalue_2 + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>MODE: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>BONUS: </color>" + (float.Parse(DBITEM.DBvalue_4) * 100).ToString("F0") + "% to " + DBITEM.DBvalue_3 + "</size>" + "\n";
        }

        if (DBITEM.DBtype == "Resource") {
            desc = desc + "<size='20'><color='cyan'>Resource</color></size>" + "\n";
            desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

            desc = desc + "<size='16'><color='grey'>CLASS: </color>" + DBITEM.DBclass + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>RESOURCE LEVEL: </color>" + DBITEM.DBlevel.ToString() + "</size>" + "\n";

            desc = desc + "<size='16'><color='grey'>REFINE TO: </color></size>" + "\n";

            // DBvalue_2 lists refined outputs as id-qty pairs joined by ':'. For example,
            // "5-2:7-10" gives "2 x" the name of item 5 and "10 x" the name of item 7. A pair
            // without a '-' or with non-numeric parts throws on parse.
            string[] SET_materials = DBITEM.DBvalue_2.Split(':');
            string[] SET_material;
            int ITEM_id2;
            int ITEM_qty;
            foreach (string material in SET_materials) {
                SET_material = material.Split('-');
                ITEM_id2 = int.Parse(SET_material[0]);
                ITEM_qty = int.Parse(SET_material[1]);
                desc = desc + "<size='16'>" + ITEM_qty.ToString() + " x " + GlobalDatabase.DBITEMS[ITEM_id2].DBname + "</size>" + "\n";
            }
        }


        // Ammo stats are copied from the record as text without parsing, so any string in
        // DBvalue_2 to DBvalue_4 is shown unchanged.
        if (DBITEM.DBtype == "Ammo") {
            desc = desc + "<size='20'><color='cyan'>Ammunition</color></size>" + "\n";
            desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

            desc = desc + "<size='16'><color='grey'>AMMO CLASS: </color>" + DBITEM.DBsubclass + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>AMMO LEVEL: </color>" + DBITEM.DBlevel.ToString() + "</size>" + "\n";

            desc = desc + "<size='16'><color='grey'>IMPACT STRENGTH: </color>" + DBITEM.DBvalue_2 + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>ENERGY STRENGTH: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>EXPLOSIVE STRENGTH: </color>" + DBITEM.DBvalue_4 + "</size>" + "\n";
        }

        // Only the subclasses Base, Structure, Boost, Bomb and Drone add a section; any other
        // Support subclass shows just the common header lines.
        if (DBITEM.DBtype == "Support") { // type support
            if (DBITEM.DBsubclass == "Base") { //subclass basics
                desc = desc + "<size='20'><color='cyan'>Life Support</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='16'><color='grey'>TYPE: </color>" + DBITEM.DBclass + "</size>" + "\n";
                // As with passive modules, the stored fraction is turned into a whole percent, for
                // example 0.2 shows as 20%.
                desc = desc + "<size='16'><color='grey'>BONUS: </color>" + (float.Parse(DBITEM.DBvalue_2) * 100).ToString("F0") + "% to " + DBITEM.DBclass + " Life Support</size>" + "\n";
            }

            if (DBITEM.DBsubclass == "Structure") { //subclass structure
                desc = desc + "<size='20'><color='cyan'>Structure</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='16'><color='grey'>TYPE: </color>Construction</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>SPECIAL: </color>\nUse this item to deploy the strcutre.</size>" + "\n";
            }

            if (DBITEM.DBsubclass == "Boost") { //subclass boost
                desc = desc + "<size='20'><color='cyan'>Usable Boost</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='16'><color='grey'>BOOST EFFECT: Bonus to </color>" + DBITEM.DBmode + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>BONUS: </color> +" + DBITEM.DBvalue_2 + " points.</size>" + "\n";
            }

            if (DBITEM.DBsubclass == "Bomb") { //subclass bomb
                desc = desc + "<size='20'><color='cyan'>Usable AOE Bomb</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='16'><color='grey'>EFFECT: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>SPEED: </color>" + DBITEM.DBvalue_5 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>SIZE: </color>" + DBITEM.DBvalue_6 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>DELAY: </color>" + DBITEM.DBvalue_7 + "</size>" + "\n";
                // The bomb bonus uses the same ×100 scaling as the percent fields but is labelled
                // as damage.
                desc = desc + "<size='16'><color='grey'>BONUS: </color>" + (float.Parse(DBITEM.DBvalue_4) * 100).ToString("F0") + " Damage to " + DBITEM.DBvalue_3 + "</size>" + "\n";
            }

            if (DBITEM.DBsubclass == "Drone") { //subclass drone
                desc = desc + "<size='20'><color='cyan'>Usable Drone</color></size>" + "\n";
                desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

                desc = desc + "<size='16'><color='grey'>TYPE: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>LEVEL: </color>" + DBITEM.DBlevel.ToString() + " m</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>RANGE: </color>" + DBITEM.DBvalue_4 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>SPEED: </color>" + DBITEM.DBvalue_5 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>ARMOR: </color>" + DBITEM.DBvalue_6 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>ENERGY: </color>" + DBITEM.DBvalue_7 + "</size>" + "\n";
                desc = desc + "<size='16'><color='grey'>CARGO: </color>" + DBITEM.DBvalue_9 + "</size>" + "\n";
                // DBvalue_8 must split into at least 11 '#'-separated parts, because indexes 1 to
                // 10 are read and index 0 is never shown. For example, "x#3#0#0#0#0#0#0#0#0#0"
                // gives "Mining (3),". Each ability except Burglar ends with a comma.
                string[] SPECIAL_DATA = DBITEM.DBvalue_8.Split('#');
                string SPECIAL_STRING = "";
                if (SPECIAL_DATA[1] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Mining (" + SPECIAL_DATA[1] + "),"; }
                if (SPECIAL_DATA[2] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Combat (" + SPECIAL_DATA[2] + "),"; }
                if (SPECIAL_DATA[3] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Defense (" + SPECIAL_DATA[3] + "),"; }
                if (SPECIAL_DATA[4] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Repair (" + SPECIAL_DATA[4] + "),"; }
                if (SPECIAL_DATA[5] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Salvage (" + SPECIAL_DATA[5] + "),"; }
                if (SPECIAL_DATA[6] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Tractor (" + SPECIAL_DATA[6] + "),"; }
                if (SPECIAL_DATA[7] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Scanner (" + SPECIAL_DATA[7] + "),"; }
                if (SPECIAL_DATA[8] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Bomber (" + SPECIAL_DATA[8] + "),"; }
                if (SPECIAL_DATA[9] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Leech (" + SPECIAL_DATA[9] + "),"; }
                if (SPECIAL_DATA[10] != "0") { SPECIAL_STRING = SPECIAL_STRING + "Burglar (" + SPECIAL_DATA[10] + ")"; }
                desc = desc + "<size='16'><color='grey'>ABILITIES: </color>" + SPECIAL_STRING + "</size>" + "\n";
            }
        }

        // Blueprint-style documents name their product through DBprefab_id and use the same
        // id-qty:id-qty material format as resources, but here each line ends with ", ".
        if (DBITEM.DBtype == "Document") {
            //Document
            desc = desc + "<size='20'><color='cyan'>Technical Specifications</color></size>" + "\n";
            desc = desc + "<size='23'><color='#444444ff'>_____________________________________</color></size>" + "\n\n";

            desc = desc + "<size='16'><color='grey'>LEVEL: </color>" + DBITEM.DBlevel.ToString() + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>PRODUCTION : </color>" + GlobalDatabase.DBITEMS[DBITEM.DBprefab_id].DBname + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>PRODUCTION QTY: </color>" + DBITEM.DBvalue_3 + "</size>" + "\n";
            desc = desc + "<size='16'><color='grey'>MATERIALS: </color></size>" + "\n";

            string[] SET_materials = DBITEM.DBvalue_2.Split(':');
            string[] SET_material;
            int ITEM_id2;
            int ITEM_qty;
            foreach (string material in SET_materials) {
                SET_material = material.Split('-');
                ITEM_id2 = int.Parse(SET_material[0]);
                ITEM_qty = int.Parse(SET_material[1]);
                desc = desc + "<size='16'>" + ITEM_qty.ToString() + " x " + GlobalDatabase.DBITEMS[ITEM_id2].DBname + ", </size>" + "\n";
            }
        }

        // The built text replaces the plain ITEM_description assigned earlier in this method.
        this.var_item_description.text = desc;
    }

    /// <summary>
    /// The object is activated before StartCoroutine because Unity cannot start a coroutine on an
    /// inactive GameObject.
    /// </summary>
    public void FadeIn() {
        this.gameObject.SetActive(true);

        // With a delay option of 1, alpha_fade starts at -1. At 2.5 per second the box stays
        // invisible for 0.4 seconds and then takes another 0.4 seconds to reach full opacity.
        this.alpha_fade = this.mouseover_delay_timer;
        StartCoroutine(this.DoFade());
    }
    /// <summary>
    /// The GameObject needs a CanvasGroup component, since its alpha is driven here.
    /// </summary>
    private IEnumerator DoFade() {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (this.alpha_fade < 1.00f) {
            this.alpha_fade += Time.deltaTime * 2.5f;
            // The clamp keeps the displayed alpha at 0 while alpha_fade is still negative during
            // the delay.
            canvasGroup.alpha = Mathf.Clamp(this.alpha_fade, 0, 1);
            yield return null;
        }

        // The box is made non-interactable only once the fade has finished.
        canvasGroup.interactable = false;
        yield return null;
    }

}

/// <summary>
/// Represents the icon that follows the cursor while cargo is dragged, and it is tied to the list
/// item it came from.
/// </summary>
public class drag_cargo_script : MonoBehaviour
{
    public string CARGO_raw_data;
    public GameObject item;
    public RawImage img_icon;
    public Text txt_name;
    public Text txt_qty;

    private void Update() {
        // When the source item is destroyed, the dragged visual removes itself.
        if (item == null) {
            Destroy(this.gameObject);
        }
        else {
            // While the source item is inactive in the hierarchy, releaseCargoItem on its
            // list_cargo_script is called every frame until one of these conditions changes.
            if (item.activeInHierarchy == false) {
                item.GetComponent<list_cargo_script>().releaseCargoItem();
            }
        }
    }

}
