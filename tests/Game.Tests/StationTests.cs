/*
 * Exercises each service of the docked start station by opening it through PANEL_station and
 * pressing its rows and dialog buttons as the UI would. Cargo moves are simulated by Drop and
 * Select, which position targets and the mouse, set the drag state and call the row's release
 * handler. Checks read the ship cargo, GlobalVars credits, the station and player save files, and
 * each service's log. Undock followed by Dock writes the station file on leaving and reads it back
 * on return, which lets the tests edit that file in between and see time-based catch-up. Helper
 * lookups run on every call, so they always reach the current scene objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The station services of the docked start station (sector_0_station_0.txt), opened as the
// station panel's buttons open them and used through their rows' buttons.
public class StationTests
{
    static PANEL_station Station { get { return MAIN_gui.GO.GetComponent<MAIN_gui>().panel_station_main.GetComponent<PANEL_station>(); } }
    static PANEL_storage Storage { get { return MAIN_gui.GO.GetComponent<MAIN_gui>().panel_storage.GetComponent<PANEL_storage>(); } }
    static T Panel<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static string Save(string data) { return data + "/MOD/saves/Nova/"; }
    /// <summary>
    /// Read from disk on every call, so asserts see only what the game has written to the file so
    /// far.
    /// </summary>
    static string[] StationLines(string data) { return File.ReadAllLines(Save(data) + "stations/sector_0_station_0.txt"); }
    /// <summary>
    /// Sums DBqty over every stack with that id, so split stacks count together; an id with no
    /// stack gives 0.
    /// </summary>
    static int Cargo(int id) { return MainGame.Ship.SHIP_cargo_inventory.Where(i => i.DBid == id).Sum(i => i.DBqty); }
    static int Held(List<DATABASE_ITEM> items, int id) { return items.Where(i => i.DBid == id).Sum(i => i.DBqty); }
    /// <summary>
    /// Searches every loaded object of the type; First throws when none matches, which fails the
    /// test at the lookup.
    /// </summary>
    static T Row<T>(System.Func<T, bool> which) where T : Object { return Object.FindObjectsOfType<T>().First(which); }
    /// <summary>
    /// The location defaults to the ship; "STORAGE", "REFINERY" and "FABRICATOR" pick the same
    /// item's row in those panels.
    /// </summary>
    static list_cargo_script CargoRow(int id, string location = "SHIP") { return Row<list_cargo_script>(r => r.CARGO_location == location && r.CARGO_id == id); }

    // A cargo row dragged onto a panel (and onto a row of it) and let go there.
    static void Drop(list_cargo_script row, int qty, params GameObject[] targets)
    {
        // Each target is moved to (500, 500) and sized 100 by 100 so the pointer set below falls
        // inside all of them at once.
        foreach (var t in targets)
        {
            t.transform.position = new Vector3(500, 500, 0);
            ((RectTransform)t.transform).sizeDelta = new Vector2(100, 100);
        }
        // Off the centre, where the panel's own (zero sized) parts sit.
        Input.mousePosition = new Vector3(520, 520, 0);
        // The drag state and quantity are set by hand, so the release acts as the end of a drag
        // carrying that many units.
        row.cargo_is_dragging = true;
        row.drag_qty = qty;
        row.releaseCargoItem();
        // Targets are shrunk back to zero size and the pointer is reset so later drops and clicks
        // do not land on them.
        foreach (var t in targets) ((RectTransform)t.transform).sizeDelta = Vector2.zero;
        Input.mousePosition = Vector3.zero;
        EngineHost.RunSeconds(0.3f);
    }

    // A shift-click on a cargo row adds it to the selection.
    static void Select(list_cargo_script row)
    {
        // The pointer is placed far outside every panel so the release drops nowhere; with shift
        // held for that frame, the release counts as a selection.
        Input.mousePosition = new Vector3(-1000, -1000, 0);
        Input.HoldKey(KeyCode.LeftShift, 1);
        row.releaseCargoItem();
        EngineHost.RunFrame();
        Input.mousePosition = Vector3.zero;
    }

    static void Undock()
    {
        Station.undockBtn();
        EngineHost.RunSeconds(2f);
    }

    // Docks again at the sector's station through the target HUD's dock button.
    static void Dock()
    {
        // Single() requires exactly one STATION-tagged object in the sector; one frame creates its
        // target HUD row before the dock button on that row is pressed.
        var station = GameObject.FindGameObjectsWithTag("STATION").Single();
        MainGame.Ship.addToShipTargeting(station);
        EngineHost.RunFrame();
        Row<list_target_hud_script>(h => h.TARGET_gameobject == station).dockStationButton();
        EngineHost.RunSeconds(2f);
    }

    static market_buy_item BuyDialog(int id, int qty)
    {
        Station.openMarket();
        EngineHost.RunSeconds(1f);
        Row<list_market_script>(r => r.MARKET_id == id).clickMarketItemButton();
        var buy = Panel<PANEL_market>("panel_market").market_buy_item.GetComponent<market_buy_item>();
        // The quantity is typed into the field, and updateInputQty recalculates the dialog, whose
        // ITEM_total_cost and confirm_text the callers check.
        buy.INPUT_total_qty.text = qty.ToString();
        buy.updateInputQty();
        return buy;
    }

    static hangar_buy_ship ShipyardDialog(string name)
    {
        Station.openHangar();
        EngineHost.RunSeconds(1f);
        Row<list_hangar_script>(r => r.HSHIP_name == name).clickShipItemButton();
        return Panel<PANEL_hangar>("panel_hangar").hangar_buy_ship.GetComponent<hangar_buy_ship>();
    }

    // Buys the shuttle the shipyard sells and makes it the active ship; returns its save path.
    static string BoardShuttle()
    {
        // The purchase is confirmed without checking for errors; the bought shuttle's dock row
        // then goes through the activation dialog like any other owned ship.
        ShipyardDialog("Courier Shuttle").confirmShipPurchase();
        EngineHost.RunSeconds(1f);
        var shuttle = Row<list_dock_script>(d => d.HSHIP_name == "Courier Shuttle");
        shuttle.clickShipActivateButton();
        Panel<PANEL_hangar>("panel_hangar").hangar_activate_ship.GetComponent<hangar_active_ship>().activeShip();
        EngineHost.RunSeconds(2f);
        // The path is relative to the data root, as callers prepend data to it.
        return shuttle.SHIP_fullpath_file;
    }

    static merc_market_list_item HireMerc()
    {
        Station.openLounge();
        EngineHost.RunSeconds(0.5f);
        var lounge = Panel<PANEL_lounge>("panel_lounge");
        lounge.showMercsList();
        // The mercs list must offer exactly one merc; confirmPurchase hires it and one second lets
        // the fleet update.
        var merc = Object.FindObjectsOfType<merc_market_list_item>().Single();
        merc.clickMerc();
        lounge.merc_buy_item.GetComponent<merc_buy_item>().confirmPurchase();
        EngineHost.RunSeconds(1f);
        return merc;
    }

    [Fact]
    public void Market_lists_goods_buys_and_sells_from_cargo_and_fills_the_station_orders()
    {
        string data = MainGame.Load();
        double credits = GlobalVars.PLAYER_credits;
        var buy = BuyDialog(1, 20);
        var market = Panel<PANEL_market>("panel_market");
        // Assert.Subset checks that the six ids form a subset of the listed ones; the market may
        // list more.
        Assert.Subset(Object.FindObjectsOfType<list_market_script>().Select(r => r.MARKET_id).ToHashSet(), new HashSet<int> { 1, 20, 50, 60, 80, 101 });
        // The station offers exactly one buy order and one sell order.
        Assert.Equal(new[] { "BUYORDER", "SELLORDER" }, Object.FindObjectsOfType<list_market_bsorder_script>().Select(r => r.MARKET_type).OrderBy(t => t));
        buy.confirmPurchase();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(20, Cargo(1));
        Assert.Equal(credits - buy.ITEM_total_cost, GlobalVars.PLAYER_credits, 3);
        // The station file's ITEM line for ore 1 holds the market's remaining stock after the
        // purchase.
        Assert.Contains(StationLines(data), l => l.StartsWith("ITEM;1;" + Held(market.MARKET_inventory, 1) + ";"));

        // Two of the four ration packs dragged onto the market, then the rest with the ammunition.
        Drop(CargoRow(60), 2, market.gameObject);
        credits = GlobalVars.PLAYER_credits;
        market.market_sell_item.GetComponent<market_sell_item>().confirmSell();
        Assert.Equal(2, Cargo(60));
        Assert.True(GlobalVars.PLAYER_credits > credits);
        // Both rows are shift-selected, so dropping the ammunition row opens the multi-sell
        // dialog, which sells the selection together.
        Select(CargoRow(60));
        Select(CargoRow(80));
        Drop(CargoRow(80), 200, market.gameObject);
        market.market_sell_multi.GetComponent<market_sell_multi>().confirmSell();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal((0, 0), (Cargo(60), Cargo(80)));

        // The buy order takes the 20 ore for 400; the sell order's plates go to storage.
        credits = GlobalVars.PLAYER_credits;
        Row<list_market_bsorder_script>(r => r.MARKET_type == "BUYORDER").clickMarketItemButton();
        market.market_buy_order.GetComponent<market_buy_order>().confirmSale();
        Row<list_market_bsorder_script>(r => r.MARKET_type == "SELLORDER").clickMarketItemButton();
        market.market_sell_order.GetComponent<market_buy_order>().confirmBuy();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(0, Cargo(1));
        // The sell order's 10 plates (item 20) are delivered to station storage, not to cargo.
        Assert.Equal(10, Held(Storage.STORAGE_inventory, 20));
        Assert.DoesNotContain(StationLines(data), l => l.StartsWith("BUYORDER") || l.StartsWith("SELLORDER"));
        // Each log line after the first is cut to its first two fields, for example "BUY;10".
        var log = File.ReadAllLines(Save(data) + "log_market.txt").Skip(1).Select(l => string.Join(";", l.Split(';').Take(2))).ToArray();
        // Newest first: the orders, the three sales, the first purchase.
        Assert.Equal(new[] { "BUY;10", "SELL;20" }, log.Take(2));
        // The three sales are sorted because the test does not fix their order among themselves.
        Assert.Equal(new[] { "SELL;2", "SELL;2", "SELL;200" }, log.Skip(2).Take(3).OrderBy(l => l));
        Assert.Equal("BUY;20", log.Last());
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Shipyard_sells_a_ship_into_the_save_and_the_hangar_activates_sells_and_moves_owned_ships()
    {
        string data = MainGame.Load(), pd = Save(data) + "player_data.txt";
        string start = GlobalVars.PLAYER_SHIP_fullpath_filename;
        double credits = GlobalVars.PLAYER_credits;
        string shuttle = BoardShuttle();
        string file = data + shuttle.Replace(".txt", "");
        // The file name has the hull id in parentheses followed by five digits.
        Assert.Matches(@"/ships/ship_data_\(courier_shuttle_1\)\d{5}\.txt$", shuttle);
        Assert.True(File.Exists(file + ".txt") && File.Exists(file + ".png"));
        // The ship's own file names itself without the extension, and its image file sits beside
        // it.
        Assert.Contains("SHIP_filename;" + Path.GetFileName(file), File.ReadAllLines(file + ".txt"));
        Assert.True(GlobalVars.PLAYER_credits < credits);
        // The shuttle is now flown and the start ship waits in the station dock.
        Assert.Equal(shuttle, MainGame.Ship.SHIP_fullpath_filename);
        Assert.Contains(File.ReadAllLines(pd), l => l.StartsWith("SHIP;" + shuttle + ";True;"));
        // In player_data, the flown shuttle is flagged True and the start ship False;False at the
        // start station.
        Assert.Contains(File.ReadAllLines(pd), l => l.StartsWith("SHIP;" + start + ";False;False;sector_0_station_0.txt;"));

        credits = GlobalVars.PLAYER_credits;
        var hangar = Panel<PANEL_hangar>("panel_hangar");
        Row<list_dock_script>(d => d.SHIP_fullpath_file == start).clickShipActivateButton();
        hangar.hangar_activate_ship.GetComponent<hangar_active_ship>().sellShip();
        hangar.hangar_sell_ship.GetComponent<hangar_sell_ship>().confirmShipSell();
        Assert.False(File.Exists(data + start));
        Assert.DoesNotContain(File.ReadAllLines(pd), l => l.Contains(start));
        Assert.True(GlobalVars.PLAYER_credits > credits);
        // The sold start ship's 200 units of item 80 end up in station storage.
        Assert.Equal(200, Held(Storage.STORAGE_inventory, 80));

        // A second shuttle left at the other station is brought here for its transport fee.
        ShipyardDialog("Courier Shuttle").confirmShipPurchase();
        EngineHost.RunSeconds(1f);
        // The parked second shuttle's line is rewritten to place it at sector 1's station, so the
        // remote view lists it as the only ship.
        File.WriteAllLines(pd, File.ReadAllLines(pd).Select(l => l.StartsWith("SHIP") && l.Contains(";False;False;") ? l.Replace("sector_0_station_0.txt;sector_0.txt", "sector_1_station_0.txt;sector_1.txt") : l));
        hangar.clickShipyardMode("remote");
        EngineHost.RunSeconds(0.5f);
        credits = GlobalVars.PLAYER_credits;
        var remote = Object.FindObjectsOfType<list_dock_script>().Single();
        remote.clickShipActivateButton();
        hangar.hangar_activate_ship.GetComponent<hangar_active_ship>().moveShip();
        // The move deducts exactly the listed HSHIP_move_cost, after which both ship lines place
        // their ships at this station.
        Assert.Equal(credits - remote.HSHIP_move_cost, GlobalVars.PLAYER_credits, 3);
        Assert.Equal(2, File.ReadAllLines(pd).Count(l => l.StartsWith("SHIP;") && l.Contains(";sector_0_station_0.txt;sector_0.txt;")));
        var log = File.ReadAllLines(Save(data) + "log_shipyard.txt").Skip(1).Select(l => l.Split(';')[0]);
        Assert.Equal(new[] { "BUY", "SELL", "PILOT", "BUY" }, log);
        Assert.Empty(Debug.exceptions);
    }

    // Each offered profession (Miner, Trader, Mercenary) opens main with the start ship fitted as
    // shipped, flies it again from the hangar after the shuttle, and keeps its modules undocked.
    [Fact]
    public void Every_new_pilot_keeps_the_start_ship_modules_and_flies_it_again_from_the_hangar()
    {
        // Each profession loads a fresh game, so every pass starts from its own save.
        for (int profession = 0; profession < 3; profession++)
        {
            string data = MainGame.Load(profession);
            string start = GlobalVars.PLAYER_SHIP_fullpath_filename;
            Assert.False(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox.activeSelf);
            BoardShuttle();
            Row<list_dock_script>(d => d.SHIP_fullpath_file == start).clickShipActivateButton();
            Panel<PANEL_hangar>("panel_hangar").hangar_activate_ship.GetComponent<hangar_active_ship>().activeShip();
            EngineHost.RunSeconds(2f);
            Assert.Equal(start, MainGame.Ship.SHIP_fullpath_filename);
            Undock();
            // MODULE lines are cut to their first three fields so the fitting can be compared with
            // the shipped start-ship file.
            System.Func<string, string[]> fitted = file => File.ReadAllLines(data + file)
                .Where(l => l.Contains("MODULE;")).Select(l => string.Join(";", l.Split(';').Take(3))).ToArray();
            Assert.Equal(fitted("/MOD/ships/ship_data_(excavation_escort_1_startship).txt"), fitted(start));
            Assert.Empty(Debug.exceptions);
        }
    }

    [Fact]
    public void Garage_fits_and_uninstalls_modules_and_repairs_for_credits()
    {
        MainGame.Load();
        Station.openGarage();
        EngineHost.RunSeconds(1f);
        var garage = Panel<PANEL_garage>("panel_garage");
        var manage = garage.garage_manage_box.GetComponent<garage_manage_item>();
        var ship = MainGame.Ship;
        // The turret of slot 2 and the beam of slot 1 go to cargo, then the beam is dragged into
        // the emptied slot 2.
        foreach (var (slot_id, module_id) in new[] { (2, 100), (1, 101) })
        {
            // The left button is held for the click's frame.
            Input.HoldMouseButton(0, 1);
            Row<list_garage_item>(r => r.MODULE_slot_id == slot_id && r.MODULE_id == module_id).clickGarageItemButton();
            EngineHost.RunSeconds(0.5f);
            manage.clickGarageUninstallItemButton();
            EngineHost.RunSeconds(0.5f);
            Assert.Null(ship.SHIP_active_modules[slot_id]);
            Assert.Equal(1, Cargo(module_id));
        }
        // The beam is dropped onto the garage and onto the empty slot-2 row together, which fits
        // it there.
        Drop(CargoRow(101), 1, garage.gameObject, Row<list_garage_item>(r => r.MODULE_slot_id == 2 && r.MODULE_name == "ACTIVE SLOT").gameObject);
        Assert.Equal(101, ship.SHIP_active_module_btns[2].GetComponent<list_module_script>().MODULE_item_id);
        Assert.Equal(0, Cargo(101));

        // Damage on the hull and on the beam is repaired for credits.
        ship.SHIP_armor = ship.SHIP_max_armor - 100;
        // With 100 armor missing and module life 50, the asserts require a cost of 100 × 2 + 50 =
        // 250, and afterwards life reads 0.
        ship.SHIP_active_module_btns[2].GetComponent<list_module_script>().MODULE_life = 50;
        double credits = GlobalVars.PLAYER_credits;
        garage.repairShipArmor();
        garage.repairShipModules();
        Assert.Equal(ship.SHIP_max_armor, ship.SHIP_armor);
        Assert.Equal(0, ship.SHIP_active_module_btns[2].GetComponent<list_module_script>().MODULE_life);
        Assert.Equal(credits - 100 * 2 - 50, GlobalVars.PLAYER_credits, 3);

        // Dragged from its slot onto the cargo panel's storage view instead.
        var view = (RectTransform)GameObject.FindGameObjectWithTag("cargo_storage").transform;
        // The storage view and the pointer share one spot, so releasing the dragged slot sends the
        // module to storage instead of cargo.
        view.position = Input.mousePosition = new Vector3(500, 500, 0);
        view.sizeDelta = new Vector2(100, 100);
        var slot = Row<list_garage_item>(r => r.MODULE_slot_id == 2 && r.MODULE_id == 101);
        slot.module_is_dragging = true;
        slot.mouseDropModuleItem();
        Input.mousePosition = Vector3.zero;
        EngineHost.RunSeconds(0.5f);
        Assert.Null(ship.SHIP_active_modules[2]);
        Assert.Equal((0, 1), (Cargo(101), Held(Storage.STORAGE_inventory, 101)));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Storage_moves_cargo_keeps_lockers_and_leases_space_and_undocking_saves_it()
    {
        string data = MainGame.Load();
        Station.openStorage();
        EngineHost.RunSeconds(0.5f);
        var storage = Storage;
        // Fifty of the ship's 200 units of item 80 go into storage, and item 31's 3 units come
        // from storage to the cargo panel, MAIN_gui.UI_PANEL[1].
        Drop(CargoRow(80), 50, storage.gameObject);
        Drop(CargoRow(31, "STORAGE"), 3, MAIN_gui.UI_PANEL[1]);
        Assert.Equal((150, 3), (Cargo(80), Cargo(31)));
        Assert.Equal((50, 0), (Held(storage.STORAGE_inventory, 80), Held(storage.STORAGE_inventory, 31)));

        // A new locker, renamed from its navigation button, and a second one deleted again.
        var box = storage.box_add_edit_locker.GetComponent<box_add_edit_locker>();
        foreach (string name in new[] { "Ore", "Junk" })
        {
            // Each addLocker reuses the same edit box: the title is typed and doLocker creates the
            // locker.
            storage.addLocker();
            box.locker_title.text = name;
            box.doLocker();
        }
        EngineHost.RunSeconds(0.3f);
        Row<list_locker_item>(l => l.LOCKER_name == "Ore").openLocker();
        EngineHost.RunSeconds(0.3f);
        // The nav button for the locker being shown reopens the edit box on that locker, for
        // renaming here and for deleting below.
        Row<list_locker_nav_item>(l => l.LOCKER_id == storage.show_locker).clickBtn();
        box.locker_title.text = "Ore bin";
        box.doLocker();
        // navClick("0") returns to the locker list so that the second locker can be opened.
        storage.navClick("0");
        EngineHost.RunSeconds(0.3f);
        Row<list_locker_item>(l => l.LOCKER_name == "Junk").openLocker();
        EngineHost.RunSeconds(0.3f);
        Row<list_locker_nav_item>(l => l.LOCKER_id == storage.show_locker).clickBtn();
        box.deleteLocker();
        double credits = GlobalVars.PLAYER_credits;
        storage.leaseStorageSpace();
        // The lease is confirmed through the message box, and 1000 credits are charged.
        Panel<PANEL_msgbox>("panel_msgbox").pressOKbutton();
        Assert.Equal(credits - 1000, GlobalVars.PLAYER_credits, 3);

        Undock();
        Assert.False(GlobalVars.PLAYER_isdocked);
        Assert.False(Station.gameObject.activeSelf);
        var lines = StationLines(data);
        Assert.Contains("STATION;lease;2", lines);
        Assert.Contains("STORAGE;80;50;0", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("STORAGE;31;"));
        // The third field of each LOCKER line is its name; the existing "Spares" locker stays, the
        // renamed one follows, and the deleted one is gone.
        Assert.Equal(new[] { "Spares", "Ore bin" }, lines.Where(l => l.StartsWith("LOCKER;")).Select(l => l.Split(';')[2]));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Refinery_refines_loaded_ore_and_catches_up_on_the_time_away()
    {
        string data = MainGame.Load();
        MainGame.Ship.addToShipCargo(1, 12);
        Station.openRefinery();
        EngineHost.RunSeconds(0.5f);
        var refinery = Panel<PANEL_refinery>("panel_refinery");
        Drop(CargoRow(1), 12, refinery.gameObject);
        Assert.Equal((0, 12), (Cargo(1), Held(refinery.REFINERY_inventory, 1)));
        refinery.activateRefineryBtn();
        EngineHost.RunSeconds(4f);
        int ore = Held(refinery.REFINERY_inventory, 1);
        // After 4 seconds, refining is part way: each unit of ore gives 2 of item 20, so 5 units
        // left means 14 made.
        Assert.InRange(ore, 1, 11);
        Assert.Equal(2 * (12 - ore), Held(refinery.REFINERY_inventory, 20));

        // Left running over an undock: the station keeps the bay, and the rest is refined on return.
        Undock();
        // Undocking saves the remaining ore as a REFINERY storage line and a nonzero active time.
        Assert.Contains("STORAGE;1;" + ore + ";0;REFINERY", StationLines(data));
        Assert.Contains(StationLines(data), l => l.StartsWith("STATION;refinery_active_time;") && l != "STATION;refinery_active_time;0");
        EngineHost.RunSeconds(3f);
        Dock();
        Station.openRefinery();
        EngineHost.RunSeconds(0.5f);
        // Three seconds away plus the reopen finish all 12 units, giving 24 of item 20.
        Assert.Equal((0, 24), (Held(refinery.REFINERY_inventory, 1), Held(refinery.REFINERY_inventory, 20)));
        Drop(CargoRow(20, "REFINERY"), 24, MAIN_gui.UI_PANEL[1]);
        Assert.Equal((24, 0), (Cargo(20), Held(refinery.REFINERY_inventory, 20)));
        Assert.Contains(File.ReadAllLines(Save(data) + "log_refinery.txt"), l => l.Contains(";Ferrite Ore;"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Fabricator_builds_from_a_blueprint_and_catches_up_on_the_time_away()
    {
        string data = MainGame.Load();
        MainGame.Ship.addToShipCargo(20, 6);
        MainGame.Ship.addToShipCargo(21, 3);
        BuyDialog(50, 1).confirmPurchase();
        Station.openFabricator();
        EngineHost.RunSeconds(0.5f);
        var fab = Panel<PANEL_fabricator>("panel_fabricator");
        // The blueprint and both materials are dropped in, and the blueprint's id becomes the
        // fabricator's document.
        foreach (var (id, qty) in new[] { (50, 1), (20, 6), (21, 3) }) Drop(CargoRow(id), qty, fab.gameObject);
        Assert.Equal(50, fab.FABRICATOR_document_id);
        fab.activateFabricator();
        EngineHost.RunSeconds(0.6f);
        // In 0.6 seconds one item 30 is built, and the station file gains its ITEM line.
        Assert.Equal(1, Held(fab.FABRICATOR_inventory, 30));
        Assert.Contains("ITEM;30;1;1.0", StationLines(data));

        Undock();
        // Undocking saves the product as a FABRICATOR storage line.
        Assert.Contains("STORAGE;30;1;0;FABRICATOR", StationLines(data));
        EngineHost.RunSeconds(3f);
        Dock();
        double credits = GlobalVars.PLAYER_credits;
        Station.openFabricator();
        EngineHost.RunSeconds(1f);
        // The catch-up pays for its cycles up to the first that finds the materials gone, not for
        // the rest of the time away.
        Assert.Equal(2 * fab.FABRICATOR_cycle_cost, credits - GlobalVars.PLAYER_credits, 3);
        // The 6 and 3 units of material make three builds in total: one before undocking and two
        // during catch-up, which matches the two cycle costs above.
        Assert.Equal((3, 0, 0), (Held(fab.FABRICATOR_inventory, 30), Held(fab.FABRICATOR_inventory, 20), Held(fab.FABRICATOR_inventory, 21)));
        Assert.False(fab.FABRICATOR_is_active);
        // The product is dragged out to the cargo panel.
        Drop(CargoRow(30, "FABRICATOR"), 3, MAIN_gui.UI_PANEL[1]);
        Assert.Equal(3, Cargo(30));
        Assert.Contains(File.ReadAllLines(Save(data) + "log_fabricator.txt"), l => l.Contains(";Blueprint: Circuit Board;"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void University_sells_a_skill_that_trains_in_the_pilot_panel_and_resets_skills_in_a_shuttle()
    {
        string data = MainGame.Load();
        Station.openUniversity();
        EngineHost.RunSeconds(1f);
        var uni = Panel<PANEL_university>("panel_university");
        // The university offers skills 4, 5 and 8.
        Assert.Equal(new[] { 4, 5, 8 }, Object.FindObjectsOfType<list_university_script>().Select(r => r.SKILL_id).OrderBy(i => i));
        GlobalVars.PLAYER_skill_points = 500;   // earned in flight
        double credits = GlobalVars.PLAYER_credits;
        Row<list_university_script>(r => r.SKILL_id == 5).clickSkillItemButton();
        uni.skill_buy_item.GetComponent<skill_buy_item>().confirmPurchase();
        var skill = GlobalVars.PLAYER_skills.Single(k => k.SKILLid == 5);
        Assert.Equal((0, 300f), (skill.SKILLlevel, skill.SKILLtime));
        // Skill 5 costs 100 points and 5000 × 1.2 = 6000 credits, and it starts at level 0 with
        // 300 seconds to train.
        Assert.Equal((400, credits - 5000 * 1.2), (GlobalVars.PLAYER_skill_points, GlobalVars.PLAYER_credits));
        Assert.Contains(File.ReadAllLines(Save(data) + "log_university.txt"), l => l.StartsWith("1;") && l.Contains(";Miner Harvest;"));
        // The pilot panel takes 2 seconds off every 2 seconds; the instant-training option ends it.
        EngineHost.RunSeconds(4.5f);
        // After 4.5 seconds, two ticks of 2 seconds leave 300 − 4 = 296.
        Assert.Equal(296f, skill.SKILLtime);
        GlobalVars.GAME_OPTIONS_instant_skill_training = true;
        EngineHost.RunSeconds(2.5f);
        Assert.Equal((1, 0f), (skill.SKILLlevel, skill.SKILLtime));

        // A reset is refused in the start ship and returns the points in a shuttle.
        uni.confirmRespecSkills();
        Panel<PANEL_msgbox>("panel_msgbox").pressOKbutton();
        EngineHost.RunSeconds(0.5f);
        Assert.Equal("You are not currently piloting a shuttle.", Panel<PANEL_msgbox>("panel_msgbox").MSGBOX_title.text);
        BoardShuttle();
        Station.openUniversity();
        EngineHost.RunSeconds(0.5f);
        int points = GlobalVars.PLAYER_skill_points;
        // In the shuttle the reset goes through: every skill is removed and points are returned.
        uni.confirmRespecSkills();
        Panel<PANEL_msgbox>("panel_msgbox").pressOKbutton();
        Assert.Empty(GlobalVars.PLAYER_skills);
        Assert.True(GlobalVars.PLAYER_skill_points > points);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Lounge_shows_the_news_hires_a_merc_and_entertains_the_fleet_and_a_disloyal_merc_quits_with_its_severance()
    {
        string data = MainGame.Load();
        // Docking brings the day's news.
        Undock();
        Dock();
        Station.openLounge();
        EngineHost.RunSeconds(0.5f);
        Assert.NotEmpty(GlobalVars.PLAYER_news);
        Assert.Equal(GlobalVars.PLAYER_news.Count, Object.FindObjectsOfType<news_list_item>().Length);

        var merc = HireMerc();
        var npc = GlobalVars.PLAYER_fleet.Single().FLEETgameobject.GetComponent<NPC_SHIP>();
        // Hiring copies the merc's ship file into the save, adds a MERC line to player_data, and
        // puts a HIRED entry first in the merc log.
        Assert.True(File.Exists(Save(data) + "ships/npc_ship_(miner_1).txt"));
        Assert.Contains("MERC;/MOD/saves/Nova/ships/npc_ship_(miner_1).txt;Active;Active Fleet Member;sector_0.txt;", File.ReadAllText(Save(data) + "player_data.txt"));
        Assert.StartsWith("HIRED;1;" + merc.merc_owner + ";", File.ReadAllLines(Save(data) + "log_merc.txt")[1]);

        var lounge = Panel<PANEL_lounge>("panel_lounge");
        lounge.showEntertainmentList();
        // From 0.5 each, entertainment raises morale by 0.05 and loyalty by 0.02 for 500 credits.
        npc.SHIP_morale = npc.SHIP_loyalty = 0.5f;
        double credits = GlobalVars.PLAYER_credits;
        lounge.buyEntertainment();
        Assert.Equal((0.55f, 0.52f), (npc.SHIP_morale, npc.SHIP_loyalty));
        Assert.Equal(credits - 500, GlobalVars.PLAYER_credits);

        // A merc whose loyalty has run out leaves the fleet and takes its severance.
        credits = GlobalVars.PLAYER_credits;
        // Below zero loyalty, the merc leaves within half a second; the severance charged is level
        // × 1000 × (1 − merc cost buff), for example 2000 at level 2 with no buff.
        npc.SHIP_loyalty = -0.01f;
        EngineHost.RunSeconds(0.5f);
        Assert.Empty(GlobalVars.PLAYER_fleet);
        Assert.Equal(credits - npc.SHIP_level * 1000 * (1 - GlobalVars.PLAYER_buff_merc_cost), GlobalVars.PLAYER_credits, 3);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Offices_open_a_dialogue_make_a_fleet_merc_a_station_manager_and_dial_comms()
    {
        string data = MainGame.Load();
        string file = Save(data) + "stations/sector_0_station_0.txt";
        // The refinery is switched off in the station file before redocking, so the manager
        // assignment below is what turns it back on.
        File.WriteAllText(file, File.ReadAllText(file).Replace("SERVICES;refinery;True", "SERVICES;refinery;False"));
        Undock();
        Dock();
        var merc = HireMerc();
        Station.openOffices();
        EngineHost.RunSeconds(0.5f);
        var offices = Panel<PANEL_offices>("panel_offices");
        Row<office_list_item>(r => r.OFFICE_scripting_file == "office_welcome.txt").openOffice();
        EngineHost.RunSeconds(0.5f);
        Assert.StartsWith("Welcome to Haven Outpost", Panel<PANEL_dialog>("panel_DIALOG").DIALOG_message);

        offices.loadServicesFromStation();
        EngineHost.RunSeconds(0.3f);
        // The market manager post is already taken and shows in red.
        Assert.Equal("<color='red'>Position Occupied</color>", Row<service_list_item>(r => r.name == "service_market").SERVICE_pay.text);
        Row<service_list_item>(r => r.name == "service_refinery").openServiceBox();
        double credits = GlobalVars.PLAYER_credits;
        // Assigning the merc costs 15000, turns the refinery service on, adds an OFFICE line,
        // removes the merc's ship file and fleet entry, and shows the refinery button.
        offices.manager_box.GetComponent<service_details_box>().clickAssignMercToService();
        Panel<PANEL_msgbox>("panel_msgbox").pressOKbutton();
        EngineHost.RunSeconds(0.3f);
        Assert.Contains("SERVICES;refinery;True", StationLines(data));
        Assert.Contains("OFFICE;(SERVICE) Refinery Manager;" + merc.merc_owner + ";", string.Join("\n", StationLines(data)));
        Assert.False(File.Exists(Save(data) + "ships/npc_ship_(miner_1).txt"));
        Assert.Empty(GlobalVars.PLAYER_fleet);
        Assert.Equal(credits - 15000, GlobalVars.PLAYER_credits);
        Assert.True(Station.btn_refinery.activeSelf);
        Assert.StartsWith("ASSIGNED;1;" + merc.merc_owner + ";", File.ReadAllLines(Save(data) + "log_merc.txt")[1]);

        offices.openComm();
        offices.call_number.text = "5550100";
        // A known number connects and opens its dialogue.
        offices.makeCall();
        EngineHost.RunSeconds(0.3f);
        Assert.Equal("Connected to 5550100", offices.error_code.text);
        Assert.StartsWith("Haven traffic desk.", Panel<PANEL_dialog>("panel_DIALOG").DIALOG_message);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Services_are_offered_only_where_the_station_file_says_so()
    {
        string data = MainGame.Load();
        var station = Station;
        // Buttons are read in this fixed order for both checks; at the start only the admin
        // service is off.
        var buttons = new[] { station.btn_lounge, station.btn_market, station.btn_refinery, station.btn_garage, station.btn_university, station.btn_hangar, station.btn_fabricator, station.btn_contracts, station.btn_admin };
        Assert.Equal(new[] { true, true, true, true, true, true, true, true, false }, buttons.Select(b => b.activeSelf));

        string file = Save(data) + "stations/sector_0_station_0.txt";
        string text = File.ReadAllText(file);
        foreach (string svc in new[] { "market", "garage", "hangar", "fabricator" }) text = text.Replace("SERVICES;" + svc + ";True", "SERVICES;" + svc + ";False");
        // Market, garage, hangar and fabricator are switched off and admin on; after redocking the
        // buttons follow the file.
        File.WriteAllText(file, text.Replace("SERVICES;admin;False", "SERVICES;admin;True"));
        Undock();
        Dock();
        Assert.Equal(new[] { true, false, true, false, true, false, false, true, true }, buttons.Select(b => b.activeSelf));
        // Storage is offered while the station holds the pilot's goods, whatever its line says.
        File.WriteAllText(file, File.ReadAllText(file).Replace("SERVICES;storage;True", "SERVICES;storage;False"));
        Undock();
        Dock();
        Assert.True(station.btn_storage.activeSelf);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Purchases_are_refused_without_credits_or_cargo_space_and_unknown_numbers_are_not_connected()
    {
        string data = MainGame.Load();
        var msgbox = MAIN_gui.GO.GetComponent<MAIN_gui>().panel_msgbox.GetComponent<PANEL_msgbox>();
        // With 10 credits, both the market and the shipyard refuse, and nothing is charged, loaded
        // or written.
        GlobalVars.PLAYER_credits = 10;
        BuyDialog(1, 20).confirmPurchase();
        Assert.Equal("Need more Credits.", msgbox.MSGBOX_title.text);
        ShipyardDialog("Courier Shuttle").confirmShipPurchase();
        Assert.Equal("Not Enough Credits for this Transaction", msgbox.MSGBOX_title.text);
        Assert.Equal((10.0, 0), (GlobalVars.PLAYER_credits, Cargo(1)));
        // Only the start ship's file exists in the ships folder.
        Assert.Single(Directory.GetFiles(Save(data) + "ships", "*.txt"));

        GlobalVars.PLAYER_credits = 25000;
        // One thousand units of item 31 leave no cargo room, so the dialog shows the orange
        // warning and the purchase changes nothing.
        MainGame.Ship.addToShipCargo(31, 1000);
        var buy = BuyDialog(1, 20);
        Assert.Equal("<color='orange'>NO ROOM IN CARGO</color>", buy.confirm_text.text);
        buy.confirmPurchase();
        Assert.Equal((25000.0, 0), (GlobalVars.PLAYER_credits, Cargo(1)));
        // The market log still holds only its first line.
        Assert.Equal(1, File.ReadAllLines(Save(data) + "log_market.txt").Length);

        Station.openOffices();
        var offices = Panel<PANEL_offices>("panel_offices");
        offices.openComm();
        // A seven-digit unknown number is reported as out of service, and a two-digit one as
        // invalid.
        foreach (var (number, answer) in new[] { ("1234567", "This COMM number is currently not in service. Please check the number and try again."), ("12", "This appears to be an invalid COMM number.") })
        {
            offices.call_number.text = number;
            offices.makeCall();
            Assert.Equal(answer, offices.error_code.text);
        }
        Assert.Empty(Debug.exceptions);
    }
}
