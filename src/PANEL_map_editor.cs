/*
 * Drives an in-game editor for sector map files, which are text files with one ';'-separated
 * record per line. loadMapData reads the current sector file from the save folder into
 * MASTER_map_data, and createMapButtons turns each recognised row into a list button that
 * remembers its row index. The input boxes rebuild a row through editInputBox and editMapData,
 * which rewrites MASTER_map_data in memory only. addNewMapItem and saveMapData write the list back
 * to disk, reload the map through MAIN_generator and read the file again after a delay.
 * exportMapData writes a reset copy into the shared MOD sectors folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_map_editor : MonoBehaviour
{
    public GameObject list_editor_map_item;
    public GameObject list_editor_map;
    public InputField map_input_name;
    /// <summary>
    /// One input box per ';'-separated field of the row being edited; the box index equals the
    /// field index.
    /// </summary>
    public InputField[] edit_object_box;
    /// <summary>
    /// Field labels, filled from a matching "// TYPE" row in the map file by editMapData.
    /// </summary>
    public Text[] edit_object_text;
    public InputField edit_object_box_raw;
    public Text edit_object_text_raw;
    public GameObject MAIN_generator;
    public Texture2D icon_sector;
    public Texture2D icon_skybox;
    public Texture2D icon_star;
    public Texture2D icon_npc;
    public Texture2D icon_station;
    public Texture2D icon_resource;
    public Texture2D icon_warpgate;
    public Texture2D icon_cluster;
    public Texture2D icon_prop;
    /// <summary>
    /// In-memory copy of the map file, one entry per line; list indices are the line numbers kept
    /// on each button and in selected_map_object_line_id.
    /// </summary>
    public List<string> MASTER_map_data = new List<string>();

    // Mapeditor:

    public int selected_map_object_line_id = 0;




    /// <summary>
    /// Mirrors whether this panel's GameObject is active into the global editor-mode flag every
    /// frame.
    /// </summary>
    void Update()
    {
        if(gameObject.activeSelf == true)
        {
            GlobalVars.GAME_OPTIONS_map_editor_mode = true;
        }
        else
        {
            GlobalVars.GAME_OPTIONS_map_editor_mode = false;
        }
    }




    // MAP EDITOR PANEL:

    public void openMapEditor()
    {
        GlobalVars.GAME_OPTIONS_map_editor_mode = true;
        loadMapData();
    }
    public void closeMapEditor()
    {
        GlobalVars.GAME_OPTIONS_map_editor_mode = false;
        gameObject.SetActive(false);
    }
    public void loadStringMap()
    {
        GlobalVars.SECTOR_filename = map_input_name.text;
        MAIN_generator.GetComponent<MAIN_generator>().loadMap(map_input_name.text, 0);
        // The delay gives MAIN_generator time to load the map before the file is read back into
        // the editor list.
        Invoke("loadMapData", 0.5f);
    }
    /// <summary>
    /// If the file does not exist, the list stays cleared and no buttons are rebuilt.
    /// </summary>
    public void loadMapData()
    {
        MASTER_map_data.Clear();
        string mapPath = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/" + GlobalVars.SECTOR_filename;
        
        if (System.IO.File.Exists(mapPath))
        {
            string[] lines = System.IO.File.ReadAllLines(mapPath);

            map_input_name.text = GlobalVars.SECTOR_filename;

            int l = 0;
            foreach(string row in lines)
            {
                MASTER_map_data.Add(row);
                l++;
            }

            // Buttons are built after a delay rather than at once, matching the delayed reload
            // pattern used by the other methods.
            Invoke("createMapButtons", 0.5f);
        }
    }
    public void createMapButtons()
    {
        // Destroy is deferred by Unity to the end of the frame, so old buttons vanish before the
        // new ones are drawn.
        foreach (Transform child in list_editor_map.transform)  // CLEAR OLD BUTTONS
        {
            Destroy(child.gameObject);
        }

        // l counts every row, including comments and unknown types, so each button's line number
        // is its exact index in MASTER_map_data.
        int l = 0;
        foreach (string row in MASTER_map_data)
        {
            string[] splitArray = row.Split(char.Parse(";"));

            // This check comes before the generic branch so that "STAR;object" rows get item id 4
            // instead of the generic STAR handling.
            if(splitArray[0] == "STAR" && splitArray[1] == "object")
            {
                GameObject NewObj = (GameObject)Instantiate(list_editor_map_item);
                NewObj.transform.SetParent(list_editor_map.transform, false);
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_rawdata = row;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_name = splitArray[0];
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_item_id = 4;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_type = "Map Object";
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_icon.texture = icon_star;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_line_number = l;
                NewObj.GetComponent<list_editor_map_script>().map_name.text = splitArray[0];
                NewObj.GetComponent<list_editor_map_script>().map_type.text = "Map Object";
            }
            else if (splitArray[0] == "RESOURCE")
            {
                GameObject NewObj = (GameObject)Instantiate(list_editor_map_item);
                NewObj.transform.SetParent(list_editor_map.transform, false);
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_rawdata = row;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_name = splitArray[0];
                // The second field must be an integer here, so a RESOURCE row whose second field
                // is not numeric makes int.Parse throw.
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_item_id = int.Parse(splitArray[1]);
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_type = "Map Object";
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_icon.texture = icon_resource;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_line_number = l;
                NewObj.GetComponent<list_editor_map_script>().map_name.text = splitArray[0];
                NewObj.GetComponent<list_editor_map_script>().map_type.text = "Map Object";
            }
            else if (splitArray[0] == "SECTOR" || splitArray[0] == "PROP" || splitArray[0] == "SKYBOX" || splitArray[0] == "STAR" || splitArray[0] == "STARLIGHT" || splitArray[0] == "STATION" || splitArray[0] == "WARPGATE" || splitArray[0] == "CLUSTER" || splitArray[0] == "SECTORXYZ" || splitArray[0] == "FOG" || splitArray[0] == "NEBULA" || splitArray[0] == "LIGHT" || splitArray[0] == "NPC_SHIP" || splitArray[0] == "STRUCTURE")
            {
                // The checks below run in sequence and later matches overwrite earlier ones, so
                // NPC_SHIP first gets icon_sector and ends with icon_npc.
                Texture2D cur_tex = null;
                if (splitArray[0] == "SECTOR" || splitArray[0] == "SECTORXYZ" || splitArray[0] == "NPC_SHIP")
                {
                    cur_tex = icon_sector;
                }
                if (splitArray[0] == "SKYBOX" || splitArray[0] == "NEBULA" || splitArray[0] == "LIGHT")
                {
                    cur_tex = icon_skybox;
                }
                if (splitArray[0] == "STAR" || splitArray[0] == "STARLIGHT")
                {
                    cur_tex = icon_star;
                }
                if (splitArray[0] == "STATION" || splitArray[0] == "STRUCTURE")
                {
                    cur_tex = icon_station;
                }
                if (splitArray[0] == "WARPGATE")
                {
                    cur_tex = icon_warpgate;
                }
                if (splitArray[0] == "PROP" || splitArray[0] == "CLUSTER")
                {
                    cur_tex = icon_cluster;
                }
                if (splitArray[0] == "NPC_SHIP")
                {
                    cur_tex = icon_npc;
                }

                GameObject NewObj = (GameObject)Instantiate(list_editor_map_item);
                NewObj.transform.SetParent(list_editor_map.transform, false);
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_rawdata = row;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_name = splitArray[0];
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_item_id = 0;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_type = splitArray[1];
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_icon.texture = cur_tex;
                NewObj.GetComponent<list_editor_map_script>().MAPOBJECT_line_number = l;
                NewObj.GetComponent<list_editor_map_script>().map_name.text = splitArray[0];
                NewObj.GetComponent<list_editor_map_script>().map_type.text = splitArray[1];
            }

            l++;
        }
    }
    /// <summary>
    /// Joins the boxes into one row, each field followed by ';'. Trailing empty boxes are dropped,
    /// so all-empty boxes give an empty string.
    /// </summary>
    public void editInputBox()
    {
        string rawdata = "";

        int last_filled = -1;
        for (int k = 0; k < edit_object_box.Length; k++)
        {
            if (edit_object_box[k].text != "")
            {
                last_filled = k;
            }
        }

        int i = 0;
        foreach (InputField input_item in edit_object_box)
        {
            // Empty boxes before the last filled one stay as empty fields, so the later fields
            // keep their positions; for example, "A", "", "C" gives "A;;C;".
            if(i < edit_object_box.Length && i <= last_filled)
            {
                rawdata = rawdata + input_item.text + ";";
            }

            i++;
        }

        print(rawdata);
        editMapData(rawdata);
    }
    public void editMapData(string rawdata)
    {
        // The trailing ';' from editInputBox yields a final empty element, so the box after the
        // last filled one is cleared.
        string[] splitArray = rawdata.Split(char.Parse(";"));

        int i = 0;
        // l starts at 1 and is incremented once per row, so after the loop it equals the row count
        // plus one; it is only used in the label text.
        int l = 1;
        foreach (string row in MASTER_map_data)
        {
            string[] msplitArray = row.Split(char.Parse(";"));
            // A row starting with "// " plus the record type, such as "// STATION;name;...",
            // serves as a header whose fields become the labels.
            if (msplitArray[0] == "// " + splitArray[0])
            {
                foreach (Text edit_object_item in edit_object_text)
                {
                    edit_object_item.text = "";

                    if (i < msplitArray.Length)
                    {
                        edit_object_item.text = msplitArray[i];
                    }

                    i++;
                }
            }

            l++;
        }
        
        i = 0;
        foreach (InputField edit_object_item in edit_object_box)
        {
            edit_object_item.text = "";

            if (i < splitArray.Length)
            {
                edit_object_item.text = splitArray[i];
            }

            i++;
        }

        edit_object_text_raw.text = "Raw Line Data: " + selected_map_object_line_id + " of " + l;
        edit_object_box_raw.text = rawdata;

        // Only the in-memory list changes here; nothing is written to disk until saveMapData runs.
        MASTER_map_data[selected_map_object_line_id] = rawdata;

        createMapButtons();
    }
    /// <summary>
    /// Finds the last existing row with the same first field and inserts the new line at that
    /// index, just before that row. For rows A, B, B, C and a new "B;x", the last B is at index 2,
    /// giving A, B, B;x, B, C.
    /// </summary>
    public void addNewMapItem(string newMapItem)
    {
        int id = 0;
        int created_item_id = -1;
        foreach(string row in MASTER_map_data)
        {
            string[] splitArray = newMapItem.Split(char.Parse(";"));
            string[] gsplitArray = row.Split(char.Parse(";"));

            if (splitArray[0] == gsplitArray[0])
            {
                created_item_id = id;
            }

            id++;
        }

        // With no matching row, created_item_id stays at -1 and the new line is appended at the end.
        if (created_item_id >= 0)
        {
            MASTER_map_data.Insert(created_item_id, newMapItem);
        }
        else
        {
            MASTER_map_data.Add(newMapItem);
        }

        saveMapData();
    }
    /// <summary>
    /// Every row gets a trailing "\n", and the file is named from the input box, while the delayed
    /// reload reads GlobalVars.SECTOR_filename.
    /// </summary>
    public void saveMapData()
    {
        string rawdata = "";
        foreach (string row in MASTER_map_data)
        {
            rawdata = rawdata + row + "\n";
        }

        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/sectors/" + map_input_name.text, rawdata);
        MAIN_generator.GetComponent<MAIN_generator>().loadMap(map_input_name.text, 0);
        Invoke("loadMapData", 0.5f);
    }
    /// <summary>
    /// Writes a copy for the shared MOD sectors folder rather than the save folder. Every
    /// ";prescan" marker is removed, and any "SECTOR;is_explored" row is written as False.
    /// </summary>
    public void exportMapData()
    {
        string rawdata = "";
        foreach (string row in MASTER_map_data)
        {
            string trow = row.Replace(";prescan", "");
            string[] mapArray = trow.Split(char.Parse(";"));
            if (mapArray[0] == "SECTOR" && mapArray[1] == "is_explored")
            {
                rawdata += "SECTOR;is_explored;False\n";
            }
            else
            {
            rawdata = rawdata + trow + "\n";
            }
        }

        string exportPath = Application.dataPath + "/MOD/sectors/" + map_input_name.text;
        System.IO.File.WriteAllText(exportPath, rawdata);
        MAIN_generator.GetComponent<MAIN_generator>().loadMap(map_input_name.text, 0);
        Invoke("loadMapData", 0.5f);

        print("EXPORTED: " + exportPath);
    }
}
