/*
 * Shows the cargo of another object (a crate, lockbox or NPC ship) in a movable, resizable panel
 * and lets the player take cargo from it. LateUpdate keeps the panel colours in step with the UI
 * options and refreshes the list on a timer. updateTransferCargo rebuilds the item rows only when
 * a signature of the inventory changes, and it records the shown object in CARGO_gameobject.
 * transferAllCargoToShip and crateSelfDestruct act on the player ship's SHIP_transfer_cargo_target
 * and not on CARGO_gameobject. starDrag/dragBox/dragDrop move the panel, and startDragResize must
 * run before dragResize because it records the start state that dragResize works from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TRANSFER_CARGO : MonoBehaviour {

    /// <summary>
    /// Found by name in Start; the list rows take their hover display and content box from this
    /// panel's PANEL_cargo component, so that lookup must succeed before any refresh.
    /// </summary>
    public GameObject PANEL_cargo;
    public GameObject list_transfer_content_box;
    public GameObject list_transfer_item;
    public Text TXT_transfer_cargo_count;
    public GameObject btn_self_destruct;

    /// <summary>
    /// The object whose cargo is listed; it is set by updateTransferCargo and used again by the
    /// timer refresh, the escort check and the merc range check.
    /// </summary>
    public GameObject CARGO_gameobject;

    /// <summary>
    /// Counts scaled game time toward a refresh every 3 seconds; when docked it is only advanced
    /// while it equals exactly 4.
    /// </summary>
    public float update_timer;

    public RectTransform box_main_rect;

    public Vector2 mouse_position_drag;
    public Vector2 mouse_start_drag;
    public Vector2 rect_start_drag;
    public Vector2 rect_start_anchor;
    public Vector2 rect_offset;

    public Image MAIN_image_header;
    public Image MAIN_image_background;

    /// <summary>
    /// Signature of the last inventory drawn: the sum of qty plus id over all non-empty items, so
    /// the rows are rebuilt only when this sum changes.
    /// </summary>
    public int last_update_qty;
    public float max_cargo_space;
    public float used_cargo_space;
    private float npc_distance;

    void Start()
    {
        PANEL_cargo = GameObject.Find("panel_SHIP_CARGO");
    }

    void LateUpdate () {

        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        // No refresh at all while the quantity drag box is open, so rows are not destroyed under
        // an ongoing quantity choice.
        if (!MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.activeSelf)
        {
            // Undocked, the timer always runs. Docked, it only passes this test when something
            // sets update_timer to 4; that gives one refresh (4 plus delta is over 3, then reset
            // to 0), and after that the 0 no longer equals 4.
            if (((GlobalVars.PLAYER_isdocked) && (update_timer == 4.0f)) || (!GlobalVars.PLAYER_isdocked))
            {
                // Holding the left mouse button pauses the countdown, so the rows are not rebuilt
                // mid-drag.
                if (!Input.GetMouseButton(0))
                {
                    update_timer += (Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
                }
                if (update_timer > 3.0f)
                {
                    update_timer = 0f;
                    updateTransferCargo(CARGO_gameobject);
                }
            }
        }

        // SHUTDOWN
        if (CARGO_gameobject != null && CARGO_gameobject.tag == "NPC_SHIP" && CARGO_gameobject.GetComponent<NPC_SHIP>().MISSION_npc)
        {
            var PANEL_notify_script = PANEL_notify.GO.GetComponent<PANEL_notify>();
            PANEL_notify_script.addNotify("escort_ship.png", "Cannot access escort cargo", "The escort will not permit you to access the cargo bay of their ship.");
            this.gameObject.SetActive(false);
        }
    }

    public void updateTransferCargoLite ()
    {
        updateTransferCargo(CARGO_gameobject);
    }

    /// <summary>
    /// A null target closes the panel through MAIN_gui and returns. Otherwise the self-destruct
    /// button shows only for a CRATE, and the tag picks which inventory is read: lockboxes use the
    /// CRATE component like crates. i counts rows built for the "item(s)" text.
    /// </summary>
    public void updateTransferCargo (GameObject CARGO)
    {
        var i = 0;
        var qty = 0;

        if (CARGO == null)
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().btn_close_transfer_panel();
            return;
        }

        if (CARGO != null)
        {
            if (CARGO.tag == "CRATE")
            {
                btn_self_destruct.SetActive(true);
            }
            if (CARGO.tag == "LOCKBOX")
            {
                btn_self_destruct.SetActive(false);
            }
            if (CARGO.tag == "NPC_SHIP")
            {
                btn_self_destruct.SetActive(false);
            }
        }

        if (CARGO != null)
        {
            if (CARGO.tag == "CRATE" || CARGO.tag == "LOCKBOX")
            {
                CARGO_gameobject = CARGO;
                max_cargo_space = CARGO.GetComponent<CRATE>().CRATE_max_capacity;
                used_cargo_space = 0f;

                // Example: items (id 3, qty 5) and (id 7, qty 2) give 8 + 9 = 17. Empty stacks add
                // nothing, so emptying one drops its term.
                foreach (DATABASE_ITEM ITEM in CARGO.GetComponent<CRATE>().CRATE_inventory)
                {
                    if (ITEM.DBqty > 0)
                    {
                        qty = qty + ITEM.DBqty + ITEM.DBid;
                    }
                }
                if (qty != last_update_qty)
                {
                    last_update_qty = qty;
                    foreach (Transform child in list_transfer_content_box.transform)
                    {
                        Destroy(child.gameObject);
                    }
                } else {
                    // Unchanged signature: it returns before the capacity text and
                    // CRATE_used_space are rewritten, so both keep their last values.
                    return;
                }
                // Each row carries the item data, a link back to the source object and the
                // location string "CRATE", which the row script gets for lockboxes too.
                foreach (DATABASE_ITEM ITEM in CARGO.GetComponent<CRATE>().CRATE_inventory)
                {
                    if (ITEM.DBqty > 0)
                    {
                        i++;
                        var list_item_var = Instantiate(list_transfer_item);
                        list_item_var.transform.SetParent(list_transfer_content_box.transform, false);
                        list_item_var.GetComponent<list_cargo_script>().CARGO_id = ITEM.DBid;
                        list_item_var.GetComponent<list_cargo_script>().CARGO_raw_data = ITEM.DBrawdata;
                        list_item_var.GetComponent<list_cargo_script>().CARGO_qty = ITEM.DBqty;
                        list_item_var.GetComponent<list_cargo_script>().mouse_over_item = this.PANEL_cargo.GetComponent<PANEL_cargo>().panel_ship_cargo_mouse_over;
                        list_item_var.GetComponent<list_cargo_script>().list_cargo_content_box = this.PANEL_cargo.GetComponent<PANEL_cargo>().list_transfer_content_box;
                        list_item_var.GetComponent<list_cargo_script>().CARGO_location = "CRATE";
                        list_item_var.GetComponent<list_cargo_script>().CARGO_gameobject = CARGO;
                        // Space used is size times quantity per stack; for example, 3 units of
                        // size 4 add 12.
                        used_cargo_space = used_cargo_space + (ITEM.DBsize * ITEM.DBqty);
                    }
                }
                TXT_transfer_cargo_count.text = "Capacity: " + used_cargo_space.ToString("F0") + " of " + max_cargo_space.ToString("F0") + " / " + i.ToString() + " item(s)";

                // Writes the total back onto the crate, so the crate's own used-space field
                // matches what the panel shows.
                CARGO.GetComponent<CRATE>().CRATE_used_space = used_cargo_space;
            }
        }

        // NPC ships are handled in the same way, except for per-item locks and no write-back of
        // used space.
        if (CARGO != null && CARGO.tag == "NPC_SHIP")
        {
            CARGO_gameobject = CARGO;
            max_cargo_space = CARGO.GetComponent<NPC_SHIP>().SHIP_max_cargo;
            used_cargo_space = 0f;
            foreach (DATABASE_ITEM ITEM in CARGO.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
            {
                if (ITEM.DBqty > 0)
                {
                    qty = qty + ITEM.DBqty + ITEM.DBid;
                }
            }
            if (qty != last_update_qty)
            {
                last_update_qty = qty;
                foreach (Transform child in list_transfer_content_box.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            else
            {
                return;
            }
            foreach (DATABASE_ITEM ITEM in CARGO.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
            {
                if (ITEM.DBqty > 0)
                {
                    i++;
                    var list_item_var = Instantiate(list_transfer_item);
                    list_item_var.transform.SetParent(list_transfer_content_box.transform, false);
                    list_item_var.GetComponent<list_cargo_script>().CARGO_id = ITEM.DBid;
                    list_item_var.GetComponent<list_cargo_script>().CARGO_raw_data = ITEM.DBrawdata;
                    list_item_var.GetComponent<list_cargo_script>().CARGO_qty = ITEM.DBqty;
                    list_item_var.GetComponent<list_cargo_script>().mouse_over_item = this.PANEL_cargo.GetComponent<PANEL_cargo>().panel_ship_cargo_mouse_over;
                    list_item_var.GetComponent<list_cargo_script>().list_cargo_content_box = this.PANEL_cargo.GetComponent<PANEL_cargo>().list_transfer_content_box;
                    list_item_var.GetComponent<list_cargo_script>().CARGO_location = "NPC_SHIP";
                    list_item_var.GetComponent<list_cargo_script>().CARGO_gameobject = CARGO;
                    used_cargo_space = used_cargo_space + (ITEM.DBsize * ITEM.DBqty);
                    // Loyalty below 0.11 keeps a locked item locked and shows the lock overlay on
                    // its row. At 0.11 or more, the lock flag on the inventory item itself is
                    // cleared, so it stays unlocked on later refreshes too.
                    if (ITEM.DBis_locked && CARGO.GetComponent<NPC_SHIP>().SHIP_loyalty < 0.11f)
                    {
                        list_item_var.GetComponent<list_cargo_script>().CARGO_locked.SetActive(true);
                    }
                    else
                    {
                        if (ITEM.DBis_locked && CARGO.GetComponent<NPC_SHIP>().SHIP_loyalty >= 0.11f)
                        {
                            ITEM.DBis_locked = false;
                            list_item_var.GetComponent<list_cargo_script>().CARGO_locked.SetActive(false);
                        }
                    }
                }
            }
            TXT_transfer_cargo_count.text = "Capacity: " + used_cargo_space.ToString("F0") + " of " + max_cargo_space.ToString("F0") + " / " + i.ToString() + " item(s)";
        }
    }

    /// <summary>
    /// Empties the target into the player ship. Crates and lockboxes do the whole job in
    /// CRATE.removeAllCargo. For NPC ships each unlocked stack moves whole or not at all.
    /// </summary>
    public void transferAllCargoToShip()
    {
        var CARGO = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;

        if (CARGO != null)
        {
            if (CARGO.tag == "CRATE" || CARGO.tag == "LOCKBOX")
            {
                CARGO.GetComponent<CRATE>().removeAllCargo(GlobalGUIVars.SHIP_gameobject);
            }
        }

        if (CARGO != null && CARGO.tag == "NPC_SHIP")
        {
            // The range check uses CARGO_gameobject, the object last listed, and not the CARGO
            // target read above. It applies only to mercenaries and aborts the whole transfer
            // beyond 500 units.
            if (CARGO_gameobject.GetComponent<NPC_SHIP>().SHIP_is_merc)
            {
                npc_distance = Vector3.Distance(CARGO_gameobject.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position);
                if (npc_distance > 500f)
                {
                    PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("out_of_range.png", "Cargo out of range", "The cargo bay your are currently trying to access is too far away from your ship. Fly within 500 meters and try again.");
                    return;
                }
            }
            foreach (DATABASE_ITEM ITEM in CARGO.GetComponent<NPC_SHIP>().NPC_cargo_inventory)
            {
                if (!ITEM.DBis_locked)
                {
                    // Size comes from the global item database by id, not from the inventory
                    // entry.
                    var ITEM_SIZE = GlobalDatabase.DBITEMS[ITEM.DBid].DBsize * ITEM.DBqty;
                    // Free space is read again for each stack. Example: max 100, used 80 gives 20,
                    // so a stack of 3 size-5 items (15) moves, and a single size-25 item is
                    // skipped rather than split.
                    var CARGO_AVAIL = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
                    if (ITEM_SIZE <= CARGO_AVAIL && ITEM.DBqty > 0)
                    {
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(ITEM.DBid, ITEM.DBqty);
                        CARGO.GetComponent<NPC_SHIP>().addToShipCargo(ITEM.DBid, -ITEM.DBqty);
                    }
                }
            }
            // Redraws the list from the target now that stacks have moved.
            updateTransferCargo(CARGO);
        }
    }

    public void crateSelfDestruct()
    {
        var CARGO = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
        if (CARGO != null && CARGO.tag == "CRATE")
        {
            // Only the CRATE tag qualifies, so lockboxes cannot be destroyed here; the crate's
            // lifetime is set to 0.1 instead of destroying it directly.
            CARGO.GetComponent<CRATE>().CRATE_lifetime = 0.1f;
        }
    }

    /// <summary>
    /// Stores the gap between the panel and the mouse so dragBox keeps the grab point under the
    /// cursor. The worldPositionStays flag keeps the panel where it is on screen while it leaves
    /// panel_SHIP_CARGO for that panel's parent. The high sibling index moves it to the end of the
    /// sibling order, so it draws above earlier siblings.
    /// </summary>
    public void starDrag()
    {
        var mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        rect_offset = new Vector2(this.transform.position.x, this.transform.position.y);
        rect_offset -= mPos;

        if (this.transform.parent.name == "panel_SHIP_CARGO")
        {
            box_main_rect.ForceUpdateRectTransforms();
            this.transform.SetParent(this.transform.parent.parent.transform, true);
        }

        this.transform.SetSiblingIndex(100);
    }

    public void dragBox()
    {
        var mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Example: panel at (400,300) grabbed at (420,310) gives offset (-20,-10); moving the
        // mouse to (500,350) puts the panel at (480,340).
        this.transform.position = mPos + rect_offset;
    }

    public void startDragResize()
    {
        // Y is flipped so that dragging down gives a positive change, which grows the height in
        // dragResize.
        mouse_start_drag = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        rect_start_drag = new Vector2(box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
        rect_start_anchor = box_main_rect.anchoredPosition;
    }

    public void dragResize()
    {
        var MAIN_CANVAS = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution;
        var mouseIMG = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        // Converts screen pixels to canvas reference units. Example: reference width 1920 on a
        // 960-wide screen gives 2, so a 50 px drag adds 100 to the width.
        float multiplier = (float)MAIN_CANVAS.x / (float)Screen.width;
        mouse_position_drag = (mouseIMG - mouse_start_drag);
        mouse_position_drag *= multiplier;

        Vector2 sizeDelta = new Vector2(rect_start_drag.x + mouse_position_drag.x, rect_start_drag.y + mouse_position_drag.y);
        // Width stays within 300..1000 and height within 140..1000.
        if (sizeDelta.x < 300.0f)
        {
            sizeDelta.x = 300.0f;
        }
        if (sizeDelta.x > 1000.0f)
        {
            sizeDelta.x = 1000.0f;
        }
        if (sizeDelta.y < 140.0f)
        {
            sizeDelta.y = 140.0f;
        }
        if (sizeDelta.y > 1000.0f)
        {
            sizeDelta.y = 1000.0f;
        }
        Vector2 deltaChange = box_main_rect.sizeDelta - sizeDelta;

        box_main_rect.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y);
        box_main_rect.ForceUpdateRectTransforms();

        // Moves the rect by half the size change: x by minus delta over 2 and y by plus delta over
        // 2. With a centred pivot this keeps the top-left corner still. Example: width 400 to 500
        // gives deltaChange.x = -100, so x moves +50.
        box_main_rect.anchoredPosition = new Vector2(box_main_rect.anchoredPosition.x - (deltaChange.x / 2f), box_main_rect.anchoredPosition.y - (deltaChange.y / 2f) * -1f);
    }

    /// <summary>
    /// Repeats the reparent of starDrag for the case where the panel is still under
    /// panel_SHIP_CARGO when dropped, then keeps it last in sibling order.
    /// </summary>
    public void dragDrop()
    {
        if (this.transform.parent.name == "panel_SHIP_CARGO")
        {
            box_main_rect.ForceUpdateRectTransforms();
            this.transform.SetParent(this.transform.parent.parent.transform, true);
            this.transform.SetSiblingIndex(100);
        }

        this.transform.SetSiblingIndex(100);
    }

}
