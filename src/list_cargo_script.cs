/*
 * Drives one entry in the game's cargo lists. It turns a semicolon-separated item record into
 * display fields and icons, and turns clicks, drags and releases into transfers between the ship,
 * station storage, cargo storage, crates, NPC ships, the refinery, fabricator, market, garage and
 * structure panels. CARGO_location names the container the entry belongs to. At release time, that
 * value and the UI panel under the pointer pick the transfer branch in doReleaseCargoItem. Entries
 * share selection state through the "cargo_item" tag, and several methods scan every tagged object
 * to clear or gather selections. dragCargoItem fixes drag_qty and spawns the floating copy, then
 * releaseCargoItem decides whether to show the quantity box, release every selected entry, or
 * release only this one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start tags each instance "cargo_item", and that tag is how releaseCargoItem, dragCargoItem and
/// useItem reach every other entry's selection flags.
/// </summary>
public class list_cargo_script : MonoBehaviour {

	/// <summary>
	/// Start overwrites this with the object named "panel_SHIP_CARGO", and some cargo-storage
	/// branches overwrite it with MAIN_gui's panel_ship_cargo. The drag copy is parented under this
	/// panel's parent.
	/// </summary>
	public GameObject PANEL_cargo;
	/// <summary>
	/// This and the panel fields below it are mostly fetched again by name or from MAIN_gui right
	/// before use, so values assigned in the inspector are replaced at run time.
	/// </summary>
	public GameObject PANEL_transfer_cargo;
	public GameObject PANEL_refinery;
	public GameObject PANEL_market;
	public GameObject PANEL_garage;
	public GameObject PANEL_storage;
	public GameObject PANEL_crate;
	public GameObject PANEL_fabricator;
	public GameObject PANEL_structure;
	public GameObject CARGO_locked;
	/// <summary>
	/// The prefab cloned when a drag starts. It must carry a drag_cargo_script, because
	/// dragCargoItem writes the name, quantity, icon and back-reference into it.
	/// </summary>
	public GameObject CARGO_drag_object;
	/// <summary>
	/// The live floating copy for the current drag. Every completed release path destroys it, and
	/// so does cancelDragItem. The null checks cover releases where no drag was ever started.
	/// </summary>
	public GameObject cargo_drag_item;
	/// <summary>
	/// The other party in a transfer, such as a crate or NPC ship. Most transfer branches refresh
	/// it from the ship's SHIP_transfer_cargo_target. The right-click crate path and the NPC range
	/// check use whatever value it already holds.
	/// </summary>
	public GameObject CARGO_gameobject;
	/// <summary>
	/// The shared tooltip object. mouseRollOver fills and shows it, and mouseRollOut hides it.
	/// </summary>
	public GameObject mouse_over_item;
	/// <summary>
	/// The scrolled list container that mouseScroll moves. In MARKET mode it is replaced by this
	/// entry's parent on every scroll.
	/// </summary>
	public GameObject list_cargo_content_box;
	/// <summary>
	/// The "use" button shown by a left click on a usable support item while in space.
	/// mouseRollOutUse hides it.
	/// </summary>
	public GameObject CARGO_use_item;
	/// <summary>
	/// CARGO_category through CARGO_level, plus CARGO_description, are filled by Start from
	/// CARGO_raw_data.
	/// </summary>
	public string CARGO_category;
	public int CARGO_id;
	/// <summary>
	/// A semicolon-separated item record. It must be assigned before Start runs, and useItem splits
	/// it again to read the effect fields.
	/// </summary>
	public string CARGO_raw_data;
	public string CARGO_name;
	public string CARGO_type;
	public string CARGO_class;
	public string CARGO_subclass;
	public string CARGO_icon_filename;
	public string CARGO_icon_state_filename;
	public float CARGO_size;
	public float CARGO_baseprice;
	public float CARGO_marketprice;
	public int CARGO_prefab_id;
	/// <summary>
	/// Not read from CARGO_raw_data. The value present when Start runs is what gets displayed, and
	/// updateCargoQty redraws it after it changes.
	/// </summary>
	public int CARGO_qty;
	public int CARGO_level;
	public string CARGO_description;
	public RawImage CARGO_img_icon;
	public RawImage CARGO_img_state;
	public GameObject CARGO_select;
	public Image MAIN_image_select;
	/// <summary>
	/// The container code. The values compared in this class are SHIP, CARGOSTORAGE, STORAGE,
	/// NPC_SHIP, CRATE, REFINERY, FABRICATOR, STRUCTURE and CANTUSE. CANTUSE makes clicks, drags,
	/// releases and scrolling return early.
	/// </summary>
	public string CARGO_location;
	/// <summary>
	/// Only the value "MARKET" is checked, in mouseScroll.
	/// </summary>
	public string CARGO_special_mode;
	public LayerMask UIlayer;
	/// <summary>
	/// Set by mouseRollOver and cleared by mouseRollOut. While it is true, dragCargoItem does not
	/// start a drag.
	/// </summary>
	public bool cargo_is_moused_over = false;
	/// <summary>
	/// Set on the first dragCargoItem call of a drag and cleared on release or cancel. In
	/// releaseCargoItem it tells a plain click apart from a finished drag.
	/// </summary>
	public bool cargo_is_dragging = false;
	/// <summary>
	/// Per-entry selection flag. It is toggled by Shift/Ctrl releases, made exclusive by plain
	/// clicks, and read by the drag label, multi-release and multi-sell logic.
	/// </summary>
	public bool cargo_is_selected = false;
	/// <summary>
	/// The quantity a release moves. dragCargoItem sets it from the modifier keys, a
	/// multi-selection release resets it to the full stack, and the space checks in
	/// doReleaseCargoItem can shrink it permanently.
	/// </summary>
	public int drag_qty;
	public Text qty_txt;
	/// <summary>
	/// The texture loaded for the item icon. After a successful load it is stored in GlobalDatabase
	/// and shared by every entry with the same item id.
	/// </summary>
	public Texture2D imgtex;
	/// <summary>
	/// The texture for the state icon. It is never shared; each entry loads its own copy.
	/// </summary>
	public Texture2D imgtex_2;

	void Start () {

		// Cached so releaseCargoItem can recolour the selection highlight.
		MAIN_image_select = CARGO_select.GetComponent<Image>();
		this.gameObject.tag = "cargo_item";
		PANEL_cargo = GameObject.Find ("panel_SHIP_CARGO");
		// Field layout used here: 0 category, 1 id, 2 name, 3 type, 4 class, 5 subclass, 6 icon
		// file, 7 size, 8 base price, 9 prefab id, 10 level, 22 description. A record with fewer
		// than 23 fields throws at the index 22 read. int.Parse and float.Parse throw on
		// non-numeric text, and float.Parse follows the current culture's decimal separator.
		string[] DBITEM_RAW = CARGO_raw_data.Split(';');
		CARGO_category = DBITEM_RAW[0];
		CARGO_id = int.Parse(DBITEM_RAW[1]);
		CARGO_name = DBITEM_RAW[2];
		CARGO_type = DBITEM_RAW[3];
		CARGO_class = DBITEM_RAW[4];
		CARGO_subclass = DBITEM_RAW[5];
		CARGO_icon_filename = DBITEM_RAW[6];
		// The state icon name comes from the item's DBspecial entry in GlobalDatabase, not from
		// the record. It is lower-cased, so a value of "Default" gives "item_special_default.png".
		CARGO_icon_state_filename = "item_special_"+GlobalDatabase.DBITEMS[CARGO_id].DBspecial.ToLower()+".png";
		// Any special value other than exactly "default" wraps the name in rich-text italic tags.
		// Those tags then travel into the drag label, tooltip, sell windows and notifications.
		if(GlobalDatabase.DBITEMS[CARGO_id].DBspecial!="default") {
			CARGO_name = "<i>"+CARGO_name+"</i>";
		}
		CARGO_size = float.Parse(DBITEM_RAW[7]);
		CARGO_baseprice = float.Parse(DBITEM_RAW[8]);
		CARGO_prefab_id = int.Parse(DBITEM_RAW[9]);
		CARGO_level = int.Parse(DBITEM_RAW[10]);
		CARGO_description = DBITEM_RAW[22];
		// The icon file name passed here is GlobalDatabase's DBimage, not field 6 of the record.
		// Field 6 is only used again as the notification icon in useItem.
		loadIcon(CARGO_id, GlobalDatabase.DBITEMS[CARGO_id].DBimage, CARGO_img_icon);
		loadIconState();
		transform.Find("txt_name").gameObject.GetComponent<Text>().text = CARGO_name;
		GameObject CARGO_qty_go = transform.Find("txt_qty").gameObject;
		qty_txt = CARGO_qty_go.GetComponent<Text>();
		qty_txt.text = CARGO_qty.ToString();
		// Both flags are cleared so a freshly created entry never starts out mid-drag or hovered.
		cargo_is_dragging = false;
		cargo_is_moused_over = false;
	}

	/// <summary>
	/// Caches icons per item id. The first entry that finds the file under MOD/items reads it,
	/// loads it into a new texture and stores that texture in GlobalDatabase.DBITEMS[tmp_id]. Later
	/// entries for the same id reuse it without reading the disk. If the file is missing, nothing
	/// is cached and icon_image keeps its current texture, so the next entry for that id tries the
	/// disk again. LoadImage resizes the 512x512 texture to the image's real size.
	/// </summary>
	public void loadIcon(int tmp_id, string icon_filename, RawImage icon_image) {
		if(GlobalDatabase.DBITEMS[tmp_id].DBimage_texture != null) {
			icon_image.texture = GlobalDatabase.DBITEMS[tmp_id].DBimage_texture;
		} else {
			string icon_path = Application.dataPath+"/MOD/items/"+icon_filename;
			imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false);
			if (File.Exists (icon_path) ) {
				byte[] icon_filedata = File.ReadAllBytes(icon_path);
				imgtex.LoadImage (icon_filedata);
				GlobalDatabase.DBITEMS[tmp_id].DBimage_texture = imgtex;
				icon_image.texture = GlobalDatabase.DBITEMS[tmp_id].DBimage_texture;
			}
		}
	}

	/// <summary>
	/// Unlike loadIcon, this reads from MOD/objects and never caches, so every entry reads its own
	/// state icon from disk. If the file is missing, CARGO_img_state keeps its current texture.
	/// </summary>
	public void loadIconState() {
		string icon_state_path = Application.dataPath+"/MOD/objects/"+CARGO_icon_state_filename;
		imgtex_2 = new Texture2D(512, 512, TextureFormat.RGBA32, false);
		if (File.Exists (icon_state_path) ) {
			byte[] icon_filedata = File.ReadAllBytes(icon_state_path);
			imgtex_2.LoadImage (icon_filedata);
			CARGO_img_state.texture = imgtex_2;
		}
	}

	/// <summary>
	/// Click handler. Entries in CANTUSE or NPC_SHIP ignore clicks, so a right click cannot pull
	/// stock out of an NPC ship. Refinery and fabricator entries ignore clicks while their panel is
	/// hidden. A right click in the other locations moves the whole stack (CARGO_qty) back toward
	/// the ship, not drag_qty.
	/// </summary>
	public void clickCargoItemButton() {

		if(CARGO_location=="CANTUSE" || CARGO_location=="NPC_SHIP") {
			return;
		}
		if(CARGO_location=="REFINERY") {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(PANEL_refinery!=null) {
				// An alpha of exactly 0 counts as hidden. If the panel is not found at all, the
				// click goes ahead.
				if(PANEL_refinery.GetComponent<CanvasGroup>().alpha==0) {
					return;
				}
			}
		}
		if(CARGO_location=="FABRICATOR") {
			PANEL_fabricator = GameObject.Find ("panel_fabricator");
			if(PANEL_fabricator!=null) {
				if(PANEL_fabricator.GetComponent<CanvasGroup>().alpha==0) {
					return;
				}
			}
		}
		// GetMouseButtonDown is true only in the frame the button went down, so these mouse checks
		// only take effect when the handler runs in that same frame. The use button appears only
		// in space, for an unmodified left click.
		if(!GlobalVars.PLAYER_isdocked && Input.GetMouseButtonDown(0) && CARGO_location=="SHIP" && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl) && CARGO_type=="Support" && CARGO_class=="Usable") {
			CARGO_use_item.SetActive(true);
		}
		// Unlike the left-click path, a right click uses the item immediately and does not check
		// whether the ship is docked.
		if(Input.GetMouseButtonDown(1) && CARGO_location=="SHIP" && CARGO_type=="Support" && CARGO_class=="Usable") {
			this.useItem();
		}
		// Sends the whole stack from the crate to the player's ship. CARGO_gameobject must already
		// point at the crate, because this path does not refresh it.
		if(Input.GetMouseButtonDown(1) && CARGO_location=="CRATE" && CARGO_gameobject!=null) {
			CARGO_gameobject.GetComponent<CRATE>().removeCargo(CARGO_id, CARGO_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
		}
		if(Input.GetMouseButtonDown(1) && CARGO_location=="REFINERY") {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			// While the refinery runs, nothing moves and a message box explains why. The same text
			// appears in several later branches.
			if(!(PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active)) {
				PANEL_refinery.GetComponent<PANEL_refinery>().removeCargo(CARGO_id, CARGO_qty, this.gameObject, "SHIP");
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		if(Input.GetMouseButtonDown(1) && CARGO_location=="STORAGE") {
			PANEL_storage = GameObject.Find ("panel_storage");
			// Storage and structure receive the ship GameObject as the destination, while the
			// refinery and fabricator receive the string "SHIP".
			PANEL_storage.GetComponent<PANEL_storage>().removeCargo(CARGO_id, CARGO_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
		}
		if(Input.GetMouseButtonDown(1) && CARGO_location=="FABRICATOR") {
			PANEL_fabricator = GameObject.Find ("panel_fabricator");
			PANEL_fabricator.GetComponent<PANEL_fabricator>().removeCargo(CARGO_id, CARGO_qty, this.gameObject, "SHIP");
		}
		if(Input.GetMouseButtonDown(1) && CARGO_location=="STRUCTURE") {
			PANEL_structure = GameObject.Find ("panel_STRUCTURE");
			PANEL_structure.GetComponent<PANEL_structure>().removeCargo(CARGO_id, CARGO_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
		}
	}

	/// <summary>
	/// Splits the record again and dispatches on field 11, using field 13 as the amount and field
	/// 14 for structures. The Shield, Armor, Energy and LifeSupport cases add the amount to the
	/// matching ship stat and remove one unit, and the AOE case spawns the usable prefab at the
	/// ship and removes one unit. Only those five cases raise the success notification. Drone,
	/// Structure and Skillpoints give their own feedback. Whatever the outcome, every selection is
	/// cleared and the tooltip hidden at the end.
	/// </summary>
	public void useItem() {
		string[] DBITEM_RAW = CARGO_raw_data.Split(';');
		bool use_item_success = false;
		// For example, field 13 = "50" raises SHIP_shield by 50. No upper limit is applied here.
		if(DBITEM_RAW[11]=="Shield") {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_shield += float.Parse(DBITEM_RAW[13]);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			use_item_success = true;
		}
		if(DBITEM_RAW[11]=="Armor") {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_armor += float.Parse(DBITEM_RAW[13]);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			use_item_success = true;
		}
		if(DBITEM_RAW[11]=="Energy") {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_energy += float.Parse(DBITEM_RAW[13]);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			use_item_success = true;
		}
		if(DBITEM_RAW[11]=="LifeSupport") {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_lifesupport += float.Parse(DBITEM_RAW[13]);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			use_item_success = true;
		}
		if(DBITEM_RAW[11]=="AOE") {
			// The prefab is chosen by CARGO_prefab_id as an index into GlobalPrefabs.ITEM_usable,
			// and it must carry AOE_bomb. The full record is handed to the bomb.
			GameObject item_object = (GameObject) Instantiate (GlobalPrefabs.ITEM_usable[CARGO_prefab_id]);
			item_object.GetComponent<AOE_bomb>().item_raw_data = CARGO_raw_data;
			item_object.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			use_item_success = true;
		}
		if(use_item_success==true) {
			// The notification icon is record field 6, and the name may still carry the italic
			// tags added in Start.
			PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify(DBITEM_RAW[6], "Used the "+CARGO_name, "You have used the "+CARGO_name+" item. It's effects have been deployed.");
		}
		// Drones are handed to launchDrone along with the full record. No cargo unit is removed in
		// this method.
		if(DBITEM_RAW[11]=="Drone") {
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().launchDrone(CARGO_id, 0, 0, false, CARGO_raw_data, "launch");
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
		}
		// A structure is only staged here. The message box keeps field 14 and the item id as its
		// two values for whatever handles confirmation. The box is not rebuilt if it is already in
		// STRUCTURE mode, so using the item again does not reset a pending prompt. No cargo is
		// removed here.
		if(DBITEM_RAW[11]=="Structure") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			if(msgbox_go!=null) {
				if(msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_mode!="STRUCTURE") {
					msgbox_go.SetActive(true);
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Deploy Construction Platform?";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You are attempting to deploy this construction platform into space. Are you sure you want to continue, this process cannot be undone.";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "platform.png";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_mode = "STRUCTURE";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_value_1 = DBITEM_RAW[14];
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_value_2 = CARGO_id.ToString();
					msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
				}
			}
		}
		// Field 13 must be an integer here, or int.Parse throws before any points are added. One
		// unit is consumed. MSGBOX_mode is reset to "" so the box no longer counts as a structure
		// prompt.
		if(DBITEM_RAW[11]=="Skillpoints") {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(17);
			GlobalVars.PLAYER_skill_points += int.Parse(DBITEM_RAW[13]);
			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
			GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
			if(msgbox_go!=null) {
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Skill Points Acquired.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Your pilot has been injected with "+DBITEM_RAW[13]+" skill point(s). This skill book will be destroyed and removed from your cargo.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "sp_adjusted.png";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_mode = "";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}

		// Deselects every list entry, including entries in other lists, so after using an item
		// nothing stays highlighted.
		GameObject[] cargo_items = GameObject.FindGameObjectsWithTag("cargo_item");
		foreach(GameObject item in cargo_items) {
			item.GetComponent<list_cargo_script>().cargo_is_selected = false;
			item.GetComponent<list_cargo_script>().CARGO_select.SetActive(false);
		}
		mouseRollOut();
	}

	/// <summary>
	/// The first call creates the floating copy and fixes drag_qty. Every later call while
	/// cargo_is_dragging is true only moves the copy to the pointer.
	/// </summary>
	public void dragCargoItem() {

		// Any quantity box left open by an earlier Alt-release is closed as soon as a drag event
		// arrives.
		MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.SetActive(false);
		if(CARGO_location=="CANTUSE") {
			return;
		}
		if(CARGO_location=="REFINERY") {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(PANEL_refinery!=null) {
				if(PANEL_refinery.GetComponent<CanvasGroup>().alpha==0) {
					return;
				}
			}
		}
		if(CARGO_location=="FABRICATOR") {
			PANEL_fabricator = GameObject.Find ("panel_fabricator");
			if(PANEL_fabricator!=null) {
				if(PANEL_fabricator.GetComponent<CanvasGroup>().alpha==0) {
					return;
				}
			}
		}
		Vector2 mouse_position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		// No drag is created while the pointer still counts as over the entry. mouseRollOut has to
		// clear cargo_is_moused_over first.
		if(!cargo_is_moused_over) {
			if(!cargo_is_dragging) {
				cargo_is_dragging = true;
				if(Input.GetKey(KeyCode.LeftShift)) {
					// Shift drags half the stack, using integer division before rounding, so 7
					// gives 3. A stack of 1 gives 0, which the clamp raises to 1. The upper bound
					// is 1,000,000.
					drag_qty = Mathf.RoundToInt(CARGO_qty/2);
					drag_qty = Mathf.Clamp(drag_qty, 1, 1000000);
				}
				else if(Input.GetKey(KeyCode.LeftControl)) {
					drag_qty = 1;
				}
				else {
					drag_qty = CARGO_qty;
				}
				GameObject drag_item = Instantiate (CARGO_drag_object, mouse_position, Quaternion.identity) as GameObject;
				drag_item.transform.SetParent(PANEL_cargo.transform.parent, false);
				cargo_drag_item = drag_item;
				cargo_drag_item.GetComponent<drag_cargo_script>().CARGO_raw_data = CARGO_raw_data;
				cargo_drag_item.GetComponent<drag_cargo_script>().txt_name.text = CARGO_name;
				cargo_drag_item.GetComponent<drag_cargo_script>().txt_qty.text = drag_qty.ToString();
				cargo_drag_item.GetComponent<drag_cargo_script>().img_icon.texture = CARGO_img_icon.texture;
				// The back-reference lets the drag copy reach this entry.
				cargo_drag_item.GetComponent<drag_cargo_script>().item = this.gameObject;
				MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_is_dragging_item = true;
				// With more than one entry selected, only the label changes. For selected stacks
				// of 5, 2 and 10 it reads "Multiple Items (x3)" with quantity 17, while drag_qty
				// still holds this entry's own amount. This entry counts only if it is itself
				// selected.
				GameObject[] cargo_items = GameObject.FindGameObjectsWithTag("cargo_item");
				int cargo_items_count = 0;
				int cargo_items_qty = 0;
				foreach(GameObject item in cargo_items) {
					if(item.GetComponent<list_cargo_script>().cargo_is_selected==true) {
						cargo_items_count = cargo_items_count + 1;
						cargo_items_qty = cargo_items_qty + item.GetComponent<list_cargo_script>().CARGO_qty;
					}
				}
				if(cargo_items_count>1) {
					cargo_drag_item.GetComponent<drag_cargo_script>().txt_name.text = "Multiple Items (x"+cargo_items_count.ToString()+")";
					cargo_drag_item.GetComponent<drag_cargo_script>().txt_qty.text = cargo_items_qty.ToString();
				}
			}
		}
		if(cargo_is_dragging) {
			cargo_drag_item.transform.position = mouse_position;
		}
	}

	/// <summary>
	/// Release handler. It clears MAIN_gui's global dragging flag first, updates the selection, and
	/// then picks one of three outcomes: a multi-selection release, the Alt quantity box, or a
	/// single doReleaseCargoItem call with mode "".
	/// </summary>
	public void releaseCargoItem() {
		MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_is_dragging_item = false;
		if(CARGO_location=="CANTUSE") {
			return;
		}
		// Shift or Ctrl toggles this entry's selection, so Ctrl-clicking the same entry twice
		// leaves it unselected.
		if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.LeftControl)) {
			if(cargo_is_selected == false) {
				cargo_is_selected = true;
			} else {
				cargo_is_selected = false;
			}
		} else if (!cargo_is_dragging){
			GameObject[] cargo_items_all = GameObject.FindGameObjectsWithTag("cargo_item");
			foreach(GameObject item in cargo_items_all) {
				item.GetComponent<list_cargo_script>().cargo_is_selected = false;
				item.GetComponent<list_cargo_script>().CARGO_select.SetActive(false);
			}
			cargo_is_selected = true;
		}
		// The highlight colour is read from the current UI options on every release, so a colour
		// change applies on the next click.
		MAIN_image_select.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		CARGO_select.SetActive(cargo_is_selected);
		bool cargo_items_count_main = false;
		List<GameObject> cargo_items_selected = new List<GameObject>();
		cargo_items_selected.Clear();
		GameObject[] cargo_items = GameObject.FindGameObjectsWithTag("cargo_item");
		foreach(GameObject item in cargo_items) {
			if(item!=null) {
				if (item.GetComponent<list_cargo_script>().cargo_is_selected==true) {
					cargo_items_selected.Add(item);
					if(item==this.gameObject) {
						cargo_items_count_main = true;
					}
				}
			}
		}
		// This branch runs when this entry is among several selected ones and no modifier is held.
		// It walks the selection backwards and sets each entry's drag_qty to its full CARGO_qty.
		// Over the market panel (10), only this entry is released, and the market branch there
		// opens one multi-sell window for the whole selection. Otherwise every entry is released.
		// With three entries, indices 2 and 1 skip the storage refresh and index 0 passes "", so
		// the storage list redraws once at the end.
		if(cargo_items_count_main==true && cargo_items_selected.Count>1 && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl)) {
			for(int i = (cargo_items_selected.Count-1); i >= 0; i--) {
				GameObject item = cargo_items_selected[i];
				item.GetComponent<list_cargo_script>().drag_qty = item.GetComponent<list_cargo_script>().CARGO_qty;
				if (MAIN_gui.checkMouseOverUIPanel(10)) {
					if(item==this.gameObject) {
						item.GetComponent<list_cargo_script>().doReleaseCargoItem("");
						return;
					}
				} else							
				{					
					if(i>0) {
						item.GetComponent<list_cargo_script>().doReleaseCargoItem("no refresh updateStorage");
					} else {
						item.GetComponent<list_cargo_script>().doReleaseCargoItem("");
					}
				}
			}
			return;
		}
		// Alt without Shift/Ctrl, and not over panel 19 or 11, opens the quantity box at the
		// pointer and links it to this entry. It then returns before any transfer, leaving
		// cargo_is_dragging and the drag copy as they are.
		if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) {
			if(!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl)) {
				if(!MAIN_gui.checkMouseOverUIPanel(19) && !MAIN_gui.checkMouseOverUIPanel(11)) {
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.transform.position = Input.mousePosition;
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.SetActive(true);
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.GetComponent<box_drag_qty>().list_cargo_item = this.gameObject;
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.GetComponent<box_drag_qty>().setSlider();
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.GetComponent<box_drag_qty>().item_name.text = CARGO_name;
					MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.GetComponent<box_drag_qty>().img_icon.texture = CARGO_img_icon.texture;
					return;
				}
			}
		}
		doReleaseCargoItem("");
	}

	/// <summary>
	/// Central transfer routine. The source is CARGO_location. The target is whichever numbered UI
	/// panel, or "cargo_storage"-tagged element, is under the pointer. Branches are tested in a
	/// fixed order. Those for crates, NPC ships and eject return after their own cleanup. The rest
	/// fall through, so one release may pass several tests before the shared cleanup at the end. A
	/// mode of "" lets branches refresh the station storage list, and any other text skips that
	/// refresh.
	/// </summary>
	public void doReleaseCargoItem(string mode) {
		if(CARGO_location=="CANTUSE") {
			return;
		}
		int check_qty = 0;
		// Set only by the docked life-support branches just below. Once it is true, almost every
		// later branch is skipped.
		bool MAIN_transfer_step_complete = false;
		// Set by the NPC transfer-window branches. The storage, structure and locker branches
		// further down require it to be false.
		bool MAIN_transfer_subfunction = false;
		float calc_size = 0;
		float calc_avail = 0;
		// While docked, dropping a non-usable support item on panel 19 feeds life support.
		if(GlobalVars.PLAYER_isdocked) {
			if (MAIN_gui.checkMouseOverUIPanel(19)) {
				if(CARGO_location=="SHIP") {
					if(CARGO_type=="Support" && CARGO_class!="Usable") {
						//transfer to life support
						MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_lifesupport.GetComponent<PANEL_lifesupport>().addToLifeSupport(CARGO_id);
						// Exactly one unit moves, whatever drag_qty is, so dropping a stack of 10
						// feeds 1 and leaves 9 in the hold.
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1);
						MAIN_transfer_step_complete = true;
						MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(4);
					}
				} else if(CARGO_location=="CARGOSTORAGE" && CARGO_type=="Support" && CARGO_class!="Usable") {
					//transfer to life support
					PANEL_cargo = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo;
					// Cargo storage likewise gives up one unit, tagged "STORAGE_to_LS".
					PANEL_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, 1, this.gameObject, "STORAGE_to_LS");
					MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_lifesupport.GetComponent<PANEL_lifesupport>().addToLifeSupport(CARGO_id);
					MAIN_transfer_step_complete = true;
					MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(4);
				}
			}
		}
		// Undocked, a ship item released anywhere except panels 5, 1 and 27 is ejected into space. The
		// whole stack (CARGO_qty) is dropped, not drag_qty, and this entry is destroyed.
		if(!GlobalVars.PLAYER_isdocked && CARGO_location=="SHIP") {
			if(!MAIN_gui.checkMouseOverUIPanel(5) && !MAIN_gui.checkMouseOverUIPanel(1) && !MAIN_gui.checkMouseOverUIPanel(27) && !MAIN_transfer_step_complete) {
				// Eject item into space
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().dropCargo(CARGO_id, CARGO_qty);
				mouse_over_item.SetActive(false);
				// Destroy is deferred to the end of the frame, so the message box, overlay refresh
				// and drag cleanup after it still run on this object.
				Destroy (this.gameObject);
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Cargo has been ejected into space.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "Your cargo has been ejected into space. If you want to recover this cargo, just open the Crate and drag the item back into your cargo.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "cargo_ejected.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
				cargo_is_dragging = false;
				if(GlobalVars.PLAYER_tactical_overlay) {
					// REFRESH MAP
					MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
				}
				if(cargo_drag_item!=null) {
					Destroy(cargo_drag_item);
				}
				return;
			}
		}
		// Ship to transfer target on panel 5. Crates and lockboxes take drag_qty, with check_qty
		// left at 0. For an NPC ship, a positive return value shrinks the ship's loss: dragging 10
		// with a return of 4 removes 6 from the ship. Either way the transfer window is redrawn
		// and the method returns.
		if (MAIN_gui.checkMouseOverUIPanel(5) && CARGO_location=="SHIP" && !MAIN_transfer_step_complete) {
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			if(CARGO_gameobject.tag=="CRATE" || CARGO_gameobject.tag=="LOCKBOX") {
				if(!MAIN_transfer_step_complete) {
					CARGO_gameobject.GetComponent<CRATE>().addToCrateCargo(CARGO_id, drag_qty);
				}
			}
			if(CARGO_gameobject.tag=="NPC_SHIP" && !MAIN_transfer_step_complete) {
				check_qty = CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, drag_qty);
			}
			if(check_qty>0) {
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -1*(drag_qty-check_qty));
			} else {
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -drag_qty);
			}
			MAIN_transfer_subfunction = true;
			PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
			PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			return;
		}
		// NPC ship to cargo storage. The NPC loses drag_qty only when addStorageCargo returns
		// true. This uses PANEL_cargo as Start found it, and the transfer window is redrawn either
		// way.
		if (MAIN_gui.checkMouseOverUItag("cargo_storage") && CARGO_location=="NPC_SHIP" && !MAIN_transfer_step_complete) {
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			if(PANEL_cargo.GetComponent<PANEL_cargo>().addStorageCargo(CARGO_id, drag_qty, this.gameObject)) {
				CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, -drag_qty);
			}
			PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
			PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			if(mode=="") {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
			}
			return;
		}
		// Cargo storage to the transfer target. Only an NPC ship receives goods, with the same
		// check_qty arithmetic as the ship branch. For any other target, the code just redraws the
		// windows and returns.
		if (MAIN_gui.checkMouseOverUIPanel(5) && CARGO_location=="CARGOSTORAGE" && !MAIN_transfer_step_complete) {
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
			if(CARGO_gameobject.tag=="NPC_SHIP") {
				check_qty = CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, drag_qty);
				if(check_qty>0) {
					PANEL_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, drag_qty-check_qty, this.gameObject, "STORAGE_to_NPC");
				} else {
					PANEL_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, drag_qty, this.gameObject, "STORAGE_to_NPC");
				}
				MAIN_transfer_subfunction = true;
			}
			PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
			PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
			if(mode=="") {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
			}
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			return;
		}
		// Station storage to an NPC ship. Goods leave storage through removeSoldCargo, and a
		// positive check_qty reduces the amount removed just as in the ship branch.
		if (MAIN_gui.checkMouseOverUIPanel(5) && CARGO_location=="STORAGE" && !MAIN_transfer_step_complete) {
			PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			if(CARGO_gameobject.tag=="NPC_SHIP") {
				check_qty = CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, drag_qty);
				if(check_qty>0) {
					PANEL_storage.GetComponent<PANEL_storage>().removeSoldCargo(CARGO_id, drag_qty-check_qty);
				} else {
					PANEL_storage.GetComponent<PANEL_storage>().removeSoldCargo(CARGO_id, drag_qty);
				}
				MAIN_transfer_subfunction = true;
			}
			PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
			PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			return;
		}
		// NPC ship to station storage. Unlike ship to storage, no space check is made before
		// drag_qty is added.
		if(MAIN_gui.checkMouseOverUIPanel(13) && CARGO_location=="NPC_SHIP" && !MAIN_transfer_step_complete) {
			PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			if(CARGO_gameobject.tag=="NPC_SHIP") {
				CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, -drag_qty);
				PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryNS(CARGO_id, drag_qty);
				MAIN_transfer_subfunction = true;
			}
			if(mode=="") {
				PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
			}
			PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
			PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			return;
		}
		// NPC ship to the player's ship. The range check measures from CARGO_gameobject as last
		// set, and only afterwards is it refreshed from SHIP_transfer_cargo_target. Anything
		// farther than 500 cancels the drop with a notification.
		if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="NPC_SHIP" && !MAIN_transfer_step_complete) {
			if(Vector3.Distance(CARGO_gameobject.transform.position, GlobalGUIVars.SHIP_gameobject.transform.position) > 500) {
				PANEL_notify.GO.GetComponent<PANEL_notify>().addNotify("out_of_range.png", "Cargo out of range", "The cargo bay your are currently trying to access is too far away from your ship. Fly within 500 meters and try again.");
				cargo_is_dragging = false;
				if(cargo_drag_item!=null) {
					Destroy(cargo_drag_item);
				}
				return;				
			} else {
				CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
				// The ship's addToShipCargo returns check_qty. When it is positive, the NPC loses
				// only drag_qty minus that amount, so 10 and 3 take 7 from the NPC.
				check_qty = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, drag_qty);
				if(check_qty>0) {
					CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, -1*(drag_qty-check_qty));
				} else {
					CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, -drag_qty);
				}
				PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
				PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
				cargo_is_dragging = false;
				if(cargo_drag_item!=null) {
					Destroy(cargo_drag_item);
				}
				return;
			}
		}
		// NPC ship to the refinery, only while the refinery panel's alpha is above 0.1. If the
		// space needed (DBsize × drag_qty) exceeds the free space, drag_qty becomes floor(free /
		// DBsize). For example, size 2.5, 10 units and 12 free give 4. A result of 0 shows
		// "Refinery Bay is Full." and carries on to the later checks without returning.
		if(MAIN_gui.checkMouseOverUIPanel(9) && CARGO_location=="NPC_SHIP" && !MAIN_transfer_step_complete) {
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(PANEL_refinery.GetComponent<CanvasGroup>().alpha>0.1f) {
				calc_size = GlobalDatabase.DBITEMS[CARGO_id].DBsize*drag_qty;
				calc_avail = (PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_maxed_refinery_space - PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_used_refinery_space);
				if(calc_avail<calc_size) {
					// reduce quantity by amount available
					drag_qty = Mathf.RoundToInt(Mathf.Floor(calc_avail/GlobalDatabase.DBITEMS[CARGO_id].DBsize));
				}
				if(drag_qty > 0) {
					if(!PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active) {
						if(CARGO_location=="NPC_SHIP") {
							PANEL_refinery.GetComponent<PANEL_refinery>().addToRefineryInventory(CARGO_id, drag_qty);
							CARGO_gameobject.GetComponent<NPC_SHIP>().addToShipCargo(CARGO_id, -drag_qty);
							PANEL_transfer_cargo = GameObject.Find ("panel_TRANSFER_CARGO");
							PANEL_transfer_cargo.GetComponent<TRANSFER_CARGO>().updateTransferCargo(CARGO_gameobject);
							cargo_is_dragging = false;
							if(cargo_drag_item!=null) {
								Destroy(cargo_drag_item);
							}
							return;
						}
					} else {
						GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
						msgbox_go.SetActive(true);
						msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
						msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
						msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
						msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
						cargo_is_dragging = false;
						if(cargo_drag_item!=null) {
							Destroy(cargo_drag_item);
						}
						return;				
					}
				} else {
					GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
					msgbox_go.SetActive(true);
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery Bay is Full.";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some space by removing a few unwanted items.";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
					msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
				}
			}
		}
		// Crate to the player's ship. drag_qty is sent through the crate's removeCargo, and
		// nothing happens if no transfer target is set.
		if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="CRATE" && !MAIN_transfer_step_complete) {
			CARGO_gameobject = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_transfer_cargo_target;
			if(CARGO_gameobject!=null) {
				CARGO_gameobject.GetComponent<CRATE>().removeCargo(CARGO_id, drag_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
			}
			cargo_is_dragging = false;
			if(cargo_drag_item!=null) {
				Destroy(cargo_drag_item);
			}
			return;
		}
		//REFINERY
		if(MAIN_gui.checkMouseOverUIPanel(9)) {
			if(CARGO_location=="SHIP" || CARGO_location=="CARGOSTORAGE") {
				if(!MAIN_transfer_step_complete) {
					PANEL_refinery = GameObject.Find ("panel_refinery");
					if(PANEL_refinery!=null) {
						if(PANEL_refinery.GetComponent<CanvasGroup>().alpha>0.1f) {
							calc_size = GlobalDatabase.DBITEMS[CARGO_id].DBsize*drag_qty;
							calc_avail = (PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_maxed_refinery_space - PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_used_refinery_space);
							if(calc_avail<calc_size) {
								// reduce quantity by amount available
								drag_qty = Mathf.RoundToInt(Mathf.Floor(calc_avail/GlobalDatabase.DBITEMS[CARGO_id].DBsize));
							}
							if(drag_qty > 0) {
								if(!PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active) {
									if(CARGO_location=="SHIP") {
										PANEL_refinery.GetComponent<PANEL_refinery>().addToRefineryInventory(CARGO_id, drag_qty);
										GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -drag_qty);
									} else if(CARGO_location=="CARGOSTORAGE") {
										PANEL_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, drag_qty, this.gameObject, "STORAGE_to_REFINERY");
										PANEL_refinery.GetComponent<PANEL_refinery>().addToRefineryInventory(CARGO_id, drag_qty);
									}
								} else {
									GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
									msgbox_go.SetActive(true);
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
									msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
								}
							} else {
								GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
								msgbox_go.SetActive(true);
								msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery Bay is Full.";
								msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some space by removing a few unwanted items.";
								msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
								msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
							}
							if(mode=="") {
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
							}
						}
					}
				}
			}
		}
		// Refinery outputs. The cargo_storage tag is tested before panels 1 and 5 in this else-if
		// chain, so a pointer over both goes to cargo storage. Each target is blocked while the
		// refinery is active. mode is passed on to removeCargoNS.
		if (MAIN_gui.checkMouseOverUItag("cargo_storage") && CARGO_location=="REFINERY" && !MAIN_transfer_step_complete) {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(!PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active) {
				PANEL_refinery.GetComponent<PANEL_refinery>().removeCargoNS(CARGO_id, drag_qty, this.gameObject, "CARGO_STORAGE", mode);
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		else if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="REFINERY" && !MAIN_transfer_step_complete) {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(!PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active) {
				PANEL_refinery.GetComponent<PANEL_refinery>().removeCargo(CARGO_id, drag_qty, this.gameObject, "SHIP");
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		else if(MAIN_gui.checkMouseOverUIPanel(5) && CARGO_location=="REFINERY" && !MAIN_transfer_step_complete) {
			PANEL_refinery = GameObject.Find ("panel_refinery");
			if(!PANEL_refinery.GetComponent<PANEL_refinery>().REFINERY_is_active) {
				PANEL_refinery.GetComponent<PANEL_refinery>().removeCargo(CARGO_id, drag_qty, this.gameObject, "NPC_SHIP");
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Refinery is Active.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You cannot add or remove items from the refinery while it is active. Stop the refinery, add or remove items, and them restart it.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "refinery_active.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		// Fabricator
		if(MAIN_gui.checkMouseOverUIPanel(15)) {
			if(CARGO_location=="SHIP" || CARGO_location=="CARGOSTORAGE") {
				if(!MAIN_transfer_step_complete) {
					PANEL_fabricator = GameObject.Find ("panel_fabricator");
					if(PANEL_fabricator!=null) {
						if(PANEL_fabricator.GetComponent<CanvasGroup>().alpha>0.1f) {
							if(PANEL_fabricator.GetComponent<PANEL_fabricator>().GetComponent<CanvasGroup>().alpha>0) {
								if(PANEL_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_capacity+(drag_qty*GlobalDatabase.DBITEMS[CARGO_id].DBsize) < PANEL_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_max_capacity) {
									PANEL_fabricator.GetComponent<PANEL_fabricator>().addToFabricatorInventory(CARGO_id, drag_qty);
									if(CARGO_location=="SHIP") {
										GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -drag_qty);
									}
									if(CARGO_location=="CARGOSTORAGE") {
										MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, drag_qty, this.gameObject, "STORAGE_to_FABRICATOR");
									}
									if(mode=="") {
										MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
									}
									if(GlobalDatabase.DBITEMS[CARGO_id].DBtype=="Document") {
										PANEL_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_document_id = CARGO_id;
									}
								} else {
									GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
									msgbox_go.SetActive(true);
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not enough Storage Space.";
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of space needed to store this item at the station fabricator. Free up some space, or perhaps try dragging a smaller amount using SHIFT drag or ALT drag.";
									msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
									msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
								}
							}
						}
					}
				}
			}
		}
		// Fabricator outputs go to cargo storage, or to the ship on panel 1. The cargo_storage tag
		// wins when the pointer is over both.
		if (MAIN_gui.checkMouseOverUItag("cargo_storage") && CARGO_location=="FABRICATOR" && !MAIN_transfer_step_complete) {
			PANEL_fabricator = GameObject.Find ("panel_fabricator");
			PANEL_fabricator.GetComponent<PANEL_fabricator>().removeCargo(CARGO_id, drag_qty, this.gameObject, "STORAGE");
			if(mode=="") {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
			}
		}
		else if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="FABRICATOR" && !MAIN_transfer_step_complete) {
			PANEL_fabricator = GameObject.Find ("panel_fabricator");
			PANEL_fabricator.GetComponent<PANEL_fabricator>().removeCargo(CARGO_id, drag_qty, this.gameObject, "SHIP");
			if(mode=="") {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
			}
		}
		// Dropping a document that is already in the fabricator back onto the fabricator panel
		// makes it the active document and redraws the document box. This uses PANEL_fabricator as
		// last assigned.
		if (MAIN_gui.checkMouseOverUIPanel(15) && CARGO_location=="FABRICATOR" && !MAIN_transfer_step_complete) {
			if(GlobalDatabase.DBITEMS[CARGO_id].DBtype=="Document") {
				PANEL_fabricator.GetComponent<PANEL_fabricator>().FABRICATOR_document_id = CARGO_id;
				PANEL_fabricator.GetComponent<PANEL_fabricator>().updateDocBox();
			}
		}
		// Selling from the ship, an NPC ship or cargo storage onto panel 10. An NPC entry is
		// skipped when the pointer is also over panel 5. If more than one entry is selected, the
		// multi-sell window gets them all; otherwise the single window gets drag_qty. Nothing
		// leaves the hold here.
		if(MAIN_gui.checkMouseOverUIPanel(10)) {
			// SELL
			if(CARGO_location=="SHIP" || CARGO_location=="NPC_SHIP" || CARGO_location=="CARGOSTORAGE") {
				if(!MAIN_transfer_step_complete) {
					PANEL_market = GameObject.Find ("panel_market");
					if(CARGO_location!="NPC_SHIP" || (CARGO_location=="NPC_SHIP" && !MAIN_gui.checkMouseOverUIPanel(5))) {
						GameObject[] cargo_items = GameObject.FindGameObjectsWithTag("cargo_item");
						List<GameObject> cargo_items_selected = new List<GameObject>();
						foreach(GameObject item in cargo_items) {
							if(item.GetComponent<list_cargo_script>().cargo_is_selected==true) {
								cargo_items_selected.Add(item);
							}
						}
						if(cargo_items_selected.Count>1) {
							PANEL_market.GetComponent<PANEL_market>().openSellMultiWindow(cargo_items_selected);
						} else {
							PANEL_market.GetComponent<PANEL_market>().openSellItemWindow(CARGO_id, drag_qty, this.gameObject);
						}
					}
				}
			}
		}
		// GARAGE
		if (MAIN_gui.checkMouseOverUIPanel(11)) {
			if(CARGO_location=="SHIP" || CARGO_location=="CARGOSTORAGE") {
				if(CARGO_type=="Active Module" || CARGO_type=="Passive Module") {
					PANEL_garage = GameObject.Find ("panel_garage");
					string checkGarageSlots = PANEL_garage.GetComponent<PANEL_garage>().checkMouseOverUISlot();
					string checkGarageSlotType = PANEL_garage.GetComponent<PANEL_garage>().checkMouseOverUISlotType();
					string[] extUIslot = checkGarageSlots.Split(';');
					int tmpSlotId = int.Parse(extUIslot[0]);
					int tmpSlotSize = int.Parse(extUIslot[1]);
					if(checkGarageSlotType==CARGO_type) {
						if(tmpSlotId>-1) {
							PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id = tmpSlotId;
							if(CARGO_location=="SHIP") {
								GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(CARGO_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, true, "SHIP", 0, "", 0);
							}
							if(CARGO_location=="CARGOSTORAGE" && tmpSlotSize<=0) {
								GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(CARGO_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, false, "CARGO_STORAGE", 0, "", 0, this.gameObject);
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, 1, this.gameObject, "STORAGE_to_GARAGE");
								if(mode=="") {
									MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
								}
							}
						} else {
							if(PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id>-1) {
								if(CARGO_location=="SHIP") {
									GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(CARGO_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, true, "SHIP", 0, "", 0);
								}
								if(CARGO_location=="CARGOSTORAGE" && tmpSlotSize<=0) {
									GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addModuleToShip(CARGO_id, PANEL_garage.GetComponent<PANEL_garage>().DRAG_module_slot_id, false, "CARGO_STORAGE", 0, "", 0, this.gameObject);
									MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, 1, this.gameObject, "STORAGE_to_GARAGE");
									if(mode=="") {
										MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
									}
								}
							}
						}
						// Whenever the slot type matches, the manage box, empty-slot box, module
						// list and sound update, even if no module was fitted.
						PANEL_garage.GetComponent<PANEL_garage>().garage_manage_box.GetComponent<garage_manage_item>().ITEM_id = CARGO_id;
						PANEL_garage.GetComponent<PANEL_garage>().closeEmptySlotBox();
						PANEL_garage.GetComponent<PANEL_garage>().listShipModules();
						MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(15);
					}
				}
			}
		}
		// STORAGE - start
		if(MAIN_gui.checkMouseOverUIPanel(13) && CARGO_location=="SHIP" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
			calc_size = GlobalDatabase.DBITEMS[CARGO_id].DBsize*drag_qty;
			calc_avail = PANEL_storage.GetComponent<PANEL_storage>().storage_space_available;
			if(calc_avail<calc_size) {
				// reduce quantity by amount available
				drag_qty = Mathf.RoundToInt(Mathf.Floor(calc_avail/GlobalDatabase.DBITEMS[CARGO_id].DBsize));
			}
			if(drag_qty > 0) {
				PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryNS(CARGO_id, drag_qty);
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -drag_qty);
				if(mode=="") {
					PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
				}
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not enough Storage Space.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of space needed to store this item at the station. Free up some space, or lease additional space. Use SHIFT drag or ALT drag to move a smaller quantity.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}

		}
		// STORAGE - remove from storage
		if(MAIN_gui.checkMouseOverUIPanel(1) && !(MAIN_gui.checkMouseOverUItag("cargo_storage")) && CARGO_location=="STORAGE" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
			PANEL_storage.GetComponent<PANEL_storage>().removeCargo(CARGO_id, drag_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
			if(mode=="") {
				PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
			}
		}
		// STORAGE - remove from cargo storage
		if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="CARGOSTORAGE" && !MAIN_transfer_step_complete && !(MAIN_gui.checkMouseOverUItag("cargo_storage"))) {
			PANEL_cargo = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo;
			PANEL_cargo.GetComponent<PANEL_cargo>().removeStorageCargo(CARGO_id, drag_qty, this.gameObject, "STORAGE_to_CARGO");
			if(mode=="") {
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
			}
		}
		// STORAGE - add to cargo storage
		if (MAIN_gui.checkMouseOverUItag("cargo_storage") && CARGO_location=="SHIP" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			PANEL_cargo = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_cargo;
			calc_size = GlobalDatabase.DBITEMS[CARGO_id].DBsize*drag_qty;
			calc_avail = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().storage_space_available;
			if(calc_avail<calc_size) {
				// reduce quantity by amount available
				drag_qty = Mathf.RoundToInt(Mathf.Floor(calc_avail/GlobalDatabase.DBITEMS[CARGO_id].DBsize));
			}
			if(drag_qty > 0) {
				PANEL_cargo.GetComponent<PANEL_cargo>().addStorageCargo(CARGO_id, drag_qty, this.gameObject);
				if(mode=="") {
					MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>().updateStorage();
				}
			} else {
				GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
				msgbox_go.SetActive(true);
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Storage Bay is Full.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required space for this cargo storage transfer. Free up some space by selling a few unwanted items on the market, or perhaps it is time to lease some additional storage space.";
				msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
				msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
			}
		}
		// STORAGE - end
		if(MAIN_gui.checkMouseOverUIPanel(1) && CARGO_location=="STRUCTURE" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			PANEL_structure = GameObject.Find ("panel_STRUCTURE");
			if(PANEL_structure!=null) {
				PANEL_structure.GetComponent<PANEL_structure>().removeCargo(CARGO_id, drag_qty, this.gameObject, GlobalGUIVars.SHIP_gameobject);
			}
		}
		// STRUCTURE
		if (MAIN_gui.checkMouseOverUIPanel(27) && CARGO_location=="SHIP" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			PANEL_structure = GameObject.Find ("panel_STRUCTURE");
			if(PANEL_structure!=null && GlobalDatabase.DBITEMS[CARGO_id]!=null) {
				calc_size = GlobalDatabase.DBITEMS[CARGO_id].DBsize*drag_qty;
				calc_avail = PANEL_structure.GetComponent<PANEL_structure>().storage_space_available;
				if(calc_avail<calc_size) {
					// reduce quantity by amount available
					drag_qty = Mathf.RoundToInt(Mathf.Floor(calc_avail/GlobalDatabase.DBITEMS[CARGO_id].DBsize));
				}
				if(drag_qty > 0) {
					PANEL_structure.GetComponent<PANEL_structure>().addToStorageInventory(CARGO_id, drag_qty);
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(CARGO_id, -drag_qty);
				} else {
					GameObject msgbox_go = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox;
					msgbox_go.SetActive(true);
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_title.text = "Not enough Storage Space.";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_body.text = "You do not have the required amount of space needed to store this item at the structure. Free up some space, or use SHIFT drag or ALT drag to move a smaller quantity.";
					msgbox_go.GetComponent<PANEL_msgbox>().MSGBOX_image_filename = "need_space.png";
					msgbox_go.GetComponent<PANEL_msgbox>().updateMsg();
				}
			}
		}

		// LOCKER
		if(MAIN_gui.checkMouseOverUIPanel(13) && CARGO_location=="STORAGE" && !MAIN_transfer_step_complete && !MAIN_transfer_subfunction) {
			GameObject locker_nav_go = MAIN_gui.checkMouseOverUItagGO("storage_locker_nav");
			if(locker_nav_go!=null) {
				string locker_id = "";
				if(locker_nav_go.GetComponent<list_locker_item>()!=null) {
					locker_id = locker_nav_go.GetComponent<list_locker_item>().LOCKER_id;
					PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
					PANEL_storage.GetComponent<PANEL_storage>().removeLockerCargoNS(CARGO_id, drag_qty, "no refresh");
					PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(CARGO_id, drag_qty, locker_id, "no refresh");
					if(mode=="") {
						PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
					}	
				}
				if(locker_nav_go.transform.parent.GetComponent<list_locker_nav_item>()!=null) {
					locker_id = locker_nav_go.transform.parent.GetComponent<list_locker_nav_item>().LOCKER_id;
					PANEL_storage = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage;
					PANEL_storage.GetComponent<PANEL_storage>().removeLockerCargoNS(CARGO_id, drag_qty, "no refresh");
					PANEL_storage.GetComponent<PANEL_storage>().addToStorageInventoryLockerNS(CARGO_id, drag_qty, locker_id, "no refresh");
					if(mode=="") {
						PANEL_storage.GetComponent<PANEL_storage>().updateStorage();
					}	
				}
			}
		}

		// Shared cleanup for every branch that falls through: the drag ends and the floating copy
		// is removed.
		cargo_is_dragging = false;
		if(cargo_drag_item!=null) {
			Destroy(cargo_drag_item);
		}
	}

	/// <summary>
	/// Aborts a drag without moving anything, and closes the Alt quantity box as well.
	/// </summary>
	public void cancelDragItem() {
		cargo_is_dragging = false;
		MAIN_gui.GO.GetComponent<MAIN_gui>().drag_qty_box.SetActive(false);
		if(cargo_drag_item!=null) {
			Destroy(cargo_drag_item);
		}
	}

	/// <summary>
	/// Shows the tooltip. Refinery and fabricator entries show it only while their own panel is
	/// visible, and CANTUSE entries only while the fabricator panel is visible. Every tooltip field
	/// is set before UpdateValues is called at the end.
	/// </summary>
	public void mouseRollOver() {
		bool mouse_roll_over_ok = false;
		if(CARGO_location!="REFINERY" && CARGO_location!="FABRICATOR" && CARGO_location!="CANTUSE") {
			mouse_roll_over_ok = true;
		} else if(CARGO_location=="REFINERY" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_refinery.GetComponent<CanvasGroup>().alpha!=0) {
			mouse_roll_over_ok = true;
		} else if(CARGO_location=="FABRICATOR" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_fabricator.GetComponent<CanvasGroup>().alpha!=0) {
			mouse_roll_over_ok = true;
		} else if(CARGO_location=="CANTUSE" && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_fabricator.GetComponent<CanvasGroup>().alpha!=0) {
			mouse_roll_over_ok = true;
		}
		if(mouse_roll_over_ok == true) {
			MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(0);
			cargo_is_moused_over = true;
			// The tooltip opens at the current pointer position, in screen coordinates.
			mouse_over_item.transform.position = Input.mousePosition;
			mouse_over_item.SetActive(true);
			mouse_over_item.GetComponent<cargo_mouse_over_item>().FadeIn();
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_id = CARGO_id;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_name = CARGO_name;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_type = CARGO_type;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_class = CARGO_class;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_subclass = CARGO_subclass;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_size = CARGO_size;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_level = CARGO_level;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_baseprice = CARGO_baseprice;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_description = CARGO_description;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_icon = CARGO_img_icon;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().ITEM_icon_state = CARGO_img_state;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().CARGO_location = CARGO_location;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().CARGO_item_btn = this.gameObject;
			mouse_over_item.GetComponent<cargo_mouse_over_item>().UpdateValues();
		}
	}

	/// <summary>
	/// Also called at the end of useItem, so the tooltip never lingers over an entry whose item was
	/// just used.
	/// </summary>
	public void mouseRollOut() {
		cargo_is_moused_over = false;
		mouse_over_item.SetActive(false);
	}

	/// <summary>
	/// The same as mouseRollOut, but it also hides the use button opened by a left click.
	/// </summary>
	public void mouseRollOutUse() {
		cargo_is_moused_over = false;
		mouse_over_item.SetActive(false);
		CARGO_use_item.SetActive(false);
	}

	/// <summary>
	/// Scrolls the list by moving its content transform directly. MARKET mode is checked before
	/// CANTUSE, so a market entry scrolls even when its location is CANTUSE. For example,
	/// sensitivity 2 and a wheel axis of 0.1 give 2 × (0.1 × -100) = -20, lowering the content's y
	/// by 20. z is always set to 1.
	/// </summary>
	public void mouseScroll() {
		if(this.CARGO_special_mode=="MARKET") {
			list_cargo_content_box = this.gameObject.transform.parent.gameObject;
		} else if(CARGO_location=="CANTUSE") {
			return;
		}
		Vector2 ListPosition = (Vector2)((RectTransform)list_cargo_content_box.transform).GetComponent<RectTransform>().transform.position;
        float scroll_amount = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity*(Input.GetAxis("Mouse ScrollWheel")*-100);
     	list_cargo_content_box.transform.position = new Vector3(ListPosition.x, ListPosition.y+scroll_amount, 1);
	}

	/// <summary>
	/// Redraws the quantity label from CARGO_qty. It looks up txt_qty again rather than using the
	/// qty_txt reference cached in Start.
	/// </summary>
	public void updateCargoQty() {
		GameObject CARGO_qty_go = transform.Find("txt_qty").gameObject;
		CARGO_qty_go.GetComponent<Text>().text = CARGO_qty.ToString();
	}

}
