/*
 * Drives the sandbox setup scene. Each test boots to the title, presses the sandbox button and
 * waits out the preload. The tests check the lists the scene reads from the data folder. They
 * check that every setting's arrows stop at its slider's bounds, with the groups and settings
 * found by reflection. They check that a three-sector galaxy is written as a consistent save, with
 * two-way gates, and that main loads it. They also check that in game mode 1 the ship can warp
 * through a wormhole. Debug.exceptions must stay empty throughout.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NewSandboxTests
{
    // The title's sandbox button loads new_sandbox; its preloadAssets takes four quarter seconds.
    static MAIN_new_sandbox Sandbox(string data)
    {
        Scenes.Boot(data);
        // Seven seconds of frames give the title its load and setup time before the button is
        // pressed.
        EngineHost.RunSeconds(7f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderSandbox();
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != "new_sandbox"; i++) EngineHost.RunFrame();
        // Four quarter seconds make one second of preload; the extra half second is margin.
        EngineHost.RunSeconds(1.5f);
        return GameObject.Find("MAIN_new_sandbox").GetComponent<MAIN_new_sandbox>();
    }

    [Fact]
    public void Sandbox_setup_opens_with_the_game_modes_station_types_portraits_factions_professions_and_entertainment()
    {
        var sandbox = Sandbox(TestData.Copy());
        // loadedScenes records every scene load in order, so the list shows that no other scene
        // was loaded.
        Assert.Equal(new[] { "boot", "title", "new_sandbox" }, EngineHost.loadedScenes);
        Assert.Equal("Freeplay", sandbox.VALUE_pilot_gamemode.text);
        Assert.StartsWith("Freeplay:", sandbox.VALUE_pilot_gamemode_desc.text);
        Assert.Equal(new[] { "Mining", "Trade" }, sandbox.LIST_station_types);
        // Each list is sorted on its own and the results are joined. Folder order therefore does
        // not matter, but each file must sit in the right gender's list.
        Assert.Equal(new[] { "female_0.png", "female_1.png", "male_0.png", "male_1.png", "accessory_0.png", "accessory_1.png" },
            new[] { sandbox.LIST_female_heads, sandbox.LIST_male_heads, sandbox.LIST_accessory_heads }.SelectMany(l => l.OrderBy(f => f)));
        Assert.Equal(3, sandbox.LIST_factions_data.Count);
        Assert.Equal(3, sandbox.LIST_professions_data.Count); // the hidden profession is left out
        Assert.Equal(5, sandbox.LIST_entertainment_data.Count);
        Assert.Equal("Alpha", sandbox.VALUE_pilot_faction.text);
        Assert.Equal("Miner", sandbox.VALUE_pilot_profession.text);
        Assert.NotNull(sandbox.RIMAGE_pilot_face.texture);
        Assert.Empty(Debug.exceptions);
    }

    // Every arrow of every group pressed past its end: each stored setting stops at its slider's bound.
    [Fact]
    public void Each_setting_steps_up_and_down_and_stays_within_its_slider_bounds()
    {
        var sandbox = Sandbox(TestData.Copy());
        // Every public Slider field is taken as a setting. A slider without a matching SANDBOX_
        // field would make GetField return null and the test throw.
        var settings = typeof(MAIN_new_sandbox).GetFields().Where(f => f.FieldType == typeof(Slider)).ToArray();
        // There are fourteen update…Options methods. Adding or renaming one changes this count.
        var groups = typeof(MAIN_new_sandbox).GetMethods().Where(m => m.Name.StartsWith("update") && m.Name.EndsWith("Options")).ToArray();
        Assert.Equal(14, groups.Length);
        foreach (string way in new[] { "up", "down" })
        {
            foreach (var group in groups)
                for (int n = 1; n <= 10; n++)
                    for (int press = 0; press < 1000; press++)
                        group.Invoke(sandbox, new object[] { n + "_" + way });
            foreach (var field in settings)
            {
                var slider = (Slider)field.GetValue(sandbox);
                object stored = typeof(MAIN_new_sandbox).GetField(field.Name.Replace("SLIDER_", "SANDBOX_")).GetValue(sandbox);
                // Convert.ToSingle lets int and float settings be compared alike. The 0.001
                // tolerance absorbs float rounding.
                Assert.True(Math.Abs(Convert.ToSingle(stored) - (way == "up" ? slider.maxValue : slider.minValue)) < 0.001f, field.Name + " " + way + " " + stored);
            }
            Assert.Equal(way == "up" ? "Random" : "Default", sandbox.VALUE_galaxy_sector_layout.text);
            Assert.Equal(way == "up" ? "Very Frequent" : "Never", sandbox.VALUE_events_economic.text);
            Assert.Equal(way == "up" ? "Peaceful Universe" : "Freeplay", sandbox.VALUE_pilot_gamemode.text);
        }
        // These labels are read after the down pass, so they show the lowest settings: three
        // sectors and full security.
        Assert.Equal("3 Sectors", sandbox.VALUE_galaxy_number_of_sectors.text);
        Assert.Equal("100% Safe", sandbox.VALUE_galaxy_sector_security.text);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Generating_a_small_galaxy_writes_the_save_sectors_stations_and_gates_and_opens_main()
    {
        string data = TestData.Copy(), save = data + "/MOD/saves/nova/";
        var sandbox = Sandbox(data);
        // Fifty presses of code 1 down bring the sector count to its minimum of 3, as the options
        // file shows below.
        for (int press = 0; press < 50; press++) sandbox.updateGalaxyOptions("1_down");
        Directory.CreateDirectory(data + "/MOD/saves/vega"); // a taken name is refused
        sandbox.VALUE_pilot_name.text = "vega";
        // The name field is edited directly. The empty code is expected to make the scene take up
        // the new name.
        sandbox.updatePilotOptions("");
        sandbox.generateNewGalaxy();
        EngineHost.RunSeconds(1f);
        Assert.Equal("ERROR: Duplicate pilot name.", sandbox.error_pilot_name.text);
        Assert.Empty(Directory.GetFileSystemEntries(data + "/MOD/saves/vega"));
        sandbox.VALUE_pilot_name.text = "nova";
        sandbox.updatePilotOptions("");
        sandbox.generateNewGalaxy();
        // Exceptions are checked before each frame, so generation stops at the first failure
        // instead of running on for up to 5000 frames.
        for (int i = 0; i < 5000 && EngineHost.loadedScenes.Last() != "main"; i++)
        {
            Assert.Empty(Debug.exceptions);
            EngineHost.RunFrame();
        }
        Assert.Equal("main", EngineHost.loadedScenes.Last());
        Assert.Equal("nova", GameObject.Find("MAIN_title").GetComponent<MAIN_title>().PILOT_LOAD_NAME);

        string player = File.ReadAllText(save + "player_data.txt");
        Assert.Contains("PLAYER;name;nova", player);
        Assert.Contains("PLAYER;isdocked;False", player);
        Assert.Contains("SHIP;/MOD/saves/nova/ships/ship_data_(excavation_escort_1_startship).txt;True;False;", player);
        Assert.Contains("SKILL;4;1;0;0", player);
        Assert.True(File.Exists(save + "ships/ship_data_(excavation_escort_1_startship).txt"));
        Assert.Contains("FACTION;1;1;Alpha;5.0;", File.ReadAllText(save + "factions/factions_database.txt"));
        var options = File.ReadAllLines(save + "player_options.txt");
        // Each SANDBOX_ field of the scene must be written to the options file as a name;value
        // line.
        foreach (var f in typeof(MAIN_new_sandbox).GetFields().Where(f => f.Name.StartsWith("SANDBOX_")))
            Assert.Contains(options, l => l.StartsWith(f.Name + ";"));
        Assert.Contains("SANDBOX_galaxy_number_of_sectors;3", options);

        var sectors = Directory.GetFiles(save + "sectors").Select(Path.GetFileName).OrderBy(f => f).ToArray();
        Assert.Equal(new[] { "sector_0.txt", "sector_1.txt", "sector_2.txt" }, sectors);
        var stations = Directory.GetFiles(save + "stations").Select(Path.GetFileName).ToArray();
        Assert.Contains("sector_0_station_0.txt", stations);
        foreach (string station in stations)
            Assert.Contains("STATION;" + station + ";", File.ReadAllText(save + "sectors/sector_" + station.Split('_')[1] + ".txt"));
        int gates = 0;
        foreach (string sector in sectors)
            foreach (var gate in File.ReadAllLines(save + "sectors/" + sector).Select(l => l.Split(';')).Where(l => l[0] == "WARPGATE"))
            {
                gates++;
                // Field 1 is the gate's id, field 2 its target sector file and field 3 the id of
                // the gate there. A gate WARPGATE;1;sector_1.txt;2 must therefore be answered in
                // sector_1.txt by WARPGATE;2;sector_0.txt;1;, which gives the count of two per
                // link.
                Assert.Contains(gate[2], sectors);
                Assert.Contains(File.ReadAllLines(save + "sectors/" + gate[2]), l => l.StartsWith("WARPGATE;" + gate[3] + ";" + sector + ";" + gate[1] + ";"));
            }
        Assert.Equal(4, gates); // each sector but the root links back to its parent
        string start = File.ReadAllText(save + "stations/sector_0_station_0.txt");
        foreach (string block in new[] { "<MARKET>", "<SKILLS>", "<HANGAR>", "<MERC>", "<ENTERTAINMENT>", "<OFFICE>", "<STORAGE>", "SERVICES;admin;True" })
            Assert.Contains(block, start);

        // The start station holds seven tutorial office lines.
        Assert.Equal(7, File.ReadAllLines(save + "stations/sector_0_station_0.txt").Count(l => l.StartsWith("OFFICE;(Tutorial Office)")));

        // main loads the pilot into its start sector, with that sector's stations built.
        EngineHost.RunSeconds(3f);
        // The stations built in the scene are exactly those that sector_0.txt lists.
        Assert.Equal(File.ReadAllLines(save + "sectors/sector_0.txt").Where(l => l.StartsWith("STATION;")).Select(l => l.Split(';')[1]).OrderBy(f => f),
            GameObject.FindGameObjectsWithTag("STATION").Select(g => g.GetComponent<STATION>().STATION_filename).OrderBy(f => f));
        Assert.Equal(3, GlobalVars.SANDBOX_galaxy_number_of_sectors);
        // The global station total is one less than the number of station files.
        Assert.Equal(stations.Length - 1, GlobalVars.GAME_total_stations);
        // The first three sector entries follow the file names' order.
        Assert.Equal(sectors, GlobalDatabase.SECITEMS.Take(3).Select(s => s.SECfilename));
        Assert.Equal(gates, GlobalDatabase.SECITEMS.Take(3).Sum(s => s.SECgates));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void In_game_mode_1_the_gate_button_takes_the_ship_through_a_wormhole_of_the_start_sector()
    {
        string data = TestData.Copy();
        var sandbox = Sandbox(data);
        for (int press = 0; press < 50; press++) sandbox.updateGalaxyOptions("1_down");
        // One step up of pilot option 6 sets game mode 1, which the assertion after the reload
        // confirms.
        sandbox.updatePilotOptions("6_up");
        sandbox.VALUE_pilot_name.text = "nova";
        sandbox.updatePilotOptions("");
        sandbox.generateNewGalaxy();
        for (int i = 0; i < 5000 && EngineHost.loadedScenes.Last() != "main"; i++) EngineHost.RunFrame();
        // A wormhole in the start sector, as the world event WORMHOLE_GENERATE writes it.
        File.AppendAllText(data + "/MOD/saves/nova/sectors/sector_0.txt", "WARPGATE;9;generate;1;300;0;600;3;wormhole;0.0\r\n\r\n");
        // The gate is added after main has loaded. The three seconds let main load the sector, and
        // the appended line, into the scene.
        EngineHost.RunSeconds(3f);
        Assert.Equal(1, GlobalVars.SANDBOX_pilot_gamemode);

        // Single requires exactly one wormhole among the sector's gates.
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single(g => g.GetComponent<WARPGATE>().WARPGATE_is_wormhole));
        // The warp lands in sector_3.txt, which is not one of the three generated sector files.
        Assert.Equal("sector_3.txt", GlobalVars.PLAYER_sector);
        Assert.True(GlobalVars.SECTOR_is_wormhole);
        Assert.Empty(Debug.exceptions);
    }
}
