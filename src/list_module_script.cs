using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// Drives one module button: it reads the module's stats from a semicolon-separated record, tracks
/// activation, target and loaded ammo, and fills the cycle and durability bars every frame.
/// </summary>
public class list_module_script : MonoBehaviour
{
    //The gameobject of the module
    public GameObject MODULE_gameobject;
    /// <summary>
    /// Public references below are expected to be assigned before Start runs, since resetStart and
    /// Update use them without null checks.
    /// </summary>
    public GameObject MODULE_hud_btn_gameobject;

    //Target gameobject
    public GameObject MODULE_target;
    public GameObject MODULE_target_btn;

    //Button effects
    public GameObject MODULE_pbar;
    public GameObject MODULE_dbar;
    public GameObject MODULE_img_state;
    public GameObject MODULE_img_dead;
    public RawImage MODULE_img_target;
    /// <summary>
    /// Shown only while this module's target is the same object as the ship's current target.
    /// </summary>
    public GameObject MODULE_img_istarget;    //This image will sit in the top left corner of the button when the target is your current target
    public Texture2D MODULE_img_a;      //Pressed texture
    public Texture2D MODULE_img_b;      //Not pressed texture

    //Module properties
    public int MODULE_item_id;
    public int MODULE_slot_id;
    public string MODULE_raw_data;
    public string MODULE_type;         //Module, Ammo
    public string MODULE_class;        //laser, beam, cloak, ecm, miner, mining laser, projectile, rocket, scanner, etc...
    public string MODULE_subclass;     //tractor, mining, laser, projectile, missile, scanner, cloak, ecm, etc...
    public string MODULE_name;         //The name of the module
    public string MODULE_icon_filename;

    public RawImage MODULE_img_icon;          //The icon of the module loaded from disk, must only load once
    public RawImage MODULE_img_icon_special;  //The special icon, must only load once

    public int MODULE_projectile_prefab_id;
    public float MODULE_energy_use;         //How much energy per cycle this module uses
    public float MODULE_cycle_rate;         //The duration of the activation
    public float MODULE_turnspeed;          //For turrets, the elevation and rotation speed
    public float MODULE_projectile_speed;   //For weapons with projectiles, the projectile speed
    public float MODULE_fire_timer;
    public float MODULE_durability;
    /// <summary>
    /// Derived each frame as 1 - life / durability, so it falls as life grows toward durability.
    /// </summary>
    public float MODULE_durability_percent;

    public float MODULE_range;
    public float MODULE_strength;       //For weapons, the damage. For miners, salvagers towers, the cradications per second
    /// <summary>
    /// Treated as damage taken: the module counts as dead once this reaches MODULE_durability.
    /// </summary>
    public float MODULE_life;

    //Active state flag
    public bool MODULE_is_active;
    /// <summary>
    /// Filled as "minElevation/maxElevation/minRotation/maxRotation" from the module component, for
    /// example "-10/80/-180/180".
    /// </summary>
    public string MODULE_mobility_range;

    //Ammo properties
    public DATABASE_ITEM MODULE_loaded_ammo_item;
    /// <summary>
    /// An ammo database id to load on the next reloadAmmo; 0 or less means none, and it is set to 0
    /// once that ammo is found in cargo.
    /// </summary>
    public int MODULE_preload_ammo_id;

    //Ammo button elements
    public GameObject MODULE_ammo_btn;
    public bool MODULE_ammo_is_required;   //Does this module require ammo? (Laser doesn't require ammo for example)
    public string MODULE_ammo_name;        //Ammo name display
    public string MODULE_ammo_icon_name;   //Ammo icon filename
    public int MODULE_ammo_id;         //The ID of the ammo in the database
    public int MODULE_ammo_type_id;    //The ammo type of the module item
    /// <summary>
    /// Index into the filtered cargo ammo list built by reloadAmmo or cycleAmmoType, with -1
    /// meaning nothing loaded. It is only valid against a list built from the same cargo contents.
    /// </summary>
    public int MODULE_ammo_selected;           //The array value of the selected ammo item
    public int MODULE_ammo_qty;        //The quantity of ammo

