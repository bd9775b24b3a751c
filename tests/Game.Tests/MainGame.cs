using System.Linq;
using UnityEngine;

// A pilot made by the new-campaign job and loaded into the main scene, as the start would run it.
public static class MainGame
{
    // The pilot takes the profession the profession panel's scroll button picks (0, the first, unless asked);
    // edit, if given, changes the copy of data/ before the game starts.
    public static string Load(int profession = 0, System.Action<string> edit = null)
    {
        string data = TestData.Copy();
        if (edit != null) edit(data);
        Scenes.Boot(data);
        EngineHost.StartScene("title");
        EngineHost.RunSeconds(4f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderCampaign();
        RunUntilLoaded("new_campaign");
        EngineHost.RunFrame();
        var campaign = GameObject.Find("MAIN_new_campaign").GetComponent<MAIN_new_campaign>();
        var cam = GameObject.Find("camera_new_campaign").GetComponent<camera_new_campaign>();
        campaign.skip();
        cam.openPilotNamePanel();
        campaign.new_campaign_pilot_name.text = "Nova";
        campaign.continueToFace();
        cam.openPilotFacePanel();
        campaign.continueToFaction();
        cam.openPilotFactionPanel();
        campaign.openNewPilotProfession();
        campaign.clickScrollProfession(profession);
        campaign.continueToStation();
        cam.openConsolePanel();
        RunUntilLoaded("main");
        EngineHost.RunSeconds(3f);
        return data;
    }

    public static void RunUntilLoaded(string scene)
    {
        for (int i = 0; i < 1000 && EngineHost.loadedScenes.Last() != scene; i++) EngineHost.RunFrame();
    }

    public static SHIP Ship { get { return GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>(); } }

    // The gate button of the target HUD row that the targeting panel makes for a target.
    public static void Warp(GameObject gate)
    {
        Ship.addToShipTargeting(gate);
        EngineHost.RunFrame();
        Object.FindObjectsOfType<list_target_hud_script>().First(h => h.TARGET_gameobject == gate).clickWarpgateButton();
        EngineHost.RunSeconds(4f);
    }
}
