/*
 * Builds and refreshes the cargo screen's two grids of item buttons. One grid mirrors the ship's
 * cargo inventory and the other mirrors a station storage inventory held by PANEL_storage. Both
 * grids are filtered by SORT_type, and each sums size times quantity into its capacity label, with
 * the ship total also written back to SHIP_cargo. Transfers change the inventories first and then
 * call updateCargo or updateStorage to rebuild the buttons; they cover single stacks, the whole
 * hold, or storage to another destination chosen by a mode string. Layout is switched by copying
 * spacer RectTransforms onto the two scroll views, and Update opens or closes the storage view
 * while docked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.Net.Mail;
using Random = UnityEngine.Random;

public class PANEL_cargo : MonoBehaviour 
{
    /// <summary>
    /// Panel handed to every created list button as its mouse-over display; removeStorageCargo
    /// hides it before it destroys a button.
    /// </summary>
    public GameObject panel_ship_cargo_mouse_over;
    /// <summary>
    /// Prefab cloned for each visible ship cargo entry; clones must carry list_cargo_script and a
    /// child named txt_name, which updateCargo and cargoItemSizer rely on.
    /// </summary>
    public GameObject list_cargo_item;
    /// <summary>
    /// Grid parent of the ship cargo buttons; updateCargo matches its children against inventory
    /// entries, and its GridLayoutGroup sets the cell size that both grids follow.
    /// </summary>
    public GameObject list_cargo_content_box;

    public GameObject list_storage_item;
    /// <summary>
    /// Grid parent of the storage buttons; it is hidden together with
    /// list_storage_content_scrollbar when show_storage_cargo is false.
    /// </summary>
    public GameObject list_storage_content_box;
    public GameObject list_storage_content_scrollbar;

    public GameObject list_transfer_item;
    public GameObject list_transfer_content_box;

    public GameObject scrollview_cargo;
    public GameObject scrollview_storage;

    /// <summary>
    /// Its PANEL_storage component owns STORAGE_inventory and the storage size fields read here,
    /// and Update also tests whether this object is active.
    /// </summary>
    public GameObject PANEL_storage;
    public GameObject PANEL_refinery;
    public GameObject PANEL_fabricator;
    public GameObject PANEL_market;

    public float storage_level;
    /// <summary>
    /// Copied from PANEL_storage.storage_max_size by updateStorage.
    /// </summary>
    public float storage_max_capacity;
    /// <summary>
    /// Sum of size times quantity over every storage entry, ignoring the filter, set by
    /// updateStorage.
    /// </summary>
    public float storage_current_size;
    /// <summary>
    /// Last storage free space read by addStorageCargo.
    /// </summary>
    public float cargo_space_available;

    public Text TXT_showing;
    public Text TXT_capacity;
    public Text TXT_storage_capacity;
    /// <summary>
    /// Item type filter: "ALL" shows every entry, and any other value shows only entries whose
    /// DBtype equals it exactly.
    /// </summary>
    public string SORT_type;

    /// <summary>
    /// Number of ship entries that pass the filter with a quantity above zero, as counted by
    /// updateCargo.
    /// </summary>
    public int current_item_count;
    /// <summary>
    /// Number of storage entries that pass the filter, counted by updateStorage whatever their
    /// quantity.
    /// </summary>
    public int current_storage_item_count;

    /// <summary>
    /// Set in Start to this panel's GameObject, so it stays null until Start has run.
    /// </summary>
    public static GameObject GO;

    /// <summary>
    /// Template rectangles whose position, size, anchors and offsets are copied onto the scroll
    /// views: top and bottom for the split view, full_sb and bottom_min when storage is collapsed,
    /// and full when storage is hidden.
    /// </summary>
    public RectTransform spacer_top;
    public RectTransform spacer_bottom;
    public RectTransform spacer_full;
    public RectTransform spacer_full_sb;
    public RectTransform spacer_bottom_min;

    /// <summary>
    /// When true the storage list is expanded below the cargo list; toggleStorageCargo flips it.
    /// </summary>
    public bool show_storage_cargo;
    /// <summary>
    /// Update shows storage only while this is true and the player is docked at a station; Start
    /// sets it to false.
    /// </summary>
    public bool station_has_storage;


    // Use this for initialization
    void Start()
    {
        GO = gameObject;
        SORT_type = "ALL";
        show_storage_cargo = false;
        station_has_storage = false;

        // The panel starts with the storage view off and the cargo list filling the whole area.
        hideCargoStorage();
    }



    // Update is called once per frame
    void Update()
    {
        // While docked at a station with storage, the storage list here is hidden while the
        // PANEL_storage window and this view are both active, and shown again once both are
        // inactive. Mixed states match neither test, so the layout settles instead of flipping
        // every frame.
        if (GlobalVars.PLAYER_isdocked && GlobalVars.PLAYER_isdocked_type == "station" && station_has_storage) 
        {
            if (PANEL_storage.activeSelf && scrollview_storage.activeSelf)
            {
                hideCargoStorage();
            }
            else if (!PANEL_storage.activeSelf && !scrollview_storage.activeSelf)
            {
                showCargoStorage();
            }
        }
        else
        {
            // Outside a station, or without storage, the view is hidden once, and this test then
            // stops the layout being redone every frame.
            if (scrollview_storage.activeSelf) 
            {
                hideCargoStorage();
            }
        }
    }


    /// <summary>
    /// Syncs the ship cargo grid with SHIP_cargo_inventory without clearing it. Matched buttons get
    /// their quantity refreshed, missing ones are created, and an emptied entry is dropped. Nothing
    /// happens while no ship is set.
    /// </summary>
    public void updateCargo()
    {
        // Holds the button matched in the inner loop, for use by the refresh branch below.
        GameObject qty_updater = null;
        bool check;
        int count = 0;
        GameObject remove_object = null;
        DATABASE_ITEM remove_cargo = null;

        if (GlobalGUIVars.SHIP_gameobject != null) 
        {
            float max_cargo = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo;
            float calc_cargo = 0.0f;

            // Every entry adds to calc_cargo below even when the filter hides it, so the capacity
            // label covers the whole hold.
            foreach (DATABASE_ITEM cargo in GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory)
            {
                if ((SORT_type == cargo.DBtype || SORT_type == "ALL"))
                {
                    check = false;

                    foreach (Transform child in list_cargo_content_box.transform)
                    {
                        // A button matches an entry only when both its id and its category are
                        // equal, and the first match ends the search.
                        if (child.gameObject.GetComponent<list_cargo_script>().CARGO_id == cargo.DBid && child.gameObject.GetComponent<list_cargo_script>().CARGO_category == cargo.DBcategory)
                        {
                            // Only the last zero-quantity match is remembered, so a call removes
                            // at most one emptied entry, and only one that already has a button.
                            if (cargo.DBqty < 1) 
                            {
                                remove_object = child.gameObject;
                                remove_cargo = cargo;
                            }
                            check = true;
                            qty_updater = child.gameObject;
                            break;
                        }
                    }
                    // No button yet: one is created only for a positive quantity, so an emptied
                    // entry never gets a new button.
                    if (!check && cargo.DBqty > 0)
                    {
                        count++;

                        GameObject obj = Instantiate(list_cargo_item);
                        // Passing false keeps the prefab's local layout values so the grid can
                        // place the clone.
                        obj.transform.SetParent(list_cargo_content_box.transform, false);
                        obj.GetComponent<list_cargo_script>().CARGO_category = cargo.DBcategory;
                        obj.GetComponent<list_cargo_script>().CARGO_id = cargo.DBid;
                        obj.GetComponent<list_cargo_script>().CARGO_raw_data = cargo.DBrawdata;
                        obj.GetComponent<list_cargo_script>().CARGO_qty = cargo.DBqty;
                        obj.GetComponent<list_cargo_script>().mouse_over_item = panel_ship_cargo_mouse_over;
                        obj.GetComponent<list_cargo_script>().list_cargo_content_box = list_cargo_content_box;

                        obj.GetComponent<list_cargo_script>().CARGO_location = "SHIP";
                    }
                    else if (cargo.DBqty > 0) 
                    {
                        count++;
                        qty_updater.GetComponent<list_cargo_script>().CARGO_qty = cargo.DBqty;
                        qty_updater.GetComponent<list_cargo_script>().updateCargoQty();
                    }
                }
                // Example: size 2.5 and quantity 4 add 10.0.
                calc_cargo += (cargo.DBsize * cargo.DBqty);
            }
            // The cast uses Unity's object truth test, which is false for null and for destroyed
            // objects. Removal waits until after the loop because changing SHIP_cargo_inventory
            // during its foreach would throw.
            if ((bool)remove_object) 
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory.Remove(remove_cargo);
                Destroy(remove_object);
            }

            // Keeps the displayed count within 0 to 9999999.
            current_item_count = Mathf.Clamp(count, 0, 9999999);
            TXT_showing.text = "Showing : " + SORT_type + " : " + current_item_count + " item(s)";

            // With 10.0 in the hold and a maximum of 50 this reads "10.0 / 50.0". The same total
            // becomes the ship's SHIP_cargo, which removeStorageCargo uses to work out free space.
            TXT_capacity.text = calc_cargo.ToString("F1") + " / " + max_cargo.ToString("F1");
            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo = calc_cargo;
        }
    }

    /// <summary>
    /// Switches between the split view and the collapsed storage view, and always activates the
    /// storage scroll view; Update may hide it again on its next check.
    /// </summary>
    public void toggleStorageCargo() 
    {
        show_storage_cargo = !show_storage_cargo; // switch back forth
        showCargoStorage();
    }

    public void clearAllCargo() 
    {
        // Destroy completes only at the end of the frame, so code later in the same frame still
        // finds these children.
        foreach (Transform child in list_cargo_content_box.transform) // clear cargo list items
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sets the filter and rebuilds the lists: every ship button is destroyed, then updateCargo
    /// runs 0.01 seconds later through Invoke.
    /// </summary>
    public void sortCargoInventory(string sort_type)
    {
        SORT_type = sort_type;
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12); // sound
        
        foreach (Transform child in list_cargo_content_box.transform) 
        {
            Destroy(child.gameObject);
        }
        // The delay matters because Destroy only completes at the end of the frame; an immediate
        // updateCargo would still match the doomed buttons and refresh them instead of creating
        // new ones.
        Invoke("updateCargo", 0.01f);

        // Storage buttons are not cleared here; updateStorage destroys those that fail the new
        // filter, and it only runs while docked.
        if (GlobalVars.PLAYER_isdocked) 
        {
            Invoke("updateStorage", 0.01f);
        }
    }
    public void mouseOverSortBtn(string details)
    {
        // Shows the hovered button's description in place of the item count until mouseExitSortBtn
        // restores the count.
        TXT_showing.text = details;
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2); // sound
    }
    public void mouseExitSortBtn(string details)
    {
        TXT_showing.text = "Showing : " + SORT_type + " : " + current_item_count + " item(s)";
    }

    /// <summary>
    /// Opens the storage scroll view and lays out both views from the spacers. When
    /// show_storage_cargo is true they split top and bottom; otherwise cargo sits above a minimal
    /// storage strip whose list and scrollbar are hidden.
    /// </summary>
    public void showCargoStorage() 
    {
        scrollview_storage.SetActive(true);

        if (show_storage_cargo) 
        {
            list_storage_content_box.SetActive(true);
            list_storage_content_scrollbar.SetActive(true);

            // The offsets are assigned last, after the anchors, so they settle the final edges of
            // each rectangle.
            scrollview_cargo.GetComponent<RectTransform>().anchoredPosition = spacer_top.anchoredPosition;
            scrollview_cargo.GetComponent<RectTransform>().sizeDelta = spacer_top.sizeDelta;
            scrollview_cargo.GetComponent<RectTransform>().anchorMax = spacer_top.anchorMax;
            scrollview_cargo.GetComponent<RectTransform>().anchorMin = spacer_top.anchorMin;
            scrollview_cargo.GetComponent<RectTransform>().offsetMax = spacer_top.offsetMax;
            scrollview_cargo.GetComponent<RectTransform>().offsetMin = spacer_top.offsetMin;

            scrollview_storage.GetComponent<RectTransform>().anchoredPosition = spacer_bottom.anchoredPosition;
            scrollview_storage.GetComponent<RectTransform>().sizeDelta = spacer_bottom.sizeDelta;
            scrollview_storage.GetComponent<RectTransform>().anchorMax = spacer_bottom.anchorMax;
            scrollview_storage.GetComponent<RectTransform>().anchorMin = spacer_bottom.anchorMin;
            scrollview_storage.GetComponent<RectTransform>().offsetMax = spacer_bottom.offsetMax;
            scrollview_storage.GetComponent<RectTransform>().offsetMin = spacer_bottom.offsetMin;
        }
        else 
        {
            list_storage_content_box.SetActive(false);
            list_storage_content_scrollbar.SetActive(false);

            scrollview_cargo.GetComponent<RectTransform>().anchoredPosition = spacer_full_sb.anchoredPosition;
            scrollview_cargo.GetComponent<RectTransform>().sizeDelta = spacer_full_sb.sizeDelta;
            scrollview_cargo.GetComponent<RectTransform>().anchorMax = spacer_full_sb.anchorMax;
            scrollview_cargo.GetComponent<RectTransform>().anchorMin = spacer_full_sb.anchorMin;
            scrollview_cargo.GetComponent<RectTransform>().offsetMax = spacer_full_sb.offsetMax;
            scrollview_cargo.GetComponent<RectTransform>().offsetMin = spacer_full_sb.offsetMin;

            scrollview_storage.GetComponent<RectTransform>().anchoredPosition = spacer_bottom_min.anchoredPosition;
            scrollview_storage.GetComponent<RectTransform>().sizeDelta = spacer_bottom_min.sizeDelta;
            scrollview_storage.GetComponent<RectTransform>().anchorMax = spacer_bottom_min.anchorMax;
            scrollview_storage.GetComponent<RectTransform>().anchorMin = spacer_bottom_min.anchorMin;
            scrollview_storage.GetComponent<RectTransform>().offsetMax = spacer_bottom_min.offsetMax;
            scrollview_storage.GetComponent<RectTransform>().offsetMin = spacer_bottom_min.offsetMin;
        }

        // Runs even when the list is hidden, so the counts and the capacity label stay current.
        updateStorage();
    }
    public void hideCargoStorage() 
    {
        // Only the scroll view is deactivated, so the storage buttons survive for the next show.
        scrollview_storage.SetActive(false);
        scrollview_cargo.GetComponent<RectTransform>().anchoredPosition = spacer_full.anchoredPosition;
        scrollview_cargo.GetComponent<RectTransform>().sizeDelta = spacer_full.sizeDelta;
        scrollview_cargo.GetComponent<RectTransform>().anchorMax = spacer_full.anchorMax;
        scrollview_cargo.GetComponent<RectTransform>().anchorMin = spacer_full.anchorMin;
        scrollview_cargo.GetComponent<RectTransform>().offsetMax = spacer_full.offsetMax;
        scrollview_cargo.GetComponent<RectTransform>().offsetMin = spacer_full.offsetMin;
    }

    /// <summary>
    /// Reconciles the storage grid with STORAGE_inventory, reusing each entry's DBgameobject_btn
    /// where one exists, then recomputes the size total and the capacity label.
    /// </summary>
    public void updateStorage() 
    {
        int count = 0;
        float calc_cargo = 0.0f;
        GameObject item;

        // Snapshot of the current buttons. Each button still owned by an entry is struck off
        // below, and whatever remains has no entry and is destroyed at the end.
        List<GameObject> btn_list = new List<GameObject>();
        foreach (Transform child in list_storage_content_box.transform)
        {
            btn_list.Add(child.gameObject);
        }

        for (int i = PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory.Count - 1; i > -1; i--)
        {
            DATABASE_ITEM cargo = PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i];

            if (btn_list.Contains(cargo.DBgameobject_btn))
            {
                btn_list.Remove(cargo.DBgameobject_btn);
            }

            if ((SORT_type == cargo.DBtype || SORT_type == "ALL"))
            {
                // A missing button is recreated when the quantity is positive and stored on the
                // entry. So is one destroyed earlier, which Unity's == treats as null.
                if (cargo.DBgameobject_btn == null && cargo.DBqty > 0)
                {
                    item = Instantiate(list_storage_item);
                    item.transform.SetParent(list_storage_content_box.transform, false);
                    item.GetComponent<list_cargo_script>().CARGO_id = cargo.DBid;
                    item.GetComponent<list_cargo_script>().CARGO_raw_data = cargo.DBrawdata;
                    item.GetComponent<list_cargo_script>().CARGO_qty = cargo.DBqty;
                    item.GetComponent<list_cargo_script>().mouse_over_item = panel_ship_cargo_mouse_over;
                    item.GetComponent<list_cargo_script>().list_cargo_content_box = list_storage_content_box;

                    item.GetComponent<list_cargo_script>().CARGO_location = "CARGOSTORAGE";
                    
                    cargo.DBgameobject_btn = item;
                }
                else if (cargo.DBgameobject_btn != null && cargo.DBqty > 0)
                {
                    cargo.DBgameobject_btn.transform.SetParent(list_storage_content_box.transform, false);
                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().CARGO_id = cargo.DBid;
                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().CARGO_raw_data = cargo.DBrawdata;
                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().CARGO_qty = cargo.DBqty;
                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().mouse_over_item = panel_ship_cargo_mouse_over;
                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().list_cargo_content_box = list_storage_content_box;

                    cargo.DBgameobject_btn.GetComponent<list_cargo_script>().CARGO_location = "CARGOSTORAGE";

                    if (cargo.DBgameobject_btn.GetComponent<list_cargo_script>().qty_txt != null)
                    {
                        cargo.DBgameobject_btn.GetComponent<list_cargo_script>().qty_txt.text = cargo.DBqty.ToString();
                    }
                }
                // Counts every entry that passes the filter, including one with a quantity of zero
                // or less that has no button.
                count++; // cargo count
            }
            else 
            {
                // An entry hidden by the filter loses its button. The reference reads as null once
                // destroyed, so the button is rebuilt when the filter admits the entry again.
                Destroy(cargo.DBgameobject_btn);
            } 
            // Filtered-out entries are included, so storage_current_size reflects the whole
            // storage.
            calc_cargo += (cargo.DBsize * PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBqty);
        }

        // These buttons no longer belong to any entry, for example after removeStorageCargo drops
        // an entry.
        foreach (GameObject extra_item in btn_list)
        {
            Destroy(extra_item);
        }

        storage_current_size = calc_cargo;
        current_storage_item_count = count;

        storage_max_capacity = PANEL_storage.GetComponent<PANEL_storage>().storage_max_size;
        TXT_storage_capacity.text = calc_cargo.ToString("F1") + " / " + storage_max_capacity.ToString("F1");
    }

    /// <summary>
    /// Moves item_qty of item_id into storage if it fits and returns whether it did; a negative
    /// quantity skips the space test. Example: size 2 and quantity 5 need 10, so with 8 free a
    /// "Storage Bay is Full." box appears and false is returned.
    /// </summary>
    public bool addStorageCargo(int item_id, int item_qty, GameObject cargobtn)
    {
        cargo_space_available = PANEL_storage.GetComponent<PANEL_storage>().storage_space_available;
        if (cargo_space_available >= GlobalDatabase.DBITEMS[item_id].DBsize * item_qty || item_qty < 0) // ok fits in your storage bay
        {
            bool found = false;
            // check if item is already in the Storage cargo inventory first //
            foreach (DATABASE_ITEM item in PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory)
            {
                // Only stackable entries merge. A non-stackable item, or one not yet stored,
                // becomes a new entry built from the item database's raw data.
                if (item_id == item.DBid && item.DBis_stackable)
                {
                    found = true;
                    item.DBqty += item_qty;
                    break;
                }
            }
            if (!found)
            {
                PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory.Add(new DATABASE_ITEM(GlobalDatabase.DBITEMS[item_id].DBrawdata, item_qty, 0.0f, "")); // add to storage
            } // end check if item is already in the Storage cargo inventory first //

            // When the source button belongs to the ship list, the same quantity is taken off the
            // ship by adding its negative.
            if (cargobtn != null && cargobtn.GetComponent<list_cargo_script>().CARGO_location == "SHIP") 
            {
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(item_id, -item_qty); // remove from ship cargo
            }
            // Only the storage buttons are rebuilt here; the ship list is not refreshed.
            updateStorage(); // update the data
            return true;
        }
        else // not enough space, error msg
        {
            GameObject PANEL_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
            PANEL_msgbox.SetActive(true);
            PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Storage Bay is Full.";
            PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some space by selling a few unwanted items on the market, or perhaps it is time to lease some additional space.";
            PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
            PANEL_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
            return false;
        }
    }
    /// <summary>
    /// Moves ship stacks into storage, from the last stack to the first. A stack that fits moves
    /// whole. The first stack that does not fit moves as many units as fit, a message box appears,
    /// and the loop stops with the remaining stacks left on the ship.
    /// </summary>
    public void allCargoToStorage()
    {
        // Iterating backwards lets RemoveAt drop entries without shifting the ones still to be
        // visited.
        for (int i = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory.Count - 1; i >= 0; i--)
        {
            // Free space is read again on every pass from PANEL_storage's own fields rather than
            // tracked here.
            float space_left = PANEL_storage.GetComponent<PANEL_storage>().storage_max_size - PANEL_storage.GetComponent<PANEL_storage>().storage_space_used;
            if (space_left >= GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBqty * GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBsize)
            {
                PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBid, GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBqty, "", "no refresh");
                GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory.RemoveAt(i);
            }
            else 
            {
                // Example: 7 free and size 2 give floor(3.5) = 3 units moved, and the ship stack
                // keeps the rest.
                int calc = Mathf.RoundToInt(Mathf.Floor(space_left / GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBsize));

                if (calc > 0)
                {
                    PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBid, calc, "", "no refresh");
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo_inventory[i].DBqty -= calc;
                }

                GameObject PANEL_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                PANEL_msgbox.SetActive(true);
                PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Storage Cargo Bay is Full.";
                PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Lease some additional space, or remove something to make room.";
                PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                PANEL_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
                
                break;
            }
        }

        // Ship buttons are destroyed and both lists rebuilt once, after all moves.
        foreach (Transform child in list_cargo_content_box.transform) // clear cargo list items
        {
            Destroy(child.gameObject);
        }
        updateCargo();
        updateStorage();
    }
    /// <summary>
    /// Takes cargo_qty of cargo_id out of storage for the destination named by mode; only
    /// STORAGE_to_CARGO adds the items anywhere here, to the ship hold. Free space is measured for
    /// ship, refinery and NPC transfers, and SELL_at_MARKET, STORAGE_to_GARAGE,
    /// STORAGE_to_FABRICATOR, STORAGE_to_LS and STORAGE_to_NPC skip the space test. With a positive
    /// size and quantity, any other mode leaves space_left at 0 and changes nothing.
    /// </summary>
    public void removeStorageCargo(int cargo_id, int cargo_qty, GameObject cargobtn, string mode) 
    {
        // Acts only on the last entry with this id, since each branch below ends the loop.
        for (int i = PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory.Count - 1; i >= 0; i--)
        {
            if (cargo_id == PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBid)
            {
                float space_left = 0.0f;
                if (mode == "STORAGE_to_CARGO")
                {
                    space_left = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
                }
                if (mode == "STORAGE_to_REFINERY")
                {
                    space_left = PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_maxed_refinery_space - PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_used_refinery_space;
                }
                if (mode == "STORAGE_to_NPC")
                {
                    // Found by name on every call, so an active object named panel_TRANSFER_CARGO
                    // with a TRANSFER_CARGO component must exist.
                    GameObject PANEL_transfer_trade = GameObject.Find("panel_TRANSFER_CARGO");
                    space_left = PANEL_transfer_trade.GetComponent<TRANSFER_CARGO>().max_cargo_space - PANEL_transfer_trade.GetComponent<TRANSFER_CARGO>().used_cargo_space;
                }

                if (space_left >= cargo_qty * PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBsize || mode == "SELL_at_MARKET" || mode == "STORAGE_to_GARAGE" || mode == "STORAGE_to_FABRICATOR" || mode == "STORAGE_to_LS" || mode == "STORAGE_to_NPC")
                {
                    if (mode == "STORAGE_to_CARGO") // add to current cargo list
                    {
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, cargo_qty);
                    }
                    
                    // A stack left above zero is only reduced. Otherwise the entry's DBgameobject
                    // is destroyed and the entry removed from the inventory.
                    if (PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBqty - cargo_qty > 0)
                    {
                        PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBqty -= cargo_qty;
                    }
                    else 
                    {
                        PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBqty -= cargo_qty;
                        Destroy(PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBgameobject);
                        PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory.RemoveAt(i);
                    }

                    // cargobtn must not be null here. Its mouse-over panel is hidden and the
                    // button destroyed even when units remain; the next updateStorage recreates a
                    // button for them.
                    cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
                    Destroy(cargobtn);
                    // Only the life-support mode asks PANEL_storage to refresh itself here.
                    if (mode == "STORAGE_to_LS") // Life Support
                    {
                        PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
                    }
                    break;
                }
                else
                {
                    // Partial move of as many whole units as fit. Example: ship max 50 with 44
                    // used leaves 6, and size 4 gives floor(1.5) = 1 unit moved while the button
                    // stays.
                    int calc = Mathf.RoundToInt(Mathf.Floor(space_left / PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBsize));

                    if (calc > 0)
                    {
                        if (mode == "STORAGE_to_CARGO") // add to current cargo list
                        {
                            GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id, calc);
                        }
                        PANEL_storage.GetComponent<PANEL_storage>().STORAGE_inventory[i].DBqty -= calc;
                    }
                    else if (mode == "STORAGE_to_CARGO") // no room left on the ship
                    {
                        GameObject PANEL_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
                        PANEL_msgbox.SetActive(true);
                        PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Ship Cargo Bay is Full.";
                        PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
                        PANEL_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
                        PANEL_msgbox.GetComponent<PANEL_msgbox>().updateMsg();
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cycles both grids through four cell sizes on each call: 90, then 67.5, then 54 squares, then
    /// 270 by 25 rows, then back to 90. Both grids take the cargo grid's next size, so they stay
    /// equal. Exact float comparison works because only these literal values are assigned here, and
    /// a size that matches no test is left as is.
    /// </summary>
    public void cargoItemSizer(int mode) 
    {
        GridLayoutGroup glg_comp = list_cargo_content_box.GetComponent<GridLayoutGroup>();
        GridLayoutGroup glg_store = list_storage_content_box.GetComponent<GridLayoutGroup>();

        if (glg_comp.cellSize.x == 90.0f)
        {
            glg_comp.cellSize = new Vector2(67.5f, 67.5f);
            glg_store.cellSize = new Vector2(67.5f, 67.5f);
        }
        else if (glg_comp.cellSize.x == 67.5f)
        {
            glg_comp.cellSize = new Vector2(54.0f, 54.0f);
            glg_store.cellSize = new Vector2(54.0f, 54.0f);
        }
        else if (glg_comp.cellSize.x == 54.0f)
        {
            glg_comp.cellSize = new Vector2(270.0f, 25.0f);
            glg_store.cellSize = new Vector2(270.0f, 25.0f);
        }
        else if (glg_comp.cellSize.y == 25.0f)
        {
            glg_comp.cellSize = new Vector2(90.0f, 90.0f);
            glg_store.cellSize = new Vector2(90.0f, 90.0f);
        }


        // hide text on the smallest icon style

        foreach (Transform child in list_cargo_content_box.transform)
        {
            Text name_text = child.Find("txt_name").gameObject.GetComponent<Text>();
            if (glg_comp.cellSize.x == 54.0f)
            {
                name_text.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
            else
            {
                name_text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        foreach (Transform child in list_storage_content_box.transform)
        {
            Text name_text = child.Find("txt_name").gameObject.GetComponent<Text>();
            if (glg_comp.cellSize.x == 54.0f)
            {
                name_text.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
            else
            {
                name_text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }
}
