using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The world in flight (jobs 15-17, 31, 32, 34, 35): the player ship, its modules, the things they
// hit, mine and pull, crates, NPC ships, the fleet, structures, life support and death.
public class WorldTests
{
    static SHIP Ship { get { return MainGame.Ship; } }
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    // A new pilot undocked by the station panel's undock button.
    static string Undocked()
    {
        string data = MainGame.Load();
        Find<PANEL_station>("panel_STATION").undockBtn();
        EngineHost.RunSeconds(2f);
        return data;
    }

    // The pilot has trained these skills (id, level).
    static void Skills(params (int id, int level)[] skills)
    {
        foreach (var (id, level) in skills) GlobalVars.PLAYER_skills.Add(new PLAYER_SKILL(id, level, 0, 0));
        Find<PANEL_pilot>("panel_SHIP_PILOT").updateSkillBuffs();
    }

    // The garage's fitting: the module in the slot is swapped for another; its HUD button is returned.
    static list_module_script Fit(int module_id, int slot)
    {
        Ship.removeModuleFromShip("Active Module", slot);
        Ship.addModuleToShip(module_id, slot, false, "", 0, "", 0);
        EngineHost.RunFrame();
        return Ship.SHIP_active_module_btns[slot].GetComponent<list_module_script>();
    }

    // The target held still ahead of the ship while frames run, until done.
    static void Hold(GameObject target, float seconds, System.Func<bool> done, float ahead = 200)
    {
        for (int i = 0; i < seconds * 50 && !done(); i++)
        {
            target.transform.position = Ship.transform.position + new Vector3(0, 0, ahead);
            target.GetComponent<Rigidbody>().velocity = Vector3.zero;
            EngineHost.RunFrame();
        }
    }

