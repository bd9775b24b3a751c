// The prefabs: what their Inspectors hold that the code needs, namely the arrays it indexes (sized as
// the prefab would hold them; the host fills their slots with blank placeholders) and the physics
// parts a placeholder does not gain. Nothing for art.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Prefabs
{
    static readonly Dictionary<Type, Action<Component>> arrays = new Dictionary<Type, Action<Component>>
    {
        [typeof(SHIP)] = c => { var s = (SHIP)c; s.SHIP_materials = new Material[1]; s.SHIP_fx = new GameObject[4]; },
        [typeof(STAR)] = c => ((STAR)c).STAR_colors = new Color[5],
        [typeof(STATION)] = c =>
        {
            var s = (STATION)c;
            s.STATION_materials = new Material[2];
            s.STATION_main_models = new[] { Make("station_model_0", "Untagged", typeof(MeshCollider)), Make("station_model_1", "Untagged", typeof(MeshCollider)) };
        },
        [typeof(NPC_SHIP)] = c =>
        {
            var s = (NPC_SHIP)c;
            s.SHIP_material = new Material[2];
            s.SHIP_fx = new GameObject[4];
            s.formation_broad = s.formation_delta = s.formation_wall = s.formation_capital = new Vector3[20];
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
        [typeof(meshCombineTurrets)] = c => ((meshCombineTurrets)c).TURRET_material = new Material[2],
    };

    // The module prefabs, by the prefab id the items database gives each module.
    public static readonly Type[] modules =
    {
        typeof(script_module_gun), typeof(script_module_miner), typeof(script_module_salvager), typeof(script_module_launcher),
        typeof(script_module_laser), typeof(script_module_beam), typeof(script_module_torpedo), typeof(script_module_shield),
        typeof(script_module_ecm), typeof(script_module_cloak), typeof(script_module_spotlight), typeof(script_module_passive),
        typeof(script_module_tractor), typeof(script_module_scanner),
    };

    public static void Register()
    {
        EngineHost.prefabSetup.Clear();
        foreach (var pair in arrays) EngineHost.prefabSetup[pair.Key] = pair.Value;
        // Every module but the passive one has one blast effect; a launcher has up to 8 tubes.
        foreach (var t in modules)
        {
            var fx = t.GetField("blast_fx");
            if (fx != null) EngineHost.prefabSetup[t] = c => fx.SetValue(c, new ParticleSystem[1]);
        }
        EngineHost.prefabSetup[typeof(script_module_launcher)] = c => { var l = (script_module_launcher)c; l.blast_fx = new ParticleSystem[1]; l.launcher_tubes = new GameObject[8]; };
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
