/*
 * Drives a freshly loaded campaign through the main scene's shared game state and checks the
 * results both in the global variables and in the save files of the copied data folder that
 * MainGame.Load returns. Each test acts through the same panels, HUD rows and objects a player
 * would use, then steps the engine with RunFrame or RunSeconds so the queued work has run before
 * anything is asserted. The helpers reach panels through the GO singletons, and Reload goes
 * through the options panel so that values come back from disk rather than from memory. Each test
 * ends by asserting that no exception was logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainVarsTests
{
    /// <summary>
    /// The options panel is looked up on every use; its updateGeneralOptions takes the command
    /// strings "save", "reload" and "bugreport" in the tests below.
    /// </summary>
    static PANEL_options Options { get { return MAIN_gui.GO.GetComponent<MAIN_gui>().panel_gameoptions.GetComponent<PANEL_options>(); } }

    static MAIN_vars Vars { get { return MAIN_vars.GO.GetComponent<MAIN_vars>(); } }

    /// <summary>
    /// Four seconds give the main scene time to rebuild from the save before a test reads the
    /// restored values.
    /// </summary>
    static void Reload()
    {
        Options.updateGeneralOptions("reload");
        EngineHost.RunSeconds(4f);
    }

    /// <summary>
    /// Tests that fly, target or attack call this first; the two seconds let the ship leave the
    /// station before the next step.
    /// </summary>
    static void Undock()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>().undockBtn();
        EngineHost.RunSeconds(2f);
    }

    [Fact]
    public void Save_then_reload_gives_back_the_credits_ship_sector_and_position()
    {
        MainGame.Load();
        Undock();
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        GlobalGUIVars.SHIP_gameobject.transform.position = new Vector3(120f, 5f, -40f);
        GlobalVars.PLAYER_credits = 1234f;
        // The save holds sector_1, 1234 credits and the moved ship; one frame lets it finish, and
        // the values are then overwritten so the asserts can only pass if Reload reads them back
        // from disk.
        Options.updateGeneralOptions("save");
        EngineHost.RunFrame();
        GlobalVars.PLAYER_credits = 1f;
        GlobalGUIVars.SHIP_gameobject.transform.position = Vector3.zero;

        Reload();
        Assert.Equal(1234f, GlobalVars.PLAYER_credits);
        Assert.Equal("sector_1.txt", GlobalVars.PLAYER_sector);
        Assert.Equal("/MOD/saves/Nova/ships/ship_data_(excavation_escort_1_startship).txt", MainGame.Ship.SHIP_fullpath_filename);
        // The loader places the ship where it was saved; it then flies on at its restart thrust.
        Assert.Equal(new Vector3(120f, 5f, -40f), GlobalVars.PLAYER_active_ship_position);
        // PLAYER_active_ship_position must hold the saved point exactly, while the live transform
        // only has to stay within 30 units of it.
        Assert.True(Vector3.Distance(new Vector3(120f, 5f, -40f), GlobalGUIVars.SHIP_gameobject.transform.position) < 30f);
        Assert.False(GlobalVars.PLAYER_isdocked);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Dock_then_undock_restores_the_flying_state()
    {
        string data = MainGame.Load();
        Undock();
        Assert.False(GlobalVars.PLAYER_isdocked);
        GameObject station = GameObject.FindGameObjectsWithTag("STATION").Single();
        // The ship is put 300 units along z from the station and the station is targeted, so after
        // one frame the targeting panel has built the station's HUD row with its dock button.
        GlobalGUIVars.SHIP_gameobject.transform.position = station.transform.position + new Vector3(0f, 0f, 300f);
        MainGame.Ship.addToShipTargeting(station);
        EngineHost.RunFrame();
        // This position is the reference for the undock check, which expects the ship back within
        // 30 units of it.
        Vector3 flying_at = GlobalGUIVars.SHIP_gameobject.transform.position;
        // A station with a fee, docked at with the galaxy map open: the campaign pays the fee in full.
        string station_file = data + "/MOD/saves/Nova/stations/sector_0_station_0.txt";
        // The fee is written into the saved station file after the scene has loaded, so the 350
        // charge below only appears if docking reads that file at the time of docking.
        File.WriteAllText(station_file, File.ReadAllText(station_file).Replace("STATION;dockfee;0", "STATION;dockfee;350"));
        var row = Object.FindObjectsOfType<list_target_hud_script>().First(h => h.TARGET_gameobject == station);
        // Opening the galaxy view first lets the test check that docking turns GAME_galaxy_map_on
        // back off.
        MAIN_camera.GO.GetComponent<MAIN_camera>().toggleGalaxyView();
        double credits = GlobalVars.PLAYER_credits;
        row.dockStationButton();
        EngineHost.RunSeconds(1f);
        Assert.True(GlobalVars.PLAYER_isdocked && MainGame.Ship.SHIP_is_docked_at_station);
        // For example, 1000 credits before docking must leave exactly 650, with the galaxy map
        // off.
        Assert.Equal((credits - 350, false), (GlobalVars.PLAYER_credits, GlobalVars.GAME_galaxy_map_on));
        Assert.True(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.activeSelf);

        Undock();
        Assert.False(GlobalVars.PLAYER_isdocked || MainGame.Ship.SHIP_is_docked_at_station);
        Assert.False(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.activeSelf);
        // After the undock no object named STATION_INTERIOR is left in the scene.
        Assert.Null(GameObject.Find("STATION_INTERIOR"));
        Assert.True(Vector3.Distance(flying_at, GlobalGUIVars.SHIP_gameobject.transform.position) < 30f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_debug_consoles_path_command_counts_the_jumps_of_the_shipped_galaxy()
    {
        MainGame.Load();
        // The End key is held for one frame, and two frames run before the debug panel is read and
        // given a command.
        Input.HoldKey(KeyCode.End, 1);
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        var debug = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_debug.GetComponent<PANEL_debug>();
        // The command asks for the jumps from sector 0 to sector 2; with gates leading 0 to 1 and
        // 1 to 2 the count is 2, and the console's last line must say so.
        debug.debug_cmd.text = "path;0;2";
        debug.debug_run_command();
        Assert.EndsWith("JUMPS: 2\n", debug.debug_console.text);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_treaty_events_rating_change_reaches_the_faction_file()
    {
        string data = MainGame.Load();
        // Scores are copied before the event so the test can show that it changed them.
        float[] before = GlobalVars.PLAYER_factions.Select(f => f.FACTIONscore).ToArray();
        MAIN_event.GO.GetComponent<MAIN_event>().newBackgroundEvent(2);
        // Field 4 of each FACTION line is the score, in the same order as PLAYER_factions, so the
        // saved and in-memory sequences must match element by element.
        float[] saved = File.ReadAllLines(data + "/MOD/saves/Nova/factions/factions_database.txt")
            .Where(l => l.StartsWith("FACTION;")).Select(l => float.Parse(l.Split(';')[4])).ToArray();
        Assert.Equal(GlobalVars.PLAYER_factions.Select(f => f.FACTIONscore), saved);
        Assert.NotEqual(before, saved);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_merc_hired_in_the_lounge_is_in_the_fleet_after_a_reload()
    {
        string data = MainGame.Load();
        var station = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>();
        // The lounge's mercs list builds market rows; the frame lets them appear, and exactly one
        // row is expected.
        station.openLounge();
        station.panel_lounge.GetComponent<PANEL_lounge>().showMercsList();
        EngineHost.RunFrame();
        var row = Object.FindObjectsOfType<merc_market_list_item>().Single();
        row.hireMerc();
        EngineHost.RunSeconds(1f);
        // Hiring writes the merc's ship file into the save's ships folder at once, before any save
        // command.
        Assert.True(File.Exists(data + "/MOD/saves/Nova/ships/npc_ship_(miner_1).txt"));

        Reload();
        // After the reload the fleet holds only the merc, rebuilt from that file as an active
        // NPC_SHIP with the merc flag and the owner shown on the hired row.
        var merc = GlobalVars.PLAYER_fleet.Single();
        Assert.Equal("/MOD/saves/Nova/ships/npc_ship_(miner_1).txt", merc.FLEETfilename);
        Assert.True(merc.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_is_merc);
        Assert.Equal(row.merc_owner, merc.FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner);
        Assert.Equal("Active", merc.FLEETstatus);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Attacking_a_station_brings_the_five_law_ships_it_asks_for()
    {
        MainGame.Load();
        Undock();
        STATION station = GameObject.FindGameObjectsWithTag("STATION").Single().GetComponent<STATION>();
        // Fifty-one hits of 10 damage, 510 in all, from the player ship; afterwards exactly five
        // law ships of the station's faction must exist, each targeting the player.
        for (int i = 0; i < 51; i++) station.takeDamage(0, 10f, GlobalGUIVars.SHIP_gameobject);
        var law = GameObject.FindGameObjectsWithTag("NPC_SHIP").Select(g => g.GetComponent<NPC_SHIP>()).Where(n => n.SHIP_is_law).ToArray();
        Assert.Equal(5, law.Length);
        Assert.All(law, n => Assert.Equal(station.STATION_faction_id, n.SHIP_faction_id));
        Assert.All(law, n => Assert.Equal(GlobalGUIVars.SHIP_gameobject, n.SHIP_target));
        EngineHost.RunSeconds(1f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_bug_report_button_opens_the_message_box_that_mails_the_logs()
    {
        MainGame.Load();
        // The message box must open in EMAIL_ERROR mode, and pressing OK must open a single mailto
        // URL whose encoded text holds "LOADING MAP", %20 being the space.
        Options.updateGeneralOptions("bugreport");
        var msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox.GetComponent<PANEL_msgbox>();
        Assert.True(msgbox.gameObject.activeSelf);
        Assert.Equal(("EMAIL_ERROR", "SEND EMAIL"), (msgbox.MSGBOX_mode, msgbox.MSGBOX_confirm_text.text));
        msgbox.pressOKbutton();
        Assert.StartsWith("mailto:", Application.openedURLs.Single());
        Assert.Contains("LOADING%20MAP", Application.openedURLs.Single());
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Jumps_follow_the_gate_links_only_and_an_unreached_or_the_same_sector_counts_none()
    {
        MainGame.Load();
        // PATHFINDER_start(from, to) counts jumps along gate links: 1 to 1 is the same sector and
        // gives 0, 0 to 1 gives 1, 2 back to 0 gives 2, and sector 7, which no link reaches, gives
        // 0.
        Assert.Equal((0, 1, 2, 0), (Vars.PATHFINDER_start(1, 1), Vars.PATHFINDER_start(0, 1), Vars.PATHFINDER_start(2, 0), Vars.PATHFINDER_start(0, 7)));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Law_ships_stay_at_the_count_the_alarm_asks_a_second_alarm_adds_none_and_an_npc_alarm_brings_ten()
    {
        MainGame.Load();
        Undock();
        GameObject station = GameObject.FindGameObjectsWithTag("STATION").Single();
        System.Func<int> law = () => GameObject.FindGameObjectsWithTag("NPC_SHIP").Count(g => g.GetComponent<NPC_SHIP>().SHIP_is_law);
        // Two alarms of 5 from the same station must leave five law ships, so the second call adds
        // none.
        Vars.lawEnforcement(5, station, GlobalGUIVars.SHIP_gameobject);
        Vars.lawEnforcement(5, station, GlobalGUIVars.SHIP_gameobject);
        Assert.Equal(5, law());
        GameObject npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").First(g => !g.GetComponent<NPC_SHIP>().SHIP_is_law);
        npc.GetComponent<NPC_SHIP>().SHIP_attacked_by = GlobalGUIVars.SHIP_gameobject;
        // An NPC whose SHIP_attacked_by is the player runs its own check, and the law count rises
        // from 5 to 10.
        npc.GetComponent<NPC_SHIP>().lawEnforcementCheck();
        Assert.Equal(10, law());
        EngineHost.RunSeconds(1f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Ratings_are_held_within_ten_and_an_event_of_one_faction_moves_it_once()
    {
        string data = MainGame.Load();
        float trade = GlobalVars.PLAYER_factions[1].FACTIONscore;
        // The first call must leave factions 0 and 2 both at the cap of 10, while the second moves
        // faction 1 by exactly 0.5 from its recorded score.
        Vars.modifyFactionRating(0, 2, 50f);
        Vars.modifyFactionRating(1, 1, 0.5f);
        Vars.saveFactionData();
        Assert.Equal((10f, trade + 0.5f, 10f), (GlobalVars.PLAYER_factions[0].FACTIONscore, GlobalVars.PLAYER_factions[1].FACTIONscore, GlobalVars.PLAYER_factions[2].FACTIONscore));
        // The saved database must then hold the Alpha line with a score of 10.
        Assert.Contains("FACTION;1;1;Alpha;10;", File.ReadAllText(data + "/MOD/saves/Nova/factions/factions_database.txt"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_mission_escort_keeps_its_mission_key_through_a_reload()
    {
        MainGame.Load();
        // An escort hired with the "mission" kind and key 77 must come back from the reload with
        // MISSION_npc set, the same key and the owner string passed here.
        Vars.hireMerc("npc_ship_(miner_1)", 2, "Vela Rusk", "mission", 77, "", "");
        EngineHost.RunFrame();
        Reload();
        NPC_SHIP escort = GlobalVars.PLAYER_fleet.Single().FLEETgameobject.GetComponent<NPC_SHIP>();
        Assert.Equal((true, 77, "Vela Rusk"), (escort.MISSION_npc, escort.MISSION_key, escort.MISSION_ship_owner));
        Assert.Empty(Debug.exceptions);
    }
}
