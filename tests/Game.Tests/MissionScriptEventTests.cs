/*
 * Plays the station mission board, the dialogue scripts and the world events run on docking on a
 * loaded campaign, then checks credits, cargo, the mission log and the save files. The helpers
 * look up panels and rows by object name on every call, so they see only the objects present at
 * that moment. Accept picks a board row by mission-type prefix, opens its details and accepts it;
 * Target adds an object to the ship's targeting and returns its HUD row for hailing or docking.
 * Where a case needs it, the tests edit the copied save files first, adding contracts, raising a
 * dock fee or pointing at a missing script.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Missions (the station board, MAIN_missions, the pilot panel's timer), the dialogue scripting
// language (MAIN_scripting with PANEL_dialog, MOD/scripting/courier_guild.txt and the npc_*.txt
// hails) and the world events MAIN_event runs on docking.
public class MissionScriptEventTests
{
    static PANEL_station Station { get { return GameObject.Find("panel_STATION").GetComponent<PANEL_station>(); } }
    static PANEL_missions Board { get { return GameObject.Find("panel_MISSIONS").GetComponent<PANEL_missions>(); } }
    static PANEL_dialog Dialog { get { return GameObject.Find("MAIN_scripting").GetComponent<MAIN_scripting>().box_dialog.GetComponent<PANEL_dialog>(); } }
    /// <summary>
    /// Only the rows of the shown page exist: with 12 contracts there are 10 rows on page one and 2
    /// on page two.
    /// </summary>
    static mission_list_item[] Rows { get { return Object.FindObjectsOfType<mission_list_item>(); } }

    /// <summary>
    /// Builds a path inside the pilot's save folder of the copied data.
    /// </summary>
    static string Save(string data, string file) { return data + "/MOD/saves/Nova/" + file; }

    /// <summary>
    /// The first line of the log is skipped, and each entry becomes its first two fields joined by
    /// a space, for example "ACCEPTED Collect"; the asserts expect the newest entry first.
    /// </summary>
    static string[] Log(string data) { return File.ReadAllLines(Save(data, "log_missions.txt")).Skip(1).Select(l => l.Split(';')[0] + " " + l.Split(';')[1]).ToArray(); }

    // The board's row of a mission type, its details and the accept button.
    static void Accept(string type)
    {
        // The '#' after the type stops a prefix from matching a longer type name; First throws if
        // the current page or filter shows no such row, and the second lets the acceptance finish.
        Rows.First(r => r.MISSION_data.StartsWith(type + "#")).showMissionDetails();
        Board.mission_overview_box.GetComponent<mission_overview_box>().acceptMission();
        EngineHost.RunSeconds(1f);
    }

    static void Undock()
    {
        Station.undockBtn();
        EngineHost.RunSeconds(2f);
    }

    // The target HUD row of an object in space: hail it or dock at it.
    static list_target_hud_script Target(GameObject target)
    {
        MainGame.Ship.addToShipTargeting(target);
        EngineHost.RunFrame();
        // First throws if the targeting panel built no HUD row for the target within the frame.
        return Object.FindObjectsOfType<list_target_hud_script>().First(h => h.TARGET_gameobject == target);
    }

    static void OpenOffice(string script)
    {
        // Offices are picked by their script file name; the office list has to be open for any
        // office_list_item to exist.
        Object.FindObjectsOfType<office_list_item>().First(o => o.OFFICE_scripting_file == script).openOffice();
    }

    [Fact]
    public void The_board_lists_filters_sorts_and_pages_and_a_transport_and_a_collect_contract_are_done_for_pay()
    {
        string data = MainGame.Load();
        // Eight more copies of the collect contract fill a second page.
        string station = Save(data, "stations/sector_0_station_0.txt"), collect = File.ReadAllLines(station).First(l => l.Contains("COLLECT#"));
        // Each copy swaps the collect id 200002 for 300001 to 300008, so every added contract has
        // its own id, and all are put just before the closing </MISSIONS> tag.
        File.WriteAllText(station, File.ReadAllText(station).Replace("</MISSIONS>", string.Concat(Enumerable.Range(1, 8).Select(i => collect.Replace(";200002;", ";30000" + i + ";") + "\r\n")) + "</MISSIONS>"));
        Station.openMissions();
        EngineHost.RunSeconds(1f);
        // The four shipped contracts and eight copies make 12, at 10 rows per page, which is two
        // pages.
        Assert.Equal((12, 10, "Page : 1 of 2"), (Board.MISSION_inventory.Count, Rows.Length, Board.TXT_page.text));
        Board.pageNextButton();
        EngineHost.RunSeconds(1f);
        Assert.Equal((2, "Page : 2 of 2"), (Rows.Length, Board.TXT_page.text));
        Board.sortMissions("PAY");
        var pays = Board.MISSION_inventory.Select(m => m.MISSIONtotalpay).ToList();
        // PAY must leave the inventory in ascending order of total pay.
        Assert.Equal(pays.OrderBy(p => p), pays);
        Board.filterMissionList("TRANSPORT");
        EngineHost.RunSeconds(1f);
        // Only the first five '#' fields are compared: type, two numbers, start station and
        // destination station.
        Assert.Equal("TRANSPORT#5#1#sector_0_station_0.txt#sector_1_station_0.txt", string.Join("#", Rows.Single().MISSION_data.Split('#').Take(5)));

        // The transport's goods wait in this station's storage; its deposit is a quarter of their value.
        double credits = GlobalVars.PLAYER_credits;
        Accept("TRANSPORT");
        // Five units at 12 credits are worth 60, and a quarter of that is a 15 credit deposit,
        // checked to two decimals.
        Assert.Equal(credits - 5 * 12 * 0.25, GlobalVars.PLAYER_credits, 2);
        // The goods are added to this station's storage file, not to the ship's hold.
        Assert.Contains("STORAGE;1;5;0", File.ReadAllLines(station));
        Board.filterMissionList("ALL");
        EngineHost.RunSeconds(1f);
        Accept("COLLECT");
        Assert.Equal(2, GlobalVars.PLAYER_missions.Count);

        // Collect: ten ration packs bought at the market; the board's check pays for them too.
        Station.openMarket();
        EngineHost.RunSeconds(1f);
        // Market item 60 is bought ten at a time through the buy box's quantity field, confirmed
        // as a player would.
        var row = Object.FindObjectsOfType<list_market_script>().First(r => r.MARKET_id == 60);
        row.clickMarketItemButton();
        var buy = row.market_buy_item.GetComponent<market_buy_item>();
        buy.INPUT_total_qty.text = "10";
        buy.updateInputQty();
        buy.confirmPurchase();
        credits = GlobalVars.PLAYER_credits;
        float pay = GlobalVars.PLAYER_missions.Single(m => m.MISSIONdata.StartsWith("COLLECT")).MISSIONpay;
        Station.openMissions();
        EngineHost.RunSeconds(3f);
        // Reopening the board completes the collect: its pay, 100 for ten packs at 10 each, and
        // 25, which is a quarter of that value.
        Assert.Equal(credits + pay + 10 * 10 + 10 * 10 * 0.25, GlobalVars.PLAYER_credits, 2);
        // Once the collect is done, player_data.txt keeps only the transport's MISSION line, whose
        // field 4 begins with the mission type.
        Assert.Equal("TRANSPORT", File.ReadAllLines(Save(data, "player_data.txt")).Single(l => l.StartsWith("MISSION;")).Split(';')[4].Split('#')[0]);

        // Transport: the goods from storage to the hold, one gate on, docked at Crossroads Exchange.
        Station.openStorage();
        EngineHost.RunSeconds(1f);
        GameObject.Find("panel_storage").GetComponent<PANEL_storage>().allCargoToShip();
        Undock();
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        credits = GlobalVars.PLAYER_credits;
        pay = GlobalVars.PLAYER_missions.Single().MISSIONpay;
        Target(GameObject.FindGameObjectsWithTag("STATION").Single()).dockStationButton();
        EngineHost.RunSeconds(3f);
        // The extra 15 is the transport's deposit of 5 × 12 × 0.25 coming back with the pay.
        Assert.Equal(credits + pay + 15, GlobalVars.PLAYER_credits, 2);
        Assert.Empty(GlobalVars.PLAYER_missions);
        // The log lists the accepts and completions of both contracts, newest first.
        Assert.Equal(new[] { "COMPLETED Transport", "COMPLETED Collect", "ACCEPTED Collect", "ACCEPTED Transport" }, Log(data));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Accepting_is_refused_without_the_deposit_or_a_free_slot_and_missions_end_by_abort_and_by_the_pilot_panel_timer()
    {
        string data = MainGame.Load();
        Station.openMissions();
        EngineHost.RunSeconds(1f);
        // With only 100 credits the delivery's deposit cannot be paid, so nothing is accepted.
        GlobalVars.PLAYER_credits = 100;
        Accept("DELIVERY");
        Assert.Empty(GlobalVars.PLAYER_missions);
        GlobalVars.PLAYER_credits = 25000;
        // All four types are tried in order; the fourth, TRANSPORT, must be refused with the
        // message box because three missions are already active.
        foreach (string type in new[] { "DELIVERY", "SCAN_PILOT", "COLLECT", "TRANSPORT" }) Accept(type);
        var box = GameObject.Find("panel_msgbox").GetComponent<PANEL_msgbox>();
        Assert.Equal("Maximum Active missions.", box.MSGBOX_title.text);
        Assert.Equal(3, GlobalVars.PLAYER_missions.Count);
        // Item 40 counts 4 in the hold once these missions are accepted.
        Assert.Equal(4, MainGame.Ship.checkShipCargoForQty(40));

        // Abort from the pilot panel's mission details; the deposit is not returned.
        var pilot = GameObject.Find("panel_SHIP_PILOT").GetComponent<PANEL_pilot>();
        pilot.showMissionsBox();
        EngineHost.RunFrame();
        Object.FindObjectsOfType<list_mission_item_script>().First(m => m.MISSION_data.StartsWith("DELIVERY")).openMissionDetails();
        GameObject.Find("missions_details_box").GetComponent<mission_details_box>().abortMission();
        // Stat 28 counts one after the abort, with the deposit kept.
        Assert.Equal(1f, GlobalVars.PLAYER_stats[28].STATpoints);
        // The scan has one minute: the pilot panel's minute timer runs it out on its second tick.
        EngineHost.RunSeconds(121f);
        // Stat 27 counts one after the scan has expired.
        Assert.Equal(1f, GlobalVars.PLAYER_stats[27].STATpoints);
        // Only the collect is left: delivery aborted, scan expired, transport refused.
        Assert.Equal(new[] { "COLLECT" }, GlobalVars.PLAYER_missions.Select(m => m.MISSIONdata.Split('#')[0]));
        Assert.Equal(new[] { "EXPIRED Scan", "ABORTED Delivery", "ACCEPTED Collect", "ACCEPTED Scan", "ACCEPTED Delivery" }, Log(data));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void An_office_script_opens_at_its_start_line_and_its_menus_checks_jumps_and_commands_change_the_game()
    {
        MainGame.Load();
        Station.openOffices();
        EngineHost.RunSeconds(1f);
        OpenOffice("courier_guild.txt");
        // The office opens at the script's start line, with its message and menu entries 1, 2 and
        // 4 filled.
        Assert.Equal(("Welcome to the Courier Guild, pilot.", "Ask for work", "Ask for a bonus", "Leave"), (Dialog.DIALOG_message, Dialog.DIALOG_menu_1_text, Dialog.DIALOG_menu_2_text, Dialog.DIALOG_menu_4_text));

        // Work: level, value, faction, ship, cargo, stat and timer checks all lead to the contract.
        Dialog.clickMenu(1);
        Assert.Equal("The guild has a contract for you.", Dialog.DIALOG_message);
        // The checks set the guild_rank plot value to the string "3".
        Assert.Equal("3", GlobalVars.PLAYER_plot.Single(p => p.PLOTname == "guild_rank").PLOTvalue);
        Dialog.clickOption(2);
        // Option 2 is a random choice, so either answer is accepted.
        Assert.Contains(Dialog.DIALOG_message, new[] { "Heads, the contract waits.", "Tails, the contract waits." });
        Dialog.clickOption(1);
        Dialog.clickOption(1);
        // The contract adds a DELIVERY mission and puts item 40 in the hold, to a count of 11.
        Assert.Equal(("The goods are in your hold.", "DELIVERY", 11), (Dialog.DIALOG_message, GlobalVars.PLAYER_missions.Single().MISSIONdata.Split('#')[0], MainGame.Ship.checkShipCargoForQty(40)));
        Dialog.clickOption(1);
        Assert.False(Dialog.gameObject.activeSelf);

        // A bonus: credits, XP, skill points, level, items given and taken, skills, a medal, faction
        // standing, ship stats and a purchase, one chained line after another.
        OpenOffice("courier_guild.txt");
        var ship = MainGame.Ship;
        // The tuple records each value the bonus script changes, so the assert can check every
        // change.
        var before = (GlobalVars.PLAYER_credits, GlobalVars.PLAYER_xp, GlobalVars.PLAYER_skill_points, GlobalVars.PLAYER_level, ship.checkShipCargoForQty(60), ship.SHIP_shield, ship.SHIP_base_cargo, GlobalVars.PLAYER_factions[1].FACTIONscore);
        Dialog.clickMenu(2);
        // Expected changes: credits +500 and then −100 for the water tanks, XP +250, skill points
        // +2, level +1, item 60 +3, shield −10, base cargo +20 and faction 1 +0.5.
        Assert.Equal((before.Item1 + 500 - 100, before.Item2 + 250, before.Item3 + 2, before.Item4 + 1, before.Item5 + 3, before.Item6 - 10, before.Item7 + 20, before.Item8 + 0.5f),
            (GlobalVars.PLAYER_credits, GlobalVars.PLAYER_xp, GlobalVars.PLAYER_skill_points, GlobalVars.PLAYER_level, ship.checkShipCargoForQty(60), ship.SHIP_shield, ship.SHIP_base_cargo, GlobalVars.PLAYER_factions[1].FACTIONscore));
        // Item 61 counts 3 in the hold after the bonus.
        Assert.Equal(3, ship.checkShipCargoForQty(61));
        // Skill 9 ends at level 0 and skill 7 at level 2.
        Assert.Equal((0, 2), (GlobalVars.PLAYER_skills.Single(k => k.SKILLid == 9).SKILLlevel, GlobalVars.PLAYER_skills.Single(k => k.SKILLid == 7).SKILLlevel));
        // The pilot holds one medal, and its id is 4.
        Assert.Equal(4, GlobalVars.PLAYER_medals.Single().MEDALid);
        // The last line states the purchase price and offers one option, Back, with id 1.
        Assert.Equal(("The guild pays its friends. Water tanks are 100 credits.", "Back", 1), (Dialog.DIALOG_message, Dialog.DIALOG_opt_1_text, Dialog.DIALOG_opt_1_id));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_hailed_station_script_spawns_ships_a_crate_and_a_resource_changes_the_dialog_and_moves_and_docks_the_ship()
    {
        MainGame.Load();
        Undock();
        var station = GameObject.FindGameObjectsWithTag("STATION").Single();
        // Counts before the hail, so the new crate and resource show as +1 each.
        int crates = GameObject.FindGameObjectsWithTag("CRATE").Length, resources = GameObject.FindGameObjectsWithTag("RESOURCE").Length;
        Target(station).clickOpenDialogButton();
        Assert.Equal("Haven traffic control.", Dialog.DIALOG_message);
        Dialog.clickMenu(1);
        EngineHost.RunFrame();
        var ships = GameObject.FindGameObjectsWithTag("NPC_SHIP").Select(g => g.GetComponent<NPC_SHIP>()).ToList();
        // After the menu choice the scene holds five NPC ships: one law ship and two raiders among
        // them, plus one owned by Guild Runner.
        Assert.Equal((5, 1, 2), (ships.Count, ships.Count(n => n.SHIP_is_law), ships.Count(n => n.SHIP_is_raider)));
        Assert.Contains(ships, n => n.SHIP_owner == "Guild Runner");
        Assert.Equal((crates + 1, resources + 1), (GameObject.FindGameObjectsWithTag("CRATE").Length, GameObject.FindGameObjectsWithTag("RESOURCE").Length));
        // The spawned crate is named and holds 7 items in all.
        Assert.Contains(GameObject.FindGameObjectsWithTag("CRATE"), c => c.GetComponent<CRATE>().CRATE_name == "Orin's Crate" && c.GetComponent<CRATE>().CRATE_inventory.Sum(i => i.DBqty) == 7);
        // The script grants one key, and its gate target is 1.
        Assert.Equal(1, GlobalVars.PLAYER_keys.Single().KEYgateto);
        var scripting = GameObject.Find("MAIN_scripting").GetComponent<MAIN_scripting>();
        // Commands rename the speaker, set the second face image and the faction text, show the
        // script image and set the pilot-state flag.
        Assert.Equal(("Haven Control", "station.png", "Law / 0.00", true, true), (Dialog.DIALOG_name, Dialog.DIALOG_pilot_face_2, Dialog.panel_faction.text, scripting.UI_IMAGE.gameObject.activeSelf, MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_pilot_state));
        Dialog.clickOption(1);
        Assert.False(scripting.UI_IMAGE.gameObject.activeSelf);
        // After option 1 the image is hidden, the dialog sits at (40, −20) and the main box has
        // been moved to y −2000.
        Assert.Equal((new Vector2(40f, -20f), -2000f), (Dialog.GetComponent<RectTransform>().anchoredPosition, Dialog.box_main_rect.anchoredPosition.y));

        // A jump in the sector, a jump to the next sector and a dock there.
        Target(station).clickOpenDialogButton();
        Dialog.clickMenu(2);
        // Menu 2 moves the ship inside the sector to (0, 0, 2000).
        Assert.Equal(new Vector3(0f, 0f, 2000f), MainGame.Ship.transform.position);
        Dialog.clickOption(1);
        EngineHost.RunSeconds(2f);
        // The next option warps to sector_1, and the one after docks at that sector's station.
        Assert.Equal("sector_1.txt", GlobalVars.PLAYER_sector);
        Dialog.clickOption(1);
        EngineHost.RunSeconds(2f);
        Assert.Equal((true, "sector_1_station_0.txt"), (GlobalVars.PLAYER_isdocked, GlobalVars.PLAYER_station));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_hailed_pilot_without_a_script_answers_with_a_random_start_line_of_the_pool_its_standing_picks()
    {
        string data = MainGame.Load();
        Undock();
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single();
        // Each rating must pick its pool: 5 picks npc_good.txt and −0.5 picks npc_bad.txt, and the
        // dialog is closed between the two hails.
        foreach (var (rating, pool) in new[] { (5f, "npc_good.txt"), (-0.5f, "npc_bad.txt") })
        {
            GlobalVars.PLAYER_factions[npc.GetComponent<NPC_SHIP>().SHIP_faction_id].FACTIONscore = rating;
            Target(npc).clickOpenDialogButton();
            // Start lines are the rows with more than 10 fields whose field 2 is START; field 5
            // holds the spoken text.
            var starts = File.ReadAllLines(data + "/MOD/scripting/" + pool).Select(l => l.Split(';')).Where(l => l.Length > 10 && l[2] == "START").Select(l => l[5]);
            Assert.Contains(Dialog.DIALOG_message, starts);
            Dialog.clickOption(1);
        }
        // The good pool's answer sets the pilot's chat timer, the bad pool's sends it home.
        Assert.InRange(npc.GetComponent<NPC_SHIP>().SHIP_pilot_talk_timer, 29f, 30f);
        Assert.True(npc.GetComponent<NPC_SHIP>().SHIP_is_retreating_to_station);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Scripts_tell_a_missing_file_in_the_dialog_and_a_failed_check_leads_to_an_exit()
    {
        string data = MainGame.Load();
        Station.openOffices();
        EngineHost.RunSeconds(1f);
        var office = Object.FindObjectsOfType<office_list_item>().First(o => o.OFFICE_scripting_file == "courier_guild.txt");
        // Only the in-memory office row is changed; the error for an office gives the full path
        // under the copied data folder.
        office.OFFICE_scripting_file = "no_such_office.txt";
        office.openOffice();
        Assert.Equal("SCRIPTING ERROR: " + data + "/MOD/scripting/no_such_office.txt does not exist.", Dialog.DIALOG_message);

        // A pilot of level 5 or more fails the guild's first check; its answer's button exits.
        GlobalVars.PLAYER_level = 6;
        office.OFFICE_scripting_file = "courier_guild.txt";
        office.openOffice();
        Dialog.clickMenu(1);
        Assert.Equal("Come back when you are ready.", Dialog.DIALOG_message);
        Dialog.clickOption(1);
        Assert.False(Dialog.gameObject.activeSelf);

        // A pilot whose script file is missing answers a hail with the error too.
        Undock();
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single();
        npc.GetComponent<NPC_SHIP>().SHIP_scripting_filename = "no_such_pilot.txt";
        Target(npc).clickOpenDialogButton();
        // For a hailed pilot the error names only the file, with no folder.
        Assert.Equal("SCRIPTING ERROR: no_such_pilot.txt does not exist.", Dialog.DIALOG_message);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Docking_runs_world_events_that_rewrite_another_station_a_sector_and_the_faction_ratings_and_add_news()
    {
        string data = MainGame.Load();
        // A sandbox pilot's event settings: many rolls of these classes on each dock.
        GlobalVars.SANDBOX_events_economic = GlobalVars.SANDBOX_events_political = GlobalVars.SANDBOX_events_faction = GlobalVars.SANDBOX_events_environment = 15;
        var scores = GlobalVars.PLAYER_factions.Select(f => f.FACTIONscore).ToArray();
        Undock();
        Target(GameObject.FindGameObjectsWithTag("STATION").Single()).dockStationButton();
        EngineHost.RunSeconds(2f);

        // The shipyard event puts a ship in the Crossroads Exchange hangar.
        Assert.Contains(File.ReadAllLines(Save(data, "stations/sector_1_station_0.txt")), l => l.StartsWith("SHIP;1;") && l.EndsWith(";ship_data_(courier_shuttle_1).txt"));
        Assert.Contains(GlobalVars.PLAYER_news, n => n.NEWStitle == "New ships for sale at Crossroads Exchange");
        // Mining and resource events mark a sector; treaties move the ratings, saved at once.
        Assert.Contains(Directory.GetFiles(Save(data, "sectors")), f => File.ReadAllLines(f).Any(l => l.StartsWith("SECTOR;event_type;mining#") || l.StartsWith("SECTOR;event_type;resources#")));
        Assert.NotEqual(scores, GlobalVars.PLAYER_factions.Select(f => f.FACTIONscore));
        // The saved scores, as text, must match the in-memory ratings' ToString output in the same
        // order, which shows the treaty changes were written at once.
        Assert.Equal(GlobalVars.PLAYER_factions.Select(f => f.FACTIONscore.ToString()), File.ReadAllLines(Save(data, "factions/factions_database.txt")).Where(l => l.StartsWith("FACTION;")).Select(l => l.Split(';')[4]));
        Assert.Empty(Debug.exceptions);
    }
}
