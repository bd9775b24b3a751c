// The scene table: for each scene, the root objects that the game's code finds by name or tag,
// carrying their components, controller first. Nothing for layout or art: every Inspector reference
// left unset is a blank placeholder that the host makes when the object wakes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    // Scene 0 is the boot scene: the game never loads it by name.
    public const string BootScene = "boot";

    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        [BootScene] = () =>
        {
            var launcher = Root("MAIN_launcher").AddComponent<MAIN_launcher>();
            launcher.sponsor_logo = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                launcher.sponsor_logo[i] = new GameObject("sponsor_logo" + i);
                launcher.sponsor_logo[i].SetActive(false);
            }
        },
        ["title"] = TitleScene.Build,
        ["new_campaign"] = NewCampaignScene.Build,
        ["new_sandbox"] = NewSandboxScene.Build,
        ["main"] = MainScene.Build,
        ["modtools"] = ModtoolsScene.Build,
    };

    public static GameObject Root(string name, string tag = "Untagged")
    {
        return new GameObject(name) { tag = tag };
    }

    // A root object of the scene carrying the components named, controller first.
    public static GameObject Add(string name, params Type[] components)
    {
        var go = Root(name);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static bool Build(string scene)
    {
        if (!table.TryGetValue(scene, out var build)) return false;
        build();
        return true;
    }

    static Dictionary<FieldInfo, object> fresh;

    // A fresh start of the player on a data folder: the host is reset and the boot scene loads.
    public static void Boot(string dataPath)
    {
        EngineHost.Reset();
        // The game's static numbers, flags and texts are as a new process has them.
        fresh ??= typeof(GlobalVars).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
            .ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in fresh) pair.Key.SetValue(null, pair.Value);
        Application.dataPath = Path.GetFullPath(dataPath);
        EngineHost.sceneBuilder = Build;
        Prefabs.Register();
        EngineHost.StartScene(BootScene);
    }
}
