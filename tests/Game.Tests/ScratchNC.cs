using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ScratchNC
{
    readonly ITestOutputHelper o; public ScratchNC(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Run()
    {
        string data = TestData.Copy();
        Scenes.Boot(data);
        EngineHost.StartScene("title");
        EngineHost.RunSeconds(4f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderCampaign();
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != "new_campaign"; i++) EngineHost.RunFrame();
        EngineHost.RunFrame();
        var nc = GameObject.Find("MAIN_new_campaign").GetComponent<MAIN_new_campaign>();
        var cam = GameObject.Find("camera_new_campaign").GetComponent<camera_new_campaign>();
        nc.skip(); cam.openPilotNamePanel(); nc.new_campaign_pilot_name.text = "Nova"; nc.continueToFace(); cam.openPilotFacePanel();
        cam.openPilotFactionPanel(); nc.openNewPilotProfession(); cam.openConsolePanel();
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != "main"; i++) EngineHost.RunFrame();
        o.WriteLine("frames " + EngineHost.frameCount + " scenes " + string.Join(",", EngineHost.loadedScenes));
        EngineHost.RunSeconds(3f);
        Debug.exceptions.Clear();
        var gen = GameObject.Find("MAIN_generator").GetComponent<MAIN_generator>();
        GlobalVars.GAME_savegame_folder = "Nova";
        void T(string n, System.Action a) { try { a(); o.WriteLine("ok " + n); } catch (System.Exception e) { o.WriteLine("FAIL " + n + " " + e); } }
        T("options", gen.loadPlayerOptions);
        T("stations", gen.loadGalaxyStations);
        T("map", gen.loadGalaxyMap);
        o.WriteLine("stations " + GlobalDatabase.STAITEMS.Count(x => x != null) + " sectors " + GlobalDatabase.SECITEMS.Count(x => x != null) + " gates0 " + GlobalDatabase.SECITEMS[0].SECwarpgates + " fac " + GlobalVars.PLAYER_factions.Count);
        foreach (var s in new[]{"sector_0.txt","sector_1.txt","sector_2.txt"}) {
            T(s, () => gen.loadMap(s, 0));
            EngineHost.RunSeconds(2f);
            o.WriteLine(s + " stations " + GameObject.FindGameObjectsWithTag("STATION").Length + " gates " + GameObject.FindGameObjectsWithTag("WARPGATE").Length + " npc " + GameObject.FindGameObjectsWithTag("NPC_SHIP").Length + " res " + GameObject.FindGameObjectsWithTag("RESOURCE").Length + " crate " + GameObject.FindGameObjectsWithTag("CRATE").Length + " struct " + GameObject.FindGameObjectsWithTag("STRUCTURE").Length);
        }
        foreach (var l in Debug.lines.Where(l => !l.Contains("updatePbar")).Take(60)) o.WriteLine(l);
        foreach (var e in Debug.exceptions.Where(e => !e.ToString().Contains("updatePbar")).Take(15)) o.WriteLine("EXC " + e);
        o.WriteLine("sector " + GlobalVars.PLAYER_sector + " stations " + GameObject.FindGameObjectsWithTag("STATION").Length + " gates " + GameObject.FindGameObjectsWithTag("WARPGATE").Length);
    }
}
