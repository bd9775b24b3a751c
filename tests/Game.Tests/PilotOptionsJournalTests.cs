/*
 * Drives a loaded game through its HUD, options, pilot, journal, notification, debug-console,
 * editor, message-box and video panels by calling their handler methods directly. Between calls,
 * EngineHost advances frames or seconds and simulated Input supplies keys. Results are then read
 * back from GlobalVars, from the Nova pilot's save files under the data root that MainGame.Load
 * returns, and from the captured Debug output. The helpers resolve GUI components on every access,
 * so they always read the current scene. Every test ends by requiring that no exception was
 * logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PilotOptionsJournalTests
{
    /// <summary>
    /// A property rather than a field, so each access looks the component up again through
    /// MAIN_gui.GO; tests that return to the title or restore a backup still reach the current
    /// objects.
    /// </summary>
    static MAIN_gui Gui { get { return MAIN_gui.GO.GetComponent<MAIN_gui>(); } }
    static PANEL_msgbox MsgBox { get { return Gui.panel_msgbox.GetComponent<PANEL_msgbox>(); } }
    /// <summary>
    /// Plain concatenation with forward slashes under the Nova pilot's folder; for example,
    /// Save(data, "log_market.txt") gives data + "/MOD/saves/Nova/log_market.txt".
    /// </summary>
    static string Save(string data, string file) { return data + "/MOD/saves/Nova/" + file; }

    static PANEL_options OpenOptions()
    {
        Gui.openWindow("game_options");
        // One frame runs after openWindow so the window's own setup has run before its
        // PANEL_options component is fetched from PANEL_options.GO.
        EngineHost.RunFrame();
        return PANEL_options.GO.GetComponent<PANEL_options>();
    }

    static PANEL_debug Console(params string[] commands)
    {
        // End opens the console.
        if (!Gui.panel_debug.activeSelf) { Input.HoldKey(KeyCode.End, 1); EngineHost.RunFrame(); }
        // Reached on a second call while the console is already open, with no key press, so
        // commands can be sent in several batches to the same console.
        var console = Gui.panel_debug.GetComponent<PANEL_debug>();
        foreach (string command in commands)
        {
            // debug_run_command takes no argument, so each command is written into the debug_cmd
            // field first; commands run one by one in the order given.
            console.debug_cmd.text = command;
            console.debug_run_command();
        }
        return console;
    }

    static void Undock()
    {
        // Three seconds of game time follow the undock button; the assert makes each caller start
        // its later steps in flight.
        GameObject.Find("panel_STATION").GetComponent<PANEL_station>().undockBtn();
        EngineHost.RunSeconds(3f);
        Assert.False(GlobalVars.PLAYER_isdocked);
    }

    [Fact]
    public void The_HUD_opens_and_closes_its_panels_keeps_the_UI_colours_and_scale_and_counts_play_time()
    {
        MainGame.Load();
        var gui = Gui;
        float playtime = GlobalVars.PLAYER_playtime;
        EngineHost.RunSeconds(3f);
        // Three simulated seconds must add between 2 and 3.1 seconds of play time; the lower bound
        // leaves room for time lost between frames.
        Assert.InRange(GlobalVars.PLAYER_playtime - playtime, 2f, 3.1f);

        // Six toggles give a seven-entry state string in which only the third entry stays False;
        // toggleAllPanelsOn("false") then turns every entry off.
        gui.toggleNAVIGATIONpanel(); gui.toggleSTATSpanel(""); gui.toggleCARGOpanel();
        gui.toggleAUTOPILOTpanel(); gui.toggleTARGETINGpanel(); gui.toggleFLEETpanel();
        Assert.Equal("True,True,False,True,True,True,True", gui.getPanelStates());
        gui.toggleAllPanelsOn("false");
        Assert.Equal("False,False,False,False,False,False,False", gui.getPanelStates());

        // The pilot, journal, details and life-support panels close each other.
        gui.togglePILOTpanel();
        Assert.True(gui.panel_ship_pilot_state);
        gui.toggleSHIPJournalpanel();
        // Each toggle opens its panel and closes the one opened before it, so every assert checks
        // the new panel and the previous one together.
        Assert.True(gui.panel_journal.activeSelf && !gui.panel_ship_pilot_state);
        gui.toggleSHIPDETAILSpanel();
        Assert.True(gui.panel_ship_details.activeSelf && !gui.panel_journal.activeSelf);
        gui.toggleSHIPLIFESUPPORTpanel();
        Assert.True(gui.panel_ship_lifesupport.activeSelf && !gui.panel_ship_details.activeSelf);
        gui.toggleSHIPLIFESUPPORTpanel();
        Assert.False(gui.panel_ship_lifesupport.activeSelf);
        // The overlay gives every gate its tactical look and takes it back.
        var gate = GameObject.FindGameObjectsWithTag("WARPGATE").Single().GetComponent<WARPGATE>();
        gui.toggleTacticalOverlay("toggle");
        Assert.True(GlobalVars.PLAYER_tactical_overlay);
        Assert.Equal(gate.WARPGATE_materials[1], gate.GetComponent<MeshRenderer>().sharedMaterials[0]);
        gui.toggleTacticalOverlay("toggle");
        Assert.False(GlobalVars.PLAYER_tactical_overlay);
        Assert.Equal(gate.WARPGATE_materials[0], gate.GetComponent<MeshRenderer>().sharedMaterials[0]);
        // Unity logs a "has no receiver" line when a required SendMessage finds no handler, so
        // none may appear during the toggles.
        Assert.DoesNotContain(Debug.lines, l => l.Contains("has no receiver"));

        // Opening the options pauses the clock; the UI scale set there reaches the HUD canvas.
        var options = OpenOptions();
        // Play time is read after the options window has opened; two more seconds must leave it
        // unchanged, which shows the clock is stopped while options are shown.
        playtime = GlobalVars.PLAYER_playtime;
        options.buttonOptions("graphics");
        options.slider_ui_scale.value = 1.2f;
        // Setting the slider value alone is not what the check relies on: updateUIScale is called
        // to apply it, and the result is read from the static MAIN_gui.ui_scalefactor.
        options.updateUIScale();
        EngineHost.RunSeconds(2f);
        Assert.Equal(playtime, GlobalVars.PLAYER_playtime);
        Assert.Equal(1.2f, MAIN_gui.ui_scalefactor);
        options.loadPresetColor("Forest");
        // After one frame, the nav header and the cargo background must carry the two colour
        // globals that the preset wrote.
        EngineHost.RunFrame();
        Assert.Equal(GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1, gui.MAIN_image_nav_header.color);
        Assert.Equal(GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2, gui.MAIN_image_cargo_background.color);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_pilot_clock_trains_skills_awards_points_levels_pays_mercs_and_income_and_medals_with_their_achievement()
    {
        string data = MainGame.Load();
        // Hiring one merc gives the fleet the single ship that the payroll check pays; the
        // Single() calls below depend on the fleet holding only this ship.
        MAIN_vars.GO.GetComponent<MAIN_vars>().hireMerc("npc_ship_(miner_1)", 2, "Jo Vale", "", 0, "", "");
        EngineHost.RunFrame();
        Undock();
        var pilot = PANEL_pilot.GO.GetComponent<PANEL_pilot>();
        var skill = GlobalVars.PLAYER_skills[0];
        int skill_level = skill.SKILLlevel, points = GlobalVars.PLAYER_skill_points;
        double credits = GlobalVars.PLAYER_credits;
        // Payroll is read before the clock runs; it is asserted to be 100 so that the credit
        // arithmetic below has known numbers.
        float payroll = GlobalVars.PLAYER_fleet.Single().FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_payroll;
        // A skill in training, XP past the next level, the first ore mined, a manager's income, and
        // the clock just short of the payroll, medal and skill-point checks.
        skill.SKILLtime = 3f;
        GlobalVars.PLAYER_xp = GlobalVars.PLAYER_next_level_xp + 1;
        GlobalVars.PLAYER_stats[11].STATpoints = 1;
        GlobalVars.PLAYER_residual_credits = 500;
        pilot.skillpoint_bonus_mining = 10000f;
        pilot.skillpoint_check_timer = 899f; pilot.payroll_check_timer = 299f; pilot.stats_check_timer = 59f;
        // The request list is cleared so that only achievements asked for during the 12-second run
        // are compared.
        STEAM_cmd.asked.Clear();
        // Twelve seconds carry every timer set above past its check and finish the 3-second
        // training.
        EngineHost.RunSeconds(12f);

        // Training completes: the level goes up by one, the remaining time reaches 0, and stat 50
        // counts 1.
        Assert.Equal((skill_level + 1, 0f, 1), (skill.SKILLlevel, skill.SKILLtime, GlobalVars.PLAYER_stats[50].STATpoints));
        Assert.Equal(2, GlobalVars.PLAYER_level);
        // 1 for the time undocked, 1 for the medal and 2 * 3 + 5 for level 2.
        Assert.Equal(points + 13, GlobalVars.PLAYER_skill_points);
        Assert.Equal(100f, payroll);
        // Income of 1000 and the 500 residual are added and payroll is taken off; with payroll
        // 100, credits end 1400 above the start.
        Assert.Equal(credits + 1000 + 500 - payroll, GlobalVars.PLAYER_credits);
        Assert.Equal(new[] { 1 }, GlobalVars.PLAYER_medals.Select(m => m.MEDALid));
        Assert.Equal(new[] { "ACHIEVEMENT_1" }, STEAM_cmd.asked);
        // The notification log in the save records the training, the payroll and the residual
        // income as readable lines.
        string log = File.ReadAllText(Save(data, "log_notifications.txt"));
        Assert.Contains("training has been completed", log);
        Assert.Contains("100 in Payroll has been deducted.", log);
        Assert.Contains("500 in Residual Income has been deposited.", log);

        pilot.toggleEditFace();
        pilot.editFace("gen-");
        // From the starting portrait, the first step of "gen-" selects female_1.png.
        Assert.Equal("female_1.png", GlobalVars.PLAYER_face_1);
        // Stepping past either end wraps to a portrait that is a file.
        pilot.editFace("face-");
        pilot.editFace("acc+");
        // Both face fields must name existing files in the faces folder; the second Assert
        // argument names the file on failure.
        Assert.All(new[] { GlobalVars.PLAYER_face_1, GlobalVars.PLAYER_face_2 }, f => Assert.True(File.Exists(data + "/MOD/scripting/npcs/faces/" + f), f));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_medal_needs_every_requirement_pays_once_and_asks_the_achievement_of_the_configured_platform()
    {
        MainGame.Load();
        var pilot = PANEL_pilot.GO.GetComponent<PANEL_pilot>();
        STEAM_cmd.asked.Clear();
        GogGalaxyManager.asked.Clear();
        // Platform 2 sends achievement requests to GogGalaxyManager instead of STEAM_cmd, as the
        // last two asserts check.
        GlobalVars.GAME_OPTIONS_platform = 2;
        // Medal 3 wants 1000 of ore 1 and 500 of ore 2; medal 4 has no requirement at all.
        GlobalVars.PLAYER_stats[11].STATpoints = 1000;
        pilot.checkForMedals();
        // With only ore 1 at 1000, medal 3 is withheld, and medal 4 is missing as well, so a medal
        // without requirements is never granted by this check.
        Assert.Equal(new[] { 1 }, GlobalVars.PLAYER_medals.Select(m => m.MEDALid));
        double credits = GlobalVars.PLAYER_credits;
        GlobalVars.PLAYER_stats[12].STATpoints = 500;
        pilot.checkForMedals();
        // A second call with nothing changed adds no medal and no payment: medal 3 appears once
        // and credits rise by 10000 once.
        pilot.checkForMedals();
        Assert.Equal(new[] { 1, 3 }, GlobalVars.PLAYER_medals.Select(m => m.MEDALid));
        Assert.Equal(credits + 10000, GlobalVars.PLAYER_credits);
        Assert.Equal(new[] { "ACHIEVEMENT_1", "ACHIEVEMENT_3" }, GogGalaxyManager.asked);
        Assert.Empty(STEAM_cmd.asked);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Options_are_saved_in_place_with_unknown_lines_kept_a_hotkey_set_reloaded_and_saved_on_the_way_to_the_title()
    {
        string data = MainGame.Load();
        string file = Save(data, "player_options.txt");
        // An unknown line is appended so the test can show that saving rewrites the existing file
        // and keeps lines it does not recognise.
        File.AppendAllText(file, "MY_NOTE;kept\r\n");
        var options = OpenOptions();
        // Game speed is 0 while options are open; closeOptions sets it back to 1.
        Assert.Equal(0f, GlobalVars.WORLD_OPTIONS_game_speed);
        options.buttonOptions("graphics");
        options.loadPresetColor("Copper");
        options.slider_cam_fov.value = 75f;
        options.toggle_blur.isOn = true;
        options.saveGraphicsOptions();
        EngineHost.RunSeconds(0.5f);
        options.buttonOptions("hotkeys");
        options.setHotkey("p_pilot");
        // After setHotkey, the key held for one frame is captured, and the label then shows its
        // name.
        Input.HoldKey(KeyCode.F5, 1);
        EngineHost.RunFrame();
        Assert.Equal("F5", options.hotkey_pilot.text);
        options.buttonOptions("extras");
        options.saveExtraOptions();
        EngineHost.RunSeconds(0.5f);

        string[] lines = File.ReadAllLines(file);
        // The four lines are picked out in file order, so the expected array also fixes the order
        // they have in the file; the colour values come from the Copper preset.
        Assert.Equal(new[] { "OPTION_blur;True", "OPTIONS_cam_fov;75", "OPTIONS_ui_color_1;0.9423558,0.8482434,0.7206995,0.99", "KEY_OPTIONS_pilot_toggle;F5" },
            lines.Where(l => l.StartsWith("OPTION_blur;") || l.StartsWith("OPTIONS_cam_fov;") || l.StartsWith("OPTIONS_ui_color_1;") || l.StartsWith("KEY_OPTIONS_pilot_toggle;")));
        Assert.Contains("MY_NOTE;kept", lines);
        // The optional keys the file lacked are added once, at the end.
        Assert.Single(lines, l => l.StartsWith("WORLD_OPTIONS_shipyard_price_rate;"));
        Assert.Equal(KeyCode.F5, GlobalVars.KEY_OPTIONS_pilot_toggle);
        options.closeOptions();
        Assert.Equal(1f, GlobalVars.WORLD_OPTIONS_game_speed);

        // "reload" reads the file back; after 3 seconds the hotkey and blur values still match
        // what was saved.
        options.updateGeneralOptions("reload");
        EngineHost.RunSeconds(3f);
        Assert.Equal((KeyCode.F5, true), (GlobalVars.KEY_OPTIONS_pilot_toggle, GlobalVars.GAME_OPTIONS_GRAPHICS_blur));

        // A distinctive credit value shows whether the quit path saved: the SAVE_QUIT box's OK
        // writes player_data before the title loads.
        GlobalVars.PLAYER_credits = 123456;
        options.loadTitleScreen();
        Assert.Equal(("SAVE_QUIT", "QUIT"), (MsgBox.MSGBOX_mode, MsgBox.MSGBOX_confirm_text.text));
        MsgBox.pressOKbutton();
        MainGame.RunUntilLoaded("title");
        Assert.Contains("PLAYER;credits;123456", File.ReadAllLines(Save(data, "player_data.txt")));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_pilot_is_imported_from_another_save_and_a_missing_one_is_refused()
    {
        string data = MainGame.Load();
        string nova = data + "/MOD/saves/Nova", vega = data + "/MOD/saves/Vega";
        // Every file of the Nova save, in every subfolder, is copied to the same relative place
        // under a Vega save.
        foreach (string f in Directory.GetFiles(nova, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(f.Replace(nova, vega)));
            File.Copy(f, f.Replace(nova, vega));
        }
        // Vega gets its own credits value, every other "Nova" renamed to "Vega" and an extra
        // BOOKMARK line, so the import's handling of each kind of line can be seen in Nova's file.
        File.WriteAllLines(vega + "/player_data.txt", File.ReadAllLines(vega + "/player_data.txt")
            .Select(l => l.StartsWith("PLAYER;credits;") ? "PLAYER;credits;777" : l.Replace("Nova", "Vega")).Append("BOOKMARK;1;x;0;0;0"));
        var options = OpenOptions();
        options.buttonOptions("import");

        options.import_pilot_name.text = "Nobody";
        options.importPilot();
        // An unknown pilot name is refused with the message box title and nothing is loaded.
        Assert.Equal("Nobody does not exist.", MsgBox.MSGBOX_title.text);

        options.import_pilot_name.text = "Vega";
        options.importPilot();
        MainGame.RunUntilLoaded("title");
        // After the import and the return to the title, Nova holds Vega's credits but keeps its
        // own name, and no text or bookmark from Vega is left in it.
        string[] player = File.ReadAllLines(nova + "/player_data.txt");
        Assert.Contains("PLAYER;credits;777", player);
        Assert.Contains("PLAYER;name;Nova", player);
        Assert.DoesNotContain(player, l => l.StartsWith("BOOKMARK;") || l.Contains("Vega"));
        // The single SHIP line points into Nova's own ships folder, not into Vega's.
        Assert.StartsWith("SHIP;/MOD/saves/Nova/ships/", player.Single(l => l.StartsWith("SHIP;")));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_journal_lists_and_searches_logs_station_files_and_scans_keeps_notes_and_sets_a_GPS_route()
    {
        string data = MainGame.Load();
        string journal_dir = Save(data, "journal/");
        // Saving while docked writes the station's journal file; a scan writes its own.
        OpenOptions().updateGeneralOptions("save");
        Gui.toggleSHIPfriendlyfire();
        Object.FindObjectsOfType<script_module_scanner>().First().makeJournalData("resource", "Ferrite Rock", "crate.png", "Ore: Ferrite", "Size: 500", "", "");
        Gui.toggleSHIPJournalpanel();
        EngineHost.RunSeconds(0.5f);
        var journal = Gui.panel_journal.GetComponent<PANEL_journal>();
        // Eight log rows come from the loaded save plus the entries made above.
        Assert.Equal(8, journal.item_scrollbox.GetComponentsInChildren<list_log_item>().Length);
        Assert.Contains("Friendly Fire Active", journal.text_report.text);

        journal.showMode("STATIONS");
        EngineHost.RunSeconds(0.5f);
        // The stations view lists one file, the start station, and the main station text mentions
        // its ore.
        Assert.Equal("Haven Outpost", journal.item_scrollbox.GetComponentsInChildren<list_file_item>().Single().scan_name.text);
        Assert.Contains("Ferrite Ore", journal.text_station_main.text);
        journal.showMode("RESOURCES");
        EngineHost.RunSeconds(0.5f);
        Assert.Contains("Ferrite Rock", journal.text_scan_overview.text);

        journal.toggle_items.isOn = true;
        journal.search_box.text = "Or";
        journal.showMode("SEARCH");
        EngineHost.RunSeconds(0.5f);
        // A two-letter keyword is refused; "ferrite" with toggle_items on gives two results.
        Assert.StartsWith("Search keyword too small", journal.var_results.text);
        journal.search_box.text = "ferrite";
        journal.doSearch();
        EngineHost.RunFrame();
        Assert.Equal("2 Search results found.", journal.var_results.text);

        journal.showMode("NOTES");
        EngineHost.RunSeconds(0.5f);
        // addNewNoteFile creates a file whose path is held in edit_note_filename until it is saved
        // or deleted.
        journal.addNewNoteFile();
        EngineHost.RunSeconds(0.5f);
        string note = journal.edit_note_filename;
        journal.note_title.text = "Trade run";
        journal.note_body.text = "Buy ore at Haven.";
        journal.saveNote();
        // A note is stored as a "note_title;" line followed by the body, separated by CRLF.
        Assert.Equal("note_title;Trade run\r\nBuy ore at Haven.", File.ReadAllText(note));
        journal.deleteNoteFile();
        Assert.False(File.Exists(note));

        Undock();
        journal.showMode("STATIONS");
        EngineHost.RunSeconds(0.5f);
        // In flight, SetGPSDestination targets the station shown in the stations view and turns on
        // the autopilot.
        journal.SetGPSDestination();
        Assert.Equal("sector_0_station_0.txt", MainGame.Ship.SHIP_autopilot_target.GetComponent<STATION>().STATION_filename);
        Assert.True(MainGame.Ship.SHIP_autopilot);
        // Index 1 is the newest entry (index 0 is not an entry, as the notification test shows);
        // only its first two fields are compared.
        Assert.Equal("notify_gps_autotarget.png;GPS Autotarget is Active", string.Join(";", File.ReadAllLines(Save(data, "log_notifications.txt"))[1].Split(';').Take(2)));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Notifications_are_logged_newest_first_up_to_46_and_a_repeat_only_counts()
    {
        string data = MainGame.Load();
        var notify = PANEL_notify.GO.GetComponent<PANEL_notify>();
        // Fifty distinct titles fill the log beyond the number it keeps.
        for (int i = 0; i < 50; i++) notify.addNotify("blank.png", "Note " + i, "Body " + i);
        var last = notify.last_notify.GetComponent<item_notify>();
        int count = last.MSG_count;
        // Repeating the newest title with a new body adds no line; the same item's MSG_count goes
        // up by one.
        notify.addNotify("blank.png", "Note 49", "Again");
        string[] log = File.ReadAllLines(Save(data, "log_notifications.txt"));
        // There are 47 lines, the first line plus 46 entries: Note 49 down to Note 4, so Notes 0
        // to 3 were dropped.
        Assert.Equal(47, log.Length);
        Assert.Equal(("blank.png;Note 49;Body 49", "blank.png;Note 4;Body 4"), (log[1], log[46]));
        Assert.Equal((last, count + 1), (notify.last_notify.GetComponent<item_notify>(), last.MSG_count));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_debug_console_tells_the_location_and_jumps_backs_up_and_restores_the_save_spawns_raiders_and_quits()
    {
        string data = MainGame.Load();
        // "location" echoes the ship position and "path;0;2" reports a count of 2 jumps; both
        // lines are read from the console text.
        var console = Console("location", "path;0;2");
        Assert.True(console.gameObject.activeSelf);
        Assert.Contains("DBCMD> Location :" + MainGame.Ship.transform.position, console.debug_console.text);
        Assert.Contains("JUMPS: 2", console.debug_console.text);

        // The restore takes the newest of the pilot's backups: the later one, made without the market log.
        Console("backup");
        EngineHost.RunSeconds(2f);
        File.Delete(Save(data, "log_market.txt"));
        Console("backup");
        // Two zip files matching the pilot's backup pattern must exist after the two backup
        // commands.
        Assert.Equal(2, Directory.GetFiles(data + "/MOD/saves", "backup_*_Nova.zip").Length);
        // The market log is recreated empty after the second backup; restoring the newest backup
        // removes it, which shows the later backup was used.
        File.WriteAllText(Save(data, "log_market.txt"), "");
        Console("loadbackup");
        EngineHost.RunSeconds(3f);
        Assert.False(File.Exists(Save(data, "log_market.txt")));
        // The temporary extraction folder is gone, and a player ship exists again after the
        // restore.
        Assert.False(Directory.Exists(data + "/MOD/saves/backup_temp"));
        Assert.NotNull(GlobalGUIVars.SHIP_gameobject);

        int npcs = Object.FindObjectsOfType<NPC_SHIP>().Length;
        // "spawn" adds NPC ships flagged as raiders; "title" then leaves for the title screen.
        Console("spawn", "title");
        Assert.True(Object.FindObjectsOfType<NPC_SHIP>().Count(n => n.SHIP_is_raider) > 0);
        Assert.Contains("DBCMD> Exit to title screen.", console.debug_console.text);
        MainGame.RunUntilLoaded("title");
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_map_and_skybox_editors_edit_the_sector_save_it_and_export_it_to_the_mod()
    {
        string data = MainGame.Load();
        // Both editors are opened from the console, and one second lets them load the sector.
        Console("map", "skybox");
        EngineHost.RunSeconds(1f);
        var editor = GameObject.Find("panel_map_editor").GetComponent<PANEL_map_editor>();
        // When opened, the editor holds exactly the lines of the saved sector file.
        Assert.Equal(File.ReadAllLines(Save(data, "sectors/sector_0.txt")), editor.MASTER_map_data);
        var row = editor.list_editor_map.GetComponentsInChildren<list_editor_map_script>().First(r => r.MAPOBJECT_rawdata == "SECTOR;name;Haven");
        row.mouseClickItem();
        // Clicking the row loads its fields into the edit boxes; box 2 holds the name value, which
        // is edited and applied with editInputBox.
        Assert.Equal("Haven", editor.edit_object_box[2].text);
        editor.edit_object_box[2].text = "Haven Reach";
        editor.editInputBox();
        // A star clicked in the editor gives back its line as the sector holds it: x, y, z, scale, light radius.
        GameObject.FindWithTag("STAR").SendMessage("OnMouseUp");
        editor.saveMapData();
        EngineHost.RunSeconds(1f);
        // The saved name line keeps a trailing semicolon; the star line follows the field order
        // given in the comment above.
        Assert.Contains("SECTOR;name;Haven Reach;", File.ReadAllLines(Save(data, "sectors/sector_0.txt")));
        Assert.Contains("STAR;object;1;3000.0;500.0;-4000.0;1.0;6000.0", File.ReadAllLines(Save(data, "sectors/sector_0.txt")));
        Assert.Equal("Haven Reach", GlobalVars.SECTOR_name);
        // A line of a kind the sector lacks is added at the end and saved.
        editor.addNewMapItem("ALIEN;x");
        Assert.Equal("ALIEN;x", File.ReadAllLines(Save(data, "sectors/sector_0.txt")).Last());

        var sky = GameObject.Find("SKYBOX_editor").GetComponent<SKYBOX_editor>();
        // Raising the first fog slider to 0.9 reaches SKYBOX_color_1.r after
        // updateSkyboxWithValues; saving writes the FOG line with two decimals.
        sky.slider_fog_red[0].value = 0.9f;
        sky.updateSkyboxWithValues();
        Assert.Equal(0.9f, GameObject.Find("SKYBOX").GetComponent<SKYBOX>().SKYBOX_color_1.r);
        sky.saveSkyboxData();
        Assert.Contains("FOG;color_1;0.90;0.10;0.20;0.20", File.ReadAllLines(Save(data, "sectors/sector_0.txt")));

        // Exporting writes to the mod's sector file, not the save: the edited name and fog are
        // kept, is_explored is reset to False and prescan fields are left out.
        editor.exportMapData();
        sky.exportSkyboxData();
        string[] exported = File.ReadAllLines(data + "/MOD/sectors/sector_0.txt");
        Assert.Contains("SECTOR;name;Haven Reach;", exported);
        Assert.Contains("SECTOR;is_explored;False", exported);
        Assert.Contains("FOG;color_1;0.90;0.10;0.20;0.20", exported);
        Assert.DoesNotContain(exported, l => l.Contains(";prescan"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_message_box_modes_send_the_bug_report_quit_the_game_and_the_video_panel_plays_a_typed_file()
    {
        MainGame.Load();
        var box = MsgBox;
        // Each mode sets its confirm label, and only MISSION shows the OK button; the loop ends in
        // REPAIR_POPUP mode, so the OK press below turns off the repair popup option and closes
        // the box.
        foreach (var (mode, confirm) in new[] { ("MISSION", "OK"), ("SKILLRESET", "CONFIRM"), ("STORAGE_LEASE", "LEASE"), ("REPAIR_POPUP", "DISABLE POPUP") })
        {
            box.MSGBOX_mode = mode;
            box.updateMsg();
            Assert.Equal((mode == "MISSION", confirm), (box.MSGBOX_btns_OK.activeSelf, box.MSGBOX_confirm_text.text));
        }
        box.pressOKbutton();
        Assert.False(GlobalVars.GAME_OPTIONS_repair_complete_popup || box.gameObject.activeSelf);

        var options = OpenOptions();
        options.updateGeneralOptions("bugreport");
        // "bugreport" puts the box in EMAIL_ERROR mode; OK opens one mailto URL with a URL-encoded
        // subject, where %20 encodes a space.
        Assert.Equal("EMAIL_ERROR", box.MSGBOX_mode);
        box.pressOKbutton();
        Assert.StartsWith("mailto:errors@game.example?subject=", Application.openedURLs.Single());
        Assert.Contains("LOADING%20MAP", Application.openedURLs.Single());

        OpenOptions().buttonOptions("video");
        var video = Gui.panel_video.GetComponent<PANEL_video>();
        Assert.True(video.gameObject.activeSelf);
        video.video_url_input_text.text = "intro.mp4";
        // The empty argument leaves the typed file name as the URL the player receives.
        video.videoLoadUrl("");
        EngineHost.RunSeconds(1f);
        Assert.Equal(("intro.mp4", true), (video.video_player.url, video.PANEL_video_isplaying));
        Assert.StartsWith("Locating Video", video.panel_title_video_details.text);

        // The quit button's method carries the game's name: it is the one quit method that is not to the title or desktop.
        typeof(PANEL_options).GetMethods().Single(m => m.Name.StartsWith("quit") && m.Name != "quitToTitle" && m.Name != "quitToDesktop").Invoke(options, null);
        Assert.Equal("QUIT_GAME", box.MSGBOX_mode);
        box.pressOKbutton();
        // Four and a half seconds let the quit sequence after OK reach Application.Quit.
        EngineHost.RunSeconds(4.5f);
        Assert.True(Application.quitRequested);
        Assert.Empty(Debug.exceptions);
    }
}
