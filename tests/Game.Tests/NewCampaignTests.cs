/*
 * Drives the new-campaign scene through the engine host. Each test copies the data folder, boots
 * to the title and presses its campaign button. It then calls the scene's panel methods and the
 * fly-in camera's animation events in the order the animation would fire them. The tests cover the
 * intro story's timing, the pilot's name, looks, faction and profession choices, the save folder
 * written from the templates, and the refusal of a taken or empty name. Each test ends by
 * asserting that Debug.exceptions is empty, so an exception logged during any frame fails it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewCampaignTests
{
    // The title's campaign button: new_campaign loads 2 s later, its Start runs on the next frame.
    static MAIN_new_campaign NewCampaign(string data)
    {
        Scenes.Boot(data);
        EngineHost.StartScene("title");
        // The title has to be set up before its button is pressed, so four seconds of frames run
        // first.
        EngineHost.RunSeconds(4f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderCampaign();
        RunUntilLoaded("new_campaign");
        EngineHost.RunFrame();
        return GameObject.Find("MAIN_new_campaign").GetComponent<MAIN_new_campaign>();
    }

    // The fly-in animation's events.
    static camera_new_campaign Cam()
    {
        return GameObject.Find("camera_new_campaign").GetComponent<camera_new_campaign>();
    }

    static void RunUntilLoaded(string scene)
    {
        // The wait is capped at 500 frames, so a scene that never loads ends the loop instead of
        // hanging; the caller's assertions then fail.
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != scene; i++) EngineHost.RunFrame();
    }

    [Fact]
    public void The_intro_story_shows_a_line_every_eleven_seconds_until_it_is_skipped()
    {
        string data = TestData.Copy();
        var campaign = NewCampaign(data);
        string[] story = File.ReadAllLines(data + "/MOD/objects/intro_story.txt");

        // At 5.1 s the first story line is shown; eleven seconds later, at 16.1 s, the second one
        // is.
        EngineHost.RunSeconds(5.1f);
        Assert.Equal(story[0], campaign.INTRO_story_text.text);
        EngineHost.RunSeconds(11f);
        // The file marks line breaks with "<br>", and the displayed text holds a newline in their
        // place.
        Assert.Equal(story[1].Replace("<br>", "\n"), campaign.INTRO_story_text.text);

        campaign.skip();
        // After the skip, eleven more seconds leave the text on the same line. The text is fully
        // transparent, and the fly-in animation has jumped to 91.5 s.
        EngineHost.RunSeconds(11f);
        Assert.Equal(story[1].Replace("<br>", "\n"), campaign.INTRO_story_text.text);
        Assert.Equal(0f, campaign.INTRO_story_text.color.a);
        Assert.Equal(91.5f, campaign.cam_anime["new_campaign_fly_in"].time);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_pilot_picks_a_name_looks_a_faction_and_a_profession_or_randomises_the_looks()
    {
        var campaign = NewCampaign(TestData.Copy());
        campaign.skip();
        Cam().openPilotNamePanel();
        // Before anything is typed, the field holds a generated name with this prefix.
        Assert.StartsWith("NewPilot_", campaign.new_campaign_pilot_name.text);
        campaign.new_campaign_pilot_name.text = "Nova";
        campaign.continueToFace();
        // Going on to the looks moves the fly-in animation on to 94.1 s.
        Assert.Equal(94.1f, campaign.cam_anime["new_campaign_fly_in"].time);

        Cam().openPilotFacePanel();
        // The typed name is only taken into PILOT_LOAD_NAME when the face panel's animation event
        // runs.
        Assert.Equal("Nova", campaign.PILOT_LOAD_NAME);
        // The portraits are listed in the order the folder gives them; the first of each kind is shown.
        Assert.Equal(("Male", campaign.NPC_male_heads[0], campaign.NPC_accessory_heads[0]), (campaign.txt_gender.text, campaign.face_filename, campaign.accessory_filename));
        // The sort makes this a check of which files were found, whatever order the folder gives
        // them in.
        Assert.Equal(new[] { "male_0.png", "male_1.png" }, campaign.NPC_male_heads.OrderBy(f => f));
        campaign.scrollGender(0);
        Assert.Equal(("Female", campaign.NPC_female_heads[0]), (campaign.txt_gender.text, campaign.face_filename));
        Assert.NotNull(campaign.face_1.sprite);
        campaign.randomizeCharacter();
        // The random pick may come from either gender's list.
        Assert.Contains(campaign.face_filename, campaign.NPC_male_heads.Concat(campaign.NPC_female_heads));

        campaign.continueToFaction();
        Cam().openPilotFactionPanel();
        Assert.Equal("Alpha", campaign.txt_faction.text);
        campaign.clickScrollFaction(1);
        // Scrolling one step from Alpha gives faction id 1. Its name and picture file change with
        // it.
        Assert.Equal((1, "Trade", "faction_trade.png"), (campaign.faction_id, campaign.txt_faction.text, campaign.faction_filename));
        Assert.NotNull(campaign.faction.sprite);

        // The hidden profession (level requirement below 0) is not offered.
        campaign.openNewPilotProfession();
        // Three professions are offered.
        Assert.Equal(3, campaign.professions_data.Count);
        campaign.clickScrollProfession(2);
        Assert.Equal((2, "Mercenary"), (campaign.profession_id, campaign.txt_profession.text));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Creating_the_campaign_writes_the_pilot_save_from_the_templates_and_loads_main()
    {
        string data = TestData.Copy();
        var campaign = NewCampaign(data);
        campaign.skip();
        Cam().openPilotNamePanel();
        campaign.new_campaign_pilot_name.text = "Nova";
        campaign.continueToFace();
        Cam().openPilotFacePanel();
        campaign.scrollGender(0);
        campaign.continueToFaction();
        Cam().openPilotFactionPanel();
        campaign.clickScrollFaction(1);
        campaign.openNewPilotProfession();
        // Index 1 is the trader, whose skills appear in the save below.
        campaign.clickScrollProfession(1);
        campaign.continueToStation();
        Cam().openConsolePanel();
        // The console panel's event starts the creation; main then loads.
        RunUntilLoaded("main");

        string save = data + "/MOD/saves/Nova/";
        foreach (string dir in new[] { "sectors", "stations", "ships", "factions", "journal", "structures" })
            Assert.True(Directory.Exists(save + dir), dir);
        string player = File.ReadAllText(save + "player_data.txt");
        string options = File.ReadAllText(save + "player_options.txt");
        // Every template placeholder in both files must have been replaced.
        foreach (string placeholder in new[] { "<PILOTNAME>", "<STARTSHIP>", "<FACE1>", "<FACE2>", "<PROFESSION_ID>", "<UI_SCALE>" })
            Assert.DoesNotContain(placeholder, player + options);
        Assert.Contains("PLAYER;name;Nova\r\n", player);
        // The pattern accepts either portrait number, because the first file of each kind depends
        // on folder order.
        Assert.Matches(@"PLAYER;face_1;female_[01]\.png\r\nPLAYER;face_2;accessory_[01]\.png\r\nPLAYER;profession_id;1\r\n", player);
        Assert.Contains("SHIP;/MOD/saves/Nova/ships/ship_data_(excavation_escort_1_startship).txt;True;", player);
        // The trader's "1-1,4-1,7-1,8-1,13-1" follows the <SKILLS> marker line the code keeps.
        Assert.Contains("<SKILLS>\r\nSKILL;1;1;0;0\r\nSKILL;4;1;0;0\r\nSKILL;7;1;0;0\r\nSKILL;8;1;0;0\r\nSKILL;13;1;0;0\r\n", player);
        Assert.Contains("OPTION_ui_scale;1.00\r\n", options);

        Assert.Equal("// SPECIAL ITEMS DATABASE \r\n", File.ReadAllText(save + "player_database.txt"));
        // Eight log files are written at the top of the save folder.
        Assert.Equal(8, Directory.GetFiles(save, "log_*.txt").Length);
        string factions = File.ReadAllText(save + "factions/factions_database.txt");
        // The chosen faction, Trade, has the value 5.0 in the copied database, while Alpha has
        // 0.0.
        Assert.Contains("FACTION;2;2;Trade;5.0;", factions);
        Assert.Contains("FACTION;1;1;Alpha;0.0;", factions);
        foreach (string dir in new[] { "sectors", "stations" })
            Assert.Equal(Directory.GetFiles(data + "/MOD/" + dir).Select(Path.GetFileName).OrderBy(f => f), Directory.GetFiles(save + dir).Select(Path.GetFileName).OrderBy(f => f));
        Assert.True(File.Exists(save + "ships/ship_data_(excavation_escort_1_startship).png"));
        // The start ship file is copied unchanged, while its picture is copied beside it.
        Assert.Equal(File.ReadAllText(data + "/MOD/ships/ship_data_(excavation_escort_1_startship).txt"),
            File.ReadAllText(save + "ships/ship_data_(excavation_escort_1_startship).txt"));

        Assert.Equal("main", EngineHost.loadedScenes.Last());
        // The title object still exists once main has loaded, and it holds the new pilot's name
        // for main to load.
        Assert.Equal("Nova", GameObject.Find("MAIN_title").GetComponent<MAIN_title>().PILOT_LOAD_NAME);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_name_an_existing_pilot_has_or_an_empty_name_creates_nothing()
    {
        string data = TestData.Copy();
        var campaign = NewCampaign(data);
        // The folder is made after the scene has loaded, so the check reads the disk when the
        // button is pressed.
        Directory.CreateDirectory(data + "/MOD/saves/Taken");
        Cam().openPilotNamePanel();
        campaign.new_campaign_pilot_name.text = "Taken";
        campaign.continueToFace();
        Assert.Equal("Error Duplicate Pilot Name", campaign.txt_pilot_name_title.text);
        // An empty name names the saves folder itself, which exists.
        campaign.txt_pilot_name_title.text = "";
        campaign.new_campaign_pilot_name.text = "";
        campaign.continueToFace();
        Assert.Equal("Error Duplicate Pilot Name", campaign.txt_pilot_name_title.text);
        // The name panel stays open after both refusals.
        Assert.True(campaign.panel_new_campaign_name.activeSelf);

        // Past the checks, creation skips an empty name and reports a taken one.
        campaign.openNewPilotFace();
        campaign.createNewCampaign();
        campaign.new_campaign_pilot_name.text = "Taken";
        campaign.openNewPilotFace();
        campaign.createNewCampaign();
        EngineHost.RunSeconds(5f);
        Assert.Contains("Pilot name Taken already exists.", campaign.newcampaign_status.text);
        // Only the folder made by this test exists, and it is still empty, so nothing was written
        // into it.
        Assert.Equal(new[] { "Taken" }, Directory.GetDirectories(data + "/MOD/saves").Select(Path.GetFileName));
        Assert.Empty(Directory.GetFiles(data + "/MOD/saves/Taken"));
        // No scene change follows a refused creation.
        Assert.Equal("new_campaign", EngineHost.loadedScenes.Last());
        Assert.Empty(Debug.exceptions);
    }
}
