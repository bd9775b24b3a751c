// The main scene: the controllers, the player ship and the panels that the game's code finds by name,
// each with its script. Inspector references to these objects are linked by name (sceneLinks).
using System;
using UnityEngine;

static class MainScene
{
    static GameObject Add(string name, params Type[] components)
    {
        var go = Scenes.Root(name);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Panel(string name, Type script, string guiField)
    {
        var go = Add(name, script, typeof(Animation), typeof(CanvasGroup));
        if (guiField != null) EngineHost.sceneLinks[guiField] = name;
        return go;
    }

    public static void Build()
    {
        Add("MAIN_database", typeof(MAIN_database));
        Add("MAIN_generator", typeof(MAIN_generator));
        Add("MAIN_gui", typeof(MAIN_gui)).GetComponent<MAIN_gui>().GUISFX = new AudioClip[26];
        Add("MAIN_vars", typeof(MAIN_vars));
        var cam = Add("MAIN_camera", typeof(MAIN_camera), typeof(Camera));
        cam.tag = "MainCamera";
        cam.GetComponent<MAIN_camera>().SHIP_warp_fx = new ParticleSystem[2];
        Add("MAP_camera", typeof(MAP_camera), typeof(Camera));
        // The sky holds up to 12 cloud layers.
        var sky = Add("SKYBOX", typeof(SKYBOX)).GetComponent<SKYBOX>();
        sky.SKYBOX_cloud = new ParticleSystem[12];
        sky.SKYBOX_materials = new Material[12];
        sky.SKYBOX_matid = new int[12];
        sky.SKYBOX_color = new Color[12];
        sky.SKYBOX_size = new int[12];
        sky.SKYBOX_rotation = new float[12];
        Add("MAIN_missions", typeof(MAIN_missions));
        Add("MAIN_scripting", typeof(MAIN_scripting));
        Add("MAIN_event", typeof(MAIN_event));
        Add("MAP_objects");
        var ship = Add("SHIP", typeof(SHIP), typeof(Rigidbody), typeof(BoxCollider));
        ship.tag = "SHIP";
        ship.GetComponent<SHIP>().SHIP_materials = new Material[1];
        ship.GetComponent<SHIP>().SHIP_fx = new GameObject[4];

        Panel("panel_SHIP_TARGETS", typeof(PANEL_targeting), "panel_ship_target");
        Panel("panel_SHIP_CARGO", typeof(PANEL_cargo), "panel_ship_cargo");
        Panel("panel_SHIP_MODULES", typeof(PANEL_modules), "panel_ship_modules");
        Panel("panel_SHIP_STATS", typeof(PANEL_ship_hud), "panel_ship_small_hud").GetComponent<PANEL_ship_hud>().RADIAL_button = new GameObject[18];
        Panel("panel_SHIP_AUTOPILOT", typeof(PANEL_autopilot), "panel_ship_autopilot");
        Panel("panel_TRANSFER_CARGO", typeof(TRANSFER_CARGO), "panel_transfer_cargo");
        Panel("panel_STATION", typeof(PANEL_station), "panel_station_main");
        Panel("panel_SHIP_SYSTEM", typeof(PANEL_system), "panel_ship_navigation");
        Panel("panel_debug", typeof(PANEL_debug), null);
        Panel("panel_refinery", typeof(PANEL_refinery), null);
        Panel("panel_market", typeof(PANEL_market), null);
        Panel("panel_garage", typeof(PANEL_garage), null);
        Panel("panel_hangar", typeof(PANEL_hangar), null);
        Panel("panel_storage", typeof(PANEL_storage), null);
        Panel("panel_SHIP_PILOT", typeof(PANEL_pilot), "panel_ship_pilot");
        Panel("panel_fabricator", typeof(PANEL_fabricator), null);
        Panel("panel_lounge", typeof(PANEL_lounge), null);
        Panel("panel_SHIP_FLEET", typeof(PANEL_fleet), "panel_ship_fleet").GetComponent<PANEL_fleet>().formation_icons = new Sprite[4];
        Panel("panel_SHIP_DETAILS", typeof(PANEL_ship_details), "panel_ship_details");
        Panel("panel_SHIP_SUPPORT", typeof(PANEL_lifesupport), "panel_ship_lifesupport");
        var options = Panel("panel_options", typeof(PANEL_options), "panel_gameoptions");
        foreach (string tab in new[] { "btn_general", "btn_graphics", "btn_audio", "btn_hotkeys", "btn_extras" })
            new GameObject(tab).transform.SetParent(options.transform);
        Panel("panel_university", typeof(PANEL_university), null);
        Panel("panel_MISSIONS", typeof(PANEL_missions), "panel_missions");
        Panel("panel_DIALOG", typeof(PANEL_dialog), "panel_dialog");
        Panel("panel_msgbox", typeof(PANEL_msgbox), null);
        Panel("panel_bookmark", typeof(PANEL_bookmark), null);
        Panel("panel_journal", typeof(PANEL_journal), null);
        Panel("panel_STRUCTURE", typeof(PANEL_structure), "panel_structure_admin");
        Panel("panel_DEATH", typeof(PANEL_death), "panel_death");
        Panel("panel_LS_warning", typeof(PANEL_ls_warning), null);
        Panel("panel_scandata", typeof(PANEL_scandata), null);
        Panel("panel_tactical", typeof(PANEL_tactical), null);
        Panel("panel_video", typeof(PANEL_video), null);
        Panel("panel_MAP_FILTER", typeof(PANEL_map_filter), "panel_map_filter");
        Panel("panel_NOTIFY", typeof(PANEL_notify), null);
        Panel("panel_map_editor", typeof(PANEL_map_editor), null);
        Panel("panel_offices", typeof(PANEL_offices), null);

        // The names other scripts give the same objects in their Inspector fields.
        foreach (var (field, name) in new[]
        {
            ("PANEL_system", "panel_SHIP_SYSTEM"), ("PANEL_pilot", "panel_SHIP_PILOT"), ("PANEL_map_editor", "panel_map_editor"),
            ("PANEL_station", "panel_STATION"), ("PANEL_missions", "panel_MISSIONS"), ("PANEL_dialog", "panel_DIALOG"),
            ("PANEL_targets", "panel_SHIP_TARGETS"), ("PANEL_cargo", "panel_SHIP_CARGO"), ("PANEL_fleet", "panel_SHIP_FLEET"),
            ("panel_station", "panel_STATION"), ("panel_options", "panel_options"), ("panel_structure", "panel_STRUCTURE"),
            ("panel_targeting", "panel_SHIP_TARGETS"), ("main_camera", "MAIN_camera"),
        })
            EngineHost.sceneLinks[field] = name;
    }
}
