// The main scene: the controllers, the player ship and the panels that the game's code finds by name,
// each with its script. Inspector references to these objects are linked by name (sceneLinks).
using System;
using UnityEngine;
using UnityEngine.UI;

static class MainScene
{
    static GameObject Panel(string name, Type script, string guiField, bool open = true)
    {
        var go = Scenes.Add(name, script, typeof(Animation), typeof(CanvasGroup));
        if (guiField != null) EngineHost.sceneLinks[guiField] = name;
        go.SetActive(open);
        return go;
    }

    // A panel's dialogs are its children in the scene; their Inspectors link back to the panel by name.
    static void Parts(GameObject panel, params (string name, Type script)[] parts)
    {
        foreach (var (name, script) in parts) Scenes.Add(name, script).transform.SetParent(panel.transform);
    }

    public static void Build()
    {
        // The prefabs the loaders instantiate, where the code needs their tag or physics parts.
        var db = Scenes.Add("MAIN_database", typeof(MAIN_database)).GetComponent<MAIN_database>();
        db.ITEMPF[0] = Prefabs.Make("SHIP", "SHIP", typeof(SHIP), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(MeshFilter));
        db.ITEMPF[3] = Prefabs.Make("WARPGATE", "WARPGATE", typeof(WARPGATE), typeof(SphereCollider), typeof(Rigidbody));
        db.ITEMPF[4] = Prefabs.Make("STAR", "STAR", typeof(STAR));
        db.ITEMPF[6] = Prefabs.Make("NPC_SHIP", "NPC_SHIP", typeof(NPC_SHIP), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(MeshFilter));
        // An NPC ship's hull box is the ships' 2 by 1 by 4 (SHIP_collider_x/y/z), so a missile pulled onto it strikes it.
        db.ITEMPF[6].GetComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        // The player's ship is on its own layer, and the project's collision matrix lets rounds pass through the
        // kind of ship that fires them: the player's (14), an NPC's (15), a merc's (17), a raider's (19), law and
        // war team A (21) and war team B (31).
        db.ITEMPF[0].layer = LayerMask.NameToLayer("player_ship");
        foreach (var (rounds, ship) in new[] { (14, db.ITEMPF[0].layer), (15, 16), (17, 18), (19, 20), (21, 22), (31, 30) }) Physics.IgnoreLayerCollision(rounds, ship);
        db.ITEMPF[7] = Prefabs.Make("CRATE", "CRATE", typeof(CRATE), typeof(Rigidbody), typeof(BoxCollider));
        db.ITEMPF[9] = Prefabs.Make("pulse_scanner", "Untagged", typeof(PULSE_SCANNER), typeof(SphereCollider), typeof(Rigidbody));
        db.ITEMPF[9].GetComponent<SphereCollider>().isTrigger = true;
        // A kinematic body lets the pulse's trigger meet what it sweeps over.
        db.ITEMPF[9].GetComponent<Rigidbody>().isKinematic = true;
        db.ITEMPF[10] = Prefabs.Make("STATION", "STATION", typeof(STATION), typeof(BoxCollider), typeof(Rigidbody));
        db.ITEMPF[11] = Prefabs.Make("STRUCTURE", "STRUCTURE", typeof(STRUCTURE), typeof(MeshCollider), typeof(MeshFilter), typeof(MeshRenderer), typeof(Rigidbody));
        // Gates, stations and structures stand still; a turret aiming at one reads its body's speed.
        foreach (int i in new[] { 3, 10, 11 }) db.ITEMPF[i].GetComponent<Rigidbody>().isKinematic = true;
        // A drone flies on its own body and hull, with a trigger sphere for its area effects.
        db.ITEMPF[2] = Prefabs.Make("DRONE", "DRONE", typeof(DRONE), typeof(Rigidbody), typeof(BoxCollider));
        var drone = db.ITEMPF[2].GetComponent<DRONE>();
        drone.DRONE_rigidbody = drone.GetComponent<Rigidbody>();
        drone.DRONE_collider = drone.GetComponent<BoxCollider>();
        drone.DRONE_aoe_collider = Prefabs.Make("aoe", "Untagged", typeof(SphereCollider)).GetComponent<SphereCollider>();
        drone.DRONE_aoe_collider.isTrigger = true;
        drone.DRONE_aoe_collider.transform.SetParent(drone.transform);
        // A structure's lockbox part is a crate that opens itself in the transfer panel.
        db.INTERIOR_structure_parts[3] = Prefabs.Make("structure_part_3", "Untagged", typeof(structure_part_data), typeof(CRATE), typeof(BoxCollider));
        db.INTERIOR_structure_parts[3].GetComponent<CRATE>().CRATE_model = db.INTERIOR_structure_parts[3];
        // The floor (0), doors (2) and trigger (4) parts fill their 4-unit cell with a collider the
        // walker stands on or walks into; doors play their open, close, denied and locked sounds.
        foreach (int i in new[] { 0, 2, 4 })
        {
            db.INTERIOR_structure_parts[i] = Prefabs.Make("structure_part_" + i, "Untagged", typeof(structure_part_data), typeof(SphereCollider));
            db.INTERIOR_structure_parts[i].GetComponent<SphereCollider>().radius = 2f;
            db.INTERIOR_structure_parts[i].GetComponent<SphereCollider>().isTrigger = i > 0;
        }
        for (int i = 0; i < 5; i++) db.INTERIOR_structure_parts[2].AddComponent<AudioSource>();
        // Station traffic: bots fly to the docked ship, and a tram pulls a chain of its own copies.
        db.ITEM_props[2] = Prefabs.Make("STATION_bot", "station_bot", typeof(STATION_bot), typeof(Rigidbody), typeof(BoxCollider));
        db.ITEM_props[4] = Prefabs.Make("STATION_tram", "station_bot", typeof(STATION_tram), typeof(Rigidbody), typeof(CharacterJoint));
        var resource = Prefabs.Make("RESOURCE", "RESOURCE", typeof(RESOURCE), typeof(Rigidbody), typeof(SphereCollider));
        // An asteroid is a tenth of its value across.
        resource.GetComponent<RESOURCE>().RESOURCE_scale_modifier = 0.1f;
        for (int i = 0; i < db.ITEM_resources.Length; i++) db.ITEM_resources[i] = resource;
        for (int i = 0; i < Prefabs.modules.Length; i++) db.ITEM_module[i] = Prefabs.Make("module_" + i, "Untagged", Prefabs.modules[i]);
        Prefabs.Projectiles(db.ITEM_ammo);
        // Every passive module uses model 100.
        db.ITEM_module[100] = Prefabs.Make("module_100", "Untagged", typeof(script_module_passive));
        // The galaxy map's sector prefab is found again by its tag.
        Scenes.Add("MAIN_generator", typeof(MAIN_generator)).GetComponent<MAIN_generator>().GALAXY_MAP_prefab = Prefabs.Make("GALAXY_SECTOR", "GALAXY_SECTOR", typeof(MAP_sector));
        Scenes.Add("MAIN_gui", typeof(MAIN_gui)).GetComponent<MAIN_gui>().GUISFX = new AudioClip[26];
        // The HUD canvas: its scaler gives the canvas the UI scale of the options.
        Scenes.Add("UI_CANVAS", typeof(Canvas), typeof(CanvasScaler));
        foreach (string field in new[] { "ui_canvas_main_panel", "CANVAS_scaler", "canvas_scaler", "main_canvas" }) EngineHost.sceneLinks[field] = "UI_CANVAS";
        // The station interior, placed around the docked ship, holds a video screen (interior part 19):
        // lit, with particles and turned to the walker while it plays.
        var station_interior = Prefabs.Make("STATION_INTERIOR", "STATION_interior", typeof(STATION_INTERIOR));
        var screen = Prefabs.Make("INTERIOR_part_19", "Untagged", typeof(INTERIOR_part), typeof(Light), typeof(ParticleSystem)).GetComponent<INTERIOR_part>();
        screen.prefab_id = 19;
        screen.data_1 = "station_screen";
        screen.videoScreen = Prefabs.Make("screen", "Untagged", typeof(MeshRenderer));
        screen.video_renderer = screen.videoScreen.GetComponent<MeshRenderer>();
        screen.videoScreen.transform.SetParent(screen.transform);
        screen.transform.SetParent(station_interior.transform);
        Scenes.Add("MAIN_vars", typeof(MAIN_vars)).GetComponent<MAIN_vars>().STATION_interior_prefab = station_interior;
        var cam = Scenes.Add("MAIN_camera", typeof(MAIN_camera), typeof(Camera), typeof(DynamicFogAndMist.DynamicFog));
        cam.tag = "MainCamera";
        cam.GetComponent<MAIN_camera>().SHIP_warp_fx = new ParticleSystem[2];
        Scenes.Add("MAP_camera", typeof(MAP_camera), typeof(Camera));
        // The sky holds up to 12 cloud layers; a sandbox sector picks a layer's material 1..12.
        var sky = Scenes.Add("SKYBOX", typeof(SKYBOX)).GetComponent<SKYBOX>();
        sky.SKYBOX_cloud = new ParticleSystem[12];
        sky.SKYBOX_materials = new Material[13];
        sky.SKYBOX_matid = new int[12];
        sky.SKYBOX_color = new Color[12];
        sky.SKYBOX_size = new int[12];
        sky.SKYBOX_rotation = new float[12];
        Scenes.Add("MAIN_missions", typeof(MAIN_missions));
        Scenes.Add("MAIN_scripting", typeof(MAIN_scripting));
        Scenes.Add("MAIN_event", typeof(MAIN_event));
        Scenes.Add("MAP_objects");
        // A structure's interior, shown while docked in it: its parts go in beside the walker,
        // whose head is the camera lockboxes measure their reach from. The engine lets a character
        // controller meet triggers; the stand-in's physics pairs only colliders with a body, so the
        // walker carries a kinematic one.
        var interior = Scenes.Add("STRUCTURE_INTERIOR");
        var inside = new GameObject("INTERIOR");
        inside.transform.SetParent(interior.transform);
        var walker = Scenes.Add("FPS", typeof(interior_fps), typeof(CharacterController), typeof(Rigidbody));
        walker.tag = "Player";
        walker.GetComponent<Rigidbody>().isKinematic = true;
        walker.transform.SetParent(inside.transform);
        new GameObject("cam_head").transform.SetParent(walker.transform);
        EngineHost.sceneLinks["CameraHead"] = "cam_head";
        interior.SetActive(false);
        EngineHost.sceneLinks["STRUCTURE_interior"] = "STRUCTURE_INTERIOR";

        Panel("panel_SHIP_TARGETS", typeof(PANEL_targeting), "panel_ship_target");
        // The cargo panel's view of the station storage is where modules and cargo are dropped, found by tag.
        Scenes.Root("scrollview_storage", "cargo_storage").transform.SetParent(Panel("panel_SHIP_CARGO", typeof(PANEL_cargo), "panel_ship_cargo").transform);
        // The module buttons' box, found by name and held by the GUI, the module panel and the garage.
        new GameObject("modules_box").transform.SetParent(Panel("panel_SHIP_MODULES", typeof(PANEL_modules), "panel_ship_modules").transform);
        EngineHost.sceneLinks["panel_ship_modules_box"] = EngineHost.sceneLinks["PANEL_modules_box"] = "modules_box";
        Panel("panel_SHIP_STATS", typeof(PANEL_ship_hud), "panel_ship_small_hud").GetComponent<PANEL_ship_hud>().RADIAL_button = new GameObject[18];
        Panel("panel_SHIP_AUTOPILOT", typeof(PANEL_autopilot), "panel_ship_autopilot");
        Panel("panel_TRANSFER_CARGO", typeof(TRANSFER_CARGO), "panel_transfer_cargo", false);
        Panel("panel_STATION", typeof(PANEL_station), "panel_station_main", false);
        Panel("panel_SHIP_SYSTEM", typeof(PANEL_system), "panel_ship_navigation");
        Panel("panel_debug", typeof(PANEL_debug), null, false);
        Panel("panel_refinery", typeof(PANEL_refinery), null, false);
        // The market rows' box sits in the market panel, so that its rows start only while the panel is open.
        var market = Panel("panel_market", typeof(PANEL_market), null, false);
        new GameObject("list_market_content_box").transform.SetParent(market.transform);
        Parts(market, ("market_buy_item", typeof(market_buy_item)), ("market_sell_item", typeof(market_sell_item)),
            ("market_sell_multi", typeof(market_sell_multi)), ("market_buy_order", typeof(market_buy_order)), ("market_sell_order", typeof(market_buy_order)));
        Panel("panel_garage", typeof(PANEL_garage), null, false);
        Parts(Panel("panel_hangar", typeof(PANEL_hangar), null, false), ("hangar_buy_ship", typeof(hangar_buy_ship)), ("hangar_sell_ship", typeof(hangar_sell_ship)),
            ("hangar_activate_ship", typeof(hangar_active_ship)));
        Scenes.Add("SHIPYARD_carousel", typeof(SHIPYARD_carousel));
        Parts(Panel("panel_storage", typeof(PANEL_storage), null, false), ("box_add_edit_locker", typeof(box_add_edit_locker)));
        var pilot = Panel("panel_SHIP_PILOT", typeof(PANEL_pilot), "panel_ship_pilot");
        foreach (string tab in new[] { "skills", "faction", "mission", "medals", "assets", "stats", "fleet", "keys" })
            new GameObject("btn_" + tab + "_pilot").transform.SetParent(pilot.transform);
        Parts(pilot, ("missions_details_box", typeof(mission_details_box)));
        Panel("panel_fabricator", typeof(PANEL_fabricator), null, false);
        Parts(Panel("panel_lounge", typeof(PANEL_lounge), null, false), ("merc_buy_item", typeof(merc_buy_item)));
        Panel("panel_SHIP_FLEET", typeof(PANEL_fleet), "panel_ship_fleet").GetComponent<PANEL_fleet>().formation_icons = new Sprite[4];
        Panel("panel_SHIP_DETAILS", typeof(PANEL_ship_details), "panel_ship_details", false);
        Panel("panel_SHIP_SUPPORT", typeof(PANEL_lifesupport), "panel_ship_lifesupport", false);
        var options = Panel("panel_options", typeof(PANEL_options), "panel_gameoptions", false);
        foreach (string tab in new[] { "btn_general", "btn_graphics", "btn_audio", "btn_hotkeys", "btn_extras" })
            new GameObject(tab).transform.SetParent(options.transform);
        // The options sliders whose values pass 1 carry their Inspector range: "field min max".
        foreach (string range in new[] { "slider_cam_fov 30 120", "slider_engine_trail_time 0 20", "slider_game_speed 0 3", "slider_galmap_zoom 1000 50000" })
        {
            string[] r = range.Split(' ');
            var slider = (Slider)EngineHost.Placeholder(typeof(Slider), r[0]);
            slider.maxValue = float.Parse(r[2]);
            slider.minValue = float.Parse(r[1]);
            typeof(PANEL_options).GetField(r[0]).SetValue(options.GetComponent<PANEL_options>(), slider);
        }
        Parts(Panel("panel_university", typeof(PANEL_university), null, false), ("skill_buy_item", typeof(skill_buy_item)));
        Parts(Panel("panel_MISSIONS", typeof(PANEL_missions), "panel_missions", false), ("mission_overview_box", typeof(mission_overview_box)));
        Panel("panel_DIALOG", typeof(PANEL_dialog), "panel_dialog");
        // The dialogue inside a structure, found by name and held by the scripting controller.
        Panel("panel_DIALOG_NPC", typeof(PANEL_dialog), "npc_dialog", false);
        Panel("panel_msgbox", typeof(PANEL_msgbox), null, false);
        Panel("panel_bookmark", typeof(PANEL_bookmark), null, false);
        // The scan text sits in a scroll view's viewport inside the journal.
        var journal_scroll = Scenes.Add("journal_scan_scroll", typeof(ScrollRect));
        journal_scroll.transform.SetParent(Panel("panel_journal", typeof(PANEL_journal), null, false).transform);
        var journal_view = new GameObject("journal_scan_viewport");
        journal_view.transform.SetParent(journal_scroll.transform);
        Scenes.Add("text_scan_overview", typeof(Text)).transform.SetParent(journal_view.transform);
        Panel("panel_STRUCTURE", typeof(PANEL_structure), "panel_structure_admin", false);
        Panel("panel_DEATH", typeof(PANEL_death), "panel_death", false);
        Panel("panel_LS_warning", typeof(PANEL_ls_warning), null);
        Panel("panel_scandata", typeof(PANEL_scandata), null);
        Panel("panel_tactical", typeof(PANEL_tactical), null, false);
        Panel("panel_video", typeof(PANEL_video), null, false);
        Panel("panel_MAP_FILTER", typeof(PANEL_map_filter), "panel_map_filter", false);
        Panel("panel_NOTIFY", typeof(PANEL_notify), null);
        // The map editor's boxes for the fields of the selected line.
        var map_editor = Panel("panel_map_editor", typeof(PANEL_map_editor), null, false).GetComponent<PANEL_map_editor>();
        map_editor.edit_object_box = new InputField[10];
        map_editor.edit_object_text = new Text[10];
        EngineHost.sceneLinks["map_editor"] = "panel_map_editor";
        // The skybox editor's sliders: 12 cloud layers, fog and sky colours, 3 lights, 5 star colours.
        var sky_editor = Panel("SKYBOX_editor", typeof(SKYBOX_editor), null, false).GetComponent<SKYBOX_editor>();
        sky_editor.texture_id = new InputField[12];
        sky_editor.slider_red = new Slider[12]; sky_editor.slider_green = new Slider[12]; sky_editor.slider_blue = new Slider[12];
        sky_editor.slider_alpha = new Slider[12]; sky_editor.slider_rotation = new Slider[12]; sky_editor.slider_image = new Image[12];
        sky_editor.slider_fog_red = new Slider[2]; sky_editor.slider_fog_green = new Slider[2]; sky_editor.slider_fog_blue = new Slider[2];
        sky_editor.slider_fog_alpha = new Slider[2]; sky_editor.slider_fog_image = new Image[2];
        sky_editor.slider_light_red = new Slider[3]; sky_editor.slider_light_green = new Slider[3]; sky_editor.slider_light_blue = new Slider[3];
        sky_editor.slider_light_alpha = new Slider[3]; sky_editor.slider_light_image = new Image[3];
        sky_editor.slider_star_red = new Slider[5]; sky_editor.slider_star_green = new Slider[5]; sky_editor.slider_star_blue = new Slider[5];
        sky_editor.slider_star_alpha = new Slider[5]; sky_editor.slider_star_image = new Image[5];
        // The service manager box is found by name when its assignment is confirmed.
        Parts(Panel("panel_offices", typeof(PANEL_offices), null, false), ("box_manager", typeof(service_details_box)));
        EngineHost.sceneLinks["manager_box"] = "box_manager";

        // The station and ship panels open when the player docks or asks for them.
        // The names other scripts give the same objects in their Inspector fields.
        foreach (var (field, name) in new[]
        {
            ("PANEL_system", "panel_SHIP_SYSTEM"), ("PANEL_pilot", "panel_SHIP_PILOT"), ("PANEL_map_editor", "panel_map_editor"),
            ("PANEL_station", "panel_STATION"), ("PANEL_missions", "panel_MISSIONS"), ("PANEL_dialog", "panel_DIALOG"), ("box_dialog", "panel_DIALOG"),
            ("PANEL_targets", "panel_SHIP_TARGETS"), ("PANEL_cargo", "panel_SHIP_CARGO"), ("PANEL_fleet", "panel_SHIP_FLEET"),
            ("panel_station", "panel_STATION"), ("panel_options", "panel_options"), ("panel_structure", "panel_STRUCTURE"),
            ("panel_targeting", "panel_SHIP_TARGETS"), ("main_camera", "MAIN_camera"),
        })
            EngineHost.sceneLinks[field] = name;
    }
}
