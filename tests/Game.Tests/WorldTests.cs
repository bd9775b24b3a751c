using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class WorldTests
{
    readonly ITestOutputHelper o;
    public WorldTests(ITestOutputHelper o) { this.o = o; }

    void Dump()
    {
        foreach (var e in Debug.exceptions) o.WriteLine(e.ToString());
        foreach (var l in Debug.lines.Where(l => !l.StartsWith("Loading"))) o.WriteLine(l);
    }

    static string Undocked()
    {
        string data = MainGame.Load();
        foreach (var e in Debug.exceptions) System.Console.WriteLine(e);
        System.Console.WriteLine(string.Join("\n", Debug.lines.Take(60)));
        GameObject.Find("panel_STATION").GetComponent<PANEL_station>().undockBtn();
        EngineHost.RunSeconds(2f);
        return data;
    }

    [Fact]
    public void Fly()
    {
        Undocked();
        var s = MainGame.Ship;
        o.WriteLine("docked " + GlobalVars.PLAYER_isdocked + " pos " + s.transform.position + " thrust " + s.SHIP_max_active_thrust + " energy " + s.SHIP_energy + "/" + s.SHIP_max_energy + " shield " + s.SHIP_shield + "/" + s.SHIP_max_shield + " rech " + s.SHIP_recharge + " " + s.SHIP_shield_recharge);
        Input.HoldKey(GlobalVars.KEY_OPTIONS_forward, 100);
        EngineHost.RunSeconds(2f);
        o.WriteLine("W: thrust " + s.SHIP_thrust + " vel " + s.SHIP_rigidbody.velocity + " pos " + s.transform.position + " energy " + s.SHIP_energy);
        Input.HoldKey(GlobalVars.KEY_OPTIONS_right, 50);
        EngineHost.RunSeconds(1f);
        o.WriteLine("D: rot " + s.transform.eulerAngles);
        Input.HoldKey(GlobalVars.KEY_OPTIONS_lshift, 50);
        EngineHost.RunSeconds(0.5f);
        o.WriteLine("shift: ab " + s.SHIP_is_afterburner + " thrust " + s.SHIP_thrust + " energy " + s.SHIP_energy);
        var gui = GameObject.Find("MAIN_gui").GetComponent<MAIN_gui>();
        gui.allModulesOn();
        EngineHost.RunFrame();
        o.WriteLine("on: " + string.Join(",", Object.FindObjectsOfType<list_module_script>().Select(m => m.MODULE_name + "=" + m.MODULE_is_active)));
        gui.allModulesTarget();
        gui.allModulesOff();
        EngineHost.RunFrame();
        o.WriteLine("off: " + string.Join(",", Object.FindObjectsOfType<list_module_script>().Select(m => m.MODULE_name + "=" + m.MODULE_is_active)));
        Dump();
    }

    static GameObject Fit(int module_id, int slot)
    {
        var s = MainGame.Ship;
        s.removeModuleFromShip("Active Module", slot);
        s.addModuleToShip(module_id, slot, false, "", 0, "", 0);
        EngineHost.RunFrame();
        return s.SHIP_active_modules[slot];
    }

    [Fact]
    public void Fight()
    {
        Undocked();
        var s = MainGame.Ship;
        s.transform.position = new Vector3(0, 0, -300);
        GlobalVars.SANDBOX_ship_critical_chance = 0;
        foreach (int id in new[] { 1, 2, 3, 10, 14, 15, 16 }) GlobalVars.PLAYER_skills.Add(new PLAYER_SKILL(id, 2, 0, 0));
        GameObject.Find("panel_SHIP_PILOT").GetComponent<PANEL_pilot>().updateSkillBuffs();
        var npc = GameObject.FindGameObjectsWithTag("NPC_SHIP").First().GetComponent<NPC_SHIP>();
        npc.transform.position = new Vector3(0, 0, -100);
        foreach (var g in GameObject.FindGameObjectsWithTag("NPC_SHIP")) o.WriteLine("npc " + g.name + " rb " + (g.GetComponent<Rigidbody>() != null) + " " + g.transform.position);
        s.loadToShipCargo(81, 10); s.loadToShipCargo(82, 5);
        s.addToShipTargeting(npc.gameObject);
        GameObject.Find("MAIN_gui").GetComponent<MAIN_gui>().toggleSHIPfriendlyfire();
        foreach (int id in new[] { 100, 104, 105, 103, 106, 107, 108, 109, 112 })
        {
            var m = Fit(id, 2);
            var btn = s.SHIP_active_module_btns[2].GetComponent<list_module_script>();
            btn.MODULE_is_active = true; btn.MODULE_target = npc.gameObject;
            if (id == 100 || id == 103 || id == 106) btn.reloadAmmo();
            float e = s.SHIP_energy, sh = npc.SHIP_shield;
            EngineHost.RunSeconds(10f);
            var g = id == 100 ? m.GetComponent<script_module_gun>() : null;
            var b = id == 105 ? m.GetComponent<script_module_beam>() : null;
            if (b != null) { o.WriteLine("locked " + b.MODULE_is_locked_on + " dist " + Vector3.Distance(s.transform.position, npc.transform.position)); b.fireTurret(); o.WriteLine("after fire stat " + GlobalVars.PLAYER_stats[3].STATpoints + " ff " + s.SHIP_friendly_fire + " mt " + b.MODULE_target?.tag + " ship " + b.MODULE_parent_ship.tag); }
            if (b != null) o.WriteLine("beam timer " + b.fire_timer + "/" + b.MODULE_cycle_rate + " lock " + b.MODULE_lockon_angle + " target " + b.MODULE_target + " act " + b.MODULE_is_active + " range " + b.MODULE_maxrange + " energy " + b.MODULE_energy_use);
            if (g != null) o.WriteLine("gun timer " + g.fire_timer + "/" + g.MODULE_cycle_rate + " lock " + g.MODULE_lockon_angle + " ammo " + g.MODULE_loaded_ammo_item?.DBname + " elev " + g.elevator.position + " " + g.elevator.forward + " range " + g.MODULE_maxrange);
            o.WriteLine("exc " + Debug.exceptions.Count + " stats " + string.Join(",", new[] { 1, 2, 3, 4, 5, 41 }.Select(i => GlobalVars.PLAYER_stats[i].STATpoints)) + " life " + btn.MODULE_life);
            o.WriteLine(id + " " + btn.MODULE_name + " active " + btn.MODULE_is_active + " energy " + e + "->" + s.SHIP_energy + " npc shield " + sh + "->" + npc.SHIP_shield + " ammo objs " + GameObject.FindGameObjectsWithTag("AMMO").Length + " shield " + s.SHIP_shield + " cloak " + s.CLOAKTIMER + " web " + npc.ECMTIMER_web);
        }
        Dump();
    }
}
