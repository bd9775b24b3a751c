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

    static GameObject Panel(string name, Type script, string guiField, bool open = true)
    {
        var go = Add(name, script, typeof(Animation), typeof(CanvasGroup));
        if (guiField != null) EngineHost.sceneLinks[guiField] = name;
        go.SetActive(open);
        return go;
    }

    public static void Build()
    {
        // The prefabs the loaders instantiate, where the code needs their tag or physics parts.
        var db = Add("MAIN_database", typeof(MAIN_database)).GetComponent<MAIN_database>();
        db.ITEMPF[0] = Prefabs.Make("SHIP", "SHIP", typeof(SHIP), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(MeshFilter));
        db.ITEMPF[3] = Prefabs.Make("WARPGATE", "WARPGATE", typeof(WARPGATE), typeof(SphereCollider));
        db.ITEMPF[4] = Prefabs.Make("STAR", "STAR", typeof(STAR));
        db.ITEMPF[6] = Prefabs.Make("NPC_SHIP", "NPC_SHIP", typeof(NPC_SHIP), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(MeshFilter));
        db.ITEMPF[7] = Prefabs.Make("CRATE", "CRATE", typeof(CRATE), typeof(Rigidbody), typeof(BoxCollider));
        db.ITEMPF[9] = Prefabs.Make("pulse_scanner", "Untagged", typeof(PULSE_SCANNER), typeof(SphereCollider));
        db.ITEMPF[9].GetComponent<SphereCollider>().isTrigger = true;
        db.ITEMPF[10] = Prefabs.Make("STATION", "STATION", typeof(STATION), typeof(BoxCollider));
        db.ITEMPF[11] = Prefabs.Make("STRUCTURE", "STRUCTURE", typeof(STRUCTURE), typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer));
        var resource = Prefabs.Make("RESOURCE", "RESOURCE", typeof(RESOURCE), typeof(Rigidbody), typeof(SphereCollider));
        for (int i = 0; i < db.ITEM_resources.Length; i++) db.ITEM_resources[i] = resource;
        for (int i = 0; i < Prefabs.modules.Length; i++) db.ITEM_module[i] = Prefabs.Make("module_" + i, "Untagged", Prefabs.modules[i]);
        // Every passive module uses model 100.
        db.ITEM_module[100] = Prefabs.Make("module_100", "Untagged", typeof(script_module_passive));
        // The galaxy map's sector prefab is found again by its tag.
        Add("MAIN_generator", typeof(MAIN_generator)).GetComponent<MAIN_generator>().GALAXY_MAP_prefab = Prefabs.Make("GALAXY_SECTOR", "GALAXY_SECTOR", typeof(MAP_sector));
        Add("MAIN_gui", typeof(MAIN_gui)).GetComponent<MAIN_gui>().GUISFX = new AudioClip[26];
        Add("MAIN_vars", typeof(MAIN_vars));
        var cam = Add("MAIN_camera", typeof(MAIN_camera), typeof(Camera), typeof(DynamicFogAndMist.DynamicFog));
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

        Panel("panel_SHIP_TARGETS", typeof(PANEL_targeting), "panel_ship_target");
        Panel("panel_SHIP_CARGO", typeof(PANEL_cargo), "panel_ship_cargo");
        Panel("panel_SHIP_MODULES", typeof(PANEL_modules), "panel_ship_modules");
        Panel("panel_SHIP_STATS", typeof(PANEL_ship_hud), "panel_ship_small_hud").GetComponent<PANEL_ship_hud>().RADIAL_button = new GameObject[18];
        Panel("panel_SHIP_AUTOPILOT", typeof(PANEL_autopilot), "panel_ship_autopilot");
        Panel("panel_TRANSFER_CARGO", typeof(TRANSFER_CARGO), "panel_transfer_cargo", false);
        Panel("panel_STATION", typeof(PANEL_station), "panel_station_main", false);
        Panel("panel_SHIP_SYSTEM", typeof(PANEL_system), "panel_ship_navigation");
        Panel("panel_debug", typeof(PANEL_debug), null, false);
        Panel("panel_refinery", typeof(PANEL_refinery), null, false);
        Panel("panel_market", typeof(PANEL_market), null, false);
        Panel("panel_garage", typeof(PANEL_garage), null, false);
        Panel("panel_hangar", typeof(PANEL_hangar), null, false);
        Panel("panel_storage", typeof(PANEL_storage), null, false);
        Panel("panel_SHIP_PILOT", typeof(PANEL_pilot), "panel_ship_pilot");
        Panel("panel_fabricator", typeof(PANEL_fabricator), null, false);
        Panel("panel_lounge", typeof(PANEL_lounge), null, false);
        Panel("panel_SHIP_FLEET", typeof(PANEL_fleet), "panel_ship_fleet").GetComponent<PANEL_fleet>().formation_icons = new Sprite[4];
        Panel("panel_SHIP_DETAILS", typeof(PANEL_ship_details), "panel_ship_details", false);
        Panel("panel_SHIP_SUPPORT", typeof(PANEL_lifesupport), "panel_ship_lifesupport", false);
        var options = Panel("panel_options", typeof(PANEL_options), "panel_gameoptions", false);
        foreach (string tab in new[] { "btn_general", "btn_graphics", "btn_audio", "btn_hotkeys", "btn_extras" })
            new GameObject(tab).transform.SetParent(options.transform);
        Panel("panel_university", typeof(PANEL_university), null, false);
        Panel("panel_MISSIONS", typeof(PANEL_missions), "panel_missions", false);
        Panel("panel_DIALOG", typeof(PANEL_dialog), "panel_dialog");
        Panel("panel_msgbox", typeof(PANEL_msgbox), null, false);
        Panel("panel_bookmark", typeof(PANEL_bookmark), null, false);
        Panel("panel_journal", typeof(PANEL_journal), null, false);
        Panel("panel_STRUCTURE", typeof(PANEL_structure), "panel_structure_admin", false);
        Panel("panel_DEATH", typeof(PANEL_death), "panel_death", false);
        Panel("panel_LS_warning", typeof(PANEL_ls_warning), null);
        Panel("panel_scandata", typeof(PANEL_scandata), null);
        Panel("panel_tactical", typeof(PANEL_tactical), null, false);
        Panel("panel_video", typeof(PANEL_video), null);
        Panel("panel_MAP_FILTER", typeof(PANEL_map_filter), "panel_map_filter", false);
        Panel("panel_NOTIFY", typeof(PANEL_notify), null);
        Panel("panel_map_editor", typeof(PANEL_map_editor), null);
        Panel("panel_offices", typeof(PANEL_offices), null, false);

        // The station and ship panels open when the player docks or asks for them.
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
