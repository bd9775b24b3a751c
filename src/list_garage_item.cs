/*
 * Drives one row of the ship garage's module list. On start it reads a semicolon-separated module
 * record from the slot's passive module or HUD button, parses it into the public fields, and fills
 * the row's text and icons from files under the MOD folder. The hover and click handlers share the
 * garage panel's mouse-over box and manage box, and fill them from this row and from the HUD
 * button's list_module_script stats. A left click stores the row's slot as the panel's
 * DRAG_module_slot_id. The drop handler later reads that value to decide where a displaced module
 * goes when two installed modules swap slots.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Linq;
using System.IO.Compression;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class list_garage_item : MonoBehaviour
{
    /// <summary>
    /// In-scene module object. For passive slots it carries script_module_passive, and for active
    /// modules it carries the meshCombineTurrets whose material the highlight swaps.
    /// </summary>
    public GameObject MODULE_gameobject;
    /// <summary>
    /// HUD button for an active slot. Its list_module_script supplies the raw record and the life,
    /// durability, energy, cycle, range and strength stats copied into the hover box.
    /// </summary>
    public GameObject MODULE_hud_btn_gameobject;
    /// <summary>
    /// Prefab spawned as the floating copy while this row is dragged. It must carry a
    /// drag_cargo_script.
    /// </summary>
    public GameObject MODULE_drag_object;

    public GameObject PANEL_cargo;
    public GameObject PANEL_garage;
    /// <summary>
    /// Live floating copy for the current drag. It is created by mouseDragModuleItem and destroyed
    /// by mouseDropModuleItem.
    /// </summary>
    public GameObject garage_drag_item;
    public GameObject garage_mouse_over;
    public GameObject garage_manage_box;
    public GameObject garage_listitem_scrollbox;
    /// <summary>
    /// Selection marker for this row. selectHighlights and resetHighlights switch it on and off
    /// across every row in the scroll box.
    /// </summary>
    public GameObject garage_item_highlight;

    /// <summary>
    /// Only a value above 0 lets loadItemDetails read a record from the slot's objects. The value
    /// is also the slot used for install and uninstall calls.
    /// </summary>
    public int MODULE_slot_id;
    public string MODULE_category;
    public int MODULE_id;
    /// <summary>
    /// Handed unchanged to the drag copy as its cargo data. loadItemDetails parses the slot's own
    /// raw string into a local instead of this field.
    /// </summary>
    public string MODULE_raw_data;
    /// <summary>
    /// The values "ACTIVE SLOT" and "PASSIVE SLOT" mark a row whose record has not been parsed.
    /// Every handler treats such a row as an empty slot. A successful parse replaces the value with
    /// the module's real name.
    /// </summary>
    public string MODULE_name;
    public string MODULE_type;
    public float MODULE_size;
    public int MODULE_qty;
    public string MODULE_class;
    public string MODULE_subclass;
    public string MODULE_icon_filename;
    public float MODULE_baseprice;
    public float MODULE_price_modifier;
    public float MODULE_price;
    public int MODULE_prefab_id;
    /// <summary>
    /// Index into the ammo label table in loadItemDetails. The parse sets it to a value from 1 to
    /// 6.
    /// </summary>
    public int MODULE_ammotype;
    public int MODULE_level;
    public string MODULE_val_0;
    public bool MODULE_is_stackable;
    public string MODULE_val_2;
    public string MODULE_val_3;
    public string MODULE_val_4;
    public string MODULE_val_5;
    public string MODULE_val_6;
    public string MODULE_val_7;
    public string MODULE_val_8;
    public string MODULE_val_9;
    public string MODULE_val_10;
    public string MODULE_description;
    public RawImage MODULE_img_icon;
    public RawImage MODULE_img_state;
    public GameObject list_garage_content_box;
    public string MODULE_location;
    public GameObject MODULE_parent_ship;

    public Text var_slot_id;
    public Text var_name;
    public Text var_details;
    public float module_life;
    public float module_maxlife;
    public float module_maxenergy;
    public float module_maxcycle;
    public float module_maxrange;
    public float module_maxstrength;

    public bool module_is_moused_over;
    /// <summary>
    /// True from the first drag call that spawns the copy until the drop resets it. This keeps the
    /// row from spawning a second copy during one drag.
    /// </summary>
    public bool module_is_dragging;

    // Start is called before the first frame update
    void Start()
    {
        module_is_moused_over = false;
        module_is_dragging = false;
        PANEL_cargo = GameObject.Find("panel_SHIP_CARGO");
        PANEL_garage = GameObject.Find("panel_garage");
        garage_mouse_over = PANEL_garage.GetComponent<PANEL_garage>().garage_mouse_over;
        garage_manage_box = PANEL_garage.GetComponent<PANEL_garage>().garage_manage_box;
        // Every new row hides the shared hover box, so building the list leaves it closed.
        garage_mouse_over.SetActive(false);
        loadItemDetails();
    }

    public void loadItemDetails()
    {
        // Stays empty unless a slot object supplies data, so a row with no slot id or no slot
        // object keeps whatever field values it already had.
        string module_data = "";
        if (MODULE_slot_id > 0)
        {
            // The placeholder name decides where the record lives: on the passive module object,
            // or on the active slot's HUD button script.
            if (MODULE_name == "PASSIVE SLOT")
            {
                if (MODULE_gameobject != null)
                {
                    module_data = MODULE_gameobject.GetComponent<script_module_passive>().MODULE_raw_data;
                }
            }
            if (MODULE_name == "ACTIVE SLOT")
            {
                if (MODULE_hud_btn_gameobject != null)
                {
                    module_data = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_raw_data;
                }
            }
        }

        if (module_data != "")
        {
            // The record must hold at least 23 fields (indexes 0 to 22), with integers at 1, 9 and
            // 10, floats at 7 and 8, and a bool at 12. A shorter or malformed record throws
            // partway through, leaving the earlier fields already overwritten.
            string[] module_split = module_data.Split(';');
            MODULE_category = module_split[0];
            MODULE_id = int.Parse(module_split[1]);
            MODULE_name = module_split[2];
            MODULE_type = module_split[3];
            MODULE_class = module_split[4];
            MODULE_subclass = module_split[5];
            MODULE_icon_filename = module_split[6];
            MODULE_size = float.Parse(module_split[7]);
            MODULE_baseprice = float.Parse(module_split[8]);
            MODULE_prefab_id = int.Parse(module_split[9]);
            MODULE_level = int.Parse(module_split[10]);
            // Maps the module class to an ammo index. The 20mm classes give 1, the 60mm classes 2,
            // the missile launcher 3, the ion turret 5, and the beams 6. Lasers, spotlight, shield
            // booster and any unknown class all give 4.
            if (MODULE_class == "20mm Dual Turret" || MODULE_class == "20mm Turret" || MODULE_class == "20mm Auto Turret")
            {
                MODULE_ammotype = 1;
            }
            else if (MODULE_class == "60mm Dual Turret" || MODULE_class == "60mm Turret" || MODULE_class == "60mm Auto Turret")
            {
                MODULE_ammotype = 2;
            }
            else if (MODULE_class == "Missile Launcher")
            {
                MODULE_ammotype = 3;
            }
            else if (MODULE_class == "Laser Turret" || MODULE_class == "Spotlight" || MODULE_class == "Shield Booster")
            {
                MODULE_ammotype = 4;
            }
            else if (MODULE_class == "Ion Turret")
            {
                MODULE_ammotype = 5;
            }
            else if (MODULE_class == "Extraction Beam" || MODULE_class == "Tractor Beam" || MODULE_class == "Salvage Beam")
            {
                MODULE_ammotype = 6;
            }
            else
            {
                MODULE_ammotype = 4;
            }
            MODULE_val_0 = module_split[11];
            // bool.Parse accepts only "True" or "False", ignoring case and surrounding whitespace.
            // Any other text throws.
            MODULE_is_stackable = bool.Parse(module_split[12]);
            MODULE_val_2 = module_split[13];
            MODULE_val_3 = module_split[14];
            MODULE_val_4 = module_split[15];
            MODULE_val_5 = module_split[16];
            MODULE_val_6 = module_split[17];
            MODULE_val_7 = module_split[18];
            MODULE_val_8 = module_split[19];
            MODULE_val_9 = module_split[20];
            MODULE_val_10 = module_split[21];
            MODULE_description = module_split[22];
            
            // Cleared after parsing. A later call without slot data then does not reuse this
            // record.
            module_data = "";
        }

        if (MODULE_type == "Active Module")
        {
            // Indexed by MODULE_ammotype. For example, class "Missile Launcher" gives 3 and the
            // label "Missile", while 5 and 6 both read "Energy".
            string[] ammotype_str = new string[] { "", "20mm Projectile", "60mm Projectile", "Missile", "Energy / Battery", "Energy", "Energy", "", "", "" };
            // The rich-text colour tags render only if the Text component has rich text enabled.
            // Damage comes from value 9, fire rate from value 2, and range from value 4.
            var_details.text = MODULE_class + "   <color='#00FFFF'>Base Damage:" + MODULE_val_9 + "</color> <color='#FFFF00'>Fire Rate: " + MODULE_val_2 + "</color>" + "\n" + "Ammo Type: " + ammotype_str[MODULE_ammotype] + "   Max Range: " + MODULE_val_4;
        }
        // Passive modules show their effect (value 3) and bonus (value 4) in place of combat
        // stats. Any other type leaves the details text unchanged.
        if (MODULE_type == "Passive Module")
        {
            var_details.text = MODULE_type + "   " + MODULE_class + "\n" + "<color='#FFFFFF'>Effect: " + MODULE_val_3 + "</color>" + "   <color='#00FFFF'>Bonus: " + MODULE_val_4 + "</color>";
        }
        var_slot_id.text = MODULE_slot_id.ToString();
        var_name.text = MODULE_name;
        var_slot_id.text = MODULE_slot_id.ToString();
        // Icons load from disk at run time under Application.dataPath. If the file is missing, the
        // RawImage keeps its previous texture.
        string filepath1 = Application.dataPath + "/MOD/items/" + MODULE_icon_filename;
        // Starts as a 2 by 2 placeholder. LoadImage resizes it to the decoded PNG or JPG.
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);       // Create a texture in RGB24 format
        if (File.Exists(filepath1))
        {
            byte[] fileData = File.ReadAllBytes(filepath1);
            tex.LoadImage(fileData);
            MODULE_img_icon.texture = tex;
        }
        //read item special texture from mod file
        if (GlobalDatabase.DBITEMS[MODULE_id] != null)
        {
            // The state overlay file name is built from the item's database special value in lower
            // case. For example, a special of "Rare" looks for item_special_rare.png.
            filepath1 = Application.dataPath + "/MOD/objects/item_special_" + GlobalDatabase.DBITEMS[MODULE_id].DBspecial.ToLower() + ".png";
            Texture2D tex3 = new Texture2D(2, 2, TextureFormat.RGB24, false);       // Create a texture in RGB24 format
            if (File.Exists(filepath1))
            {
                byte[] fileData = File.ReadAllBytes(filepath1);
                tex3.LoadImage(fileData);
                MODULE_img_state.texture = tex3;
            }
        }
    }

    /// <summary>
    /// Which mouse button is held when this runs decides the branch. If neither is held, the method
    /// only moves the highlight. Left shows the hover box and manage box for a real module, or the
    /// empty-slot box for a placeholder. Right uninstalls the module at once.
    /// </summary>
    public void clickGarageItemButton()
    {
        if (Input.GetMouseButton(0))
        {
            // Remembered on the panel so a later drop can send a displaced module back into this
            // slot during a swap.
            PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id = MODULE_slot_id;
            PANEL_garage.GetComponent<PANEL_garage>().ship_details_box.SetActive(false);
            PANEL_garage.GetComponent<PANEL_garage>().garage_emptyslot_box.SetActive(false);

            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(14);
            // The engine box is found by name. Find returns only active objects, so it is closed
            // whenever it is found here.
            GameObject engine_box = GameObject.Find("ship_engine_box");
            if (engine_box != null)
            {
                if (engine_box.activeSelf)
                {
                    engine_box.SetActive(false);
                }
            }

            if (MODULE_name != "ACTIVE SLOT" && MODULE_name != "PASSIVE SLOT")
            {
                garage_mouse_over.SetActive(true);
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_id = MODULE_id;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_icon = MODULE_img_icon;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().target = MODULE_gameobject;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().garage_manage_box = garage_manage_box;
                garage_manage_box.SetActive(true);
                // Active-module stats are read live from the HUD button script, so the boxes show
                // current life rather than values parsed from the record.
                if (MODULE_type == "Active Module")
                {
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_life = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_life;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxlife = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_durability;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxenergy = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_energy_use;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxcycle = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_cycle_rate;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxrange = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_range;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxstrength = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_strength;
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().var_details_2.text = "";
                }
                if (MODULE_type == "Passive Module")
                {
                    // Passive modules have no combat data or repair, so those parts of the manage
                    // box are hidden. They are not re-enabled in this handler.
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().garage_manage_box.GetComponent<garage_manage_item>().active_module_data.SetActive(false);
                    garage_mouse_over.GetComponent<garage_mouse_over_item>().garage_manage_box.GetComponent<garage_manage_item>().repair_btn.SetActive(false);
                }

                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_icon_special = MODULE_img_state;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().UpdateValues();

                garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = MODULE_id;
                garage_manage_box.GetComponent<garage_manage_item>().ITEM_slot_id = MODULE_slot_id;
                garage_manage_box.GetComponent<garage_manage_item>().ITEM_module_ui_gameobject = MODULE_hud_btn_gameobject;
                // The manage box is filled after the hover box and refreshed through its delayed
                // update.
                garage_manage_box.GetComponent<garage_manage_item>().UpdateValuesDelay();

            }
            else
            {
                if (engine_box != null)
                {
                    if (engine_box.activeSelf)
                    {
                        engine_box.SetActive(false);
                    }
                }
                // For an empty slot, the ship details and empty-slot boxes replace the module
                // boxes.
                garage_manage_box.SetActive(false);
                PANEL_garage.GetComponent<PANEL_garage>().garage_emptyslot_box.SetActive(true);
                garage_mouse_over.SetActive(false);
                PANEL_garage.GetComponent<PANEL_garage>().ship_details_box.SetActive(true);
            }
        }
        else if (Input.GetMouseButton(1))
        {
            if (MODULE_name != "ACTIVE SLOT" && MODULE_name != "PASSIVE SLOT")
            {
                garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = MODULE_id;
                garage_manage_box.GetComponent<garage_manage_item>().ITEM_slot_id = MODULE_slot_id;
                garage_manage_box.GetComponent<garage_manage_item>().ITEM_module_ui_gameobject = MODULE_hud_btn_gameobject;
                // UpdateValues runs before the uninstall call, so the manage box acts on this
                // row's id and slot and not on a previously selected row.
                garage_manage_box.GetComponent<garage_manage_item>().UpdateValues();
                garage_manage_box.GetComponent<garage_manage_item>().clickGarageUninstallItemButton();
            }
        }

        // Runs after either branch, and also when no button matched, so clicking always moves the
        // highlight to this row.
        selectHighlights();
    }

    public void mouseRollOver()
    {
        // While the engine box is open, hovering changes nothing and plays no sound.
        GameObject engine_box = GameObject.Find("ship_engine_box");
        if (engine_box != null)
        {
            if (engine_box.activeSelf)
            {
                return;
            }
        }
        // The hover box is left alone while the manage box is open, so a pinned selection is not
        // replaced by whatever row the cursor passes.
        if (MODULE_name != "ACTIVE SLOT" && MODULE_name != "PASSIVE SLOT" && !garage_manage_box.activeSelf)
        {
            PANEL_garage.GetComponent<PANEL_garage>().garage_emptyslot_box.SetActive(false);
            PANEL_garage.GetComponent<PANEL_garage>().ship_details_box.SetActive(false);
            garage_mouse_over.SetActive(true);
            garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_id = MODULE_id;
            garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_icon = MODULE_img_icon;
            if (MODULE_type == "Active Module")
            {
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_life = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_life;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxlife = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_durability;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxenergy = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_energy_use;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxcycle = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_cycle_rate;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxrange = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_range;
                garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_maxstrength = MODULE_hud_btn_gameobject.GetComponent<list_module_script>().MODULE_strength;
            }
            garage_mouse_over.GetComponent<garage_mouse_over_item>().ITEM_icon_special = MODULE_img_state;
            garage_mouse_over.GetComponent<garage_mouse_over_item>().UpdateValues();
            garage_mouse_over.GetComponent<garage_mouse_over_item>().target = MODULE_gameobject;
            garage_mouse_over.GetComponent<garage_mouse_over_item>().garage_manage_box = garage_manage_box;
        }
        // The hover sound plays for placeholder rows as well, unless the engine box returned
        // early.
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);

    }


    /// <summary>
    /// Clears every row first, so at most one row shows the highlight and one turret the swapped
    /// material afterwards.
    /// </summary>
    public void selectHighlights()
    {
        resetHighlights();
        garage_item_highlight.SetActive(true);
        if (MODULE_type == "Active Module")
        {
            MODULE_gameobject.GetComponent<meshCombineTurrets>().swapMaterial(1);
        }
    }

    public void resetHighlights()
    {
        // Each child of the scroll box must carry list_garage_item. Active rows must also have a
        // module object with meshCombineTurrets, or the lookup fails.
        foreach (Transform item in garage_listitem_scrollbox.transform)
        {
            item.gameObject.GetComponent<list_garage_item>().garage_item_highlight.SetActive(false);
            if (item.gameObject.GetComponent<list_garage_item>().MODULE_type == "Active Module")
            {
                // Material index 0 restores the normal turret look, and index 1 is the selected
                // look used in selectHighlights.
                item.gameObject.GetComponent<list_garage_item>().MODULE_gameobject.GetComponent<meshCombineTurrets>().swapMaterial(0);
            }
        }
    }

    public void mouseRollOut()
    {
        // With the manage box open, the hover box and details stay as they are.
        if (!garage_manage_box.activeSelf)
        {
            GameObject engine_box = GameObject.Find("ship_engine_box");
            // A null result means no active engine box, so the ship details can return without
            // covering it.
            if (engine_box == null)
            {
                PANEL_garage.GetComponent<PANEL_garage>().ship_details_box.SetActive(true);
            }
            garage_mouse_over.SetActive(false);
        }
        
    }

    public void mouseScroll()
    {
    }

    /// <summary>
    /// Called repeatedly while the pointer drags. The first call with the row not hovered, not
    /// already dragging, and a module id above 0 spawns the copy. Every call, including that first
    /// one, then moves the copy to the cursor.
    /// </summary>
    public void mouseDragModuleItem()
    {
        Vector2 cursorPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (!module_is_moused_over && !module_is_dragging && MODULE_id > 0)
        {
            module_is_dragging = true;
            GameObject drag_item = (GameObject)UnityEngine.Object.Instantiate(MODULE_drag_object, cursorPos, Quaternion.identity);
            // SetParent with false keeps the spawn position as a local offset. The position line
            // below corrects it in the same call, because the dragging flag is already true.
            drag_item.transform.SetParent(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_main.transform, false);
            garage_drag_item = drag_item;

            garage_drag_item.GetComponent<drag_cargo_script>().CARGO_raw_data = MODULE_raw_data;
            garage_drag_item.GetComponent<drag_cargo_script>().txt_name.text = MODULE_name;
            // A dragged module always counts as a single item, whatever the stack size.
            garage_drag_item.GetComponent<drag_cargo_script>().txt_qty.text = "1";
            garage_drag_item.GetComponent<drag_cargo_script>().img_icon.texture = MODULE_img_icon.texture;
            garage_drag_item.GetComponent<drag_cargo_script>().item = gameObject;
        }
        if (module_is_dragging)
        {
            garage_drag_item.transform.position = cursorPos;
        }
    }

    /// <summary>
    /// Tries an uninstall first, into cargo or into storage depending on whether the cursor is over
    /// a "cargo_storage" UI element. Only if that returns false does it try to install into the
    /// slot under the cursor, or push the item into storage. The drag copy is destroyed and the
    /// flag reset in every case.
    /// </summary>
    public void mouseDropModuleItem()
    {
        if (module_is_dragging)
        {
            garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = MODULE_id;
            garage_manage_box.GetComponent<garage_manage_item>().ITEM_slot_id = MODULE_slot_id;
            garage_manage_box.GetComponent<garage_manage_item>().ITEM_module_ui_gameobject = MODULE_hud_btn_gameobject;
            // Loads this row into the manage box so both uninstall calls act on this module and
            // slot.
            garage_manage_box.GetComponent<garage_manage_item>().UpdateValues();
            bool success_uninstall = false;
            bool inStorage = MAIN_gui.checkMouseOverUItag("cargo_storage");
            if (!inStorage)
            {
                success_uninstall = garage_manage_box.GetComponent<garage_manage_item>().clickGarageUninstallItemButton();
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(16);
            }
            else
            {
                success_uninstall = garage_manage_box.GetComponent<garage_manage_item>().clickGarageUninstallItemButtonToStorage();
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(16);
            }

            if (!success_uninstall)
            {
                // The slot string must hold two integers separated by ';', the slot id then the
                // installed module id, or the parse throws.
                string mouseover_garage_uislot = PANEL_garage.GetComponent<PANEL_garage>().checkMouseOverUISlot();
                string[] item_garage_uislot_data = mouseover_garage_uislot.Split(';');
                int garage_uislot_id = int.Parse(item_garage_uislot_data[0]);
                int garage_module_id = int.Parse(item_garage_uislot_data[1]);

                string garage_module_uislot_type = PANEL_garage.GetComponent<PANEL_garage>().checkMouseOverUISlotType();
                
                //switch slot call
                if ((garage_uislot_id > -1) && (!inStorage))
                {
                    // A module installs only into a slot of its own type, such as an active module
                    // into an active slot.
                    if (MODULE_type == garage_module_uislot_type)
                    {
                        // Example: dragging module 7 from slot 2 onto slot 5, which holds module
                        // 9. Module 9 is removed from slot 5 and added to cargo. Module 7 is
                        // installed in slot 5, and module 9 is installed in slot 2. The panel's
                        // drag slot then becomes 5.
                        if (garage_module_id > 0 && garage_uislot_id != MODULE_slot_id)
                        {
                            //swapping modules
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().removeModuleFromShip(garage_module_uislot_type, garage_uislot_id);
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(garage_module_id, 1);
                            
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(MODULE_id, garage_uislot_id, true, "", 0, "", 0);
                            PANEL_garage.GetComponent<PANEL_garage>().garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = MODULE_id;
                            //install module into cargo into slot
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(garage_module_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, true, "", 0, "", 0);
                            PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id = garage_uislot_id;
                        }
                        else
                        {
                            // For an empty target, or a drop back onto this row's own slot, only
                            // the dragged module is installed, into the target slot.
                            PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id = garage_uislot_id;
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(MODULE_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, true, "", 0, "", 0);
                        }
                        PANEL_garage.GetComponent<PANEL_garage>().garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = MODULE_id;
                        PANEL_garage.GetComponent<PANEL_garage>().closeEmptySlotBox();
                        // Relisting rebuilds the rows, so the displayed data matches the ship
                        // after the change.
                        PANEL_garage.GetComponent<PANEL_garage>().listShipModules();
                        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(15);
                    }
                }
                else if (inStorage)
                {
                    // Reached only after the uninstall to storage returned false. It adds one of
                    // this item directly to the storage panel at index 13.
                    MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().addToStorageInventory(MODULE_id, 1);
                    MAIN_gui.UI_PANEL[13].GetComponent<PANEL_storage>().updateStorage();
                }
            }
            module_is_dragging = false;
            if (garage_drag_item!=null)
            {
                Destroy(garage_drag_item);
            }
        }
    }


    public int fetchModuleIdFromSlot(int slot_id)
    {
        int module_id = 0;

        return module_id;
    }

    /// <summary>
    /// Reads the whole item database file on every call and returns the name (field 2) from the
    /// first "ITEM" line whose id field equals the argument. It returns an empty string when
    /// nothing matches. An "ITEM" line whose second field is not an integer throws.
    /// </summary>
    public string getItemName(int id)
    {
        string[] lines = File.ReadAllLines(Application.dataPath + "/MOD/items/items_database.txt");
        string item_name = "";
        for (int i = 0; i < lines.Length; i++)
        {
            string[] i_data = lines[i].Split(';');
            if (i_data[0] == "ITEM")
            {
                if (id == int.Parse(i_data[1]))
                {
                    item_name = i_data[2];
                    break;
                }
            }
        }
        return item_name;
    }


}