    //Ammo button image assets loaded in main gui
    public Texture2D icon_no_ammo;
    public Texture2D icon_energy_ammo;
    public Texture2D icon_both_ammo;

    //Mouseover helper info
    public GameObject MODULE_mouse_over;
    public bool module_is_moused_over;

    //List Active TargetItem
    public GameObject MODULE_list_active_target;
    public GameObject MODULE_list_active_target_moblock;

    /// <summary>
    /// Set while the pointer is over this button so range can be highlighted; cleared on roll out.
    /// </summary>
    public bool MODULE_tactical_range_highlight;

    // Use this for initialization
    void Start()
    {
        // An empty mode marks first setup, which also turns the module off.
        resetStart("");
    }

    //Reset the button
    public void resetStart(string mode)
    {
        //Split icon_data into an array
        string[] module_data = MODULE_raw_data.Split(';');

        //Grab the basic properties of this module.
        MODULE_item_id = int.Parse(module_data[1]);
        // Fields are read by fixed position, so the record needs at least 21 ';'-separated fields;
        // index 0 and several others are not read here.
        MODULE_name = module_data[2];
        MODULE_type = module_data[3];
        MODULE_class = module_data[4];
        MODULE_subclass = module_data[5];
        MODULE_icon_filename = module_data[6];

        // These parsed stats are only defaults; for the subclasses handled below, durability,
        // range, strength and energy use are replaced by the live values on the module component.
        MODULE_projectile_prefab_id = int.Parse(module_data[11]);
        MODULE_cycle_rate = float.Parse(module_data[13]);
        MODULE_turnspeed = float.Parse(module_data[14]);
        MODULE_projectile_speed = float.Parse(module_data[17]);
        MODULE_durability = float.Parse(module_data[19]);
        MODULE_range = float.Parse(module_data[15]);
        MODULE_strength = float.Parse(module_data[20]);
        MODULE_energy_use = float.Parse(module_data[18]);

        //Grab particular properties from the module0
        if (MODULE_subclass == "GUN")
        {
            // For the weapon-like subclasses the matching component type must be on
            // MODULE_gameobject, or GetComponent returns null and the read throws.
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_gun>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_gun>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_gun>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_gun>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_gun>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_gun>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_gun>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_gun>().MODULE_maxRotation.ToString();
        }
        // Each block repeats the same five reads for a different component type; subclass names
        // are matched case-sensitively.
        if (MODULE_subclass == "LASER")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_laser>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_laser>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_laser>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_laser>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_laser>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_laser>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_laser>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_laser>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "BEAM")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_beam>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_beam>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_beam>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_beam>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_beam>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_beam>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_beam>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_beam>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "LAUNCHER")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_launcher>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "MINER")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_miner>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_miner>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_miner>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_miner>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_miner>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_miner>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_miner>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_miner>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "SALVAGER")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_salvager>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "TRACTOR")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_tractor>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "TORPEDO")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_torpedo>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "ECM")
        {
            MODULE_durability = MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_durability;
            MODULE_range = MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_maxrange;
            MODULE_strength = MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_damage;
            MODULE_energy_use = MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_energy_use;
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_ecm>().MODULE_maxRotation.ToString();
        }
        // Spotlight, scanner, shield and cloak only supply the mobility range, so their stats stay
        // as parsed from the record.
        if (MODULE_subclass == "SPOTLIGHT")
        {
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_spotlight>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_spotlight>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_spotlight>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_spotlight>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "SCANNER")
        {
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_scanner>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_scanner>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_scanner>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_scanner>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "SHIELD")
        {
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_shield>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_shield>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_shield>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_shield>().MODULE_maxRotation.ToString();
        }
        if (MODULE_subclass == "CLOAK")
        {
            MODULE_mobility_range = MODULE_gameobject.GetComponent<script_module_cloak>().MODULE_minElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_cloak>().MODULE_maxElevation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_cloak>().MODULE_minRotation.ToString() + "/" + MODULE_gameobject.GetComponent<script_module_cloak>().MODULE_maxRotation.ToString();
        }

        //Load ammo type

        MODULE_mouse_over = MAIN_gui.GO.GetComponent<MAIN_gui>().module_mouse_over_item;

        // Maps the module class to an ammo type id, which must equal the DBsubclass string of
        // matching ammo items in cargo. Class names are matched exactly, including spacing.
        if (MODULE_class == "20mm Dual Turret" | MODULE_class == "20mm Turret" | MODULE_class == "20mm Auto Turret")
        {
            MODULE_ammo_type_id = 1;
        }
        else if (MODULE_class == "60mm Dual Turret" | MODULE_class == "60mm Turret" | MODULE_class == "60mm Auto Turret")
        {
            MODULE_ammo_type_id = 2;
        }
        else if (MODULE_class == "Missile Launcher")
        {
            MODULE_ammo_type_id = 3;
        }
        else if (MODULE_class == "Laser Turret" | MODULE_class == "Spotlight" | MODULE_class == "Shield Booster")
        {
            // Type 4 means ammo is optional: the module works on power alone but may still take
            // ammo.
            MODULE_ammo_type_id = 4;
        }
        else if (MODULE_class == "Ion Turret")
        {
            MODULE_ammo_type_id = 5;
        }
        else if (MODULE_class == "Extraction Beam" | MODULE_class == "Tractor Beam" | MODULE_class == "Salvage Beam")
        {
            MODULE_ammo_type_id = 6;
        }
        else if (MODULE_class == "Torpedo Launcher")
        {
            // Any unmatched class falls through to 4 below, so it is treated as ammo-optional.
            MODULE_ammo_type_id = 7; //Torpedo Launcher
        }
        else
        {
            MODULE_ammo_type_id = 4; //No Requirements
        }

        //Set the flag on first setup
        if (mode == "")
        {
            // Other modes leave MODULE_is_active as it was, so a reset during play keeps the
            // module running.
            MODULE_is_active = false;
        }


        //Load the icon images for the button which was fed from the main server
        loadIcon();
        // Both loaders leave the current textures in place when the image file is missing.
        loadIconSpecial();


        //Load the text
        transform.Find("txt_name").gameObject.GetComponent<Text>().text = MODULE_name;

        //Load initial images
        MODULE_img_target.texture = MODULE_img_b;

        //Iniitialize ammo
        MODULE_ammo_selected = -1;

        // ------- Additional specifications for module -----//
        //Ion turrets, extraction beams, tractors, salvagers run on energy only
        if (MODULE_ammo_type_id == 5 | MODULE_ammo_type_id == 6)
        {
            // Types 5 and 6 never use ammo, so the quantity text is hidden and the energy icon
            // shown.
            MODULE_ammo_is_required = false;
            transform.Find("txt_qty").gameObject.SetActive(false);
            transform.Find("img_ammo_icon").gameObject.GetComponent<RawImage>().texture = icon_energy_ammo;
        }
        else if (MODULE_ammo_type_id == 4)
        {
            // An ammo-optional module with a preload request becomes ammo-required, so Update will
            // show the no-ammo icon once its quantity drops below 1.
            if (MODULE_preload_ammo_id > 0)
            {
                MODULE_ammo_is_required = true;
                reloadAmmo();
            }
            else
            {
                MODULE_ammo_is_required = false;
                transform.Find("txt_qty").gameObject.SetActive(false);
                transform.Find("img_ammo_icon").gameObject.GetComponent<RawImage>().texture = icon_both_ammo;
            }
        }
        else
        {
            MODULE_ammo_is_required = true;
            if (MODULE_preload_ammo_id > 0)
            {
                // Without a preload id nothing is loaded here, and Update then shows the no-ammo
                // state because the quantity is still below 1.
                reloadAmmo();
            }
            else
            {
                MODULE_ammo_qty = 0;
                MODULE_loaded_ammo_item = null;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Disable button especially reused ones
        if (MODULE_ammo_is_required == true && MODULE_ammo_qty < 1)
        {
            // Runs every frame, so a reused button whose ammo ran out drops its loaded item and
            // selection even if no reload happened.
            transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = icon_no_ammo;
            MODULE_loaded_ammo_item = null;   //This no more ammo
            MODULE_ammo_selected = -1;

        }
        else if (MODULE_ammo_is_required == false && MODULE_loaded_ammo_item != null && MODULE_ammo_qty < 1)
        {
            //This would occur with lasers, they don't need ammo, so there's a possiblity there's ammo not loaded
            transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>().texture = icon_both_ammo;
            // Ammo-optional modules that run out fall back to the power-only icon rather than the
            // empty one.
            MODULE_loaded_ammo_item = null;
            MODULE_ammo_selected = -1;
        }

        if (MODULE_ammo_qty > 0)
        {
            GameObject txt_qty_go = transform.Find("txt_qty").gameObject;
            txt_qty_go.SetActive(true);
            txt_qty_go.GetComponent<UnityEngine.UI.Text>().text = MODULE_ammo_qty.ToString();
        }
        else
        {
            transform.Find("txt_qty").gameObject.SetActive(false);
        }

        //Handle the dead state images
        if (MODULE_img_dead.activeSelf == false && MODULE_life >= MODULE_durability)
        {
            // Dead once life reaches durability, for example 100 of 100.
            MODULE_img_dead.SetActive(true);
        }
        else if (MODULE_img_dead.activeSelf == true && MODULE_life < MODULE_durability)
        {
            MODULE_img_dead.SetActive(false);
        }

        //Handle image when dead
        MODULE_durability_percent = 1.0f - (((MODULE_life / MODULE_durability)));
        // For example, life 25 and durability 100 gives 0.75, so a quarter of the bar is empty.
        MODULE_dbar.GetComponent<Image>().fillAmount = MODULE_durability_percent;

        // Determine if the module is active or not
        if (MODULE_is_active == true)
        {
            // Cycle progress is fire timer over cycle rate, for example 1.5 of 3 seconds fills
            // half the bar.
            MODULE_pbar.GetComponent<Image>().fillAmount = (MODULE_fire_timer) / MODULE_cycle_rate;
            MODULE_pbar.SetActive(true);

        }
        else
        {
            MODULE_pbar.SetActive(false);

        }

        //If the target no longer exists, nullify target
        //If the target does not exist in targeting list, nullify target
        //Target may no longer exist if it was destroyed or mined out
        if (MODULE_target != null)
        {
            bool is_exist = false;
            // The target is kept only while it is still the same object listed in the ship's
            // target inventory; a destroyed or mined-out target drops out here.
            foreach (GameObject list_targeting_item in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target_inventory)
            {
                if (MODULE_target == list_targeting_item)
                {
                    is_exist = true;
                    break;
                }
            }

            if (is_exist == false)
            {
                MODULE_target = null;
                MODULE_img_target.texture = MODULE_img_b;
            }
            else
            {
                //Show the icon of the last locked target if no target image is shown yet
                if (GlobalGUIVars.SHIP_last_target_btn != null && MODULE_img_target.texture == MODULE_img_b && GlobalGUIVars.SHIP_last_target_btn.GetComponent<list_target_script>().TARGET_is_locked == true)
                {
                    // The icon comes from the last target button, not from MODULE_target, and only
                    // once that button reports a lock.
                    MODULE_img_target.texture = GlobalGUIVars.SHIP_last_target_btn.GetComponent<list_target_script>().TARGET_icon.texture;
                }

            }
        }
        else
        {
            //if the user did not select a target and the module is on
            //then attempt to auto target
            if (MODULE_is_active == true )
            {
                // An active module with no target takes the last selected target; the icon stays
                // at the default until a later frame replaces it.
                if (GlobalGUIVars.SHIP_last_target_btn != null)
                {
                    //Assign it for now without changing the default image show, system will detect target automatically now
                    MODULE_target = GlobalGUIVars.SHIP_last_target_btn.GetComponent<list_target_script>().TARGET_gameobject;
                    MODULE_img_target.texture = MODULE_img_b;
                }
            }
        }


        //Attempt to lock this onto your current target
        if (GlobalVars.SETTING_modbtn_target_shiplock == true)
        {
            // When this setting is on, the ship's current target overrides any target picked on
            // this button, every frame.
            if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target != null)
            {
                if (transform.GetComponent<list_module_script>().MODULE_target != GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target)
                {
                    MODULE_target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
                    MODULE_img_target.texture = MODULE_img_b;
                }
            }

        }



        //Display star
        if (MODULE_target != null)
        {
            if (MODULE_target == GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target)
            {
                //Set target star
                MODULE_img_istarget.SetActive(true);
            }
            else
            {
                //Remove target star
                MODULE_img_istarget.SetActive(false);
            }
        }
        else
        {
            //Remove target star
            MODULE_img_istarget.SetActive(false);
        }



        //If the module gets disabled, no more target
        if (MODULE_is_active == false || MODULE_target == null)
        {
            // Runs after all the target logic above, so an inactive module never keeps a target
            // past this frame, whatever was assigned earlier.
            MODULE_target = null;
            MODULE_img_target.texture = MODULE_img_b;

            //Remove target star
            MODULE_img_istarget.SetActive(false);
        }
        


    }

    /// <summary>
    /// Loads the module icon from the MOD/items folder under the data path each time it is called.
    /// </summary>
    public void loadIcon()
    {

        //Create the image
        string image_path = Application.dataPath + "/MOD/items/" + MODULE_icon_filename;

        // The 2x2 size is a placeholder; LoadImage resizes the texture to the image's real
        // dimensions.
        Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (System.IO.File.Exists(image_path))
        {
            // Create a texture. Texture size does not matter, since
            // LoadImage will replace with with incoming image size.
            byte[] FileData = System.IO.File.ReadAllBytes(image_path);
            texture.LoadImage(FileData);

            RawImage icon = transform.Find("img_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
            icon.texture = texture;
            // Kept so the mouse-over popup can show the same icon.
            MODULE_img_icon = icon;  //Save for mouse over
            

        }

    }

    /// <summary>
    /// The file name is built from the item's DBspecial value in lower case, so the file on disk
    /// must use a lower-case name.
    /// </summary>
    public void loadIconSpecial()
    {

        //Create the image
        string image_path = Application.dataPath + "/MOD/objects/item_special_" + GlobalDatabase.DBITEMS[MODULE_item_id].DBspecial.ToLower() + ".png";
        Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (System.IO.File.Exists(image_path))
        {
            // Create a texture. Texture size does not matter, since
            // LoadImage will replace with with incoming image size.
            byte[] FileData = System.IO.File.ReadAllBytes(image_path);
            texture.LoadImage(FileData);
            MODULE_img_icon_special.texture = texture;  //Save for mouse over
        }

    }


    /// <summary>
    /// Reads the icon named by MODULE_ammo_icon_name, so that field must be set before this runs.
    /// </summary>
    public void loadAmmoIcon()
    {

        //Create the image
        string image_path = Application.dataPath + "/MOD/items/" + MODULE_ammo_icon_name;
        Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (System.IO.File.Exists(image_path))
        {
            // Create a Texture2D from the image data
            texture.LoadImage(System.IO.File.ReadAllBytes(image_path));
            RawImage icon = transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
            icon.texture = texture;
        }

    }

    //Perform the button click
    public void clickModuleButton()
    {
        //Active module and target= last_target_btn
        if (GlobalGUIVars.SHIP_last_target_btn != null)
        {
            // The target is taken before the toggle, so turning a module off also sets a target,
            // but Update clears it on the same frame because the module is inactive.
            MODULE_target = GlobalGUIVars.SHIP_last_target_btn.GetComponent<list_target_script>().TARGET_gameobject;
        }

        //Invert activate state
        MODULE_is_active = !MODULE_is_active;

        //This is to simulate button clicking sound FX
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
    }

    //Deactivate the module
    public void deactivateModule()
    {
        MODULE_is_active = false;
    }

    //Perform the button click
    public void clickClearTargetButton()
    {
        MODULE_target = null;
        MODULE_img_target.texture = MODULE_img_b;
    }

    public void mouseOverTargetButton()
    {
        // Builds the target picker only once while it is open; the mouse-over block stays active
        // until mouseOutTargetButton hides it.
        if (MODULE_is_active == true && MODULE_list_active_target_moblock.activeSelf == false)
        {
            MODULE_list_active_target_moblock.SetActive(true);

            //Loop into the targeting list each
            int list_active_target_adjust = 0;
            // Only entries named "targeter" in the targeting panel are listed.
            foreach (Transform target_item in MAIN_gui.UI_PANEL[0].GetComponent<PANEL_targeting>().list_target_content_box.transform)
            {
                GameObject list_targeting_item = target_item.gameObject;
                if (list_targeting_item != null && list_targeting_item.name == "targeter")
                {
                    //Create each targeting object
                    GameObject list_active_target_module = GameObject.Instantiate(MODULE_list_active_target);
                    list_active_target_module.transform.SetParent(gameObject.transform, false);
                    // Subtracting adjust * -30 moves each row 30 units higher, for example the
                    // third row (adjust 2) sits 60 units above the first.
                    list_active_target_module.transform.localPosition = new Vector3(list_active_target_module.transform.localPosition.x, list_active_target_module.transform.localPosition.y - (list_active_target_adjust * -30), list_active_target_module.transform.localPosition.z);
                    // These names are what mouseOutTargetButton searches for when it removes the
                    // rows.
                    list_active_target_module.name = "list_target_" + list_active_target_adjust.ToString();
                    list_active_target_module.GetComponent<list_active_target_module>().TARGET_gameobject = list_targeting_item.GetComponent<list_target_script>().TARGET_gameobject;
                    list_active_target_module.GetComponent<list_active_target_module>().TARGET_list_targeting = list_targeting_item;
                    list_active_target_module.GetComponent<list_active_target_module>().TARGET_module_component = this.gameObject;
                    list_active_target_module.GetComponent<list_active_target_module>().TARGET_imgicon.texture = list_targeting_item.GetComponent<list_target_script>().TARGET_icon.texture;
                    list_active_target_module.GetComponent<list_active_target_module>().TARGET_name.text = list_targeting_item.GetComponent<list_target_script>().TARGET_name;
                    list_active_target_adjust++;
                }
            }
        }
    }

    /// <summary>
    /// A null target leaves the current target and icon unchanged and only closes the picker.
    /// </summary>
    public void changeTarget(GameObject new_target, GameObject new_targeting_list_item)
    {
        if (new_target != null)
        {
            // The icon comes from the targeting list entry, so that entry must not be null when
            // new_target is set.
            MODULE_img_target.texture = new_targeting_list_item.GetComponent<list_target_script>().TARGET_icon.texture;
            MODULE_target = new_target;
        }
        mouseOutTargetButton();
    }

    public void mouseOutTargetButton()
    {
        // Removes rows by name anywhere in the scene, covering the names list_target_0 to
        // list_target_99.
        for (int q = 0; q < 100; q++)
        {
            GameObject list_active_target_module = GameObject.Find("list_target_" + q.ToString());
            if (list_active_target_module != null)
            {
                Destroy(list_active_target_module);
            }
        }
        MODULE_list_active_target_moblock.SetActive(false);
    }

    //Clear ammo and start over
    public void reloadAmmo()
    {
        //Search the ship inventory only once
        string ammo_type_search = MODULE_ammo_type_id.ToString();
        List<DATABASE_ITEM> ammo_type_subset = new List<DATABASE_ITEM>();
        ammo_type_subset.Clear();
        foreach (DATABASE_ITEM di in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory)
        {
            // Ammo matches when its DBsubclass string equals the module's ammo type id, for
            // example "2" for the 60mm classes.
            if (di.DBtype == "Ammo" && di.DBsubclass == ammo_type_search)
            {
                ammo_type_subset.Add(di);
            }
        }


        //Do some logic to determine what ammo to use at this point
        //Check if suppose to preload a particular ammo and the ammo exists in the cargo

        if (MODULE_preload_ammo_id > 0 && ammo_type_subset.Count > 0)
        {
            for (int q = 0; q < ammo_type_subset.Count; q++)
            {
                if (ammo_type_subset[q].DBid == MODULE_preload_ammo_id)
                {
                    // The preload applies only once: after it is cleared, later reloads keep the
                    // index chosen here.
                    MODULE_ammo_selected = q;
                    MODULE_preload_ammo_id = 0;  //Clear it so it won't reload again on next check
                    break;
                }
            }
        }

        //if the user did not set an ammo then proceed as normal and select the first ammo found
        if (MODULE_ammo_selected == -1)
        {
            // Ammo-optional modules (type 4) are not given the first ammo automatically; they stay
            // on power unless a preload or a cycle selects one.
            if (ammo_type_subset.Count > 0 && MODULE_ammo_type_id != 4)
            {
                MODULE_ammo_selected = 0;
            }
        }


        //If there's no ammo at all in the subset then all to no ammo
        if (ammo_type_subset.Count == 0)
        {
            MODULE_ammo_name = "None";
            MODULE_ammo_selected = -1;
            MODULE_loaded_ammo_item = null;
            UnityEngine.UI.RawImage ammo_icon = transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
            // Types 4, 5 and 6 show the power icon and a blank ammo name instead of "None".
            if (MODULE_ammo_type_id == 4 | MODULE_ammo_type_id == 5 | MODULE_ammo_type_id == 6)
            {
                MODULE_ammo_name = "";
                ammo_icon.texture = icon_both_ammo;
                MODULE_ammo_qty = 0;
            }
            else
            {
                ammo_icon.texture = icon_no_ammo;
                MODULE_ammo_qty = 0;
            }

        }
        else
        {
            // A stored index that is now out of range, for example after cargo shrank, falls back
            // to the empty state below.
            if (MODULE_ammo_selected < ammo_type_subset.Count && MODULE_ammo_selected > -1)
            {
                MODULE_ammo_name = ammo_type_subset[MODULE_ammo_selected].DBname;
                MODULE_ammo_icon_name = ammo_type_subset[MODULE_ammo_selected].DBimage;
                MODULE_loaded_ammo_item = ammo_type_subset[MODULE_ammo_selected];
                MODULE_ammo_qty = ammo_type_subset[MODULE_ammo_selected].DBqty;
                // The icon load is delayed by a quarter second rather than run immediately.
                Invoke("loadAmmoIcon", 0.25f);
            }
            else
            {
                MODULE_ammo_name = "None";
                MODULE_ammo_selected = -1;
                MODULE_loaded_ammo_item = null;
                UnityEngine.UI.RawImage ammo_icon = transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
                if (MODULE_ammo_type_id == 4 | MODULE_ammo_type_id == 5 | MODULE_ammo_type_id == 6) //This is required as some modules donts have ammo reqs
                {
                    MODULE_ammo_name = "";
                    ammo_icon.texture = icon_both_ammo;
                    MODULE_ammo_qty = 0;
                }
                else
                {
                    ammo_icon.texture = icon_no_ammo;
                    MODULE_ammo_qty = 0;
                }
            }

        }
    }

    //Handle click on ammo with each successive click
    public void cycleAmmoType()
    {
        //Mining beams, salvage beams do not required loading
        if (MODULE_ammo_type_id == 6 | MODULE_ammo_type_id == 5)
        {
            return;
        }

        //Search the ship inventory only once for ammo types
        string ammo_type_search = MODULE_ammo_type_id.ToString();
        List<DATABASE_ITEM> ammo_type_subset = new List<DATABASE_ITEM>();
        ammo_type_subset.Clear();
        foreach (DATABASE_ITEM di in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory)
        {
            if (di.DBtype == "Ammo" && di.DBsubclass == ammo_type_search)
            {
                ammo_type_subset.Add(di);
            }
        }

        for (int q = 0; q < ammo_type_subset.Count; q++)
        {
            // Matches by reference, so the loaded item must still be the same object in cargo;
            // otherwise the previous index is advanced from.
            if (ammo_type_subset[q] == MODULE_loaded_ammo_item)
            {
                MODULE_ammo_selected = q;
                break;
            }
        }

        //Calculate new ammo selection
        if (ammo_type_subset.Count > 0)
        {
            // From -1 (nothing loaded) this selects index 0.
            MODULE_ammo_selected = MODULE_ammo_selected + 1;
            if (MODULE_ammo_selected >= ammo_type_subset.Count)
            {
                MODULE_ammo_name = "None";
                MODULE_ammo_selected = -1;
                MODULE_loaded_ammo_item = null;
                UnityEngine.UI.RawImage ammo_icon = transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
                // Only type 4 shows the power icon at the empty step; other types show the no-ammo
                // icon.
                if (MODULE_ammo_type_id == 4) //This is required as some modules donts have ammo reqs, like lasers are outright lasers power only
                {
                    MODULE_ammo_name = "";
                    ammo_icon.texture = icon_both_ammo;
                    MODULE_ammo_qty = 0;
                }
                else
                {
                    ammo_icon.texture = icon_no_ammo;
                    MODULE_ammo_qty = 0;
                }
            }
            else
            {
                MODULE_ammo_name = ammo_type_subset[MODULE_ammo_selected].DBname;
                MODULE_ammo_icon_name = ammo_type_subset[MODULE_ammo_selected].DBimage;
                MODULE_loaded_ammo_item = ammo_type_subset[MODULE_ammo_selected];
                MODULE_ammo_qty = ammo_type_subset[MODULE_ammo_selected].DBqty;
                loadAmmoIcon();
            }
        }
        else
        {
            MODULE_ammo_name = "None";
            MODULE_ammo_selected = -1;
            MODULE_loaded_ammo_item = null;
            UnityEngine.UI.RawImage ammo_icon = transform.Find("img_ammo_icon").gameObject.GetComponent<UnityEngine.UI.RawImage>();
            // With no matching ammo in cargo, types 4 and 6 show the power icon and every other
            // type shows the no-ammo icon.
            if (MODULE_ammo_type_id == 4 | MODULE_ammo_type_id == 6) //This is required as some modules donts have ammo reqs
            {
                MODULE_ammo_name = "";
                ammo_icon.texture = icon_both_ammo;
                MODULE_ammo_qty = 0;
            }
            else
            {
                ammo_icon.texture = icon_no_ammo;
                MODULE_ammo_qty = 0;
            }
        }
    }

    //Support for mouse over events to show a particular items's full description
    public void mouseRollOver()
    {
        //Close the target list
        mouseOutTargetButton();

        //Play mouse over SFX
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);

        module_is_moused_over = true;
        Vector3 pos = Input.mousePosition;
        // The popup is placed at the pointer in screen coordinates.
        MODULE_mouse_over.transform.position = new Vector3(pos.x, pos.y, 0);
        MODULE_mouse_over.SetActive(true);

        //Set Mouse Over Info
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().FadeIn();  //Fade in and update the item information
        // Values are copied into the popup before UpdateValues, which refreshes the label from
        // them.
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_id = MODULE_item_id;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_ammo_name = MODULE_ammo_name;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_icon = MODULE_img_icon;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_icon_special = MODULE_img_icon_special;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_life = MODULE_life;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().ITEM_subclass = MODULE_subclass;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().MODULE_durability = MODULE_durability;
        MODULE_mouse_over.GetComponent<module_mouse_over_item>().MODULE_list_object = this.gameObject;

        MODULE_mouse_over.GetComponent<module_mouse_over_item>().UpdateValues(); //Update the information shown in the label

        //Show tactical highlight of range
        MODULE_tactical_range_highlight = true;



    }

    public void mouseRollOut()
    {
        //Close the mouseover for the module icons
        module_is_moused_over = false;
        MODULE_mouse_over.SetActive(false);

        //Close the highlight
        MAIN_gui.GO.GetComponent<MAIN_gui>().showTacticalTurrets(-1);
        MODULE_tactical_range_highlight = false;

    }
}
