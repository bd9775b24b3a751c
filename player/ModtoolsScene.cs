// The mod tools scene: MAIN_modtools with the ship-part registry and the wallpaper, the canvas with
// the tools menu and the five editors, which the menu opens (SetActive) and which start hidden, and
// the cameras. Each editor's lists are its children, so their rows run; the row prefabs carry the
// named children the code looks up. Inspector references to these objects are linked by name.
using System;
using UnityEngine;
using UnityEngine.UI;

static class ModtoolsScene
{
    static GameObject UI(string name, params Type[] components)
    {
        var go = Scenes.Add(name, components);
        go.transform.SetParent(GameObject.Find("Canvas").transform, false);
        return go;
    }

    static GameObject Editor(string name, Type script, params string[] lists)
    {
        var go = UI(name, script);
        foreach (string list in lists) new GameObject(list).transform.SetParent(go.transform, false);
        go.SetActive(false);
        return go;
    }

    // A prefab with the named children the code finds on each copy.
    static GameObject Prefab(string name, params string[] children)
    {
        var go = (GameObject)EngineHost.Placeholder(typeof(GameObject), name);
        foreach (string child in children)
            ((GameObject)EngineHost.Placeholder(typeof(GameObject), child)).transform.SetParent(go.transform, false);
        return go;
    }

    static Slider Range(float min, float max)
    {
        var slider = (Slider)EngineHost.Placeholder(typeof(Slider), "slider");
        slider.minValue = min;
        slider.maxValue = max;
        return slider;
    }

    public static void Build()
    {
        Scenes.Add("MAIN_modtools", typeof(MAIN_modtools));
        // The UI canvas: the tools menu and the editors are its children.
        Scenes.Add("Canvas", typeof(CanvasScaler));
        // Ship parts by prefab id; the module slot is id 99, the id every MODSLOT line is saved with.
        var parts = Scenes.Add("MAIN_moddatabase", typeof(MAIN_moddatabase)).GetComponent<MAIN_moddatabase>();
        parts.ITEM_SHIPPARTS = new GameObject[100];
        parts.ITEM_SHIPPARTS[99] = Prefab("module_slot");
        Scenes.Add("MOD_wallpaper", typeof(MOD_wallpaper));
        Scenes.Add("MOD_camera", typeof(MOD_camera), typeof(Camera));
        UI("MOD_tools_menu");
        // The title's colours go to the objects tagged ui_color_btn.
        foreach (string name in new[] { "img_bg_titlebar", "img_bg_window", "btn_modtools_exit" })
            UI(name, typeof(Image)).tag = "ui_color_btn";

        Editor("ITEM_EDITOR", typeof(MOD_item_editor), "ITEMS_item_scrollbox");

        var stations = Editor("STATION_EDITOR", typeof(MOD_station_editor), "STATIONS_file_scrollbox", "STATIONS_market_scrollbox",
            "STATIONS_university_scrollbox", "STATIONS_hangar_scrollbox", "STATIONS_mercs_scrollbox", "STATIONS_folder_box");
        stations.GetComponent<MOD_station_editor>().STATIONS_folder_item = Prefab("STATIONS_folder_item", "var_folder_name");

        var script = Editor("SCRIPT_EDITOR", typeof(MOD_scripting_editor), "SCRIPTING_file_scrollbox", "SCRIPTING_command_scrollbox", "SCRIPTING_map_scrollbox");
        new GameObject("grid").transform.SetParent(script.transform.Find("SCRIPTING_map_scrollbox"), false);
        UI("EDIT_box");

        var ship = Editor("SHIP_EDITOR", typeof(MAIN_ship_editor), "list_item_components", "list_load_ships", "panel_ship_special_box", "cam_window")
            .GetComponent<MAIN_ship_editor>();
        ship.transform.Find("cam_window").GetComponent<RectTransform>().sizeDelta = new Vector2(64f, 48f);
        ship.LoadshipsItem = Prefab("LoadshipsItem", "txt_shipname", "var_class", "var_filename", "var_type", "var_cost", "var_manufacturer", "img_icon");
        ship.ComponentItem = Prefab("ComponentItem", "txtid", "txttype", "icon");
        ship.special_list_item = Prefab("special_list_item", "txt_details");
        // The edited ship: a kinematic body with its box, parts added as children by SHIP_edit. It is
        // inactive: only a loaded ship's copy is shown (LoadShip), a new or cloned one's stays hidden.
        ship.NEW_SHIP_gameobject = Prefab("NEW_SHIP_gameobject");
        foreach (var t in new[] { typeof(SHIP_edit), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer) })
            ship.NEW_SHIP_gameobject.AddComponent(t);
        ship.NEW_SHIP_gameobject.SetActive(false);
        // Part positions and angles, as the sliders' ranges allow.
        ship.Slider_xpos = Range(-50f, 50f); ship.Slider_ypos = Range(-50f, 50f); ship.Slider_zpos = Range(-50f, 50f);
        ship.Slider_xrot = Range(0f, 360f); ship.Slider_yrot = Range(0f, 360f); ship.Slider_zrot = Range(0f, 360f);
        // The ship editor's camera, shown while that editor is open.
        Scenes.Add("SHIP_camera", typeof(Camera), typeof(script_ship_editor_camera)).SetActive(false);

        var structures = Editor("STRUCTURE_EDITOR", typeof(MAIN_structure_editor), "LIST_box_structure", "PARTS_panel_list").GetComponent<MAIN_structure_editor>();
        structures.LIST_item_structure = Prefab("LIST_item_structure", "var_name", "var_class", "var_filename", "var_type", "img_icon");
        structures.PARTS_panel_list_item = Prefab("PARTS_panel_list_item", "var_id", "var_name");
        // Part prefabs are named <type>_<n>: the editor reads the type from the name.
        Scenes.Add("DATABASE_structure_parts", typeof(DATABASE_structure_parts)).GetComponent<DATABASE_structure_parts>().PART_prefab =
            new[] { Prefab("Floor_1"), Prefab("Wall_1"), Prefab("Doors_1"), Prefab("Lockbox_1") };
        var objects = Scenes.Add("STRUCTURE_objects");
        new GameObject("structure_highlight").transform.SetParent(objects.transform, false);
        Scenes.Add("STRUCTURE_map");

        EngineHost.sceneLinks["PART_structure_highlight"] = "structure_highlight";
        EngineHost.sceneLinks["canvas_scaler"] = "Canvas";
        EngineHost.sceneLinks["window"] = "Canvas";
    }
}
