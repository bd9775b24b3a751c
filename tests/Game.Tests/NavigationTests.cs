/*
 * Plays the loaded game from the Nova save and checks navigation: the galaxy map's GPS search and
 * warp drive, autopilot toggles, bookmarks, the pulse and module scanners, and the screenshot key.
 * Most tests undock first through Undock, act by calling UI handlers, and advance game time. They
 * then check runtime state and the lines that Options.updateGeneralOptions("save") writes to the
 * save's files. Each test ends by asserting that no exception was logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests
{
    // The station panel's undock button, and the frames its undocking sequence takes.
    static void Undock()
    {
        // Two seconds let the undock finish, so the ship is free to fly, warp or scan.
        GameObject.Find("panel_STATION").GetComponent<PANEL_station>().undockBtn();
        EngineHost.RunSeconds(2f);
    }

    /// <summary>
    /// updateGeneralOptions both writes player settings ("save") and rereads them ("reload").
    /// </summary>
    static PANEL_options Options { get { return MAIN_gui.GO.GetComponent<MAIN_gui>().panel_gameoptions.GetComponent<PANEL_options>(); } }

    static list_galaxy_map_item MapItem(int sector)
    {
        // Each sector item links to its map object, whose HUD row holds the clickable sector
        // entry.
        return GlobalDatabase.SECITEMS[sector].SECmapobject.GetComponent<MAP_sector>().GALAXY_UI_map_hud_item.GetComponent<list_galaxy_map_item>();
    }

    [Fact]
    public void The_galaxy_map_search_sets_a_gps_route_over_the_gate_links_and_marks_it()
    {
        MainGame.Load();
        Undock();
        // The start sector has a single gate. The second jump takes the gate to sector_2, so the
        // way back to sector 0 runs through sector 1.
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").First(g => g.GetComponent<WARPGATE>().WARPGATE_map_filename == "sector_2.txt"));

        GameObject.Find("MAIN_camera").GetComponent<MAIN_camera>().toggleGalaxyView();
        var filter = GameObject.Find("panel_MAP_FILTER").GetComponent<PANEL_map_filter>();
        filter.search_for.text = "haven";
        filter.searchMap();
        var row = filter.search_results_box.GetComponentsInChildren<search_map_list_item>().Single(r => r.item_name.text == "Haven");
        // clickSearchItem centres the map camera on Haven's sector 0, and setGPS plans the route
        // there.
        row.clickSearchItem();
        row.setGPS();
        EngineHost.RunFrame();

        Assert.True(GlobalVars.GAME_galaxy_map_on);
        Assert.Equal(GlobalDatabase.SECITEMS[0].SECmapobject, GameObject.Find("MAP_camera").GetComponent<MAP_camera>().target);
        // The path lists sectors from the current one to the target: 2, 1, 0.
        Assert.Equal(("2,1,0", true), (MainGame.Ship.SHIP_gps_path, MainGame.Ship.SHIP_gps_is_on));
        // Route lines are drawn magenta, and each gate link is named by its sector pair.
        var gps = GameObject.FindGameObjectsWithTag("GALAXY_LINE").Where(l => l.GetComponent<LineRenderer>().startColor == Color.magenta);
        Assert.Equal(new[] { "galaxy_map_line_1to0", "galaxy_map_line_2to1" }, gps.Select(l => l.name).OrderBy(n => n));
        Assert.Contains("magenta", MapItem(0).var_name.text);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_warp_drive_jumps_to_the_selected_sector_where_the_galaxy_allows_it()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        // Appending turns on the sandbox unexplored view and warp drive and adds a CARGO line for
        // item 400; the reload makes the game read both.
        File.AppendAllText(save + "player_options.txt", "SANDBOX_galaxy_show_unexplored;1\r\nSANDBOX_galaxy_allow_warpdrive;1\r\n");
        File.AppendAllText(save + "ships/ship_data_(excavation_escort_1_startship).txt", "CARGO;10;400\r\n");
        Options.updateGeneralOptions("reload");
        EngineHost.RunSeconds(3f);
        Undock();

        GameObject.Find("MAIN_camera").GetComponent<MAIN_camera>().toggleGalaxyView();
        var item = MapItem(2);
        item.clickTheSector();
        EngineHost.RunFrame();
        // With warp drive allowed, a clicked sector shows its warp button.
        Assert.True(item.warp_drive.activeSelf);
        item.warpToSector();
        EngineHost.RunSeconds(3f);

        Assert.Equal("sector_2.txt", GlobalVars.PLAYER_sector);
        // Five units of item 400 remain after the jump, and the hyperwarp timer is running.
        Assert.Equal(5, MainGame.Ship.SHIP_cargo_inventory.Single(c => c.DBid == 400).DBqty);
        Assert.True(MainGame.Ship.SHIP_hyperwarp_timer > 0f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Autopilot_toggles_are_saved_and_approaching_a_target_flies_the_ship_to_it()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        Undock();
        var panel = GameObject.Find("panel_SHIP_AUTOPILOT").GetComponent<PANEL_autopilot>();
        // Z switches the autopilot on.
        Input.HoldKey(KeyCode.Z, 1);
        EngineHost.RunFrame();
        Assert.True(MainGame.Ship.SHIP_autopilot);
        panel.toggleAutoTargetBtn();
        panel.toggleAutoDockBtn();
        panel.toggleAutoWarpBtn();
        panel.toggleAutoOrbitBtn();
        panel.stopShipBtn();
        EngineHost.RunFrame();
        // The tuple reads pilot, target, dock, warp, scan, orbit: stopShipBtn cleared the pilot,
        // and each toggle set its flag.
        Assert.Equal((false, true, true, true, false, true), (panel.AUTO_pilot_state, panel.AUTO_target_state, panel.AUTO_dock_state, panel.AUTO_warp_state, panel.AUTO_scan_state, panel.AUTO_orbit_state));
        Options.updateGeneralOptions("save");
        // The saved setting has five flags, matching the first five of the tuple above.
        Assert.Contains("PLAYER;autopilot_settings;False,True,True,True,False", File.ReadAllLines(save + "player_data.txt"));

        var gate = GameObject.FindGameObjectsWithTag("WARPGATE").Single();
        MainGame.Ship.addToShipTargeting(gate);
        EngineHost.RunFrame();
        // approachObject on the gate's target HUD sets the autopilot flying, and after 5 s the
        // ship must be over 100 units closer.
        Object.FindObjectsOfType<list_target_hud_script>().Single(h => h.TARGET_gameobject == gate).approachObject();
        float before = Vector3.Distance(MainGame.Ship.transform.position, gate.transform.position);
        EngineHost.RunSeconds(5f);
        Assert.True(MainGame.Ship.SHIP_autopilot);
        Assert.True(Vector3.Distance(MainGame.Ship.transform.position, gate.transform.position) < before - 100f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_bookmark_is_saved_listed_on_the_tactical_overlay_and_removed()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        Undock();
        var gui = MAIN_gui.GO.GetComponent<MAIN_gui>();
        var panel = gui.panel_bookmark.GetComponent<PANEL_bookmark>();
        panel.FadeIn();
        panel.bookmark_title.text = "Quiet spot";
        panel.bookmark_notes.text = "near the station";
        // The saved line holds index 0, the title, the notes and three 0.00 fields.
        panel.doBookmark("save");
        // The tactical overlay lists one marker per bookmark.
        gui.toggleTacticalOverlay("none");
        EngineHost.RunFrame();
        var marker = Object.FindObjectsOfType<list_bookmark_hud>().Single();
        Assert.Equal("Quiet spot", marker.BOOKMARK_title.text);
        Options.updateGeneralOptions("save");
        Assert.Contains("BOOKMARK;0;Quiet spot;near the station;0.00;0.00;0.00", File.ReadAllLines(save + "player_data.txt"));

        marker.editBookmark();
        // editBookmark reopens the panel for this marker, "clear" removes it, and two frames let
        // the marker be destroyed.
        panel.doBookmark("clear");
        EngineHost.RunFrames(2);
        Assert.Empty(Object.FindObjectsOfType<list_bookmark_hud>());
        Options.updateGeneralOptions("save");
        Assert.DoesNotContain(File.ReadAllLines(save + "player_data.txt"), l => l.StartsWith("BOOKMARK;"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_pulse_scan_lists_what_its_growing_sphere_reaches_as_the_saved_filters_allow()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        Undock();
        var panel = GameObject.Find("panel_SHIP_TARGETS").GetComponent<PANEL_targeting>();
        panel.openPassiveScanFilter();
        panel.togglePassiveScanOption("npc");
        Options.updateGeneralOptions("save");
        // The npc filter is the first of the nine saved flags, and only it is now false.
        Assert.Contains("PLAYER;passive_scanner_settings;False,True,True,True,True,True,True,True,True", File.ReadAllLines(save + "player_data.txt"));

        panel.pulseScan();
        // The sphere grows with time: at 12 s only a crate is reached, by 26 s the resource and
        // station are too, and the sphere object has gone.
        EngineHost.RunSeconds(12f);
        var rows = panel.list_target_content_box.GetComponentsInChildren<list_target_script>();
        Assert.Equal(new[] { "CRATE" }, rows.Select(r => r.TARGET_gameobject.tag));
        EngineHost.RunSeconds(14f);
        rows = panel.list_target_content_box.GetComponentsInChildren<list_target_script>();
        Assert.Equal(new[] { "CRATE", "RESOURCE", "STATION" }, rows.Select(r => r.TARGET_gameobject.tag).OrderBy(t => t));
        Assert.Contains(rows, r => r.TARGET_name == "Haven Outpost");
        Assert.Null(GameObject.Find("pulse_scanner"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_scanner_module_writes_a_journal_entry_and_the_scanned_gate_is_marked_prescan()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        Undock();
        var gate = GameObject.FindGameObjectsWithTag("WARPGATE").Single();
        MainGame.Ship.addToShipTargeting(gate);
        EngineHost.RunSeconds(2f);
        Input.HoldMouseButton(0, 1);
        Object.FindObjectsOfType<list_target_script>().Single(r => r.TARGET_gameobject == gate).clickModuleButton();
        EngineHost.RunFrame();
        // The start ship carries the scanner module in its slot 3.
        Assert.Equal("module_3_120", MainGame.Ship.SHIP_active_modules[3].name);
        MainGame.Ship.SHIP_active_module_btns[3].GetComponent<list_module_script>().clickModuleButton();
        EngineHost.RunSeconds(3f);

        // The journal gains one misc_ file whose name ends in six digits.
        var journal = Directory.GetFiles(save + "journal", "misc_*.txt").Single();
        Assert.Matches(@"misc_\d{6}\.txt$", journal);
        Assert.StartsWith("scan_title;" + gate.GetComponent<WARPGATE>().WARPGATE_name, File.ReadAllText(journal));
        // The scan data panel shows the same title as the file's first line.
        Assert.Equal(File.ReadAllLines(journal)[0], "scan_title;" + MAIN_gui.GO.GetComponent<MAIN_gui>().panel_scandata.GetComponent<PANEL_scandata>().SCAN_title.text);
        Options.updateGeneralOptions("save");
        // Once saved, the scanned gate's line in sector_0 ends with prescan.
        Assert.Contains("WARPGATE;1;sector_1.txt;1;2000;0;0;0;null;90;prescan", File.ReadAllLines(save + "sectors/sector_0.txt"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_screenshot_key_writes_a_png_of_the_screen_size()
    {
        string data = MainGame.Load();
        var before = Directory.GetFiles(data + "/MOD/screenshots");
        Input.HoldKey(KeyCode.PageDown, 1);
        EngineHost.RunFrames(3);
        var shot = Directory.GetFiles(data + "/MOD/screenshots", "*.png").Except(before).Single();
        byte[] png = File.ReadAllBytes(shot);
        // In a PNG file the IHDR width sits at bytes 16–19 and the height at 20–23, both
        // big-endian.
        Assert.Equal((Screen.width, Screen.height), (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]));
        // The UI canvas is shown again after the shot.
        Assert.True(MAIN_generator.GO.GetComponent<MAIN_generator>().UI_CANVAS.activeSelf);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Gps_and_warp_drive_refuse_unexplored_routes_a_galaxy_without_warp_drive_and_an_empty_tank()
    {
        string save = MainGame.Load() + "/MOD/saves/Nova/";
        Undock();
        Assert.False(MainGame.Ship.SHIP_is_hyperwarp_capable);
        GameObject.Find("MAIN_camera").GetComponent<MAIN_camera>().toggleGalaxyView();
        var item = MapItem(2);
        item.clickTheSector();
        // Two clicks ask for a GPS route. The unexplored route is refused and logged as a GPS
        // Autopilot Error, leaving the path empty and the GPS off.
        item.clickTheSector();
        EngineHost.RunFrame();
        Assert.Equal(("", false), (MainGame.Ship.SHIP_gps_path, MainGame.Ship.SHIP_gps_is_on));
        Assert.Contains("GPS Autopilot Error", File.ReadAllText(save + "log_notifications.txt"));
        Assert.False(item.warp_drive.activeSelf);

        // Warping anyway leaves the player in sector_0 and shows the fuel message.
        item.warpToSector();
        EngineHost.RunSeconds(3f);
        Assert.Equal("sector_0.txt", GlobalVars.PLAYER_sector);
        Assert.Equal("Warp drive requires fuel.", MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Only_one_pulse_runs_at_a_time_and_it_skips_objects_already_scanned()
    {
        MainGame.Load();
        Undock();
        var station = GameObject.FindGameObjectsWithTag("STATION").Single();
        MainGame.Ship.addToShipTargeting(station);
        EngineHost.RunSeconds(2f);
        // Targeting the station and then closing its row leaves it already scanned, so the pulse
        // must not list it again.
        Object.FindObjectsOfType<list_target_script>().Single(r => r.TARGET_gameobject == station).clickCloseButton();
        var panel = GameObject.Find("panel_SHIP_TARGETS").GetComponent<PANEL_targeting>();
        panel.pulseScan();
        // A second pulseScan while one runs adds no sphere: only one PULSE_SCANNER exists.
        panel.pulseScan();
        EngineHost.RunFrame();
        Assert.Single(Object.FindObjectsOfType<PULSE_SCANNER>());
        EngineHost.RunSeconds(26f);
        Assert.DoesNotContain(station, MainGame.Ship.SHIP_target_inventory);
        Assert.Contains(MainGame.Ship.SHIP_target_inventory, t => t.tag == "CRATE");
        Assert.Empty(Debug.exceptions);
    }
}
