/*
 * Edits game script files in the MOD/scripting folder through a Unity UI, showing each file as a
 * command list and as a node map with connecting lines. loadScriptFilesList fills the file picker,
 * and loadScriptingFile parses the chosen file's SCRIPT rows into SCRIPTING_lines.
 * updateScriptCommandsList then rebuilds the list items and map boxes from that list. Edits from
 * the edit box, new commands and deletions change SCRIPTING_lines in memory. saveFile then
 * rewrites the whole file and reloads it, so the UI is always rebuilt from what is on disk.
 * EDIT_filename and EDIT_id are shared by these steps and name the open file and the list index
 * being edited.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class MOD_scripting_editor : MonoBehaviour
{
	public CanvasScaler window;
	public GameObject SCRIPTING_file_list_item;
	public GameObject SCRIPTING_file_scrollbox;
	public GameObject SCRIPTING_command_list_item;
	public GameObject SCRIPTING_command_scrollbox;
	public GameObject SCRIPTING_map_list_item;
	public GameObject SCRIPTING_map_scrollbox;
	public GameObject SCRIPTING_line_A;
	/// <summary>
	/// Holds the parsed SCRIPT rows in file order. The position in this list is what EDIT_id,
	/// selectCommandToEdit and deleteCommand use, not the SLid stored in each row.
	/// </summary>
	public List<SCRIPTING_LINE> SCRIPTING_lines = new List<SCRIPTING_LINE>();
	public GameObject PREVIEW_box;
	public GameObject LOAD_box;
	public GameObject EDIT_box;
	public GameObject NEW_COMMAND_box;
	public GameObject DELETE_box;
	public Text current_scripting_filename;
	public InputField edit_id;
	public InputField edit_label;
	public InputField edit_command;
	public InputField edit_chain;
	public InputField edit_value_1;
	public InputField edit_value_2;
	public InputField edit_value_3;
	public InputField edit_value_4;
	public InputField edit_value_5;
	public InputField edit_value_6;
	public InputField edit_value_7;
	public InputField edit_value_8;
	public Text tip_value_1;
	public Text tip_value_2;
	public Text tip_value_3;
	public Text tip_value_4;
	public Text tip_value_5;
	public Text tip_value_6;
	public Text tip_value_7;
	public Text tip_value_8;
	/// <summary>
	/// Holds the gap between a dragged box and the mouse, in screen-centred coordinates. dragOffset
	/// sets it when a drag starts and dragBox reads it on each move.
	/// </summary>
	public Vector2 DRAGBOX_offset;
	public Text txt_editfile;
	/// <summary>
	/// Each entry holds nine ';'-separated fields: a command name, then the labels for value slots
	/// 1 to 8. The text "null" marks a slot the command does not use. Slots 0 to 53 are filled in
	/// Start.
	/// </summary>
	string[] COMMAND_tips = new string[60];
	/// <summary>
	/// Uses the same nine-field layout as COMMAND_tips, but holds starting values for a new
	/// command. The text "filename.txt" in a value is replaced with the open file's name when the
	/// command is added.
	/// </summary>
	string[] COMMAND_autofill = new string[60];
	public string msg_preview;
    public Text txt_msg_preview;
	/// <summary>
	/// Holds the list index into SCRIPTING_lines of the row open in the edit box. It is set by
	/// selectCommandToEdit and read by saveCommandChanges and deleteCommand.
	/// </summary>
	public int EDIT_id;
	/// <summary>
	/// Holds the COMMAND_tips index matched for the row being edited. valueChangeMsg uses it to
	/// decide whether value 1 is message text to preview.
	/// </summary>
	public int EDIT_tip_id;
	/// <summary>
	/// Holds the script file name relative to /MOD/scripting/. It starts empty, and openDeleteBox
	/// will not open while it is empty.
	/// </summary>
	public string EDIT_filename;
	public Text DELETE_filename;

	void Start()
	{
		// Sets up an empty edit state before the tables are filled. No file is loaded until one is
		// picked from the list.
		EDIT_id = 0;
		EDIT_filename = "";

		loadScriptFilesList();

		COMMAND_tips[0] = "TEXT;Text message;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null;null";
		COMMAND_tips[1] = "OPTION;Text message;OPTION 1 button;OPTION 2 button;OPTION 3 button;null;null;null;null";
		COMMAND_tips[2] = "GET_ITEM;Text message;Item ID;Item QTY;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[3] = "GET_SKILL;Text message;Skill ID;Train Time (secs);OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[4] = "GET_MEDAL;Text message;Medal ID;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[5] = "TAKE_ITEM;Text message;Item ID;Item QTY;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[6] = "ADJ_CREDITS;Text message;Credits +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[7] = "ADJ_XP;Text message;XP +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[8] = "ADJ_SP;Text message;Skillpoints +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[9] = "ADJ_LVL;Text message;Level +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		// The tip and autofill tables are keyed by the same index. Slot 10 (WARP_TO_POS) is filled
		// further down, so every index from 0 to 53 ends up set.
		COMMAND_tips[11] = "ADJ_SHIP_STAT;Text message;Stat (SHIELD, ARMOR, ENERGY, LIFESUPPORT);Stat Adjust Value;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[12] = "ADJ_FACTION;Text message;Faction ID;Faction Rating +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[13] = "ADJ_SKILL_LVL;Text message;Skill ID;Skill Level +/-;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[14] = "BUY_ITEM;Text message;Item ID;Item QTY;OK Button - scripitng_filename.txt>ID>Text to Display;Price;null;null;null";
		COMMAND_tips[15] = "BUY_SKILL;Text message;Skill ID;Train Time (secs);OK Button - scripitng_filename.txt>ID>Text to Display;Price;null;null;null";
		COMMAND_tips[16] = "BUY_SHIP_STAT;Text message;Stat (SHIELD, ARMOR, ENERGY, LIFESUPPORT);Stat Adjust +/-;OK Button - scripitng_filename.txt>ID>Text to Display;Price;null;null;null";
		// This row reuses the command name of slot 12. Both lookups stop at the first name match,
		// so slot 12 is the one that gets used; the same holds for slots 13 and 18.
		COMMAND_tips[17] = "ADJ_FACTION;Text message;Faction ID;Faction Rating +/-;OK Button - scripitng_filename.txt>ID>Text to Display;Price;null;null;null";
		COMMAND_tips[18] = "ADJ_SKILL_LVL;Text message;Skill ID;Skill Level +/-;OK Button - scripitng_filename.txt>ID>Text to Display;Price;null;null;null";
		COMMAND_tips[19] = "NPC_CHAT;Text message;Chat Timer (secs);OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[20] = "NPC_ATTACK;Text message;True / False;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[21] = "NPC_RETREAT;Text message;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null;null";
		COMMAND_tips[22] = "SET_VALUE;Variable Name / Label;Variable Value;null;null;null;null;null;null";
		COMMAND_tips[23] = "CHECK_VALUE;Variable Name / Label;Operator ( - , + , = , ! , IS , ISNOT );Check Value (Number or String);If True;If False;null;null;null";
		COMMAND_tips[24] = "CHECK_STAT;Stat ID;Operator ( - , + , = , ! );Check Value (Number);If True;If False;null;null;null";
		COMMAND_tips[25] = "CHECK_FACTION;Faction ID;Operator ( - , + , = , ! );Check Value (Number);If True;If False;null;null;null";
		COMMAND_tips[26] = "CHECK_PLAYER;Variables ( level, xp, next_level, credits, skill_points, playtime, max_missions );Operator ( - , + , = , ! );Check Value (Number);If True;If False;null;null;null";
		COMMAND_tips[27] = "CHECK_SHIP;Variables ( shield , max_shield, armor, max_armor, energy, max_energy, cargo, max_cargo, active_slots, passive_slots, life_support, max_life_support, max_targets, ls_food, ls_water, ls_thermal, ls_waste );Operator ( - , + , = , ! );Check Value (Number);If True;If False;null;null;null";
		COMMAND_tips[28] = "CHECK_CARGO;Item ID;Operator ( - , + , = , ! );Check Value (Qty Number);If True;If False;null;null;null";
		COMMAND_tips[29] = "SPAWN_NPC;NPC Filename npc_ship_(shipname);X position # Y position # Z position;Faction ID;Pilot Level;Pilot Name;null;null;null";
		COMMAND_tips[30] = "SPAWN_RAIDERS;NPC Filename npc_ship_(shipname);X position # Y position # Z position;Number of Raiders;Pilot Level;null;null;null;null";
		COMMAND_tips[31] = "SPAWN_CRATE;Item ID # Quantity , Item ID # Quantity, etc... ;X position # Y position # Z position;Faction ID;Owner's name;null;null;null;null";
		COMMAND_tips[32] = "SPAWN_RESOURCE;Resource ID;X position # Y position # Z position;Resource Value (number) ;null;null;null;null;null";
		COMMAND_tips[33] = "WARP_TO_SECTOR;Map Filename (sector_1.txt) ;X position # Y position # Z position;null;null;null;null;null;null";
		COMMAND_tips[10] = "WARP_TO_POS;X position # Y position # Z position;null;null;null;null;null;null;null";
		COMMAND_tips[34] = "UI_SHOWIMAGE;Text Message;OK Button - scripitng_filename.txt>ID>Text to Display;X position # Y position # Z position;Width # Height;Image_filename.png;null;null;null";
		COMMAND_tips[35] = "UI_HIDEIMAGE;null;null;null;null;null;null;null;null";
		COMMAND_tips[36] = "SET_TIMER;Timer Name / Label;null;null;null;null;null;null;null";
		COMMAND_tips[37] = "CHECK_TIMER;Timer Name / Label;Operator ( - , + , = , ! );Check Time in Seconds (Number);If True;If False;null;null;null";
		COMMAND_tips[38] = "INC_VALUE;Variable Name / Label; Value to Add or Subtract;null;null;null;null;null;null";
		COMMAND_tips[39] = "GET_MISSION;Mission ID; Faction ID;Scripting File;Scripting ID;null;null;null;null";
		COMMAND_tips[40] = "CHAT_MISSION_COMPLETE;null;null;null;null;null;null;null;null";
		COMMAND_tips[41] = "EXIT;null;null;null;null;null;null;null;null";
		COMMAND_tips[42] = "ADJ_SHIP_BASESTAT;Text message;Stat (SHIELD, ARMOR, ENERGY, LIFESUPPORT, CARGO, THRUST, MASS, TARGETS, TURN);Stat Adjust Value;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null";
		COMMAND_tips[43] = "GOTO_RANDOM;null;scripitng_filename.txt>ID;scripitng_filename.txt>ID;scripitng_filename.txt>ID;null;null;null;null";
		COMMAND_tips[44] = "SPAWN_LAW;NPC Filename npc_ship_(shipname);X position # Y position # Z position;Faction ID;Pilot Level;Pilot Name;null;null;null";
		COMMAND_tips[45] = "UI_CHANGEFACTION_ID;Faction ID;Faction Name;null;null;null;null;null;null";
		COMMAND_tips[46] = "UI_CHANGEIMAGE;Face image;Accessory Image;null;null;null;null;null;null";
		COMMAND_tips[47] = "UI_MOVEBOX;X pos # Y pos;null;null;null;null;null;null;null";
		COMMAND_tips[48] = "UI_NAME;Dialog Window Name;null;null;null;null;null;null;null";
		COMMAND_tips[49] = "UI_TOGGLE_PANEL;NAV,CARGO,STATS,MISSION,AUTOPILOT,TARGETING,FLEET,SHIP,PILOT,LS;OPEN or CLOSE the panel;null;null;null;null;null;null";
		COMMAND_tips[50] = "MENU;Text message;OPTION 1,2,3 buttons;OPTION 4,5,6 buttons;OPTION 7,8,9 button;null;null;null;null";
		COMMAND_tips[51] = "GET_DOCUMENT;Text message;filename.txt;OK Button - scripitng_filename.txt>ID>Text to Display;null;null;null;null;null";
		COMMAND_tips[52] = "UI_HIDE;null;null;null;null;null;null;null;null";
		COMMAND_tips[53] = "UI_SHOW;null;null;null;null;null;null;null;null";





		// Where a command slot is "null" in COMMAND_tips, it is also "null" here. That keeps the
		// slots hidden by selectCommandToEdit in line with the values written by
		// addScriptingCommand.
		COMMAND_autofill[0] = "TEXT;Text message;filename.txt>0>OK Button Text;null;null;null;null;null;null";
		COMMAND_autofill[1] = "OPTION;Text message;filename.txt>0>OPTION 1 button text;filename.txt>0>OPTION 2 button text;filename.txt>0>OPTION 3 button text;null;null;null;null";
		COMMAND_autofill[2] = "GET_ITEM;Text message;0;000;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[3] = "GET_SKILL;Text message;0;000;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[4] = "GET_MEDAL;Text message;0;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[5] = "TAKE_ITEM;Text message;0;000;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[6] = "ADJ_CREDITS;Text message;000;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[7] = "ADJ_XP;Text message;0;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[8] = "ADJ_SP;Text message;0;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[9] = "ADJ_LVL;Text message;0;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[11] = "ADJ_SHIP_STAT;Text message;SHIELD;0;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[12] = "ADJ_FACTION;Text message;0;0.0;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[13] = "ADJ_SKILL_LVL;Text message;0;0;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[14] = "BUY_ITEM;Text message;0;000;filename.txt>0>OK Button Text;000;null;null;null";
		COMMAND_autofill[15] = "BUY_SKILL;Text message;0;000;filename.txt>0>OK Button Text;000;null;null;null";
		COMMAND_autofill[16] = "BUY_SHIP_STAT;Text message;SHIELD;000;filename.txt>0>OK Button Text;000;null;null;null";
		COMMAND_autofill[17] = "ADJ_FACTION;Text message;0;0.0;filename.txt>0>OK Button Text;000;null;null;null";
		COMMAND_autofill[18] = "ADJ_SKILL_LVL;Text message;0;0;filename.txt>0>OK Button Text;000;null;null;null";
		COMMAND_autofill[19] = "NPC_CHAT;Text message;000;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[20] = "NPC_ATTACK;Text message;True;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[21] = "NPC_RETREAT;Text message;filename.txt>0>OK Button Text;null;null;null;null;null;null";
		COMMAND_autofill[22] = "SET_VALUE;var_name;0;null;null;null;null;null;null";
		COMMAND_autofill[23] = "CHECK_VALUE;var_name;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[24] = "CHECK_STAT;0;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[25] = "CHECK_FACTION;0;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[26] = "CHECK_PLAYER;level;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[27] = "CHECK_SHIP;shield;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[28] = "CHECK_CARGO;0;-;000;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[29] = "SPAWN_NPC;npc_ship_(shipname);000#000#000;0;1;none;null;null;null";
		COMMAND_autofill[30] = "SPAWN_RAIDERS;npc_ship_(shipname);000#000#000;1;1;null;null;null;null";
		COMMAND_autofill[31] = "SPAWN_CRATE;0#000,0#000;000#000#000;0;none;null;null;null;null";
		COMMAND_autofill[32] = "SPAWN_RESOURCE;0;000#000#000;100;null;null;null;null;null";
		COMMAND_autofill[33] = "WARP_TO_SECTOR;sector_1.txt;000#000#000;null;null;null;null;null;null";
		COMMAND_autofill[10] = "WARP_TO_POS;000#000#000;null;null;null;null;null;null;null";
		COMMAND_autofill[34] = "UI_SHOWIMAGE;Text Message;filename.txt>0>OK Button Text;000#000#000;000#000;image.png;null;null;null";
		COMMAND_autofill[35] = "UI_HIDEIMAGE;null;null;null;null;null;null;null;null";
		COMMAND_autofill[36] = "SET_TIMER;Timer_1;null;null;null;null;null;null;null";
		COMMAND_autofill[37] = "CHECK_TIMER;Timer_1;-;300;filename.txt>0>IF TRUE;filename.txt>0>IF FALSE;null;null;null";
		COMMAND_autofill[38] = "INC_VALUE;var_name;0;null;null;null;null;null;null";
		COMMAND_autofill[39] = "GET_MISSION;0;0;filename.txt;0;null;null;null;null";
		COMMAND_autofill[40] = "CHAT_MISSION_COMPLETE;null;null;null;null;null;null;null;null";
		COMMAND_autofill[41] = "EXIT;null;null;null;null;null;null;null;null";
		COMMAND_autofill[42] = "ADJ_SHIP_BASESTAT;Text message;SHIELD;0;filename.txt>0>OK Button Text;null;null;null;null";
		COMMAND_autofill[43] = "GOTO_RANDOM;No message displayed;scripitng_filename.txt>0;scripitng_filename.txt>0;scripitng_filename.txt>0;null;null;null;null";
		COMMAND_autofill[44] = "SPAWN_LAW;npc_ship_(shipname);000#000#000;0;1;none;null;null;null";
		COMMAND_autofill[45] = "UI_CHANGEFACTION_ID;1;Alpha;null;null;null;null;null;null";
		COMMAND_autofill[46] = "UI_CHANGEIMAGE;female_1.png;accessory_1.png;null;null;null;null;null;null";
		COMMAND_autofill[47] = "UI_MOVEBOX;100#100;null;null;null;null;null;null;null";
		COMMAND_autofill[48] = "UI_NAME;Dialog Window Name;null;null;null;null;null;null;null";
		COMMAND_autofill[49] = "UI_TOGGLE_PANEL;Panel LABEL;OPEN or CLOSE;null;null;null;null;null;null";
		// MENU packs three options into each value, as file>id>text triples joined by '>'. Its
		// target ids sit at split indexes 1, 4 and 7, which createCommandMapItem reads. A target
		// of -1 matches no row id, so no map line is drawn for it.
		COMMAND_autofill[50] = "MENU;Text message;filename.txt>-1>Item 1>filename.txt>-1>Item 2>filename.txt>-1>Item 3;filename.txt>-1>Item 4>filename.txt>-1>Item 5>filename.txt>-1>Item 6;filename.txt>-1>Item 7>filename.txt>-1>Item 8>filename.txt>-1>Item 9;null;null;null;null";
		COMMAND_autofill[51] = "GET_DOCUMENT;Text message;filename.txt;filename.txt>0>OK Button Text;null;null;null;null;null";
		COMMAND_autofill[52] = "UI_HIDE;null;null;null;null;null;null;null;null";
		COMMAND_autofill[53] = "UI_SHOW;null;null;null;null;null;null;null;null";



	}




	/// <summary>
	/// Adds sizer to the canvas scale, so a negative sizer shrinks the UI. It also copies the
	/// result into the modtools UI scale option. The list and map are rebuilt a tenth of a second
	/// later, after the new scale has been applied.
	/// </summary>
	public void scaleCanvas(float sizer)
	{
		window.scaleFactor += sizer;
		MAIN_modtools.GO.GetComponent<MAIN_modtools>().OPTION_ui_scale = window.scaleFactor;
		Invoke("updateScriptCommandsList", 0.1f);
	}




	/// <summary>
	/// Rebuilds the file picker from every .txt file in Application.dataPath/MOD/scripting/.
	/// GetFiles throws if that folder does not exist.
	/// </summary>
	public void loadScriptFilesList()
	{
		// Clears the old entries first, so calling this again does not add each file twice.
		foreach (Transform child in SCRIPTING_file_scrollbox.transform)
		{
			GameObject.Destroy(child.gameObject);
		}

		DirectoryInfo dataDir = new DirectoryInfo(Application.dataPath + "/MOD/scripting/");
		foreach (FileInfo file in dataDir.GetFiles("*.txt"))
		{
			string fileName = Path.GetFileName(file.Name);

			GameObject NEW_obj = Instantiate(SCRIPTING_file_list_item);
			NEW_obj.transform.SetParent(SCRIPTING_file_scrollbox.transform, false);
			NEW_obj.GetComponent<scripting_list_item>().scripting_filename.text = fileName;
			// Gives each entry the load panel to open, so the item component can pass the file
			// name on when it is picked.
			NEW_obj.GetComponent<scripting_list_item>().load_panel = LOAD_box;
		}
	}




	/// <summary>
	/// Reads a script file into SCRIPTING_lines and clears the map, then schedules the rebuild of
	/// the list and map. saveFile calls this after every write, so row indexes are always set again
	/// from the file.
	/// </summary>
	public void loadScriptingFile ( string filename )
	{
		SCRIPTING_lines.Clear();
		EDIT_filename = filename;
		current_scripting_filename.text = "/MOD/scripting/" + filename;
		txt_editfile.text = "/MOD/scripting/" + filename;

		var sr = File.ReadAllLines(Application.dataPath + "/MOD/scripting/" + filename);
		int line = 0;

		foreach(string txtLine in sr)
		{
			// Tabs are only for layout, since saveFile pads each field with two tabs. They are
			// removed before splitting so that the first field compares exactly to "SCRIPT".
			string scriptingLINE = txtLine.Replace("\t", "");
			string[] LINEvalues = scriptingLINE.Split(';');

			// Only rows whose first field is SCRIPT are kept. The "//" header rows and blank lines
			// are skipped and do not advance the line counter, so the index passed is the row's
			// position in SCRIPTING_lines.
			if ( LINEvalues[0] == "SCRIPT" )
			{
				SCRIPTING_lines.Add (new SCRIPTING_LINE ( line, scriptingLINE) );
				line++;
			}
		}

		foreach (Transform child in SCRIPTING_map_scrollbox.transform)
		{
			// The child named "grid" is the map background and is kept. Old boxes and connecting
			// lines are removed.
			if ( child.gameObject.name != "grid" )
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		// Unity only destroys objects at the end of the frame. The rebuild waits so the old
		// "cmd_map_obj_" boxes are gone first; otherwise createCommandMapItem would find them by
		// name and skip making the new ones.
		Invoke("updateScriptCommandsList", 0.05f);
	}




	/// <summary>
	/// Replaces every command list item with one per row. It also asks createCommandMapItem for
	/// each row's map box and outgoing lines, copying the row's id, label, command, chain and list
	/// index into the components.
	/// </summary>
	public void updateScriptCommandsList()
	{
		foreach (Transform child in SCRIPTING_command_scrollbox.transform)
		{
			GameObject.Destroy(child.gameObject);
		}

		foreach (SCRIPTING_LINE scriptline in SCRIPTING_lines)
		{
			GameObject NEW_obj = Instantiate(SCRIPTING_command_list_item);
			NEW_obj.transform.SetParent(SCRIPTING_command_scrollbox.transform, false);
			NEW_obj.GetComponent<scripting_list_command>().SCRIPTING_id = scriptline.SLid;
			NEW_obj.GetComponent<scripting_list_command>().SCRIPTING_command = scriptline.SLcommand;
			NEW_obj.GetComponent<scripting_list_command>().SCRIPTING_label = scriptline.SLlabel;
			NEW_obj.GetComponent<scripting_list_command>().SCRIPTING_chain = scriptline.SLchain;
			NEW_obj.GetComponent<scripting_list_command>().SCRIPTING_lineid = scriptline.SLline;
			NEW_obj.GetComponent<scripting_list_command>().updateValues();

			createCommandMapItem (scriptline);
		}
	}





	/// <summary>
	/// cmd_id is a list index into SCRIPTING_lines, not an SLid. The method fills the edit box and
	/// looks up the command's tips by name. It then hides every value slot whose tip is "null".
	/// </summary>
	public void selectCommandToEdit ( int cmd_id )
	{
		EDIT_id = cmd_id;
		EDIT_box.SetActive(true);
		edit_id.text = SCRIPTING_lines[cmd_id].SLid.ToString();
		edit_label.text = SCRIPTING_lines[cmd_id].SLlabel;
		edit_command.text = SCRIPTING_lines[cmd_id].SLcommand;
		edit_chain.text = SCRIPTING_lines[cmd_id].SLchain.ToString();
		edit_value_1.text = SCRIPTING_lines[cmd_id].SLvalue_1;
		edit_value_2.text = SCRIPTING_lines[cmd_id].SLvalue_2;
		edit_value_3.text = SCRIPTING_lines[cmd_id].SLvalue_3;
		edit_value_4.text = SCRIPTING_lines[cmd_id].SLvalue_4;
		edit_value_5.text = SCRIPTING_lines[cmd_id].SLvalue_5;
		edit_value_6.text = SCRIPTING_lines[cmd_id].SLvalue_6;
		edit_value_7.text = SCRIPTING_lines[cmd_id].SLvalue_7;
		edit_value_8.text = SCRIPTING_lines[cmd_id].SLvalue_8;

		int tip_idd = 0;
		// tip_idd only counts entries that are not null. Because entries 0 to 53 are all set, it
		// equals the array index when a match is found. For TEXT this gives 0.
		foreach ( string tips in COMMAND_tips )
		{
			if ( tips != null )
			{
				string[] tipValues = tips.Split ( ';' );
				// The Length check skips malformed tip rows, since all nine fields are read below.
				if ( tipValues.Length > 8 && tipValues[0] == edit_command.text )
				{
					tip_value_1.text = tipValues[1];
					tip_value_2.text = tipValues[2];
					tip_value_3.text = tipValues[3];
					tip_value_4.text = tipValues[4];
					tip_value_5.text = tipValues[5];
					tip_value_6.text = tipValues[6];
					tip_value_7.text = tipValues[7];
					tip_value_8.text = tipValues[8];
					EDIT_tip_id = tip_idd;
					break;
				}
				tip_idd++;
			}
		}

		// hide parts
		if ( tip_value_1.text == "null" ) { tip_value_1.gameObject.SetActive(false); edit_value_1.gameObject.SetActive(false); }
		else {  tip_value_1.gameObject.SetActive(true); edit_value_1.gameObject.SetActive(true); }
		// Slot 1 above and slots 2 to 8 here hide both the tip label and its input field when the
		// tip reads "null". For a TEXT command, only slots 1 and 2 stay visible.
		if ( tip_value_2.text == "null" ) { tip_value_2.gameObject.SetActive(false); edit_value_2.gameObject.SetActive(false); }
		else {  tip_value_2.gameObject.SetActive(true); edit_value_2.gameObject.SetActive(true); }
		if ( tip_value_3.text == "null" ) { tip_value_3.gameObject.SetActive(false); edit_value_3.gameObject.SetActive(false); }
		else {  tip_value_3.gameObject.SetActive(true); edit_value_3.gameObject.SetActive(true); }
		if ( tip_value_4.text == "null" ) { tip_value_4.gameObject.SetActive(false); edit_value_4.gameObject.SetActive(false); }
		else {  tip_value_4.gameObject.SetActive(true); edit_value_4.gameObject.SetActive(true); }
		if ( tip_value_5.text == "null" ) { tip_value_5.gameObject.SetActive(false); edit_value_5.gameObject.SetActive(false); }
		else {  tip_value_5.gameObject.SetActive(true); edit_value_5.gameObject.SetActive(true); }
		if ( tip_value_6.text == "null" ) { tip_value_6.gameObject.SetActive(false); edit_value_6.gameObject.SetActive(false); }
		else { tip_value_6.gameObject.SetActive(true); edit_value_6.gameObject.SetActive(true); }
		if ( tip_value_7.text == "null" ) { tip_value_7.gameObject.SetActive(false); edit_value_7.gameObject.SetActive(false); }
		else {  tip_value_7.gameObject.SetActive(true); edit_value_7.gameObject.SetActive(true); }
		if ( tip_value_8.text == "null" ) { tip_value_8.gameObject.SetActive(false); edit_value_8.gameObject.SetActive(false); }
		else {  tip_value_8.gameObject.SetActive(true); edit_value_8.gameObject.SetActive(true); }
	}





	/// <summary>
	/// Copies the edit box back into the row at EDIT_id, then writes the file, which also reloads
	/// it. ID and chain must be integer text, because int.Parse throws otherwise and the save is
	/// not reached.
	/// </summary>
	public void saveCommandChanges ()
	{
		int id = EDIT_id;
		SCRIPTING_lines[id].SLid = int.Parse(edit_id.text);
		SCRIPTING_lines[id].SLlabel = edit_label.text;
		SCRIPTING_lines[id].SLcommand = edit_command.text;
		SCRIPTING_lines[id].SLchain = int.Parse(edit_chain.text);
		SCRIPTING_lines[id].SLvalue_1 = edit_value_1.text;
		SCRIPTING_lines[id].SLvalue_2 = edit_value_2.text;
		SCRIPTING_lines[id].SLvalue_3 = edit_value_3.text;
		SCRIPTING_lines[id].SLvalue_4 = edit_value_4.text;
		SCRIPTING_lines[id].SLvalue_5 = edit_value_5.text;
		SCRIPTING_lines[id].SLvalue_6 = edit_value_6.text;
		SCRIPTING_lines[id].SLvalue_7 = edit_value_7.text;
		SCRIPTING_lines[id].SLvalue_8 = edit_value_8.text;
		EDIT_box.SetActive(false);
		// saveFile reparses the file, so the SCRIPTING_LINE objects held before this call are
		// replaced.
		saveFile();
	}





	/// <summary>
	/// Creates a script file holding only the header if the name is not already taken, so an
	/// existing file is never overwritten. It then refreshes the picker and opens the file half a
	/// second later through loadAfterAdding.
	/// </summary>
	public void addScriptingFile ( string filename )
	{
		string newfile_text = "//; ASTROX IMPERIUM : SCRIPTING EDITOR : PAT EXAMPLE 2019\r\n";
		// Header rows start with "//", so loadScriptingFile skips them. They only document the
		// column order.
		newfile_text += "// SCRIPT;\tID;\tLABEL;\tCOMMAND;\tCHAIN;\tVALUE 1;\tVALUE 2;\tVALUE 3;\tVALUE 4;\tVALUE 5;\tVALUE 6;\tVALUE 7;\tVALUE 8\t\r\n";
		newfile_text += "// -------------------------------------------------------------------------------------------------------------------------------------\r\n";
		if ( !File.Exists ( Application.dataPath + "/MOD/scripting/" + filename ) )
		{
			File.WriteAllText(Application.dataPath + "/MOD/scripting/" + filename, newfile_text);
		}

		loadScriptFilesList();
		EDIT_filename = filename;
		Invoke("loadAfterAdding", 0.5f);
	}




	/// <summary>
	/// Called through Invoke by addScriptingFile, which stores the name in EDIT_filename because
	/// Invoke cannot pass arguments.
	/// </summary>
	public void loadAfterAdding ()
	{
		loadScriptingFile ( EDIT_filename );
	}




	/// <summary>
	/// Appends a row for the named command with a random label, then saves, reloads and opens the
	/// row in the edit box. Values come from the matching COMMAND_autofill entry, or are all "null"
	/// if none is found first. The map position starts at 100, -100.
	/// </summary>
	public void addScriptingCommand ( string cmd )
	{
		// The integer form of Random.Range excludes its upper bound, so labels fall from 10000 to
		// 99998. The label is the only field used below to find the new row after the reload.
		int randomID = UnityEngine.Random.Range ( 10000, 99999);
		// Fields in order: SCRIPT, id 0000, label, command, chain 0000, values 1 to 8, then x and
		// y map positions.
		string newcmd_txt = "SCRIPT;\t\t0000;\t\t" + randomID.ToString() + ";\t\t" + cmd + ";\t\t0000;\t\tnull;\t\tnull;\t\tnull;\t\tnull;\t\tnull;\t\tnull;\t\tnull;\t\tnull;\t\t100;\t\t-100\r\n";

		foreach ( string cmdData in COMMAND_autofill )
		{
			string[] cmdat = cmdData.Split ( ';' );
			// The first name match wins, so for the repeated ADJ_FACTION and ADJ_SKILL_LVL names,
			// slots 12 and 13 are used.
			if ( cmdat[0] == cmd )
			{
				newcmd_txt = "SCRIPT;\t\t0000;\t\t" + randomID.ToString() + ";\t\t" + cmd + ";\t\t0000;\t\t" + cmdat[1] + ";\t\t" + cmdat[2] + ";\t\t" + cmdat[3] + ";\t\t" + cmdat[4] + ";\t\t" + cmdat[5] + ";\t\t" + cmdat[6] + ";\t\t" + cmdat[7] + ";\t\t" + cmdat[8] + ";\t\t100;\t\t-100\r\n";
				break;
			}
		}
		// Points template jump targets at the open file. For example, "filename.txt>0>OK Button
		// Text" becomes "quest.txt>0>OK Button Text" when quest.txt is open.
		newcmd_txt = newcmd_txt.Replace ( "filename.txt", EDIT_filename );

		// The line index given here is only provisional, because saveFile reloads the file and
		// numbers every row again by its position.
		SCRIPTING_lines.Add ( new SCRIPTING_LINE ( SCRIPTING_lines.Count+1, newcmd_txt ) );
		saveFile ();
		// id_to_edit is raised before each comparison, so on a match it ends at that row's list
		// index. With no match it ends at the last index, and it stays -1 only for an empty list.
		int id_to_edit = -1;
		foreach ( SCRIPTING_LINE value in SCRIPTING_lines )
		{
			id_to_edit++;
			if ( value.SLlabel == randomID.ToString() )
			{
				break;
			}
		}
		if ( id_to_edit > -1 )
		{
			selectCommandToEdit ( id_to_edit );
		}
	}



	/// <summary>
	/// Writes the header and then one row per entry in SCRIPTING_lines, replacing the whole file.
	/// It then reloads it, so list indexes, the list and the map all match the file again.
	/// </summary>
	public void saveFile ()
	{
		string newfile_text = "//; ASTROX IMPERIUM : SCRIPTING EDITOR : PAT EXAMPLE 2019\r\n";
		newfile_text += "// SCRIPT;\tID;\tLABEL;\tCOMMAND;\tCHAIN;\tVALUE 1;\tVALUE 2;\tVALUE 3;\tVALUE 4;\tVALUE 5;\tVALUE 6;\tVALUE 7;\tVALUE 8\t\r\n";
		newfile_text += "// -------------------------------------------------------------------------------------------------------------------------------------\r\n";

		foreach ( var scriptline in SCRIPTING_lines )
		{
			// A row whose command is empty is left out, so clearing the command field and saving
			// removes that row from the file.
			if ( scriptline.SLcommand != "" )
			{
				// Uses the same column order that addScriptingCommand writes. Positions are
				// written with two decimals, for example 100 as "100.00".
				newfile_text += "SCRIPT;\t\t" + scriptline.SLid.ToString() + ";\t\t" + scriptline.SLlabel + ";\t\t" + scriptline.SLcommand + ";\t\t" + scriptline.SLchain.ToString() + ";\t\t" + scriptline.SLvalue_1 + ";\t\t" + scriptline.SLvalue_2 + ";\t\t" + scriptline.SLvalue_3  + ";\t\t" + scriptline.SLvalue_4 + ";\t\t" + scriptline.SLvalue_5 + ";\t\t" + scriptline.SLvalue_6 + ";\t\t" + scriptline.SLvalue_7 + ";\t\t" + scriptline.SLvalue_8 + ";\t\t" + scriptline.SLxpos.ToString("F2") + ";\t\t" + scriptline.SLypos.ToString("F2") + "\r\n";
			}
		}

		File.WriteAllText(Application.dataPath + "/MOD/scripting/" + EDIT_filename, newfile_text);
		loadScriptingFile ( EDIT_filename );
	}




	/// <summary>
	/// Removes the row at EDIT_id, a list index, then rewrites and reloads the file.
	/// </summary>
	public void deleteCommand ()
	{
		SCRIPTING_lines.RemoveAt(EDIT_id);
		saveFile();
	}


	public void openDeleteBox ()
	{
		print ( EDIT_filename );
		// Opens the confirmation only when a file has been loaded or added.
		if ( EDIT_filename != "" )
		{
			DELETE_box.SetActive(true);
			DELETE_filename.text = EDIT_filename;
		}
	}


	/// <summary>
	/// Deletes the open file from disk and clears the command list and map, keeping the "grid"
	/// child. It rebuilds the file picker a frame later.
	/// </summary>
	public void deleteScriptingFile ()
	{
		string filePath = Application.dataPath + "/MOD/scripting/" + EDIT_filename;
		if ( File.Exists ( filePath ) )
		{
			File.Delete ( filePath );
		}
		DELETE_box.SetActive(false);
		EDIT_box.SetActive(false);

		foreach (Transform child in SCRIPTING_command_scrollbox.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		foreach (Transform child in SCRIPTING_map_scrollbox.transform)
		{
			if ( child.gameObject.name != "grid" )
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		Invoke("loadScriptFilesList", Time.deltaTime);
	}






	/// <summary>
	/// Adds one draggable map box for a row, plus coloured lines to every row it jumps to or chains
	/// to. Goto lines are cyan and chain lines are yellow.
	/// </summary>
	public void createCommandMapItem ( SCRIPTING_LINE scriptline )
	{
		if ( scriptline == null ) { return; }
		// Map boxes are named by SLid, so a second row with the same id gets no box of its own.
		// The old boxes therefore have to be destroyed before a rebuild.
		if ( GameObject.Find ( "cmd_map_obj_" + scriptline.SLid.ToString() ) ) { return; }

		GameObject NEW_obj = Instantiate(SCRIPTING_map_list_item);
		NEW_obj.transform.SetParent(SCRIPTING_map_scrollbox.transform, false);
		NEW_obj.transform.localPosition = new Vector2 ( scriptline.SLxpos, scriptline.SLypos );
		NEW_obj.GetComponent<scripting_list_map>().SCRIPTING_id = scriptline.SLid;
		NEW_obj.GetComponent<scripting_list_map>().SCRIPTING_command = scriptline.SLcommand;
		NEW_obj.GetComponent<scripting_list_map>().SCRIPTING_label = scriptline.SLlabel;
		NEW_obj.GetComponent<scripting_list_map>().SCRIPTING_chain = scriptline.SLchain;
		NEW_obj.GetComponent<scripting_list_map>().SCRIPTING_lineid = scriptline.SLline;
		NEW_obj.GetComponent<scripting_list_map>().updateValues();
		NEW_obj.name = "cmd_map_obj_" + scriptline.SLid.ToString();

		// create LINE
		if ( scriptline.SLcommand == "MENU" )
		{
			// MENU values 2 to 4 each hold up to three file>id>text options. The Length checks
			// make sure index 1, 4 or 7 exists before it is read. An id of "0" draws no line, and
			// a non-numeric id makes int.Parse throw.
			string[] opt_1 = scriptline.SLvalue_2.Split ( '>' );
			string[] opt_2 = scriptline.SLvalue_3.Split ( '>' );
			string[] opt_3 = scriptline.SLvalue_4.Split ( '>' );

			if ( opt_1.Length >= 3 && opt_1[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_1[1]) ); }
			if ( opt_1.Length >= 6 && opt_1[4] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_1[4]) ); }
			if ( opt_1.Length >= 9 && opt_1[7] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_1[7]) ); }

			if ( opt_2.Length >= 3 && opt_2[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_2[1]) ); }
			if ( opt_2.Length >= 6 && opt_2[4] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_2[4]) ); }
			if ( opt_2.Length >= 9 && opt_2[7] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_2[7]) ); }

			if ( opt_3.Length >= 3 && opt_3[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_3[1]) ); }
			if ( opt_3.Length >= 6 && opt_3[4] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_3[4]) ); }
			if ( opt_3.Length >= 9 && opt_3[7] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(opt_3[7]) ); }

			// A chain above zero names the id of the row that follows this one. It is drawn in
			// yellow to tell it apart from button jumps.
			if ( scriptline.SLchain > 0 )
			{
				makeLine ( "chain", scriptline.SLid, scriptline.SLchain );
			}
		}
		// other
		else
		{
			// Other commands keep a jump as file>id>text in values 2 to 5. For example,
			// CHECK_VALUE value 4 "quest.txt>12>IF TRUE" gives a line to row 12. Only the id part
			// is used; the file name is not compared.
			string[] vv1 = scriptline.SLvalue_2.Split ( '>' );
			string[] vv2 = scriptline.SLvalue_3.Split ( '>' );
			string[] vv3 = scriptline.SLvalue_4.Split ( '>' );
			string[] vv4 = scriptline.SLvalue_5.Split ( '>' );
			if ( vv1.Length > 1 && vv1[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(vv1[1]) ); }
			if ( vv2.Length > 1 && vv2[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(vv2[1]) ); }
			if ( vv3.Length > 1 && vv3[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(vv3[1]) ); }
			if ( vv4.Length > 1 && vv4[1] != "0"  ) { makeLine ( "goto", scriptline.SLid, int.Parse(vv4[1]) ); }

			if ( scriptline.SLchain > 0 )
			{
				makeLine ( "chain", scriptline.SLid, scriptline.SLchain );
			}
		}
	}




	/// <summary>
	/// Draws one line from the row with id from_id to the row with id to_id, using the positions
	/// stored in the rows. The target needs no map box yet. If either id matches no row, nothing is
	/// drawn, which covers the -1 targets in MENU.
	/// </summary>
	public void makeLine ( string mode, int from_id, int to_id )
	{
		SCRIPTING_LINE fromLine = fetchScriptline ( from_id );
		SCRIPTING_LINE toLine = fetchScriptline ( to_id );

		if ( fromLine != null && toLine != null )
		{
			float xpos_1 = fromLine.SLxpos;
			float ypos_1 = fromLine.SLypos;
			float xpos_2 = toLine.SLxpos;
			float ypos_2 = toLine.SLypos;

			GameObject NEW_obj = Instantiate(SCRIPTING_line_A);
			NEW_obj.transform.SetParent(SCRIPTING_map_scrollbox.transform, false);
			RectTransform line_transform = NEW_obj.GetComponent <RectTransform>();
			Vector3 start_p = new Vector3 ( xpos_1, ypos_1, 0 );
			Vector3 end_p = new Vector3 ( xpos_2, ypos_2, 0 );
			float lineLenght;
			// The line is a thin rectangle. Its pivot sits at its left middle, so it grows from
			// the start point; it is as long as the distance and turned by atan2. From (100,-100)
			// to (400,300) the difference is (300,400), giving a length of 500 and an angle of
			// about 53.13 degrees.
			Vector3 difference = end_p - start_p;
			lineLenght = difference.magnitude;
			line_transform.sizeDelta = new Vector2(lineLenght, 5f);
			line_transform.pivot = new Vector2(0, .5f);
			line_transform.localPosition = start_p;
			float angle = Mathf.Atan2 (difference.y, difference.x) * Mathf.Rad2Deg;
			line_transform.rotation = Quaternion.Euler (0, 0, angle);
			// Later siblings draw on top in Unity UI. Index 1 puts the line just after the first
			// child and below everything that follows, including the boxes.
			NEW_obj.transform.SetSiblingIndex(1);

			if ( mode == "goto" )
			{
				NEW_obj.GetComponent<Image>().color = Color.cyan;
			}
			if ( mode == "chain" )
			{
				NEW_obj.GetComponent<Image>().color = Color.yellow;
			}
		}
	}



	/// <summary>
	/// Does a linear search by SLid and returns the first row with that id. It returns null when no
	/// row has it.
	/// </summary>
	public SCRIPTING_LINE fetchScriptline ( int SLid )
	{
		foreach ( SCRIPTING_LINE value in SCRIPTING_lines )
		{
			if ( SLid == value.SLid )
			{
				return value;
			}
		}
		return null;
	}



	/// <summary>
	/// Called when a drag begins. It moves the box to sibling index 100 so it draws later than most
	/// siblings. It records the box's offset from the mouse so the box does not jump to the cursor.
	/// </summary>
	public void dragOffset ( Transform box_transform )
	{
		box_transform.SetSiblingIndex(100);
		// Measures the mouse from the screen centre. On a 1920x1080 screen, a mouse at (960,540)
		// becomes (0,0), and at (1000,600) it becomes (40,60).
		Vector2 mse_pos = new Vector2 ( Input.mousePosition.x - (Screen.width / 2) , Input.mousePosition.y - (Screen.height / 2) );
		DRAGBOX_offset = new Vector2 ( box_transform.position.x, box_transform.position.y ) - mse_pos;
	}




	/// <summary>
	/// Places the box at the mouse plus the offset taken in dragOffset, so the box keeps the spot
	/// where it was grabbed.
	/// </summary>
	public void dragBox ( Transform box_transform )
	{
		Vector2 mse_pos = new Vector2 ( Input.mousePosition.x - (Screen.width / 2) , Input.mousePosition.y - (Screen.height / 2) );
		box_transform.position = mse_pos + DRAGBOX_offset;
	}




	/// <summary>
	/// Refreshes the message preview from value 1, but only while the preview box is open. It does
	/// so only for the tip indexes listed here, most of which take a text message as value 1.
	/// </summary>
	public void valueChangeMsg ()
	{
		if ( PREVIEW_box.activeSelf == true )
		{
			if ( EDIT_tip_id < 22 || EDIT_tip_id == 34 || EDIT_tip_id == 42 || EDIT_tip_id == 50 )
			{
				txt_msg_preview.text = replaceFormatting ( edit_value_1.text );
			}
		}
	}




    /// <summary>
    /// Turns the editor's bracket tags into Unity rich text tags and line breaks. For example,
    /// "[b]Hi[/b][n][red]Go[/]" becomes "&lt;b&gt;Hi&lt;/b&gt;", a line break, then
    /// "&lt;color='red'&gt;Go&lt;/color&gt;". "[r]" only matches with ']' right after 'r', so
    /// "[red]" is not affected by it.
    /// </summary>
    public string replaceFormatting (string dialog_text)
    {
        dialog_text = dialog_text.Replace("[s1]","<size='20'>");
        dialog_text = dialog_text.Replace("[s2]","<size='30'>");
        dialog_text = dialog_text.Replace("[s3]","<size='35'>");
        dialog_text = dialog_text.Replace("[/s]","</size>");
        dialog_text = dialog_text.Replace("<br>","\r\n");
        dialog_text = dialog_text.Replace("[n]","\r\n");
        dialog_text = dialog_text.Replace("[r]","\r\n\r\n");
        dialog_text = dialog_text.Replace("[i]","<i>");
        dialog_text = dialog_text.Replace("[/i]","</i>");
        dialog_text = dialog_text.Replace("[b]","<b>");
        dialog_text = dialog_text.Replace("[/b]","</b>");
        dialog_text = dialog_text.Replace("[cyan]","<color='cyan'>");
        dialog_text = dialog_text.Replace("[green]","<color='green'>");
        dialog_text = dialog_text.Replace("[orange]","<color='orange'>");
        dialog_text = dialog_text.Replace("[red]","<color='red'>");
        dialog_text = dialog_text.Replace("[yellow]","<color='yellow'>");
        dialog_text = dialog_text.Replace("[blue]","<color='blue'>");
        dialog_text = dialog_text.Replace("[magenta]","<color='magenta'>");
        dialog_text = dialog_text.Replace("[grey]","<color='grey'>");
        dialog_text = dialog_text.Replace("[lime]","<color='lime'>");
        dialog_text = dialog_text.Replace("[/]","</color>");
        return dialog_text;
    }
}