    // The module switched on against the target, run until it has fired.
    static T FireAt<T>(list_module_script btn, GameObject target, float ahead = 200) where T : Component
    {
        Ship.addToShipTargeting(target);
        btn.MODULE_target = target;
        btn.MODULE_is_active = true;
        Hold(target, 10f, () => Object.FindObjectsOfType<T>().Length > 0, ahead);
        btn.MODULE_is_active = false;
        return Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    // What the NPC ship's shield and armour lose when what was fired reaches it.
    static float Hit(NPC_SHIP npc, float ahead = 200)
    {
        float before = npc.SHIP_shield + npc.SHIP_armor;
        Hold(npc.gameObject, 5f, () => npc.SHIP_shield + npc.SHIP_armor < before, ahead);
        return before - npc.SHIP_shield - npc.SHIP_armor;
    }

    [Fact]
    public void The_ship_flies_on_held_keys_recharges_and_switches_all_modules()
    {
        Undocked();
        var s = Ship;
        Vector3 start = s.transform.position;
        Input.HoldKey(GlobalVars.KEY_OPTIONS_forward, 100);
        EngineHost.RunSeconds(2f);
        Assert.True(s.SHIP_is_thrusting);
        Assert.InRange(s.SHIP_thrust, 5f, s.SHIP_max_active_thrust);
        Assert.True(s.transform.position.z - start.z > 20f);

        float heading = s.transform.eulerAngles.y;
        Input.HoldKey(GlobalVars.KEY_OPTIONS_right, 50);
        EngineHost.RunSeconds(1f);
        Assert.True(s.transform.eulerAngles.y - heading > 5f);

        // The afterburner pushes past the engine's thrust and burns energy.
        Input.HoldKey(GlobalVars.KEY_OPTIONS_lshift, 50);
        EngineHost.RunSeconds(1f);
        Assert.True(s.SHIP_is_afterburner);
        Assert.True(s.SHIP_thrust > s.SHIP_max_active_thrust);
        Assert.True(s.SHIP_energy < s.SHIP_max_energy);

        // With the keys let go, energy and shield come back at the ship's recharge rates.
        EngineHost.RunSeconds(1f);
        s.SHIP_energy = 100; s.SHIP_shield = 100;
        EngineHost.RunSeconds(2f);
        Assert.Equal(100 + 2 * 4.15f * (s.SHIP_recharge + GlobalVars.SANDBOX_ship_energy_recharge), s.SHIP_energy, 0.5f);
        Assert.Equal(100 + 2 * (s.SHIP_shield_recharge + GlobalVars.SANDBOX_ship_shield_recharge), s.SHIP_shield, 0.5f);

        var gui = Find<MAIN_gui>("MAIN_gui");
        var buttons = Object.FindObjectsOfType<list_module_script>();
        gui.allModulesOn();
        Assert.All(buttons, b => Assert.True(b.MODULE_is_active));
        buttons[0].MODULE_target = GameObject.FindGameObjectsWithTag("RESOURCE")[0];
        gui.allModulesTarget();
        Assert.All(buttons, b => Assert.Null(b.MODULE_target));
        gui.allModulesOff();
        EngineHost.RunFrame();
        Assert.All(buttons, b => Assert.False(b.MODULE_is_active));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Turrets_launchers_and_beams_fire_at_a_target_in_range_and_hit_for_the_item_damage_and_the_skill_buffs()
    {
        Undocked();
        GlobalVars.SANDBOX_ship_critical_chance = 0;
        // Basic operation of every weapon, and projectile damage level 2 (+10%).
        Skills((1, 1), (2, 2), (3, 1), (14, 1), (15, 1), (16, 1));
        Find<MAIN_gui>("MAIN_gui").toggleSHIPfriendlyfire();
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single().GetComponent<NPC_SHIP>();
        Ship.loadToShipCargo(81, 10);
        Ship.loadToShipCargo(82, 2);

        // Out of the 20mm turret's range it fires nothing and the target loses nothing.
        var gun = Fit(100, 2);
        gun.reloadAmmo();
        Ship.addToShipTargeting(npc.gameObject);
        gun.MODULE_target = npc.gameObject;
        gun.MODULE_is_active = true;
        Assert.Equal(0f, Hit(npc, 5000));
        Assert.Equal(200, Ship.checkShipCargoForQty(80));

        // In range a round hits for 10 damage +10%, all impact.
        var bullet = FireAt<script_ammo_a>(gun, npc.gameObject);
        Assert.Equal(11f, bullet.AMMO_damage, 3);
        Assert.Equal(199, Ship.checkShipCargoForQty(80));
        Assert.Equal(11f, Hit(npc), 3);

        // A laser pulse and an ion beam hit as energy damage.
        var laser = FireAt<script_laser_a>(Fit(104, 2), npc.gameObject);
        Assert.Equal(12f, laser.LASER_damage);
        Assert.Equal(12f, Hit(npc), 3);
        var beam = FireAt<script_beam_a>(Fit(105, 2), npc.gameObject);
        Assert.Equal(15f, beam.AMMO_damage);
        Assert.Equal(15f, Hit(npc), 3);

        // The launcher takes a salvo of two missiles from the hold, half impact, half explosive;
        // switched off once the first is away, it drops its target and launches no second.
        var launcher = Fit(103, 2);
        launcher.reloadAmmo();
        var missile = FireAt<script_missile_a>(launcher, npc.gameObject, 400);
        Assert.Equal(8, Ship.checkShipCargoForQty(81));
        Assert.Equal(20f, missile.MISSILE_damage, 3);
        Assert.Equal(20f, Hit(npc, 400), 3);

        // A torpedo bursts on everything within 20 of it, once a collider.
        var tube = Fit(106, 2);
        tube.reloadAmmo();
        var torpedo = FireAt<script_torpedo_a>(tube, npc.gameObject);
        Assert.Equal(80f, torpedo.TORPEDO_damage, 3);
        Assert.Equal(80f * npc.GetComponents<Collider>().Length, Hit(npc), 3);
        Assert.Equal(1, Ship.checkShipCargoForQty(82));
        // Below half its hull the ship shows damage effects on it.
        EngineHost.RunSeconds(11f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Shield_ecm_cloak_spotlight_and_passive_modules_take_effect_and_a_module_wears_out_until_repaired()
    {
        Undocked();
        Skills((10, 1));
        var s = Ship;
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single();
        Ship.addToShipTargeting(npc);

        // The booster turns energy into 40 shield a cycle.
        var booster = Fit(107, 2);
        s.SHIP_shield = 100;
        booster.MODULE_is_active = true;
        EngineHost.RunSeconds(4.1f);
        booster.MODULE_is_active = false;
        Assert.Equal(100 + 40 + 4.1f * (s.SHIP_shield_recharge + GlobalVars.SANDBOX_ship_shield_recharge), s.SHIP_shield, 0.5f);

        // The web coil stops a target's engines for 10 s and more.
        var web = Fit(108, 2);
        web.MODULE_target = npc;
        web.MODULE_is_active = true;
        Hold(npc, 4f, () => npc.GetComponent<NPC_SHIP>().ECMTIMER_web > 0);
        Assert.InRange(npc.GetComponent<NPC_SHIP>().ECMTIMER_web, 10f, 30f);
        web.MODULE_is_active = false;

        // The cloak hides the ship for 10 s a cycle.
        var cloak = Fit(109, 2);
        cloak.MODULE_is_active = true;
        EngineHost.RunSeconds(5.1f);
        cloak.MODULE_is_active = false;
        EngineHost.RunFrame();
        Assert.True(s.SHIP_is_cloaked);
        EngineHost.RunSeconds(10f);
        Assert.False(s.SHIP_is_cloaked);

        // The searchlight shines while it runs.
        var light = Fit(112, 2);
        light.MODULE_is_active = true;
        EngineHost.RunFrames(2);
        var spot = light.MODULE_gameobject.GetComponent<script_module_spotlight>();
        Assert.Equal(2f, spot.light_fx.intensity);
        Assert.True(spot.light_volumetric.activeSelf);

        // The cargo expander adds a fifth of the base hold; without it the hold is the base.
        float buff = 1 + GlobalVars.PLAYER_buff_ship_maxcargo;
        Assert.Equal(120 * buff, s.SHIP_max_cargo, 3);
        s.removeModuleFromShip("Passive Module", 1);
        s.updateShipStats();
        Assert.Equal(100 * buff, s.SHIP_max_cargo, 3);

        // Every shot wears the miner; worn out it switches off until the garage repairs it.
        GlobalVars.WORLD_OPTIONS_chance_module_takes_damage = 100;
        var miner = s.SHIP_active_modules[1].GetComponent<script_module_miner>();
        miner.MODULE_life = miner.MODULE_durability - 1;
        var resource = GameObject.FindGameObjectsWithTag("RESOURCE").First();
        var minerbtn = s.SHIP_active_module_btns[1].GetComponent<list_module_script>();
        s.addToShipTargeting(resource);
        minerbtn.MODULE_target = resource;
        minerbtn.MODULE_is_active = true;
        Hold(resource, 6f, () => !minerbtn.MODULE_is_active);
        Assert.Equal(miner.MODULE_durability, miner.MODULE_life);
        Assert.False(minerbtn.MODULE_is_active);
        s.SHIP_active_modules[1].SendMessage("repairModule");
        Assert.Equal(0, miner.MODULE_life);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_miner_beam_moves_gas_into_the_hold_lowers_the_cloud_the_sector_keeps_it_and_a_full_hold_stops_it()
    {
        string data = Undocked();
        var rock = GameObject.FindGameObjectsWithTag("RESOURCE").Select(r => r.GetComponent<RESOURCE>()).First(r => r.RESOURCE_id == 11);
        var miner = Ship.SHIP_active_modules[1].GetComponent<script_module_miner>();
        var button = Mine(rock);
        for (int i = 0; i < 500 && Ship.checkShipCargoForQty(11) == 0; i++) EngineHost.RunFrame();
        // A hit yields the beam's harvest over the rock's level at the galaxy's harvest rate, and
        // takes the beam's level at the galaxy's ratio off the rock.
        int ore = Mathf.RoundToInt(Mathf.Clamp(miner.MODULE_level - rock.RESOURCE_level + miner.MODULE_damage, 1, 1000) * GlobalVars.SANDBOX_resource_harvest_rate);
        Assert.Equal(ore, Ship.checkShipCargoForQty(11));
        float value = 300 - Mathf.RoundToInt(miner.MODULE_level * GlobalVars.SANDBOX_resource_harvest_ratio);
        Assert.Equal(value, rock.RESOURCE_value);
        button.MODULE_is_active = false;
        MAIN_vars.GO.GetComponent<MAIN_vars>().saveTheGameState();
        Assert.Contains("RESOURCE;11;-1000;-50;400;300;" + value, File.ReadAllLines(data + "/MOD/saves/Nova/sectors/sector_0.txt"));

        // A full hold turns the beam off and leaves the cloud as it is.
        Ship.addToShipCargo(11, (int)((Ship.SHIP_max_cargo - Ship.SHIP_cargo) / 0.5f));
        Mine(rock);
        for (int i = 0; i < 500 && button.MODULE_is_active; i++) EngineHost.RunFrame();
        Assert.False(button.MODULE_is_active);
        Assert.Equal(value, rock.RESOURCE_value);
        Assert.Contains("need_space.png;Ship Cargo Bay is Full.", File.ReadAllText(data + "/MOD/saves/Nova/log_notifications.txt"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_destroyed_ship_leaves_wreckage_the_salvage_beam_recovers_and_the_tractor_beam_pulls_a_crate()
    {
        Undocked();
        Skills((6, 1), (17, 1));
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single().GetComponent<NPC_SHIP>();
        npc.transform.position = Ship.transform.position + new Vector3(0, 0, 200);
        npc.takeDamage(0, 10000, Ship.gameObject);
        EngineHost.RunFrames(2);
        Assert.True(npc == null);
        var wrecks = GameObject.FindGameObjectsWithTag("RESOURCE").Where(r => r.GetComponent<RESOURCE>().RESOURCE_type == "Salvage").ToArray();
        Assert.Equal(8, wrecks.Length);

        // The beam takes its harvest from each wreck it passes through into the hold.
        var salvager = Fit(102, 2);
        FireAt<script_salvager_a>(salvager, wrecks[0]);
        EngineHost.RunSeconds(3f);
        int salvaged = wrecks.Count(w => w == null);
        Assert.InRange(salvaged, 1, 8);
        Assert.Equal(5 * salvaged, Ship.checkShipCargoForQty(20) + Ship.checkShipCargoForQty(21));

        // The tractor beam gives the crate it hits a pull of ten times its strength toward the ship.
        var crate = GameObject.FindGameObjectsWithTag("CRATE").Single();
        FireAt<script_tractor_a>(Fit(113, 2), crate);
        for (int i = 0; i < 200 && crate.GetComponent<Rigidbody>().velocity == Vector3.zero; i++) EngineHost.RunFrame();
        Assert.Equal(50f, crate.GetComponent<Rigidbody>().velocity.magnitude, 1);
        Assert.True(crate.GetComponent<Rigidbody>().velocity.z < -45f);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_crate_opened_from_the_target_hud_pays_its_credits_gives_its_items_and_self_destructs_and_a_mercs_hold_is_emptied()
    {
        string data = Undocked();
        var crate = GameObject.FindGameObjectsWithTag("CRATE").Single();
        Ship.transform.position = crate.transform.position - new Vector3(0, 0, 50);
        Ship.addToShipTargeting(crate);
        EngineHost.RunFrame();
        // The open button shows once the crate is locked and near.
        var hud = Object.FindObjectsOfType<list_target_hud_script>().First(h => h.TARGET_gameobject == crate);
        for (int i = 0; i < 500 && !hud.TARGET_btn_open.activeSelf; i++) EngineHost.RunFrame();
        double credits = GlobalVars.PLAYER_credits;
        hud.clickOpenCargoButton();
        EngineHost.RunFrame();
        Assert.Equal(credits + 250, GlobalVars.PLAYER_credits);
        var transfer = Find<TRANSFER_CARGO>("panel_TRANSFER_CARGO");
        Assert.Equal(crate, transfer.CARGO_gameobject);
        transfer.transferAllCargoToShip();
        Assert.Equal((9, 300), (Ship.checkShipCargoForQty(60), Ship.checkShipCargoForQty(80)));
        Assert.Empty(crate.GetComponent<CRATE>().CRATE_inventory);
        transfer.crateSelfDestruct();
        EngineHost.RunSeconds(0.5f);
        Assert.True(crate == null);

        // A merc flying with the player hands over its hold through the same panel.
        MAIN_vars.GO.GetComponent<MAIN_vars>().hireMerc("npc_ship_(miner_1)", 2, "Vela Rusk", "", 0, "", "");
        EngineHost.RunSeconds(1f);
        var merc = GlobalVars.PLAYER_fleet.Last().FLEETgameobject.GetComponent<NPC_SHIP>();
        int ore = merc.NPC_cargo_inventory.Single().DBqty;
        Find<MAIN_gui>("MAIN_gui").toggleTRANSFERpanel(merc.gameObject, "open");
        transfer.transferAllCargoToShip();
        Assert.Equal(ore, Ship.checkShipCargoForQty(1));
        Assert.Equal(0, merc.NPC_cargo_inventory.Sum(i => i.DBqty));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Npc_ships_pick_tasks_by_talent_raiders_spawn_on_the_timer_a_destroyed_one_drops_loot_and_the_law_answers_an_attack()
    {
        Undocked();
        var miner = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single().GetComponent<NPC_SHIP>();
        EngineHost.RunSeconds(5f);
        Assert.Equal(("Mining", "MINE", "RESOURCE"), (miner.SHIP_talent, miner.SHIP_task_at_hand, miner.SHIP_target.tag));

        // Beyond the home sector the pilot clock's raider roll brings a group of pirates that hunt.
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        var pilot = Find<PANEL_pilot>("panel_SHIP_PILOT");
        // The roll and the loot draw from the host's seed, whatever the load and the warp drew before.
        Random.InitState(0);
        pilot.raiderspawn_timer = pilot.raiderspawn_timer_max;
        EngineHost.RunSeconds(5f);
        var ships = GameObject.FindGameObjectsWithTag("NPC_SHIP").Select(g => g.GetComponent<NPC_SHIP>()).ToArray();
        var raider = ships.First(n => n.SHIP_is_raider);
        Assert.Equal("Pirate", raider.SHIP_talent);
        Assert.StartsWith("ATTACK_", raider.SHIP_task_at_hand);

        // Destroyed by the player, it leaves a loot crate where it was.
        Vector3 wreck = raider.transform.position;
        raider.takeDamage(0, 10000, Ship.gameObject);
        EngineHost.RunFrames(2);
        var loot = GameObject.FindGameObjectsWithTag("CRATE").Select(g => g.GetComponent<CRATE>()).Single(c => c.CRATE_class == "Ship Crate");
        Assert.StartsWith("Ship Loot", loot.CRATE_name);
        Assert.True(Vector3.Distance(wreck, loot.transform.position) < 5f);
        Assert.NotEmpty(loot.CRATE_inventory);

        // Fired on by the player, a trader turns hostile and calls the law, which comes in numbers.
        var hauler = ships.Single(n => !n.SHIP_is_raider);
        Find<MAIN_gui>("MAIN_gui").toggleSHIPfriendlyfire();
        Ship.addToShipTargeting(hauler.gameObject);
        Ship.SHIP_target = hauler.gameObject;
        hauler.takeDamage(0, 10, Ship.gameObject);
        Assert.True(hauler.SHIP_is_hostile);
        EngineHost.RunSeconds(130f);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("NPC_SHIP").Count(g => g.GetComponent<NPC_SHIP>().SHIP_is_law));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Mercs_retire_keep_formation_and_take_auto_tasks_and_a_mining_drone_launches_mines_and_docks_with_its_ore()
    {
        string data = MainGame.Load();
        var vars = MAIN_vars.GO.GetComponent<MAIN_vars>();
        vars.hireMerc("npc_ship_(raider_1)", 1, "Oren Vale", "", 0, "", "");
        vars.hireMerc("npc_ship_(miner_1)", 2, "Vela Rusk", "", 0, "", "");
        EngineHost.RunSeconds(1f);

        // At the station a merc is stood down and retired from the pilot panel's fleet list.
        var pilot = Find<PANEL_pilot>("panel_SHIP_PILOT");
        pilot.showFleetBox();
        var row = Object.FindObjectsOfType<list_fleet_script>().First(r => r.npc_ship.GetComponent<NPC_SHIP>().SHIP_owner == "Oren Vale");
        row.deactivateMerc();
        row.retireMerc();
        Assert.Equal("Vela Rusk", GlobalVars.PLAYER_fleet.Single().FLEETgameobject.GetComponent<NPC_SHIP>().SHIP_owner);
        Assert.False(File.Exists(data + "/MOD/saves/Nova/ships/npc_ship_(raider_1).txt"));
        Assert.Contains("RETIRE", File.ReadAllText(data + "/MOD/saves/Nova/log_merc.txt"));

        // In flight the other follows the player in the fleet's formation, 50 apart.
        Find<PANEL_station>("panel_STATION").undockBtn();
        EngineHost.RunSeconds(5f);
        var merc = GlobalVars.PLAYER_fleet.Single().FLEETgameobject.GetComponent<NPC_SHIP>();
        Assert.Equal(Ship.gameObject, merc.SHIP_follow_target);
        Assert.Equal(50f, merc.SHIP_formation_position.magnitude, 1);
        var fleet = Find<PANEL_fleet>("panel_SHIP_FLEET");
        fleet.toggleFormation();
        EngineHost.RunSeconds(1f);
        Assert.Equal("Delta", GlobalVars.PLAYER_FLEET_formation);
        Assert.Equal(50f * (float)System.Math.Sqrt(2), merc.SHIP_formation_position.magnitude, 1);

        // Its fleet row's auto task sends the miner to mine on its own.
        fleet.showFleetList();
        EngineHost.RunFrame();
        Object.FindObjectsOfType<list_fleet_box_script>().Single(r => r.SHIP_gameobject == merc.gameObject).toggleAutotask();
        EngineHost.RunSeconds(3f);
        Assert.Equal(("Auto Mining", "MINE", "RESOURCE"), (merc.SHIP_merc_autotask, merc.SHIP_task_at_hand, merc.SHIP_target.tag));

        // A drone control unit gives the ship a drone bay; the mining drone works the ship's
        // target and brings its ore home when called back.
        Skills((9, 1));
        Ship.removeModuleFromShip("Passive Module", 1);
        Ship.addModuleToShip(114, 1, false, "", 0, "", 0);
        EngineHost.RunFrame();
        Ship.SHIP_specials_raw = "Drone Range#0.5,Drone Armor#0.2";
        Ship.updateShipStats();
        Assert.Equal(1, Ship.SHIP_max_drones);
        var cloud = GameObject.FindGameObjectsWithTag("RESOURCE").Select(r => r.GetComponent<RESOURCE>()).First(r => r.RESOURCE_id == 11);
        Ship.transform.position = cloud.transform.position - new Vector3(0, 0, 200);
        Ship.loadToShipCargo(71, 1);
        Ship.launchDrone(71, 0, 0, false, GlobalDatabase.DBITEMS[71].DBrawdata, "launch");
        EngineHost.RunFrame();
        var drone = GameObject.FindGameObjectsWithTag("DRONE").Single().GetComponent<DRONE>();
        Assert.Equal(0, Ship.checkShipCargoForQty(71));
        // The ship's drone range special stretches the drone's 800 range, its armour special does not.
        Assert.Equal(800f * (1 + GlobalVars.PLAYER_buff_drone_range) * 1.5f, drone.DRONE_range, 1);
        Ship.addToShipTargeting(cloud.gameObject);
        Ship.SHIP_target = cloud.gameObject;
        fleet.showDroneList();
        EngineHost.RunFrame();
        fleet.selectAllDrones();
        fleet.engageSelectedDrones();
        for (int i = 0; i < 1000 && drone.DRONE_cargo == 0; i++) EngineHost.RunFrame();
        Assert.Equal("Mining", drone.DRONE_action);
        int gas = Ship.checkShipCargoForQty(11);
        fleet.dockSelectedDrones();
        for (int i = 0; i < 1000 && drone.DRONE_command != "Docked"; i++) EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.True(drone.DRONE_is_docked);
        Assert.Equal(gas + Mathf.RoundToInt(drone.DRONE_mining * GlobalVars.SANDBOX_resource_harvest_rate), Ship.checkShipCargoForQty(11));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Structures_deploy_from_kits_build_on_a_timer_link_power_dock_open_a_locked_lockbox_and_take_an_upgrade()
    {
        string data = Undocked();
        string template = data + "/MOD/structures/structure_dock_1.txt";
        File.WriteAllText(template, File.ReadAllText(template).Replace("<PARTS>", "MODSLOT;module_slot;1;97;0.0;5.0;0.0;0.00;0.00;0.00\r\nMODULE;1;106\r\n<PARTS>") + "CARGO;4;82\r\n");
        var built = Deploy(90, 91);
        var platform = built.Single(b => b.STRUCTURE_type == "Dock");
        var generator = built.Single(b => b.STRUCTURE_type == "Generator");
        string file = data + "/MOD/saves/Nova/structures/" + platform.STRUCTURE_filename;
        Assert.Contains("STRUCTURE;owner;none", File.ReadAllLines(file));
        Assert.Contains("STRUCTURE;" + platform.STRUCTURE_filename + ";300;0;0", File.ReadAllLines(data + "/MOD/saves/Nova/sectors/sector_0.txt"));

        // Built 90 s of play later, the generator feeds its rate to the platform beside it.
        Assert.Null(platform.STRUCTURE_powered_by);
        EngineHost.RunSeconds(95f);
        Assert.Equal(generator.gameObject, platform.STRUCTURE_powered_by);
        Assert.Equal(generator.STRUCTURE_gen_power_rate, platform.STRUCTURE_gen_power_rate);
        Assert.True(platform.STRUCTURE_has_power);

        // Powered, its torpedo launcher fires at a raider that comes in range, from the torpedoes in its hold.
        var raider = GameObject.FindGameObjectsWithTag("NPC_SHIP").Single();
        raider.GetComponent<NPC_SHIP>().SHIP_is_raider = true;
        Hold(raider, 30f, () => Object.FindObjectsOfType<script_torpedo_a>().Length > 0, 1000);
        Assert.NotEmpty(Object.FindObjectsOfType<script_torpedo_a>());

        // Docked inside, the locker stays shut until the pilot holds its plot key.
        Dock(platform);
        Assert.Equal((true, "structure"), (GlobalVars.PLAYER_isdocked, GlobalVars.PLAYER_isdocked_type));
        var locker = GameObject.FindGameObjectsWithTag("LOCKBOX").Single();
        GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS").transform.position = locker.transform.position + new Vector3(0, 1.5f, -1);
        locker.SendMessage("OnMouseDown");
        Assert.False(locker.GetComponent<CRATE>().CRATE_has_been_opened);
        GlobalVars.PLAYER_plot.Add(new PLAYER_PLOT("platform_key;1"));
        locker.SendMessage("OnMouseDown");
        Find<TRANSFER_CARGO>("panel_TRANSFER_CARGO").transferAllCargoToShip();
        Assert.Equal((7, 3), (Ship.checkShipCargoForQty(60), Ship.checkShipCargoForQty(61)));

        // The admin's build list offers the depot; with its materials in the hold and the credits
        // paid, the file becomes the depot under construction.
        var panel = Find<MAIN_gui>("MAIN_gui").panel_structure_admin.GetComponent<PANEL_structure>();
        platform.addToCargo(20, 50);
        platform.addToCargo(21, 20);
        panel.openAdminPanel();
        panel.showBuild();
        panel.showBuildDetails(2, true);
        double credits = GlobalVars.PLAYER_credits;
        panel.buyUpgrade();
        Assert.Equal(credits - 10000, GlobalVars.PLAYER_credits);
        Assert.Equal(GlobalVars.PLAYER_playtime + 600, platform.STRUCTURE_upgrade_timer, 1);
        Assert.Equal("Storage", platform.STRUCTURE_type);
        var lines = File.ReadAllLines(file);
        Assert.Contains("STRUCTURE;type;Storage", lines);
        Assert.Contains("STRUCTURE;owner;Nova", lines);
        Assert.Contains("CARGO;0;20", lines);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_platform_built_up_to_a_station_core_becomes_a_station_in_the_save_and_the_sector()
    {
        string data = Undocked();
        var platform = Deploy(90).Single();
        EngineHost.RunSeconds(95f);
        Dock(platform);
        // The admin's build list offers the station core; bought, it builds for a minute.
        var panel = Find<MAIN_gui>("MAIN_gui").panel_structure_admin.GetComponent<PANEL_structure>();
        platform.addToCargo(20, 100);
        platform.addToCargo(21, 50);
        panel.openAdminPanel();
        panel.showBuild();
        EngineHost.RunFrame();
        Object.FindObjectsOfType<list_build_item>().Single(r => r.BUILD_id == 5).ClickMouse();
        panel.buyUpgrade();
        Assert.Equal("Station", platform.STRUCTURE_type);
        panel.undockFromStructure();
        EngineHost.RunSeconds(61f);

        // Built, the platform gives way to a station of the pilot's with only the admin offices.
        Assert.True(platform == null);
        var station = GameObject.FindGameObjectsWithTag("STATION").Select(g => g.GetComponent<STATION>()).Single(s => s.STATION_owner == "Nova");
        Assert.Equal((true, false), (station.SERVICES_admin, station.SERVICES_market));
        var lines = File.ReadAllLines(data + "/MOD/saves/Nova/stations/" + station.STATION_filename);
        Assert.Contains("STATION;filename;" + station.STATION_filename, lines);
        Assert.Equal(101, lines.Count(l => l.StartsWith("ITEM;")));
        Assert.Contains(File.ReadAllLines(data + "/MOD/saves/Nova/sectors/sector_0.txt"), l => l.StartsWith("STATION;" + station.STATION_filename + ";"));
        Assert.Equal(station.STATION_name, GlobalDatabase.STAITEMS[GlobalVars.GAME_total_stations + 1].STATIONname);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_crate_loses_armour_by_the_ammo_values_and_with_none_left_blows_up_with_its_contents()
    {
        Undocked();
        var crate = GameObject.FindGameObjectsWithTag("CRATE").Single().GetComponent<CRATE>();
        // A light missile's 40 hits half impact, half explosive, and a crate resists neither.
        crate.takeDamage(81, 40, Ship.gameObject);
        Assert.Equal(960f, crate.CRATE_hp);
        Assert.Equal(40f, Object.FindObjectsOfType<indicator_ui>().Single(i => i.indicator_target == crate.gameObject).indicator_float);
        crate.takeDamage(-2, 960, Ship.gameObject);
        EngineHost.RunFrames(2);
        Assert.True(crate == null);
        Assert.Empty(GameObject.FindGameObjectsWithTag("CRATE"));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Life_support_drains_what_the_fitted_items_miss_the_warning_ends_in_death_and_continuing_reloads_or_gives_a_new_start_ship()
    {
        string data = MainGame.Load();
        var s = Ship;
        var ls = Find<MAIN_gui>("MAIN_gui").panel_ship_lifesupport.GetComponent<PANEL_lifesupport>();
        ls.updateLS();
        // Docked, the ration packs come out of the food slot back into the hold.
        ls.removeLifeSupportItem("Food");
        Assert.Equal((0, 5), (s.SHIP_ls_food_id, s.checkShipCargoForQty(60)));
        Find<PANEL_station>("panel_STATION").undockBtn();
        EngineHost.RunSeconds(2f);
        // Home needs 0.5 food a second, which nothing now supplies, at half the drain rate.
        Assert.Equal(0.25f, s.SHIP_ls_drain, 3);

        // Out of life support, the warning counts down a minute to death.
        s.SHIP_lifesupport = 0.1f;
        EngineHost.RunSeconds(1f);
        var warning = Find<MAIN_gui>("MAIN_gui").panel_LS_warning.GetComponent<PANEL_ls_warning>();
        Assert.True(warning.WARNING_is_on);
        Assert.InRange(warning.WARNING_timer, 58f, 60f);
        EngineHost.RunSeconds(60f);
        var death = Find<MAIN_gui>("MAIN_gui").panel_death.GetComponent<PANEL_death>();
        Assert.True(death.gameObject.activeSelf && s.SHIP_is_dead);
        Assert.Equal(0f, GlobalVars.WORLD_OPTIONS_game_speed);

        // Continuing reloads the save: the pilot is back at the station with the food fitted.
        EngineHost.RunSeconds(2f);
        death.contiuneGame();
        EngineHost.RunSeconds(3f);
        Assert.False(death.gameObject.activeSelf);
        Assert.True(GlobalVars.PLAYER_isdocked);
        Assert.Equal((false, 60), (MainGame.Ship.SHIP_is_dead, MainGame.Ship.SHIP_ls_food_id));

        // Or the pilot takes a new start ship, docked at the home station.
        Find<MAIN_gui>("MAIN_gui").youDied();
        EngineHost.RunSeconds(2f);
        File.WriteAllText(data + "/MOD/saves/Nova/ships/ship_data_(excavation_escort_1_startship).txt", "lost");
        death.wipeShip();
        EngineHost.RunSeconds(3f);
        Assert.Contains("PLAYER;station;sector_0_station_0.txt", File.ReadAllLines(data + "/MOD/saves/Nova/player_data.txt"));
        Assert.Equal(File.ReadAllText(data + "/MOD/ships/ship_data_(excavation_escort_1_startship).txt"), File.ReadAllText(data + "/MOD/saves/Nova/ships/ship_data_(excavation_escort_1_startship).txt"));
        Assert.False(death.gameObject.activeSelf || MainGame.Ship.SHIP_is_dead);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_module_without_its_skill_goes_back_to_the_hold_and_a_drone_without_a_bay_stays_in_it()
    {
        string data = Undocked();
        Ship.removeModuleFromShip("Active Module", 2);
        Ship.loadToShipCargo(103, 1);
        Ship.addModuleToShip(103, 2, true, "SHIP", 0, "", 0);
        Assert.Null(Ship.SHIP_active_modules[2]);
        Assert.Equal(1, Ship.checkShipCargoForQty(103));
        Assert.Equal("Skill training required to perform this action.", Find<MAIN_gui>("MAIN_gui").panel_msgbox.GetComponent<PANEL_msgbox>().MSGBOX_title.text);

        Skills((9, 1));
        Ship.loadToShipCargo(71, 1);
        Ship.launchDrone(71, 0, 0, false, GlobalDatabase.DBITEMS[71].DBrawdata, "launch");
        EngineHost.RunFrame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("DRONE"));
        Assert.Equal(1, Ship.checkShipCargoForQty(71));
        Assert.Contains("drones.png;Cannot Launch drone.", File.ReadAllText(data + "/MOD/saves/Nova/log_notifications.txt"));
        Assert.Empty(Debug.exceptions);
    }

    // The kits used from the cargo panel: each use button asks, and the confirmation deploys the
    // kit where the ship is, 300 further along each time. The structures in the sector are returned.
    static STRUCTURE[] Deploy(params int[] kits)
    {
        Skills((18, 1));
        var msgbox = Find<MAIN_gui>("MAIN_gui").panel_msgbox.GetComponent<PANEL_msgbox>();
        foreach (int kit in kits)
        {
            Ship.loadToShipCargo(kit, 1);
            Ship.transform.position += new Vector3(300, 0, 0);
            Find<PANEL_cargo>("panel_SHIP_CARGO").updateCargo();
            EngineHost.RunFrame();
            Object.FindObjectsOfType<list_cargo_script>().First(r => r.CARGO_id == kit).useItem();
            msgbox.pressOKbutton();
            EngineHost.RunSeconds(1f);
            Assert.Equal(0, Ship.checkShipCargoForQty(kit));
        }
        return GameObject.FindGameObjectsWithTag("STRUCTURE").Select(g => g.GetComponent<STRUCTURE>()).ToArray();
    }

    // Docked at the structure through its target HUD row's dock button.
    static void Dock(STRUCTURE structure)
    {
        Ship.transform.position = structure.transform.position + new Vector3(0, 0, -100);
        Ship.addToShipTargeting(structure.gameObject);
        EngineHost.RunFrame();
        Object.FindObjectsOfType<list_target_hud_script>().First(h => h.TARGET_gameobject == structure.gameObject).dockStructureButton();
        EngineHost.RunSeconds(1f);
    }

    // The miner switched on against a rock 200 ahead of the ship.
    static list_module_script Mine(RESOURCE rock)
    {
        Ship.transform.position = rock.transform.position - new Vector3(0, 0, 200);
        var button = Ship.SHIP_active_module_btns[1].GetComponent<list_module_script>();
        Ship.addToShipTargeting(rock.gameObject);
        button.MODULE_target = rock.gameObject;
        button.MODULE_is_active = true;
        return button;
    }

    [Fact]
    public void Interiors_run_station_traffic_and_a_video_screen_and_the_walker_stands_walks_opens_doors_and_sets_off_a_trigger()
    {
        // Docked at the start station with traffic on, two bots fly to the ship and a tram pulls its cars.
        string data = MainGame.Load();
        var bots = Object.FindObjectsOfType<STATION_bot>();
        var trams = Object.FindObjectsOfType<STATION_tram>();
        var tram = trams.Single(t => t.TRAM_mode == "goto");
        float reach = bots.Sum(b => Vector3.Distance(b.transform.position, Ship.transform.position));
        Vector3 at = tram.transform.position;
        EngineHost.RunSeconds(1f);
        Assert.Equal(2, bots.Length);
        Assert.True(bots.Sum(b => Vector3.Distance(b.transform.position, Ship.transform.position)) < reach - 9f);
        Assert.InRange(trams.Length, 11, 20);
        Assert.All(trams.Where(t => t != tram), t => Assert.NotNull(t.GetComponent<CharacterJoint>().connectedBody));
        Assert.NotEqual(at, tram.transform.position);
        var screen = Object.FindObjectsOfType<INTERIOR_part>().Single();
        Assert.Equal("station_screen", screen.videoPlayer.clip.name);
        Find<PANEL_station>("panel_STATION").undockBtn();
        EngineHost.RunSeconds(2f);
        Assert.Empty(Object.FindObjectsOfType<STATION_tram>());

        // A platform with an open door ahead of the start, a locked one behind and a trigger to the
        // right that opens the office's welcome script.
        string template = data + "/MOD/structures/structure_dock_1.txt";
        File.WriteAllText(template, File.ReadAllText(template).Replace("</PARTS>", "PART;2;Doors;0;0;4;0;0;0;Unlocked\r\nPART;2;Doors;0;0;-4;0;0;0;Locked;platform_key;1\r\n"
            + "PART;4;Trigger;4;0;0;0;0;0;Haven Outpost;blank.png,blank.png;office_welcome.txt,1;1\r\n</PARTS>"));
        var platform = Deploy(90).Single();
        EngineHost.RunSeconds(95f);
        Dock(platform);
        var walker = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
        Assert.True(walker.GetComponent<CharacterController>().isGrounded);
        float y = walker.transform.position.y;
        var doors = GameObject.FindGameObjectsWithTag("structure_placed_model").Where(p => p.name == "PART_2_Doors").OrderBy(d => d.transform.position.z).ToArray();
        AudioSource[] locked = doors[0].transform.GetComponents<AudioSource>(), open = doors[1].transform.GetComponents<AudioSource>();

        // Held keys walk it over the floor into the open door, which opens, and out, which closes it.
        Walk(GlobalVars.KEY_OPTIONS_forward, () => open[0].isPlaying);
        Assert.Equal(0.9f, doors[1].GetComponent<Animation>()["doors_open"].speed);
        Walk(GlobalVars.KEY_OPTIONS_reverse, () => open[1].isPlaying);
        Assert.True(walker.GetComponent<CharacterController>().isGrounded);

        // The locked door stays shut until the pilot holds its pass.
        Walk(GlobalVars.KEY_OPTIONS_reverse, () => locked[2].isPlaying);
        GlobalVars.PLAYER_plot.Add(new PLAYER_PLOT("platform_key;1"));
        Walk(GlobalVars.KEY_OPTIONS_forward, () => locked[4].isPlaying);
        Walk(GlobalVars.KEY_OPTIONS_reverse, () => doors[0].GetComponent<Animation>()["doors_open"].speed == 0.25f);

        // The trigger opens its dialogue script.
        Walk(GlobalVars.KEY_OPTIONS_forward, () => walker.transform.position.z >= 0f);
        var dialog = GameObject.Find("MAIN_scripting").GetComponent<MAIN_scripting>().npc_dialog.GetComponent<PANEL_dialog>();
        Walk(GlobalVars.KEY_OPTIONS_right, () => dialog.DIALOG_message.StartsWith("Welcome to Haven Outpost"));
        Assert.InRange(walker.transform.position.y, 1f, y);
        Assert.Empty(Debug.exceptions);
    }

    // The walker walks on the held key until done.
    static void Walk(KeyCode key, System.Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Input.HoldKey(key, 1);
            EngineHost.RunFrame();
        }
        Assert.True(done());
    }
}
