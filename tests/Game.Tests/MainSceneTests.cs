using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    static string[] Lines(string data, string file, string kind)
    {
        return File.ReadAllLines(data + "/MOD/saves/Nova/sectors/" + file).Where(l => l.StartsWith(kind + ";")).ToArray();
    }

    [Fact]
    public void A_new_campaign_save_opens_into_its_sector_with_the_objects_of_the_sector_file()
    {
        string data = MainGame.Load();

        Assert.Equal("sector_0.txt", GlobalVars.PLAYER_sector);
        Assert.Equal("/MOD/saves/Nova/ships/ship_data_(excavation_escort_1_startship).txt", MainGame.Ship.SHIP_fullpath_filename);
        var station = Lines(data, "sector_0.txt", "STATION").Single().Split(';');
        Assert.Equal(station[1], GameObject.FindGameObjectsWithTag("STATION").Single().GetComponent<STATION>().STATION_filename);
        var gate = GameObject.FindGameObjectsWithTag("WARPGATE").Single().GetComponent<WARPGATE>();
        Assert.Equal(("sector_1.txt", 1), (gate.WARPGATE_map_filename, gate.WARPGATE_exit_id));
        Assert.Equal(Lines(data, "sector_0.txt", "NPC_SHIP").Length, GameObject.FindGameObjectsWithTag("NPC_SHIP").Length);
        Assert.Equal(Lines(data, "sector_0.txt", "CRATE").Length, GameObject.FindGameObjectsWithTag("CRATE").Length);
        Assert.Contains(GameObject.FindGameObjectsWithTag("RESOURCE"), r => r.GetComponent<RESOURCE>().RESOURCE_value == 500f);
        // The galaxy map holds every sector of the save.
        Assert.Equal(Directory.GetFiles(data + "/MOD/saves/Nova/sectors").Length, Object.FindObjectsOfType<MAP_sector>().Length);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_gate_button_warps_to_the_next_sector_and_a_wormhole_to_a_generated_sector_that_leads_back()
    {
        string data = MainGame.Load();
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        Assert.Equal("sector_1.txt", GlobalVars.PLAYER_sector);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("WARPGATE").Length);

        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").First(g => g.GetComponent<WARPGATE>().WARPGATE_map_filename == "sector_2.txt"));
        Assert.Equal("sector_2.txt", GlobalVars.PLAYER_sector);

        // A wormhole's toll field holds its jumps left minus one.
        string jumps = Lines(data, "sector_2.txt", "WARPGATE").Single(l => l.Contains(";wormhole;")).Split(';')[7];
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").First(g => g.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole"));
        Assert.Equal("sector_3.txt", GlobalVars.PLAYER_sector);
        // loadWormhole has run for the new sector's type; a loot reward is given once, so its file no longer says loot.
        Assert.True(GlobalVars.SECTOR_is_wormhole);
        Assert.Contains(Lines(data, "sector_3.txt", "SECTOR"), l => l == "SECTOR;wormhole_type;ambush" || l == "SECTOR;wormhole_type;null");
        Assert.Equal((int.Parse(jumps) - 1).ToString(), Lines(data, "sector_2.txt", "WARPGATE").Single(l => l.Contains(";wormhole;")).Split(';')[7]);
        Assert.Equal(4, Object.FindObjectsOfType<MAP_sector>().Length);

        // The way back lands at the wormhole, which has no jump left and refuses the next one.
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").Single());
        Assert.Equal("sector_2.txt", GlobalVars.PLAYER_sector);
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").First(g => g.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole"));
        Assert.Equal("sector_2.txt", GlobalVars.PLAYER_sector);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_wormhole_after_a_crate_line_counts_its_first_jump_and_a_resource_after_it_keeps_its_value()
    {
        // As a sector edited in the map editor can hold: a resource and a wormhole after the crate line.
        string data = MainGame.Load(0, d => File.AppendAllText(d + "/MOD/sectors/sector_0.txt", "\r\nRESOURCE;1;-900;100;250;500;450\r\nWARPGATE;2;generate;1;300;0;600;2;wormhole;0.0\r\n"));

        // The jump saves sector_0 twice before it is loaded again, and the file does not grow.
        string sector = data + "/MOD/saves/Nova/sectors/sector_0.txt";
        int lines = File.ReadAllLines(sector).Length;
        MainGame.Warp(GameObject.FindGameObjectsWithTag("WARPGATE").First(g => g.GetComponent<WARPGATE>().WARPGATE_type == "Wormhole"));
        Assert.True(GlobalVars.SECTOR_is_wormhole);
        // The toll field holds one jump less, and the targeted wormhole is tagged scanned once.
        Assert.Equal("WARPGATE;2;generate;1;300;0;600;1;wormhole;0.0;prescan", Lines(data, "sector_0.txt", "WARPGATE").Single(l => l.Contains(";wormhole;")));
        Assert.Contains(Lines(data, "sector_0.txt", "RESOURCE"), l => l.StartsWith("RESOURCE;1;-900;100;250;") && l.EndsWith(";450"));
        Assert.Single(Lines(data, "sector_0.txt", "CRATE"));
        Assert.Equal(lines, File.ReadAllLines(sector).Length);
        Assert.Empty(Debug.exceptions);
    }
}
