// The prefabs: what their Inspectors hold that the code needs, namely the arrays it indexes (sized as
// the prefab would hold them; the host fills their slots with blank placeholders) and the physics
// parts a placeholder does not gain. Nothing for art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Prefabs
{
    static readonly Dictionary<Type, Action<Component>> arrays = new Dictionary<Type, Action<Component>>
    {
        [typeof(SHIP)] = c => { var s = (SHIP)c; s.SHIP_materials = new Material[2]; s.SHIP_fx = new GameObject[4]; },
        [typeof(STAR)] = c => ((STAR)c).STAR_colors = new Color[5],
        [typeof(WARPGATE)] = c => ((WARPGATE)c).WARPGATE_materials = new Material[2],
        [typeof(STATION)] = c =>
        {
            var s = (STATION)c;
            s.STATION_materials = new Material[2];
            // One model for each value 0..9 that a station seed's model field takes.
            s.STATION_main_models = Enumerable.Range(0, 10).Select(i => Make("station_model_" + i, "Untagged", typeof(MeshCollider))).ToArray();
        },
        [typeof(NPC_SHIP)] = c =>
        {
            var s = (NPC_SHIP)c;
            s.SHIP_material = new Material[2];
            s.SHIP_fx = new GameObject[4];
            // The fleet's slots (leader's right, up and behind, times the fleet spacing): a line
            // abreast, a vee, a wall of rows and a ring.
            s.formation_broad = Slots(i => new Vector3(Side(i), 0, 0));
            s.formation_delta = Slots(i => new Vector3(Side(i), 0, Math.Abs(Side(i))));
            s.formation_wall = Slots(i => new Vector3(Side(i % 4), i / 4, 0));
            s.formation_capital = Slots(i => new Vector3(2 * Mathf.Cos(i * 0.314f), 0, 2 * Mathf.Sin(i * 0.314f)));
        },
        [typeof(STRUCTURE)] = c =>
        {
            var s = (STRUCTURE)c;
            s.STRUCTURE_materials = new Material[3];
            s.STRUCTURE_models = new GameObject[12];
            // The models are the structure's children, merged into its own mesh.
            for (int i = 0; i < 12; i++)
            {
                s.STRUCTURE_models[i] = Make("structure_model_" + i, "Untagged", typeof(MeshFilter));
                s.STRUCTURE_models[i].transform.SetParent(c.transform);
            }
        },
        [typeof(DRONE)] = c => { var s = (DRONE)c; s.DRONE_materials = new Material[2]; s.DRONE_fx = new GameObject[4]; },
        [typeof(STATION_INTERIOR)] = c => ((STATION_INTERIOR)c).STATION_structures = new GameObject[10],
        [typeof(STATION_bot)] = c => ((STATION_bot)c).BOT_work_effects = new ParticleSystem[1],
        // A tram car carries its head lamps, its blinking light and its trail.
        [typeof(STATION_tram)] = c =>
        {
            var t = (STATION_tram)c;
            t.TRAM_head = Part(c.transform, "head").gameObject;
            t.TRAM_light_blinker = Part(c.transform, "light_blinker").gameObject;
            t.TRAM_trail = Part(c.transform, "trail").gameObject.AddComponent<TrailRenderer>();
        },
        [typeof(meshCombineTurrets)] = c => ((meshCombineTurrets)c).TURRET_material = new Material[2],
        [typeof(list_tactical_hud)] = c => ((list_tactical_hud)c).icons = new GameObject[20],
        [typeof(list_prescan_script)] = c => ((list_prescan_script)c).icons = new Sprite[3],
        // A galaxy map label's warp-drive box is hidden until its sector is picked.
        [typeof(list_galaxy_map_item)] = c => { var m = (list_galaxy_map_item)c; m.warp_drive = Make("warp_drive", "Untagged"); m.warp_drive.SetActive(false); },
        [typeof(list_player_skill_script)] = c => ((list_player_skill_script)c).img_meter = new Sprite[11],
    };

    static Vector3[] Slots(Func<int, Vector3> slot) { return Enumerable.Range(0, 20).Select(slot).ToArray(); }
    static float Side(int i) { return (i / 2 + 1) * (i % 2 == 0 ? 1 : -1); }

    // The module prefabs, by the prefab id the items database gives each module.
    public static readonly Type[] modules =
    {
        typeof(script_module_gun), typeof(script_module_miner), typeof(script_module_salvager), typeof(script_module_launcher),
        typeof(script_module_laser), typeof(script_module_beam), typeof(script_module_torpedo), typeof(script_module_shield),
        typeof(script_module_ecm), typeof(script_module_cloak), typeof(script_module_spotlight), typeof(script_module_passive),
        typeof(script_module_tractor), typeof(script_module_scanner),
    };

    // The projectiles, by the projectile id the items database gives (a module's field 11, a
    // missile's prefab id): the script, and the child that holds the collider if not itself.
    static readonly (Type script, string collider)[] ammo =
    {
        (typeof(script_ammo_a), null), (typeof(script_miner_a), "invisible bullet"), (typeof(script_salvager_a), "invisible bullet"),
        (typeof(script_missile_a), null), (typeof(script_laser_a), "col"), (typeof(script_beam_a), "invisible bullet"),
        (typeof(script_torpedo_a), null), (typeof(script_tractor_a), "invisible bullet"),
    };

    public static void Projectiles(GameObject[] slots)
    {
        for (int i = 0; i < ammo.Length; i++)
        {
            slots[i] = Make("ammo_" + i, "AMMO", ammo[i].script, typeof(Rigidbody));
            if (ammo[i].collider == null) slots[i].AddComponent<BoxCollider>();
            else Make(ammo[i].collider, "AMMO", typeof(BoxCollider)).transform.SetParent(slots[i].transform);
        }
        // A torpedo steers and fuses only below its top speed.
        slots[6].GetComponent<script_torpedo_a>().TORPEDO_max_speed = 1000;
        // A missile's drag damps its sideways wobble, so its pull keeps it on the target.
        slots[3].GetComponent<Rigidbody>().drag = 1;
    }

    public static void Register()
    {
        EngineHost.prefabSetup.Clear();
        foreach (var pair in arrays) EngineHost.prefabSetup[pair.Key] = pair.Value;
        // Every module but the passive one has one blast effect and its turret parts.
        foreach (var t in modules)
        {
            var fx = t.GetField("blast_fx");
            EngineHost.prefabSetup[t] = c => { fx?.SetValue(c, new ParticleSystem[1]); Turret(c); };
        }
    }

    // A turret's rotator turns on the module and carries the elevator, the barrel, which holds the
    // muzzle light and the tubes (a launcher has up to 8, side by side).
    static void Turret(Component c)
    {
        var t = c.GetType();
        if (t.GetField("elevator") == null) return;
        var rotator = Part(c.transform, "rotator");
        var elevator = Part(rotator, "elevator");
        t.GetField("rotator").SetValue(c, rotator);
        t.GetField("elevator").SetValue(c, elevator);
        t.GetField("light_fx")?.SetValue(c, Part(elevator, "light_fx").gameObject.AddComponent<Light>());
        foreach (string tube in new[] { "missile_tube", "torpedo_tube" }) t.GetField(tube)?.SetValue(c, Part(elevator, tube));
        if (c is script_module_launcher l)
        {
            l.launcher_tubes = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                l.launcher_tubes[i] = Part(elevator, "tube_" + i).gameObject;
                l.launcher_tubes[i].transform.localPosition = new Vector3(1.5f * i - 5.25f, 0, 0);
            }
        }
    }

    static Transform Part(Transform parent, string name)
    {
        var part = Make(name, "Untagged").transform;
        part.SetParent(parent);
        return part;
    }

    // A prefab asset: a placeholder holding the scripts and parts named, with the given tag.
    public static GameObject Make(string name, string tag, params Type[] components)
    {
        var go = (GameObject)EngineHost.Placeholder(typeof(GameObject), name);
        go.tag = tag;
        foreach (var t in components) go.AddComponent(t);
        return go;
    }
}
