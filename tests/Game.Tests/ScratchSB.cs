using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
public class ScratchSB
{
    [Fact]
    public void Dump()
    {
        string data = TestData.Copy();
        Scenes.Boot(data);
        EngineHost.RunSeconds(7f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderSandbox();
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != "new_sandbox"; i++) EngineHost.RunFrame();
        EngineHost.RunSeconds(1.5f);
        var sb = GameObject.Find("MAIN_new_sandbox").GetComponent<MAIN_new_sandbox>();
        for (int press = 0; press < 50; press++) sb.updateGalaxyOptions("1_down");
        sb.VALUE_pilot_name.text = "nova";
        sb.generateNewGalaxy();
        int f = 0;
        for (; f < 5000 && EngineHost.loadedScenes.Last() != "main"; f++) EngineHost.RunFrame();
        EngineHost.RunSeconds(5f);
        Debug.exceptions.Clear();
        GlobalVars.GAME_savegame_folder = "nova";
        var gen = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>();
        string res = "";
        foreach (var m in new[]{"loadPlayerOptions","loadGalaxyStations","loadGalaxyMap"})
            try { typeof(MAIN_generator).GetMethod(m).Invoke(gen, null); res += m + " ok\n"; } catch (System.Exception e) { res += m + " " + e.InnerException + "\n"; }
        try { gen.loadMap("sector_0.txt", 0); res += "loadMap started\n"; } catch (System.Exception e) { res += "loadMap " + e + "\n"; }
        EngineHost.RunSeconds(2f);
        res += string.Join("\n", Debug.exceptions);
        File.WriteAllText("/tmp/sb_loaders.txt", res);
        File.WriteAllText("/tmp/sb_dump.txt", "frames " + f + "\n" + string.Join("\n", Debug.lines) + "\nEXC\n" + string.Join("\n", Debug.exceptions));
        foreach (var d in new[]{"sectors","stations"}) foreach (var x in Directory.GetFiles(data + "/MOD/saves/nova/" + d)) File.Copy(x, "/tmp/sb_" + Path.GetFileName(x), true);
        File.Copy(data + "/MOD/saves/nova/player_options.txt", "/tmp/sb_player_options.txt", true);
    }
}
