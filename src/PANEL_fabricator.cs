/*
 * Runs a station fabricator panel in Unity. It keeps its own item list, uses up recipe materials
 * on each timed cycle while a document item chooses the recipe, puts the crafted output back into
 * that list, and charges player credits per cycle. Update moves a timer forward, scaled by game
 * speed, and at each full cycle charges credits and calls processFabricatorInventory, which first
 * checks the materials and then uses them, and stops the fabricator when they run short.
 * updateFabricator rebuilds the cargo rows from FABRICATOR_inventory, settles which document is
 * selected, and schedules updateDocBox and updateFabricatorOutput a moment later. Stopping adds a
 * session entry to a log file in the save folder, and preProcessFabricator runs many cycles at
 * once to cover docked time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class PANEL_fabricator : MonoBehaviour
{

    public Text TXT_fabricator_output;
    public Text TXT_fabricator_readout;
    public Text var_credits;

    public GameObject list_cargo_content_box; 
    public GameObject list_cargo_item;
	public GameObject panel_ship_cargo_mouse_over;

    public GameObject activate_button;
    public GameObject stop_button;

    public GameObject FABRICATOR_doc_box;
    public GameObject FABRICATOR_materials_box;
    public GameObject FABRICATOR_doc_empty;
    public GameObject FABRICATOR_pbar;

    /// <summary>
    /// True while a run is wanted; Update only fabricates when a document is also selected, and
    /// otherwise stops the run.
    /// </summary>
    public bool FABRICATOR_is_active;
    /// <summary>
    /// Seconds per cycle, from a sandbox speed setting: speed 2 gives 2 / 2 = 1 second per cycle.
    /// </summary>
    public float FABRICATOR_max_time;
    public float FABRICATOR_base_max_time;
    /// <summary>
    /// Seconds into the current cycle, scaled by game speed; set to 0 after each finished cycle and
    /// on stop.
    /// </summary>
    public float FABRICATOR_timer;
    /// <summary>
    /// Seconds summed over finished cycles since activation; Update sets it to 0 whenever the
    /// fabricator is idle, so the log only holds the current session.
    /// </summary>
    public float FABRICATOR_session_total_time;

    /// <summary>
    /// Base credits per cycle before the fabrication cost buff, which is a fraction: buff 0.2 gives
    /// 5 - 5 * 0.2 = 4 credits.
    /// </summary>
    public float FABRICATOR_cycle_cost;
    public int FABRICATOR_total_cycles;
    public int FABRICATOR_total_materials_produced;
    public float FABRICATOR_total_cost;

    /// <summary>
    /// Volume in m3 taken by non-document items; updateFabricatorOutput recomputes it and a cycle
    /// adjusts it in place, and production stops once it reaches the maximum.
    /// </summary>
    public float FABRICATOR_capacity;
    public float FABRICATOR_max_capacity;
    public Text FABRICATOR_capacity_text;

    public GameObject PANEL_cargo;
    public GameObject PANEL_storage;
    public GameObject PANEL_station;

    /// <summary>
    /// Items held in the fabricator; the list rows are rebuilt from this list.
    /// </summary>
    public List<DATABASE_ITEM> FABRICATOR_inventory = new List<DATABASE_ITEM>();

    public double show_credits;

    /// <summary>
    /// Database id of the recipe document in use; 0 means none.
    /// </summary>
    public int FABRICATOR_document_id;
    public string FABRICATOR_document_icon;
    public string FABRICATOR_document_name;
    public string FABRICATOR_document_desc;
    /// <summary>
    /// Recipe string in "id-qty:id-qty" form, split on ':' and then on '-' by
    /// processFabricatorInventory and fabricatorMaterials.
    /// </summary>
    public string FABRICATOR_document_materials;
    public string FABRICATOR_craft_item_name;

    public RawImage var_document_icon;
    public Text var_document_name;
    public Text var_document_desc;
    public Text var_document_material;

    public float alpha_fade;

    /// <summary>
    /// Document currently shown in the doc box, so updateDocBox only reloads when the id changes.
    /// </summary>
    public int LAST_document_id;
    /// <summary>
    /// Items made in this session; it is logged and cleared on stop, and preProcessFabricator
    /// compares it before and after a cycle to see whether anything was made.
    /// </summary>
    public int LAST_production_count;
    /// <summary>
    /// Last crafted item id, so the station file is only read when the product changes.
    /// </summary>
    public int LAST_craft_id;

    /// <summary>
    /// Cycle progress as a percentage from 0 to 100, scaled back to 0 to 1 for the progress bar
    /// width.
    /// </summary>
    public float tmp_fabricator_time;
    public float tmp_fabricator_cost;

    public Image MAIN_image_header;
    public Image MAIN_image_titlebar;
    public Image MAIN_image_background;
    public Image MAIN_image_btn;
    public Image MAIN_image_btn2;
    public Image MAIN_image_pbar;


private void Start(){

    FABRICATOR_is_active = false;
    FABRICATOR_max_time = 2 / GlobalVars.SANDBOX_station_fabricator_speed;
    FABRICATOR_base_max_time = FABRICATOR_max_time;

    FABRICATOR_cycle_cost = 5f;
    FABRICATOR_total_cycles = 0;
    FABRICATOR_total_materials_produced = 0;
    FABRICATOR_total_cost = 0;

    // The bar shows progress through its x scale, so 0 is an empty bar.
    FABRICATOR_pbar.transform.localScale = new Vector3(0f, 1f, 1f);

    activate_button.SetActive(true);
    stop_button.SetActive(false);

    FABRICATOR_doc_empty.SetActive(true);
    FABRICATOR_doc_box.SetActive(false);

    show_credits = GlobalVars.PLAYER_credits;

    // Fills the stats text before any cycle has run; the log is then loaded from the save folder.
    updateFabricatorOutput();
    LAST_document_id = 0;
    LAST_production_count = 0;
    LAST_craft_id = 0;

    loadFabricatorLog();
}


private void Update(){

    // Fabrication needs both the active flag and a document; without either, the else branch shows
    // Inactive and stops an active run.
    if(FABRICATOR_is_active && FABRICATOR_document_id > 0){

	activate_button.SetActive(false);
    stop_button.SetActive(true);

    // Game speed multiplies real time: at speed 2 a 1 second cycle ends after 0.5 real seconds.
    FABRICATOR_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
    // Restored from the base value on every frame, so the cycle time always matches what Start
    // computed.
    FABRICATOR_max_time = FABRICATOR_base_max_time;
    tmp_fabricator_time = (FABRICATOR_timer / FABRICATOR_max_time ) * 100;
    // Discounted cost with the buff applied, e.g. 5 - 5 * 0.2 = 4 credits.
    tmp_fabricator_cost = FABRICATOR_cycle_cost - (FABRICATOR_cycle_cost * GlobalVars.PLAYER_buff_fabrication_cost);
    FABRICATOR_pbar.transform.localScale = new Vector3(tmp_fabricator_time / 100, 1f, 1f);

    TXT_fabricator_readout.text = "Fabricating (" + FABRICATOR_document_name+") " + " Qty Produced (" + FABRICATOR_total_materials_produced + ")\nTime:" + FABRICATOR_session_total_time.ToString("F0") + " Seconds.  Total Cost: " + FABRICATOR_cycle_cost * FABRICATOR_total_cycles;

        // A finished cycle sets the timer back to 0 instead of subtracting, so any time past the
        // cycle length is dropped.
        if(FABRICATOR_timer >= FABRICATOR_max_time){

        FABRICATOR_pbar.transform.localScale = new Vector3(1f, 1f, 1f);
        FABRICATOR_session_total_time = FABRICATOR_session_total_time + FABRICATOR_timer;
        FABRICATOR_timer = 0;

            // Deduct Credits based on crafting cost
            if(GlobalVars.PLAYER_credits >= tmp_fabricator_cost){
                // When credits are short the cycle still ends and the bar restarts, but nothing is
                // used or made and the fabricator stays active.
                GlobalVars.PLAYER_credits -= tmp_fabricator_cost;
                processFabricatorInventory(FABRICATOR_document_materials);
            }

        }

    }else{

        TXT_fabricator_readout.text = "Inactive";
        FABRICATOR_session_total_time = 0;

        // Only an active run with no document gets here, so it is stopped and its session logged.
        if(FABRICATOR_is_active){
            deActivateFabricator();
        }

    }


        // Panel colors follow the global UI theme on every frame; the comparison skips assigning a
        // color that has not changed.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        if (MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) {
            MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }

        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_btn.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_btn.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

        if (MAIN_image_btn2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_btn2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

        if (MAIN_image_pbar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_pbar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

}


/// <summary>
/// Simulates fabrication for time spent away: the elapsed time times 2.5 gives a cycle budget, so 4
/// seconds allows 10 cycles. Each cycle is charged the base cycle cost. It turns the fabricator on
/// and relies on processFabricatorInventory to turn it off.
/// </summary>
public void preProcessFabricator(float time_elapased) { 

    float time_mult = 2.5f; // 2.5 is base rate when manually using the fabricator

    if(time_elapased > 0){
        float sim_seconds = ( time_elapased * time_mult );
        FABRICATOR_is_active = true;

        // The loop also ends early at the first cycle that makes nothing, as when materials or
        // capacity run out; the fabricator itself is switched off once its panel shows.
        while(sim_seconds > 0 && FABRICATOR_is_active && !string.IsNullOrEmpty(FABRICATOR_document_materials)){
            // Each pass is one cycle, and a fraction left over still runs a final one: 2.5 runs
            // three passes, at 2.5, 1.5 and 0.5.
            sim_seconds--;
            // Deduct Credits based on crafting cost
            if(GlobalVars.PLAYER_credits >= FABRICATOR_cycle_cost){
                GlobalVars.PLAYER_credits -= FABRICATOR_cycle_cost;
                int produced = LAST_production_count;
                processFabricatorInventory(FABRICATOR_document_materials);
                if(LAST_production_count == produced){ break; }
            }
        }


        // Clears the station's record of docked time so the same span is not simulated twice.
        this.PANEL_station.GetComponent<PANEL_station>().fabricator_dock_time_elapsed = 0;

    }

}


/// <summary>
/// Brings the cargo rows in line with FABRICATOR_inventory: each item either updates the row that
/// has its id or gets a new row, and documents move to the top. It also keeps
/// FABRICATOR_document_id valid by keeping it if still present, otherwise switching to another
/// document found, otherwise setting it to 0.
/// </summary>
public void updateFabricator(){

GameObject list_content = null;
bool item_exists = false;
bool doc_flag = false;

int inventory_qty = 0; // how many items are in player inventory
int new_doc_id = 0;

// Only one zero-quantity row is removed per call, the last one seen in the loop.
GameObject zero_qty = null;
DATABASE_ITEM zero_qty_item = null;

	foreach (DATABASE_ITEM DBITEM in this.FABRICATOR_inventory){
		inventory_qty += 1;
		item_exists = false;
		
	//build player pool
		foreach(Transform list_content_box in list_cargo_content_box.transform){
			
			// Rows are matched by item id alone, so two inventory entries with the same id share
			// one row.
			if(list_content_box.gameObject.GetComponent<list_cargo_script>().CARGO_id == DBITEM.DBid ){ //ADD QTY TO EXISTING ITEM
                    if(DBITEM.DBqty < 1){
                        zero_qty = list_content_box.gameObject;
                        zero_qty_item = DBITEM;
                    }
                    item_exists = true;
                    list_content = list_content_box.gameObject;
					break;
				}
		}


        if(!item_exists){ //ADD NEW ITEM
        
            GameObject list_cargo_new = Instantiate(list_cargo_item);
            list_cargo_new.transform.SetParent(list_cargo_content_box.transform, false);    

            list_cargo_new.GetComponent<list_cargo_script>().CARGO_id = DBITEM.DBid;
            list_cargo_new.GetComponent<list_cargo_script>().CARGO_raw_data = DBITEM.DBrawdata;
            list_cargo_new.GetComponent<list_cargo_script>().CARGO_qty = DBITEM.DBqty;
            list_cargo_new.GetComponent<list_cargo_script>().mouse_over_item = panel_ship_cargo_mouse_over;
            list_cargo_new.GetComponent<list_cargo_script>().list_cargo_content_box = list_cargo_content_box;
            // The location tag tells the row which panel owns it.
            list_cargo_new.GetComponent<list_cargo_script>().CARGO_location = "FABRICATOR";

            if(DBITEM.DBtype == "Document"){
                list_cargo_new.transform.SetSiblingIndex(0); //Document to top of list
            }

        }else{

            if(DBITEM.DBtype == "Document"){
                list_content.transform.SetSiblingIndex(0); //Document to top of list
            }

            list_content.GetComponent<list_cargo_script>().CARGO_qty = DBITEM.DBqty; //update existing items qty
            list_content.GetComponent<list_cargo_script>().updateCargoQty();

        }

        // A document is only kept or replaced while one is already selected; with the id at 0 no
        // document is picked up here.
        if(FABRICATOR_document_id > 0 && DBITEM.DBtype == "Document"){

            if(DBITEM.DBid == FABRICATOR_document_id){
                doc_flag = true;
            }else{
                // When several other documents exist, the last one in the list wins.
                new_doc_id = DBITEM.DBid;// save id so we dont have to loop again.
            }

        }

	}//close for each loop

    if(doc_flag == false && new_doc_id == 0){
        FABRICATOR_document_id = 0;
    }else if(doc_flag == false && new_doc_id > 0){
        FABRICATOR_document_id = new_doc_id;
    }

    // zero check
    if(zero_qty){
        inventory_qty -=1;
        FABRICATOR_inventory.Remove(zero_qty_item);
        Destroy(zero_qty);
    }

    // The doc box refresh at 0.1 s and the stats refresh at 0.2 s run after this call's changes to
    // the list and document id.
    Invoke(nameof(updateDocBox), 0.10f);
    Invoke(nameof(updateFabricatorOutput), 0.20f);

}

/// <summary>
/// Loads the chosen document's template from GlobalDatabase when the id has changed, then fills in
/// the name, description, icon and material rows and plays a sound. An unchanged positive id does
/// nothing, so only an id of 0 or below reaches the branch that clears the box.
/// </summary>
public void updateDocBox(){

    if(FABRICATOR_document_id > 0 && FABRICATOR_document_id != LAST_document_id){
    
        LAST_document_id = FABRICATOR_document_id;

        DATABASE_ITEM DBITEM = GlobalDatabase.DBITEMS[FABRICATOR_document_id]; // Load template data

            FABRICATOR_document_id = DBITEM.DBid;
            FABRICATOR_document_icon = DBITEM.DBimage;
            FABRICATOR_document_name = DBITEM.DBname;
            FABRICATOR_document_desc = DBITEM.DBdesc;
            // DBvalue_2 of a document holds the recipe string used by each cycle.
            FABRICATOR_document_materials = DBITEM.DBvalue_2;

            FABRICATOR_doc_empty.SetActive(false);
            FABRICATOR_doc_box.SetActive(true);

            var_document_name.text = FABRICATOR_document_name;
            var_document_desc.text = FABRICATOR_document_desc; 

            loadIcon();
            fabricatorMaterials(FABRICATOR_document_materials);

            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(25);

    }else if(FABRICATOR_document_id <= 0 || FABRICATOR_document_id != LAST_document_id){
        FABRICATOR_document_id = 0;
        LAST_document_id = 0;
        FABRICATOR_doc_empty.SetActive(true);
        FABRICATOR_doc_box.SetActive(false);
    }

}


public void addToFabricatorInventory(int item_id, int item_qty){

    bool item_exists = false;

        foreach (DATABASE_ITEM DBITEM in FABRICATOR_inventory){

            // Adds to the first stackable entry with the same id; a non-stackable item always gets
            // a new entry built from the database template.
            if(item_id == DBITEM.DBid && DBITEM.DBis_stackable == true){//update qty
                DBITEM.DBqty = DBITEM.DBqty + item_qty;
                item_exists = true;
                break;
            }

        }

        //add new item
        if(item_exists == false){

            // item_id, item_qty, durability, owner
            FABRICATOR_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata,item_qty,0f,""));
            
        }

    // Rebuilds the rows right away, so callers see the new quantity in the list.
    updateFabricator();

}


/// <summary>
/// Moves cargo_qty of one item from the fabricator to the ship ("SHIP") or to station storage
/// ("STORAGE"). If the space fits the full amount it moves all of it; otherwise it moves as many
/// whole units as fit, and when none fit it shows a message box. Moving everything removes the
/// entry and destroys its row.
/// </summary>
public void removeCargo(int cargo_id, int cargo_qty, GameObject cargobtn, string mode){

    // Walking backward keeps RemoveAt from shifting entries not yet checked.
    for (int i = FABRICATOR_inventory.Count - 1; i > -1; i--){

        if(cargo_id == FABRICATOR_inventory[i].DBid && FABRICATOR_inventory[i].DBqty > 0){


            if(mode == "SHIP"){

            // Free space is the ship's maximum cargo minus its current cargo, both in the same
            // units as item size times quantity.
            float avail_cargo = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;

                if(avail_cargo >= (cargo_qty * FABRICATOR_inventory[i].DBsize)){

                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, cargo_qty);

                        // Taking less than the stack reduces it; otherwise the entry and its row
                        // are removed.
                        if(cargo_qty < FABRICATOR_inventory[i].DBqty){
                            FABRICATOR_inventory[i].DBqty = FABRICATOR_inventory[i].DBqty - cargo_qty;
                        }else{
                            FABRICATOR_inventory.RemoveAt(i);
                            cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
                            Destroy(cargobtn);
                        }

                }else{
                    // Whole units that fit: 7 m3 free with size 2 gives floor(3.5) = 3 units.
                    int new_cargo_qty = (int)Mathf.RoundToInt((Mathf.Floor(avail_cargo / FABRICATOR_inventory[i].DBsize)));

                    if(new_cargo_qty > 0){
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, new_cargo_qty);
                        FABRICATOR_inventory[i].DBqty = FABRICATOR_inventory[i].DBqty - new_cargo_qty;
                    }else{

                        GameObject msg_box;
                            msg_box = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;

                            msg_box.SetActive(true);
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                            msg_box.GetComponent<PANEL_msgbox>().updateMsg();

                    }
                }//close max over check
            }// close ship



             if(mode == "STORAGE"){

            float avail_storage = this.PANEL_storage.GetComponent<PANEL_storage>().storage_max_size - this.PANEL_storage.GetComponent<PANEL_storage>().storage_space_used;

                // Same rule as the ship branch, but checked against the storage panel's maximum
                // size minus its used space.
                if(avail_storage >= (cargo_qty * FABRICATOR_inventory[i].DBsize)){

                    this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(cargo_id, cargo_qty, "" , "no refresh");

                    if(cargo_qty < FABRICATOR_inventory[i].DBqty){
                        FABRICATOR_inventory[i].DBqty = FABRICATOR_inventory[i].DBqty - cargo_qty;
                    }else{
                        FABRICATOR_inventory.RemoveAt(i);
                        cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
                        Destroy(cargobtn);
                    }

                }else{
                    // As above, 7 m3 free with size 2 moves 3 units and leaves the rest in the
                    // fabricator.
                    int new_cargo_qty = (int)Mathf.RoundToInt((Mathf.Floor(avail_storage / FABRICATOR_inventory[i].DBsize)));

                    if(new_cargo_qty > 0){

                        this.PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(cargo_id, new_cargo_qty, "", "no refresh");
                        FABRICATOR_inventory[i].DBqty = FABRICATOR_inventory[i].DBqty - new_cargo_qty;

                    }else{

                        GameObject msg_box;
                            msg_box = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;

                            msg_box.SetActive(true);
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Station Storage Bay is Full.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room or lease some additional space.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                            msg_box.GetComponent<PANEL_msgbox>().updateMsg();

                    }

                }//close max over check
            }//close storage


            // Only the first entry with that id and a positive quantity is handled.
            break;
        }//close dbid check

    }//close forloop

    // The rows are refreshed a moment later, which also shows new quantities after a partial
    // transfer.
    Invoke(nameof(updateFabricator), 0.10f);


}




/// <summary>
/// Recomputes the used capacity from scratch, counting only non-document items, and builds the
/// stats text; the maximum is fixed at 5000 m3.
/// </summary>
public void updateFabricatorOutput(){

    string display_text = "";
    int inventory_qty = 0; // how many items are in player inventory 
    int mat_count = 0;
    FABRICATOR_capacity = 0;
    FABRICATOR_max_capacity = 5000;

    foreach (DATABASE_ITEM DBITEM in FABRICATOR_inventory){
        
        if(DBITEM.DBtype != "Document"){
        // Volume is quantity times size: 10 items of size 2.5 add 25 m3.
        FABRICATOR_capacity = FABRICATOR_capacity + (DBITEM.DBqty * DBITEM.DBsize);
        inventory_qty++;
        mat_count = mat_count + DBITEM.DBqty;
        }

    }

    display_text = "Total Capacity : " + FABRICATOR_capacity.ToString("F0") + "m3 / " + FABRICATOR_max_capacity.ToString("F0") + "m3 \n";
    display_text = display_text + "Total Cycles Complete : " + FABRICATOR_total_cycles + "\n";
    display_text = display_text + "Total Items Produced : " + FABRICATOR_total_materials_produced + "\n";
    display_text = display_text + "Total Cost : " + FABRICATOR_total_cost.ToString("F1") + "\n\n";
    display_text = display_text + "Cycle Time : " + FABRICATOR_max_time.ToString("F1") + " seconds\n";
    display_text = display_text + "Cost Per Cycle : " + (FABRICATOR_cycle_cost - (FABRICATOR_cycle_cost * GlobalVars.PLAYER_buff_fabrication_cost)).ToString("F1") + "\n";
    display_text = display_text + "Discount: " + (FABRICATOR_cycle_cost * GlobalVars.PLAYER_buff_fabrication_cost).ToString("F1") + "\n";
    display_text += "Base Operation : 1 item per cycle\n";
    // The speed buff is shown as extra items per cycle; processFabricatorInventory rounds it to a
    // whole multiplier.
    display_text = display_text + "Operation Bonus: " + GlobalVars.PLAYER_buff_fabrication_speed.ToString() + " bonus items per cycle \n";
    display_text = display_text + "Total Operation : " + (1 + GlobalVars.PLAYER_buff_fabrication_speed).ToString() + "\n";
    

    TXT_fabricator_output.text = display_text;

    FABRICATOR_capacity_text.text = "Capacity (" + FABRICATOR_capacity.ToString("F0") + "m3 / " + FABRICATOR_max_capacity.ToString("F0") + "m3) Items: " + (1 + inventory_qty);

}


/// <summary>
/// Clicks are ignored while the panel is faded to alpha 0, the state closeFabricatorPanel leaves
/// behind during a run; Update starts the cycles once a document is set.
/// </summary>
public void activateFabricator(){

    if(gameObject.GetComponent<CanvasGroup>().alpha == 0){
       return;
    }

	FABRICATOR_is_active = true;

    activate_button.SetActive(false);
    stop_button.SetActive(true);

    MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(7);

}

public void deActivateFabricator(){

    // Also returns while the panel is hidden by alpha, so a hidden panel keeps running.
    if(gameObject.GetComponent<CanvasGroup>().alpha == 0){
       return;
    }

    // A session is logged only if something was made; the logged cost is the produced count times
    // the discounted cycle cost, and the location is read from the object named panel_STATION.
    if(LAST_production_count > 0 ){
        updateFabricatorLog(convertToTime(FABRICATOR_session_total_time),LAST_production_count.ToString(),FABRICATOR_document_name, ( LAST_production_count * (FABRICATOR_cycle_cost - (FABRICATOR_cycle_cost * GlobalVars.PLAYER_buff_fabrication_cost))).ToString("F2"),GameObject.Find("panel_STATION").GetComponent<PANEL_station>().txt_station_name.text);

    }
	FABRICATOR_is_active = false;
    FABRICATOR_timer = 0; 
    LAST_production_count = 0;
    FABRICATOR_session_total_time = 0;
    FABRICATOR_pbar.transform.localScale = new Vector3(0f, 1f, 1f);

    activate_button.SetActive(true);
    stop_button.SetActive(false);

    MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);

    // Rebuilds the rows once the run has stopped.
    updateFabricator();
}


/// <summary>
/// Runs one crafting cycle in two passes. The first pass checks that each recipe part is in stock
/// and lowers a shared multiplier, starting at 1 plus the speed buff, to the largest value the
/// stock covers. The second pass removes part quantity times multiplier for each part. Example:
/// recipe "12-3:40-1" with buff 1 starts at 2; with 5 of item 12, 3 * 2 = 6 fails and 3 * 1 = 3
/// fits, so the multiplier becomes 1. A missing part or full capacity stops the fabricator.
/// </summary>
public void processFabricatorInventory(string materials_info){

    if(materials_info==""){return;}

    // Cycles and cost are counted before the stock check, so a cycle that then stops the
    // fabricator is counted too.
    FABRICATOR_total_cycles++;
    FABRICATOR_total_cost = FABRICATOR_total_cost + FABRICATOR_cycle_cost;

    string [] materials_list = materials_info.Split (':');
    int mats = materials_list.Length;
    int found_mats = 0;
    string [] part_info;
    int part_id;
    int part_qty;
    // Speed buff 1.4 rounds to 1, giving a multiplier of 2.
    int material_multiplier = 1 + Mathf.RoundToInt( GlobalVars.PLAYER_buff_fabrication_speed);

    //first pass, ensure we have enough mats 
    foreach(string materials_part in materials_list){

        part_info = materials_part.Split ('-');

        part_id = int.Parse(part_info[0]);
        part_qty = int.Parse(part_info[1]);

        foreach (DATABASE_ITEM DBITEM in FABRICATOR_inventory){
            if(DBITEM.DBid == part_id){

                bool mat_found = false;

                // Counts down so the largest affordable multiple wins; the multiplier only ever
                // drops, so later parts are tested against the lowered value.
                for(int m = material_multiplier; m > 0; m--){

                if(DBITEM.DBqty >= part_qty * m){
                    material_multiplier = m; // update the mat we need
                    found_mats++; // item is found, go to next item in the recipy
                    mat_found = true;
                    break;
                }

                }

                if(mat_found){
                    break;
                }

            }
        }    

    } //close foreach


    // Every recipe part must have been found and capacity must still be below the maximum.
    if(mats == found_mats && FABRICATOR_capacity < FABRICATOR_max_capacity){

        //second pass, we have the items, lets use them.
        foreach(string materials_part in materials_list){

                part_info = materials_part.Split ('-');

                part_id = int.Parse(part_info[0]);
                part_qty = int.Parse(part_info[1]);

                foreach (DATABASE_ITEM DBITEM in FABRICATOR_inventory){
                    if(DBITEM.DBid == part_id && DBITEM.DBqty >= (part_qty * material_multiplier)){ //minus from existing items
                        DBITEM.DBqty = DBITEM.DBqty - (part_qty * material_multiplier);
                        FABRICATOR_capacity = FABRICATOR_capacity - (part_qty * material_multiplier * DBITEM.DBsize);
                        break;
                    }
                }
        }  

        // add the item we have crafted...
        int craft_id = GlobalDatabase.DBITEMS[FABRICATOR_document_id].DBprefab_id;
        // DBvalue_3 of the document is the output per cycle, scaled by the multiplier: 2 per cycle
        // times 2 gives 4 items.
        int craft_qty = int.Parse(GlobalDatabase.DBITEMS[FABRICATOR_document_id].DBvalue_3) * material_multiplier;
        LAST_production_count = LAST_production_count + craft_qty;
        FABRICATOR_total_materials_produced = FABRICATOR_total_materials_produced + craft_qty;

        // add to inv
            addToFabricatorInventory(craft_id, craft_qty);
        // Capacity is updated in place so the next cycle's check sees it before
        // updateFabricatorOutput recomputes it.
        FABRICATOR_capacity = FABRICATOR_capacity + (GlobalDatabase.DBITEMS[craft_id].DBsize * craft_qty); 

            // The station file is only checked when the product differs from the last one crafted.
            if(LAST_craft_id != craft_id){
                addNewItemToMarket(craft_id);
            }
        
    }else{
        deActivateFabricator();
    }



}


/// <summary>
/// Reads the station save file and, if the item has no market line yet, inserts "ITEM;id;1;1.0"
/// right after the &lt;MARKET&gt; tag and writes the file back.
/// </summary>
public void addNewItemToMarket(int craft_id){

    LAST_craft_id = craft_id;

    // We have produced an item, lets add it to the market (station only)
    string stationData = System.IO.File.ReadAllText(GlobalVars.PLAYER_STATION_fullpath_filename);

        // The trailing semicolon stops id 12 from matching a line that starts "ITEM;120;".
        string test4 = "ITEM;" + craft_id.ToString() + ";";

        if(!stationData.Contains(test4)){
            stationData = stationData.Replace("<MARKET>", "<MARKET>\r\n" + "ITEM;" + craft_id.ToString() + ";1;1.0" );
            System.IO.File.WriteAllText(GlobalVars.PLAYER_STATION_fullpath_filename, stationData);
        }

}


/// <summary>
/// Moves every item to the ship, last entry first, as full stacks or as partial stacks that fit,
/// and stops at the first item that fits not even one unit. It then destroys all rows, clears the
/// document, and rebuilds the list from whatever remains.
/// </summary>
public void allCargoToShip(){

    if(gameObject.GetComponent<CanvasGroup>().alpha == 0){
       return;
    }

    for (int i = FABRICATOR_inventory.Count - 1; i >= 0; i--){

        float avail_cargo = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;

                if(avail_cargo >= (FABRICATOR_inventory[i].DBqty * FABRICATOR_inventory[i].DBsize)){

                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(FABRICATOR_inventory[i].DBid, FABRICATOR_inventory[i].DBqty);
                    FABRICATOR_inventory.RemoveAt(i);

                }else{
                    int new_cargo_qty = (int)Mathf.RoundToInt((Mathf.Floor(avail_cargo / FABRICATOR_inventory[i].DBsize)));

                    if(new_cargo_qty > 0){
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(FABRICATOR_inventory[i].DBid, new_cargo_qty);
                        FABRICATOR_inventory[i].DBqty = FABRICATOR_inventory[i].DBqty - new_cargo_qty;
                    }else{

                        GameObject msg_box;
                            msg_box = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;

                            msg_box.SetActive(true);
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
                            msg_box.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                            msg_box.GetComponent<PANEL_msgbox>().updateMsg();
                            break;

                    }
                }//close max over check

    }

    foreach(Transform list_content in list_cargo_content_box.transform){
    Destroy(list_content.gameObject);
    }

    // With the id at 0, updateFabricator will not reselect a document, even one still held.
    FABRICATOR_document_id = 0;
    FABRICATOR_document_name = ""; 
    FABRICATOR_document_desc = ""; 
    FABRICATOR_document_materials = "";

    Invoke(nameof(updateFabricator), 0.10f);

    // The storage panel is refreshed as well, since ship cargo changed.
    this.PANEL_storage.GetComponent<PANEL_storage>().updateStorage();

}


/// <summary>
/// During a run the panel is hidden only through alpha, so the object and its Update keep
/// fabricating; when idle the object is deactivated.
/// </summary>
public void closeFabricatorPanel(){

    if(gameObject.GetComponent<CanvasGroup>().alpha == 0){
       return;
    }

    MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);

    if(FABRICATOR_is_active){
        GetComponent<CanvasGroup>().alpha = 0;
    }else{
        gameObject.SetActive(false);
    }

}


/// <summary>
/// Loads the document icon from MOD/items under the data path; LoadImage resizes the 2x2 texture to
/// the file's size. If the file is missing, the previous icon stays.
/// </summary>
public void loadIcon() {
    string paththree = Application.dataPath + "/MOD/items/" + FABRICATOR_document_icon;
    Texture2D LoadTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
    if (File.Exists(paththree)) {
        byte[] playerImageBytes = File.ReadAllBytes(paththree);
         LoadTexture.LoadImage(playerImageBytes);
        var_document_icon.texture = LoadTexture;
    }
}


/// <summary>
/// Rebuilds the material rows from the recipe, one row per part with its quantity for a single
/// cycle, tagged CANTUSE.
/// </summary>
public string fabricatorMaterials(string materials_data){

    string [] materials_list = materials_data.Split (':'); 
    string display_text = "";

        foreach (Transform list_content in FABRICATOR_materials_box.transform){
        // Destroy takes effect at the end of the frame, so the old rows vanish then.
        Destroy(list_content.gameObject);
        }

        foreach(string materials_part in materials_list){

                string [] part_info = materials_part.Split ('-');

                int part_id = int.Parse(part_info[0]);
                int part_qty = int.Parse(part_info[1]);


                GameObject list_cargo_new = Instantiate(list_cargo_item);
                list_cargo_new.transform.SetParent(FABRICATOR_materials_box.transform, false);

                list_cargo_new.GetComponent<list_cargo_script>().CARGO_id = part_id;
                list_cargo_new.GetComponent<list_cargo_script>().CARGO_raw_data = GlobalDatabase.DBITEMS[part_id].DBrawdata;
                list_cargo_new.GetComponent<list_cargo_script>().CARGO_qty = part_qty;
                list_cargo_new.GetComponent<list_cargo_script>().mouse_over_item = MAIN_gui.GO.GetComponent<MAIN_gui>().cargo_mouse_over_item;
                list_cargo_new.GetComponent<list_cargo_script>().list_cargo_content_box = FABRICATOR_materials_box;
                list_cargo_new.GetComponent<list_cargo_script>().CARGO_location = "CANTUSE";

        }

        return display_text;

}




/// <summary>
/// Shows the panel and fades it in from transparent.
/// </summary>
public void FadeIn() {
    gameObject.SetActive(true);
    alpha_fade = 0f;
    StartCoroutine(DoFade());
}

IEnumerator DoFade() {
    CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
    while (alpha_fade < 1.0) {
        // Rises at 2.5 per second, so the fade takes about 0.4 seconds.
        alpha_fade += Time.deltaTime * 2.5f;
        canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1);
        yield return null;
    }
    yield return null;
}


/// <summary>
/// Puts a new entry first, under a "//" header line, and keeps up to 100 older data lines, so the
/// file holds at most 101 entries. Old lines starting with "//" are dropped; the file is rewritten
/// and the columns reloaded.
/// </summary>
public void updateFabricatorLog(string time, string qty, string item, string cost, string location){


    if(item != ""){

        string [] dataList = System.IO.File.ReadAllLines((Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_fabricator.txt"));
        int a = 0;
        int maxRows = 100; 
        string newtxt = "//;LOG DATA FILE (Astrox Imperium)\r\n";
            newtxt = newtxt + time + ";" + qty  + ";" + item + ";" + cost + ";" + location + "\r\n";

            foreach(string line in dataList){
                string [] data_line = line.Split (';');
                if(data_line[0] != "//"){
                    a++;

                    if(a <= maxRows){
                    newtxt = newtxt + line + "\r\n";
                    }
                }
            }

        System.IO.File.WriteAllText((Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_fabricator.txt"), newtxt);   
        loadFabricatorLog();

    }

}

public Text TXT_log_a;
public Text TXT_log_b;
public Text TXT_log_c;
public Text TXT_log_d;
public Text TXT_log_e;

/// <summary>
/// Splits each non-comment log line on ';' into five columns shown in five Text fields, newest
/// first; each data line needs at least five fields.
/// </summary>
public void loadFabricatorLog(){

    TXT_log_a.text = "";
    TXT_log_b.text = "";
    TXT_log_c.text = "";
    TXT_log_d.text = "";
    TXT_log_e.text = "";


     foreach(string line in System.IO.File.ReadAllLines((Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_fabricator.txt"))){

            string [] data_line = line.Split (';');

            if(data_line[0] != "//"){

                TXT_log_a.text = TXT_log_a.text + data_line[0] + "\n";
                TXT_log_b.text = TXT_log_b.text + data_line[1] + "\n";
                TXT_log_c.text = TXT_log_c.text + data_line[2] + "\n";
                TXT_log_d.text = TXT_log_d.text + data_line[3] + "\n";
                TXT_log_e.text = TXT_log_e.text + data_line[4] + "\n";

            }

        }

}


/// <summary>
/// Keeps only the part within an hour and rounds minutes up: 3725 s gives 125 s, then 2.08, shown
/// as "3 min"; whole hours are dropped and 0 gives "0 min".
/// </summary>
public string convertToTime(float time_secs) {

		float temp = time_secs;
		temp = temp % 3600;

		float minutes = temp / 60;
			minutes = Mathf.CeilToInt(minutes);

		return(minutes.ToString("F0") + " min");

}



}
