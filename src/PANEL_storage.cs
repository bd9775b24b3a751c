/*
 * Keeps a station storage bay: it loads item stacks and nested lockers from the station file's
 * semicolon-separated lines into STORAGE_inventory and STORAGE_locker, and rebuilds the Unity list
 * UI from those two lists whenever they change. Locker navigation, filtering, searching and
 * sorting each set the shared fields show_locker, SORT_type or SORT_by and then trigger a rebuild.
 * That rebuild ends in updateStorageOutput, which recomputes capacity, lease cost and the fill
 * bar. Transfers to the ship and sales edit the inventory list directly and destroy the row
 * objects they touch. Leasing takes two steps: leaseStorageSpace shows a confirmation box, and
 * doUpgradeStorageLease charges credits and raises the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class PANEL_storage : MonoBehaviour
{
	public Text TXT_storage_capacity;
	public Text TXT_storage_output;
	public GameObject list_cargo_content_box;
	public GameObject list_cargo_item;
	public GameObject list_locker_nav_item;
	public GameObject list_locker_nav_box;
	public GameObject list_cargo_locker;
	public GameObject storage_mouseover;
	public GameObject lease_button;
	public GameObject MAIN_missions;
	public GameObject box_add_edit_locker;
	public GameObject STORAGE_pbar;
	/// <summary>
	/// Price of the next lease level, set in updateStorageOutput as 1000 × level² less the lease
	/// cost buff. The lease methods read it, so it is only current after an output refresh.
	/// </summary>
	public float STORAGE_total_cost;
	public GameObject PANEL_cargo;
	
	public Text var_credits;
	public float show_credits;
	public int current_item_count;
	public int current_locker_count;
	/// <summary>
	/// Filter used during rebuilds: "ALL", "SEARCH", or a value compared against each item's DBtype
	/// or DBclass.
	/// </summary>
	public string SORT_type;
	/// <summary>
	/// Last key passed to sortStorage; an empty string sorts by name.
	/// </summary>
	public string SORT_by;
	/// <summary>
	/// One entry per stack; DBlocker holds the id of the locker the stack sits in, and "" or "0"
	/// means the home level.
	/// </summary>
	public List<DATABASE_ITEM> STORAGE_inventory = new List<DATABASE_ITEM> ();
	/// <summary>
	/// Raw "LOCKER;id;name;sort;parent" lines, re-split on every use: field 1 is the id and field 4
	/// the parent id, with "0" meaning the home level.
	/// </summary>
	public List<string> STORAGE_locker = new List<string> ();
	/// <summary>
	/// Lease level, clamped to storage_max_level on load; capacity and lease cost both grow with
	/// its square.
	/// </summary>
	public float storage_level;
	public float storage_max_size;
	public float storage_space_used;
	public float storage_space_available;
	public float storage_max_level;
	/// <summary>
	/// Space per squared level: at level 2 with 250, capacity is 5000 + 4 × 250 = 6000 before the
	/// space buff.
	/// </summary>
	public float storage_lease_space_modifier;
	public float alpha_fade;
	public bool has_storage;
	/// <summary>
	/// Id of the locker being viewed; "0" is the home level.
	/// </summary>
	public string show_locker;

	public Image MAIN_image_header;
	public Image MAIN_image_titlebar;
	public Image MAIN_image_background;
	public Image MAIN_image_btn_1; 
	public Image MAIN_image_pbar; 

	public Text btn_sort_name;
	public Text btn_sort_class;
	public Text btn_sort_level;
	public Text btn_sort_price;
	public Text btn_sort_qty;
	public ScrollRect storage_scroll;
	public InputField search_field;
	Coroutine STORAGE_CR_list;

	/// <summary>
	/// The bar starts at zero width until updateStorageOutput sets its real fill.
	/// </summary>
	void Start(){
		STORAGE_pbar.transform.localScale = new Vector3 (0f,1f,1f);
		SORT_type = "ALL";
		SORT_by = "";
		box_add_edit_locker.SetActive (false);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Re-applies the theme colours every frame, so option changes show while the panel is
		// open; each check skips the assignment when the colour already matches.
		if(MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1){
			MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
		}
		if(MAIN_image_titlebar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1){
			MAIN_image_titlebar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if(MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2){
			MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
		}
		if(MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1){
			MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		if(MAIN_image_pbar.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1){
			MAIN_image_pbar.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
		}
		// The lease button is visible only while the level is below the maximum, and SetActive is
		// called only when that state has to flip.
		if(lease_button.activeSelf == true){
			if(this.storage_level >= this.storage_max_level){
				lease_button.SetActive(false);
			}
		}else{
			if(this.storage_level < this.storage_max_level){
				lease_button.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Resets every field to its defaults before reading, so each call is a full reload rather than
	/// a merge. Every line is split on ';' and handled according to its first field.
	/// </summary>
	public void loadStorageFromStation(){
		storage_max_level = 50;
		storage_level = 1;
		STORAGE_inventory.Clear ();
		STORAGE_locker.Clear();
		has_storage = false;
		storage_lease_space_modifier = 250;
		storage_max_size = 5000;
		show_locker = "0";
		string[] lines = File.ReadAllLines(GlobalVars.PLAYER_STATION_fullpath_filename);
		string[] details;
		int item_id;
		int item_qty;
		float item_level;
		for(int i = 0; i<lines.Length; i++)
		{
			details = lines [i].Split (new char[]{';'});
			// A "STATION;lease;<level>" line sets the lease level; float.Parse throws if the value
			// is not a number.
			if (details[0] == "STATION") {
				if(details[1] == "lease"){
					storage_level = float.Parse (details [2]);
				}
			}
			// Line format is STORAGE;id;qty;level with an optional locker id as field 4. Stacks
			// tagged REFINERY or FABRICATOR are left out of this bay. Stacks with no database
			// entry or a quantity of zero or less are dropped. Untagged stacks go to locker "0".
			if (details[0] == "STORAGE") {
				item_id = int.Parse(details[1]);
				item_qty = int.Parse(details[2]);
				item_level = float.Parse(details[3]);
				if(details.Length > 4){
					if(details [4] != "REFINERY" && details [4] != "FABRICATOR" && GlobalDatabase.DBITEMS [item_id] != null && GlobalDatabase.DBITEMS [item_id].DBrawdata != null && item_qty > 0){
						STORAGE_inventory.Add (new DATABASE_ITEM(GlobalDatabase.DBITEMS [item_id].DBrawdata, item_qty,item_level,details[4]));
						has_storage = true;
					}
				}else{
					if(GlobalDatabase.DBITEMS [item_id] != null && GlobalDatabase.DBITEMS [item_id].DBrawdata != null && item_qty > 0){
						STORAGE_inventory.Add (new DATABASE_ITEM(GlobalDatabase.DBITEMS [item_id].DBrawdata, item_qty,item_level,"0"));
						has_storage = true;
					}
				}
			}
			// Fields 1 and 3 pass through int.Parse, which throws on a non-integer and ends the
			// load; the line itself is stored unchanged.
			if (details[0] == "LOCKER") {
				int.Parse(details[1]);
				string name = details[2];
				int.Parse(details[3]);
				string parent = details[4];
				STORAGE_locker.Add(lines[i]);
				has_storage = true;
			}
		}
		if(storage_level > storage_max_level){
			storage_level = storage_max_level;
		}
		// Sorting by name also clears the item rows and queues the first UI rebuild.
		sortStorage("");
	}
	
	/// <summary>
	/// The rebuild runs through Invoke about 0.01 s later. By then, objects passed to
	/// GameObject.Destroy earlier in the frame have been removed, because Destroy takes effect at
	/// the end of the frame. Each call queues its own rebuild.
	/// </summary>
	public void updateStorage(){
		Invoke ("updateStorage2",.01f);
	}
	/// <summary>
	/// Clears both containers, then builds in order: the breadcrumb bar, the child-locker rows, the
	/// item rows, the caption, and finally the capacity and output.
	/// </summary>
	public void updateStorage2(){
		int item_count = 0;
		int locker_count = 0;
		DATABASE_ITEM cargo;
		string[] locker_lvls;
		storage_space_used = 0;
		
		foreach (Transform child in list_cargo_content_box.transform) {
			GameObject.Destroy(child.gameObject);
		}
		foreach (Transform child in list_locker_nav_box.transform) {
			GameObject.Destroy(child.gameObject);
		}
		
		this.current_locker_count = 0;
		
		
		GameObject cargobtn_3;
		string next_id = "";
		// Builds the breadcrumb by walking the list backwards. It matches the current locker
		// first, then the parent held in next_id, and so on. Each match is moved to sibling index
		// 0, so ancestors come first. Example: A(id 1, parent 0) and B(id 2, parent 1) while
		// viewing 2 gives B, then A, then HOME in front: HOME, A, B. The count becomes the nesting
		// depth that addLocker checks.
		for (int i = STORAGE_locker.Count - 1; i >= 0; i--) {
			locker_lvls = STORAGE_locker [i].Split (new char[]{';'});
			if(locker_lvls [1] == this.show_locker || locker_lvls [1] == next_id){
				cargobtn_3 = (GameObject)Instantiate (this.list_locker_nav_item);
				cargobtn_3.transform.SetParent (this.list_locker_nav_box.transform, false);
				cargobtn_3.GetComponent<list_locker_nav_item>().LOCKER_id = locker_lvls[1];
				cargobtn_3.GetComponent<list_locker_nav_item>().LOCKER_parent_id = locker_lvls[4];
				cargobtn_3.GetComponent<list_locker_nav_item>().LOCKER_txtname.text = locker_lvls[2];
				cargobtn_3.GetComponent<list_locker_nav_item>().PANEL_storage = this.gameObject;
				cargobtn_3.gameObject.transform.SetSiblingIndex(0);
				cargobtn_3.name = "nav_id_"+locker_lvls[1];
				next_id = locker_lvls [4];
				this.current_locker_count++;
			}
		}
		// The HOME button is added last and moved to index 0, so it always leads the breadcrumb.
		GameObject cargobtn_2;
		cargobtn_2 = (GameObject)Instantiate (this.list_locker_nav_item);
		cargobtn_2.transform.SetParent (this.list_locker_nav_box.transform, false);
		cargobtn_2.GetComponent<list_locker_nav_item>().LOCKER_id = "0";
		cargobtn_2.GetComponent<list_locker_nav_item>().LOCKER_txtname.text = "HOME";
		cargobtn_2.GetComponent<list_locker_nav_item>().PANEL_storage = this.gameObject;
		cargobtn_2.gameObject.transform.SetSiblingIndex(0);
		// Only lockers whose parent field equals show_locker get a row, which means the direct
		// children of the current level.
		for (int i = 0; i < STORAGE_locker.Count; i++) {
			
			locker_lvls = STORAGE_locker [i].Split (new char[]{';'});
			if(locker_lvls [4] == show_locker){
				GameObject PANEL_STORAGE_cargo_list = (GameObject)Instantiate (list_cargo_locker);
				PANEL_STORAGE_cargo_list.transform.SetParent (list_cargo_content_box.transform, false);
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().LOCKER_id = locker_lvls [1];
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().LOCKER_name = locker_lvls [2];
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().LOCKER_sort_id = int.Parse (locker_lvls[3]);
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().LOCKER_parent = locker_lvls [4];
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().PANEL_storage = this.gameObject;
				PANEL_STORAGE_cargo_list.GetComponent<list_locker_item>().LOCKER_txtname.text = locker_lvls[2];
				PANEL_STORAGE_cargo_list.tag = "storage_locker_nav";
				locker_count++;
			}
		}
		// Space used sums size × qty over every stack, filtered or not, so capacity reflects the
		// whole bay.
		for (int i = 0; i < STORAGE_inventory.Count; i++) {
			cargo = STORAGE_inventory [i];
			if (cargo != null && cargo.DBqty > 0) {
				this.storage_space_used += cargo.DBsize * cargo.DBqty;
				// The search is case-insensitive: the text and a concatenation of name, type,
				// class and subclass are both upper-cased before Contains is checked.
				string search = this.search_field.text.ToUpper ();
				string cargo_names = cargo.DBname.ToUpper () + cargo.DBtype.ToUpper () + cargo.DBclass.ToUpper () + cargo.DBsubclass.ToUpper ();
				if (this.SORT_type == cargo.DBtype || this.SORT_type == "ALL" || cargo.DBclass == this.SORT_type || (this.SORT_type == "SEARCH" && cargo_names.Contains (search))) {
					// At the home level ("0" or ""), stacks with an empty DBlocker are shown;
					// stacks tagged "0" match through the equality clause instead.
					if (((this.show_locker == "0" || this.show_locker == "") && cargo.DBlocker == "") || (this.show_locker == cargo.DBlocker)) {
						item_count++;
						GameObject PANEL_STORAGE_cargo_list = (GameObject)Instantiate (this.list_cargo_item);
						PANEL_STORAGE_cargo_list.transform.SetParent (this.list_cargo_content_box.transform, false);
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().CARGO_id = cargo.DBid;
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().CARGO_raw_data = cargo.DBrawdata;
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().CARGO_qty = cargo.DBqty;
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().mouse_over_item = this.storage_mouseover;
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().list_cargo_content_box = this.list_cargo_content_box;
						PANEL_STORAGE_cargo_list.GetComponent<list_cargo_script> ().CARGO_location = "STORAGE";
						// Keeps a reference to the row so removal methods can destroy it without
						// searching the UI.
						cargo.DBgameobject = PANEL_STORAGE_cargo_list;
					}
				}
			}
		}
		TXT_storage_capacity.text = "Showing : " + this.SORT_type + " : " + item_count.ToString () + " item(s) " + locker_count.ToString () + " locker(s)";


		// Capacity is 5000 + level² × modifier, then raised by the space buff fraction. Example:
		// level 4, modifier 250 and buff 0.1 give 9000 + 900 = 9900.
		storage_max_size = 5000 + storage_level * storage_level * storage_lease_space_modifier;
		storage_max_size += storage_max_size * GlobalVars.PLAYER_buff_storage_lease_space;
		this.updateStorageOutput();
	}

	/// <summary>
	/// Rebuilds at once rather than through the deferred updateStorage.
	/// </summary>
	public void navClick(string locker){
		show_locker = locker;
		updateStorage2 ();
	}

	/// <summary>
	/// current_locker_count is the depth of the breadcrumb built in updateStorage2, so this limits
	/// nesting depth to five levels; at home it is 0.
	/// </summary>
	public void addLocker(){
		if (current_locker_count < 5) {
			editLocker("","","");
		} else {
			GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
			panel_msgbox.SetActive (true);
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "You cannot add a new locker.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You cannot nest another locker inside the current locker. The storage bay is limited, and cannot nest that many lockers inside of each other. Back up a level of lockers to create a new locker at this storage bay.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "crate.png";
			panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
		}
	}

	/// <summary>
	/// Called with an empty name, it only opens the dialog in "addnew" mode. The dialog is
	/// pre-filled with a random number from 1000000 to 9999998, used as both the id and the default
	/// title. Called with a name, it applies the given mode to STORAGE_locker and queues a rebuild.
	/// </summary>
	public void editLocker(string locker_name,string locker_id,string mode){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		if (locker_name == "") {
			int randomNumber = Random.Range(1000000,9999999);
			string code = randomNumber.ToString();
			box_add_edit_locker.SetActive(true);
			this.box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_title.ActivateInputField();
			this.box_add_edit_locker.GetComponent<box_add_edit_locker>().mode = "addnew";
			this.box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_title.text = "New Locker "+code;
			this.box_add_edit_locker.GetComponent<box_add_edit_locker>().locker_id = code;
		}else{
			if(mode == "addnew"){
				// A new locker is appended under the level being viewed, with sort field 0.
				STORAGE_locker.Add ("LOCKER;"+locker_id+";"+locker_name+";0;"+this.show_locker);
			}
			if(mode == "edit"){
				string[] locker_lvls;
				for (int i = 0; i < STORAGE_locker.Count; i++) {
					locker_lvls = STORAGE_locker [i].Split (new char[]{';'});
			
					if(locker_lvls [1] == locker_id){
						// Renaming keeps the parent id, resets the sort field to 0 and changes
						// only the first line with that id.
						STORAGE_locker[i] = "LOCKER;"+locker_id+";"+locker_name+";0;"+locker_lvls[4];
						break;
					}
				}
			}
			updateStorage();
		}
	}
	
	/// <summary>
	/// One pass records the index of the last line with this id and notes whether any line names it
	/// as a parent. A locker with children is refused. Otherwise its line is removed, its stacks
	/// move up to locker_parent_id rather than being deleted, and the view moves to that parent.
	/// </summary>
	public void deleteLocker(string locker_id,string locker_parent_id){
		int index = -1;
		bool locker_has_child = false;
		string[] locker_lvls;
		for (int i = 0; i < STORAGE_locker.Count; i++) {
			
			locker_lvls = STORAGE_locker [i].Split (new char[]{';'});
			
			if(locker_lvls [1] == locker_id){
				index = i;
			}
			if(locker_lvls [4] == locker_id){
				locker_has_child = true;
			}
		}
		if (locker_has_child) {
			GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
			panel_msgbox.SetActive (true);
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "This locker contains a locker.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You must remove all lockers from this locker before this locker can be removed from the storage panel.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "crate.png";
			panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
			box_add_edit_locker.SetActive(false);
		} else {

			if (index >= 0) {
				STORAGE_locker.RemoveAt (index);
			}
			foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
				if (stor_item != null) {
					if (stor_item.DBlocker == locker_id) {
						stor_item.DBlocker = locker_parent_id;
					}
				}
			}
			show_locker = locker_parent_id;
			updateStorage ();
		}
	}
	
	/// <summary>
	/// All sort labels turn grey; the active one turns white again inside its comparer, which
	/// happens only when List.Sort actually compares items. An empty key or "NAME" sorts by name,
	/// and an unknown key leaves the order unchanged. List.Sort is unstable, so items with equal
	/// keys may change places. A verticalNormalizedPosition of 1 scrolls the list to the top.
	/// </summary>
	public void sortStorage(string sortby){
		btn_sort_name.color = Color.grey;
		btn_sort_class.color = Color.grey;
		btn_sort_level.color = Color.grey;
		btn_sort_price.color = Color.grey;
		btn_sort_qty.color = Color.grey;
		if(sortby == "NAME" || sortby == ""){
			STORAGE_inventory.Sort((item_1,item_2) => SortByName(item_1,item_2));
		}
		if(sortby == "CLASS"){
			STORAGE_inventory.Sort((item_1,item_2) => SortByClass(item_1,item_2));
		}
		if(sortby == "LEVEL"){
			STORAGE_inventory.Sort((item_1,item_2) => SortByLevel(item_1,item_2));
		}
		if(sortby == "PRICE"){
			STORAGE_inventory.Sort((item_1,item_2) => SortByPrice(item_1,item_2));
		}
		if(sortby == "QTY"){
			STORAGE_inventory.Sort((item_1,item_2) => SortByQty(item_1,item_2));
		}
		SORT_by = sortby;
		foreach (Transform child in this.list_cargo_content_box.transform) {
			GameObject.Destroy(child.gameObject);
		}
		this.updateStorage();
		storage_scroll.verticalNormalizedPosition = 1;
	}
	
	/// <summary>
	/// Each comparer highlights its own label as a side effect and compares one field in ascending
	/// order.
	/// </summary>
	public int SortByName(DATABASE_ITEM item_1,DATABASE_ITEM item_2){
		btn_sort_name.color = Color.white;
		return item_1.DBname.CompareTo(item_2.DBname);
	}
	public int SortByClass(DATABASE_ITEM item_1,DATABASE_ITEM item_2){
		btn_sort_class.color = Color.white;
		return item_1.DBclass.CompareTo(item_2.DBclass);
	}
	public int SortByLevel(DATABASE_ITEM item_1,DATABASE_ITEM item_2){
		btn_sort_level.color = Color.white;
		return item_1.DBlevel.CompareTo(item_2.DBlevel);
	}
	public int SortByPrice(DATABASE_ITEM item_1,DATABASE_ITEM item_2){
		btn_sort_price.color = Color.white;
		return item_1.DBbaseprice.CompareTo(item_2.DBbaseprice);
	}
	public int SortByQty(DATABASE_ITEM item_1,DATABASE_ITEM item_2){
		btn_sort_qty.color = Color.white;
		return item_1.DBqty.CompareTo(item_2.DBqty);
	}
	/// <summary>
	/// Switches the filter to search and sorts by name; the search text itself is read from
	/// search_field during the rebuild.
	/// </summary>
	public void searchInventory(){
		SORT_type = "SEARCH";
		SORT_by = "";
		this.sortStorage (SORT_by);
	}
	
	/// <summary>
	/// Adds the quantity to the first stackable stack with the same id in the viewed locker;
	/// otherwise it appends a new stack at level 0 there. Missions are rechecked and a rebuild is
	/// queued.
	/// </summary>
	public void addToStorageInventory(int item_id, int item_qty){
		bool added_to_stack = false;
		foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
			if (item_id == stor_item.DBid && stor_item.DBis_stackable == true ) {
				if(stor_item.DBlocker == show_locker){
					added_to_stack = true;
					stor_item.DBqty += item_qty;
					break;
				}
			}
		}
		if (!added_to_stack) {
			STORAGE_inventory.Add (new DATABASE_ITEM(GlobalDatabase.DBITEMS [item_id].DBrawdata, item_qty, 0f,this.show_locker));
		}
		this.MAIN_missions.GetComponent<MAIN_missions> ().recheckMissions ();
		this.updateStorage();
	}
	public void addToStorageInventoryLocker(int item_id, int item_qty,string locker){
		addToStorageInventoryLockerNS(item_id,item_qty,locker,"");
	}
	/// <summary>
	/// An empty locker lets any stackable stack of that id absorb the quantity, wherever it sits;
	/// if none exists, a new stack is created with locker "", which shows at home. A non-empty mode
	/// skips the rebuild.
	/// </summary>
	public void addToStorageInventoryLockerNS(int item_id, int item_qty,string locker,string mode){
		bool added_to_stack = false;
		foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
			if (item_id == stor_item.DBid && stor_item.DBis_stackable == true ) {
				if(stor_item.DBlocker == locker || locker == ""){
					added_to_stack = true;
					stor_item.DBqty += item_qty;
					break;
				}
			}
		}
		if (!added_to_stack) {
			STORAGE_inventory.Add (new DATABASE_ITEM(GlobalDatabase.DBITEMS [item_id].DBrawdata, item_qty, 0f,locker));
		}
		this.MAIN_missions.GetComponent<MAIN_missions> ().recheckMissions ();
		if (mode == "") {
			this.updateStorage ();
		}
	}
	/// <summary>
	/// Same merge rule as addToStorageInventory, but with no rebuild afterwards.
	/// </summary>
	public void addToStorageInventoryNS(int item_id, int item_qty){
		bool added_to_stack = false;
		foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
			if (item_id == stor_item.DBid && stor_item.DBis_stackable == true ) {
				if(stor_item.DBlocker == this.show_locker){
					added_to_stack = true;
					stor_item.DBqty += item_qty;
					break;
				}
			}
		}
		if (!added_to_stack) {
			STORAGE_inventory.Add (new DATABASE_ITEM(GlobalDatabase.DBITEMS [item_id].DBrawdata, item_qty, 0f,this.show_locker));
		}
		this.MAIN_missions.GetComponent<MAIN_missions> ().recheckMissions ();
	}

	/// <summary>
	/// Walks from the end and acts on the first stack with this id that it meets, in any locker,
	/// and only when access_ship is tagged "SHIP". If the whole request fits, it is moved and the
	/// stack shrinks or is removed. Otherwise only whole units that fit are moved. Example: 25
	/// free, size 10, request 5 needs 50, so floor(2.5) = 2 units move. With no room, a message box
	/// is shown.
	/// </summary>
	public void removeCargo(int cargo_id, int cargo_qty,GameObject cargobtn,GameObject access_ship){
		for (int i = STORAGE_inventory.Count -1; i >= 0; i--) {
			if(cargo_id == STORAGE_inventory[i].DBid){
				if((access_ship != null && access_ship.tag == "SHIP"))
				{
				float avail_cargo = access_ship.GetComponent<SHIP>().SHIP_max_cargo - access_ship.GetComponent<SHIP>().SHIP_cargo;
				if(avail_cargo >= cargo_qty * STORAGE_inventory[i].DBsize){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id,cargo_qty);
					if(STORAGE_inventory[i].DBqty - cargo_qty > 0){
						STORAGE_inventory[i].DBqty -= cargo_qty;
					}else{
						GameObject.Destroy (STORAGE_inventory[i].DBgameobject);
						STORAGE_inventory.RemoveAt(i);
					}
					cargobtn.GetComponent<list_cargo_script>().mouse_over_item.SetActive(false);
					GameObject.Destroy(cargobtn);
					break;
				}else{
					int tmp_avail_cargo = Mathf.RoundToInt(Mathf.Floor(avail_cargo  / STORAGE_inventory[i].DBsize));
					if(tmp_avail_cargo > 0){
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(cargo_id,tmp_avail_cargo);
						STORAGE_inventory[i].DBqty -= tmp_avail_cargo;
						break;
					}else{
						GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
						panel_msgbox.SetActive (true);
						panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "Ship Cargo Bay is Full.";
						panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
						panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "need_space.png";
						panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
						break;
					}
				}
			}
		}
	}
}
	/// <summary>
	/// Changes only the last stack with this id. If the request is equal to or larger than that
	/// stack, the whole stack is removed and nothing is taken from other stacks.
	/// </summary>
	public void removeSoldCargo(int cargo_id, int cargo_qty){

		for (int i = STORAGE_inventory.Count -1; i >= 0; i--) {
			if(cargo_id == STORAGE_inventory[i].DBid){
				if(STORAGE_inventory[i].DBqty > cargo_qty){
					STORAGE_inventory[i].DBqty -= cargo_qty;
					break;
				}else{
					GameObject.Destroy (STORAGE_inventory[i].DBgameobject);
					STORAGE_inventory.RemoveAt(i);
					break;
				}
			}
		}
		
		this.updateStorage();
	}
	
	public void removeLockerCargo(int cargo_id, int cargo_qty){
		removeLockerCargoNS (cargo_id,cargo_qty,"");
	}
	/// <summary>
	/// Like removeSoldCargo, but limited to the viewed locker; at home, stacks tagged "" and "0"
	/// both count. A non-empty mode skips the rebuild.
	/// </summary>
	public void removeLockerCargoNS(int cargo_id, int cargo_qty,string mode){

		for (int i = STORAGE_inventory.Count -1; i >= 0; i--) {
			if(cargo_id == STORAGE_inventory[i].DBid){
				if(STORAGE_inventory[i].DBlocker == this.show_locker || (this.show_locker == "0" && STORAGE_inventory[i].DBlocker == "") || (this.show_locker == "0" && STORAGE_inventory[i].DBlocker == "0")){
					if(STORAGE_inventory[i].DBqty > cargo_qty){
						STORAGE_inventory[i].DBqty -= cargo_qty;
						break;
					}else{
						GameObject.Destroy (STORAGE_inventory[i].DBgameobject);
						STORAGE_inventory.RemoveAt(i);
						break;
					}
				}
			}
		}
		
		if (mode == "") {
			this.updateStorage ();
		}
	}
	
	/// <summary>
	/// Counts stacks and total quantity, and recomputes capacity and the next lease cost using
	/// storage_space_used from the last rebuild. Example cost: level 3 with a 0.2 buff gives 9000 −
	/// 1800 = 7200. The bar's x scale is the used fraction.
	/// </summary>
	public void updateStorageOutput(){
		string msg_out = "";
		int item_count = 0;
		int full_item_count = 0;

		foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
				item_count++;
				full_item_count += stor_item.DBqty;
		}
		storage_max_size = 5000 + storage_level * storage_level * storage_lease_space_modifier;
		storage_max_size += storage_max_size * GlobalVars.PLAYER_buff_storage_lease_space;
		STORAGE_total_cost = (1000 * (storage_level * storage_level));
		STORAGE_total_cost -= STORAGE_total_cost * GlobalVars.PLAYER_buff_storage_lease_cost;
		storage_space_available = storage_max_size - storage_space_used;
		msg_out = "Storage Level : " + storage_level.ToString("F1") + "\n";
		msg_out += "Max Space Leased : "+storage_max_size.ToString()+"\n";
		msg_out += "Space Available : "+storage_space_available.ToString()+"\n";
		msg_out += "Space Used : "+storage_space_used.ToString("F1")+"\n";
		msg_out += "Total Items in Storage : "+item_count.ToString()+"\n";
		msg_out += "Total QTY In Storage : "+full_item_count.ToString()+"\n";
		msg_out += "Total Cost : "+STORAGE_total_cost.ToString("F1")+"\n";
		msg_out += "Skill bonus Lease Space : "+(GlobalVars.PLAYER_buff_storage_lease_space*100f).ToString("F1")+"% \n";
		msg_out += "Skill bonus Lease Cost : -"+(GlobalVars.PLAYER_buff_storage_lease_cost*100f).ToString("F1")+"% \n";
		// Zero or negative free space counts as overloaded: the bar is drawn full, a red warning
		// is added, and the message box opens on every refresh while this lasts.
		if (storage_space_available > 0) {
		float storage_used_pbar = storage_space_used / storage_max_size;
		STORAGE_pbar.transform.localScale = new Vector3 (storage_used_pbar,1f,1f);
		} else {
			STORAGE_pbar.transform.localScale = new Vector3 (1f,1f,1f);
			msg_out += "<color='red'>Storage has been overloaded. Please remove some items, or lease additional space.</color>";
			GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
			panel_msgbox.SetActive (true);
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "Storage Cargo Bay is Full.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Lease some additional space, or remove a few items to make room.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "need_space.png";
			panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
		}
		TXT_storage_output.text = msg_out;
		// Pushes the refresh on to the ship cargo panel so both views agree.
		MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_ship_cargo.GetComponent<PANEL_cargo> ().updateStorage ();
	}
	
	/// <summary>
	/// Walks backwards so RemoveAt does not skip entries, and re-reads free ship space on each
	/// step. Stacks that fit move whole; one that does not moves its whole units that fit. The loop
	/// stops with a message once not a single unit of a stack fits.
	/// </summary>
	public void allCargoToShip(){

		for (int i = STORAGE_inventory.Count -1; i >= 0; i--) {
			float avail_cargo = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_cargo - GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_cargo;
			if(avail_cargo >= STORAGE_inventory[i].DBqty * STORAGE_inventory[i].DBsize){
				GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(STORAGE_inventory[i].DBid,STORAGE_inventory[i].DBqty);
				GameObject.Destroy (STORAGE_inventory[i].DBgameobject);
				STORAGE_inventory.RemoveAt(i);
			}else{
				int tmp_avail_cargo = Mathf.RoundToInt(Mathf.Floor(avail_cargo  / STORAGE_inventory[i].DBsize));
				if(tmp_avail_cargo > 0){
					GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipCargo(STORAGE_inventory[i].DBid,tmp_avail_cargo);
					STORAGE_inventory[i].DBqty -= tmp_avail_cargo;
				}else{
					GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
					panel_msgbox.SetActive (true);
					panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "Ship Cargo Bay is Full.";
					panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You do not have the required space for this Cargo Transfer. Free up some room on your ship and try again.";
					panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "need_space.png";
					panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
					break;
				}
			}
		}
		
		this.updateStorage();
	}
	
	public void closeStoragePanel(){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		this.gameObject.SetActive(false);
	}
	
	public void mouseOverSortBtn(string details){
		TXT_storage_capacity.text = details;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
	}
	/// <summary>
	/// Restores the caption without the locker count that updateStorage2 writes.
	/// </summary>
	public void mouseExitSortBtn(string details){
		TXT_storage_capacity.text = "Showing : " + this.SORT_type + " : "+current_item_count.ToString()+" item(s)";
	}
	
	/// <summary>
	/// Changes only the filter; the current sort key is reused.
	/// </summary>
	public void sortStorageInventory(string sort_type){
		SORT_type = sort_type;
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
		this.sortStorage (SORT_by);
	}
	
	/// <summary>
	/// Opens the confirmation only when the cost is affordable and the level is below the maximum;
	/// otherwise only the sound plays. The gain is next-level capacity minus current capacity.
	/// Example: level 1, modifier 250 and no buff give 6000 − 5250 = 750.
	/// </summary>
	public void leaseStorageSpace(){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(1);
		if (STORAGE_total_cost <= GlobalVars.PLAYER_credits && storage_level < storage_max_level) {
			float curr_level_sim = storage_level + 1;
			float new_storage = 5000 + curr_level_sim * curr_level_sim * storage_lease_space_modifier;
			new_storage += new_storage * GlobalVars.PLAYER_buff_storage_lease_space;
			float gained_space = new_storage - storage_max_size;
			GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
			panel_msgbox.SetActive (true);
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_mode = "STORAGE_LEASE";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "Storage Cargo Lease.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "To upgrade to the next level of cargo storage, you are required to pay a one time fee of " +STORAGE_total_cost.ToString ("n0")+ ". This upgrade with provide you with an additional "+gained_space+" m3 of cargo space.\n\nPress the LEASE button to continue with this purchase.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "need_space.png";
			panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
		}
	}
	/// <summary>
	/// Checks credits again, charges the cost computed for the current level, raises the level, and
	/// lets updateStorageOutput recompute capacity and the next price.
	/// </summary>
	public void doUpgradeStorageLease(){
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
		if (STORAGE_total_cost <= GlobalVars.PLAYER_credits) {
			float curr_level_sim = storage_level + 1;
			float new_storage = curr_level_sim * curr_level_sim * storage_lease_space_modifier;
			new_storage += new_storage * GlobalVars.PLAYER_buff_storage_lease_space;
			float gained_space = new_storage - storage_max_size;
			GlobalVars.PLAYER_credits -= STORAGE_total_cost;
			this.storage_level ++;
			this.updateStorageOutput();
		} else {
			GameObject panel_msgbox = MAIN_gui.GO.GetComponent<MAIN_gui> ().panel_msgbox;
			panel_msgbox.SetActive (true);
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_title.text = "Need Credits.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_body.text = "You do not have the required amount of credits to lease any additional space at the station.";
			panel_msgbox.GetComponent<PANEL_msgbox> ().MSGBOX_image_filename = "need_credits.png";
			panel_msgbox.GetComponent<PANEL_msgbox> ().updateMsg();
		}
	}
	
	/// <summary>
	/// Returns true only when a single stack, in any locker, holds at least the quantity; amounts
	/// split across stacks are not added together.
	/// </summary>
	public bool checkStorageForCargo(int item_id, int item_qty){
		bool has_the_cargo = false;
		
		foreach (DATABASE_ITEM stor_item in STORAGE_inventory) {
			if(item_id == stor_item.DBid && stor_item.DBqty >= item_qty){
				has_the_cargo = true;
				break;
			}
		}
		if (has_the_cargo == true) {
			return true;
		} else {
			return false;
		}
	}
	

	/// <summary>
	/// Alpha rises at 2.5 per second, so a full fade takes about 0.4 s. A second call during a fade
	/// starts another coroutine on the same field, which speeds the fade up.
	/// </summary>
	public void FadeIn(){
		gameObject.SetActive(true);
		alpha_fade = 0f;
		StartCoroutine (DoFade());
	}
	
	/// <summary>
	/// Needs a CanvasGroup on this object; the alpha is clamped because the last step can overshoot
	/// 1.
	/// </summary>
	IEnumerator DoFade() {
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		while (alpha_fade < 1f) {
			alpha_fade += Time.deltaTime*2.5f;
			canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0f, 1f);
			yield return null;
		}
		yield return null;
	}
}
