/*
 * Checks the title scene started on a copied data folder. Options are changed, written to
 * game_config.txt and read back by a second boot of the same folder. The continue panel lists only
 * save folders that hold a player_data.txt, and can delete a pilot behind a confirm box. It also
 * makes, restores and deletes backup zips. The tests also cover a link button, the quit button and
 * the three start buttons. Pilot writes a minimal player file, and Rows sorts the panel's rows by
 * name so the checks don't depend on listing order.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    // A start on the data folder: the launcher loads the title at 2.5 s, setupTitle takes 3.4 s more.
    static MAIN_title Title(string data)
    {
        Scenes.Boot(data);
        EngineHost.RunSeconds(7f);
        // Boot starts the list of loaded scenes afresh, so a second boot in the same test also
        // shows exactly boot and title.
        Assert.Equal(new[] { "boot", "title" }, EngineHost.loadedScenes);
        return GameObject.Find("MAIN_title").GetComponent<MAIN_title>();
    }

    static void Pilot(string data, string name, string playtime)
    {
        Directory.CreateDirectory(data + "/MOD/saves/" + name + "/ships");
        File.WriteAllText(data + "/MOD/saves/" + name + "/player_data.txt", "PLAYER;name;" + name + "\r\nPLAYER;level;3\r\n" +
            "PLAYER;credits;1234567\r\nPLAYER;playtime;" + playtime + "\r\nPLAYER;face_1;male_1.png\r\nPLAYER;face_2;accessory_1.png\r\n");
    }

    static list_saved_game_slot[] Rows(MAIN_title title)
    {
        return title.list_saved_game_content_box.GetComponentsInChildren<list_saved_game_slot>().OrderBy(r => r.pilot_name.text).ToArray();
    }

    static void RunUntilLoaded(string scene)
    {
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != scene; i++) EngineHost.RunFrame();
    }

    [Fact]
    public void Title_applies_the_change_log_and_options_and_changed_options_are_read_back_on_the_next_start()
    {
        string data = TestData.Copy();
        // The platform is cleared before the boot so that the check below shows the title setting
        // it to 1.
        GlobalVars.GAME_OPTIONS_platform = 0;
        var title = Title(data);
        Assert.Equal("b1", title.VERSION_build.text);
        Assert.StartsWith("Title screen: options", title.DEVLOG_txt.text);
        Assert.Contains(title.GAME_audio_music.clip.name, title.AUDIO_MUSIC_filenames);
        Assert.True(title.GAME_audio_music.isPlaying);
        Assert.Equal(1, GlobalVars.GAME_OPTIONS_platform);

        title.openOptionsWindow();
        title.toggle_blur.isOn = true;
        title.slider_music_volume.value = 0.25f;
        title.SCREENRES_quality.value = 1;
        title.updateOptions();
        // The field takes "1280 X 720", the file stores "1280x720", and the next start reads it
        // back as the canvas reference resolution.
        title.OPTION_custom_resolution.text = "1280 X 720";
        title.saveGameOptions();
        // One frame runs so that the saving status text is shown.
        EngineHost.RunFrame();
        Assert.Equal("SAVING CHANGES", title.SAVE_OPTIONS_text.text);
        Assert.Contains("OPTION_screen_resolution;1280x720", File.ReadAllLines(data + "/MOD/game_config.txt"));
        Assert.Empty(Debug.exceptions);

        // The same data folder is booted again, so the values below can only have come from the
        // saved config.
        title = Title(data);
        Assert.True(title.OPTION_blur && title.toggle_blur.isOn);
        Assert.Equal(0.25f, title.OPTION_music_vol);
        Assert.Equal(1, title.OPTION_screen_quality);
        Assert.Equal(new Vector2(1280, 720), title.canvas_scaler.referenceResolution);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void Continue_lists_the_saved_pilots_and_deletes_one_after_the_confirm_box()
    {
        string data = TestData.Copy();
        Pilot(data, "nova", "3725");
        Pilot(data, "vega", "60");
        Directory.CreateDirectory(data + "/MOD/saves/no_pilot"); // no player_data.txt: not listed
        var title = Title(data);
        title.openContiunePanel();
        EngineHost.RunSeconds(1f);
        var rows = Rows(title);
        Assert.Equal(new[] { "nova", "vega" }, rows.Select(r => r.pilot_name.text));
        // A playtime of 3725 s is 1 h (3600 s) and 125 s, shown as "1h 2m 5s " with a trailing
        // space. The credits are grouped by thousands.
        Assert.Equal(new[] { "1h 2m 5s ", "1,234,567", "3" }, new[] { rows[0].pilot_time.text, rows[0].pilot_credits.text, rows[0].pilot_lvl.text });
        Assert.NotNull(rows[0].face_1.texture);
        Assert.Equal(1f, rows[0].GetComponent<CanvasGroup>().alpha);

        rows[1].deletePilot();
        Assert.True(title.PANEL_delete.activeSelf);
        Assert.Equal("vega", title.delete_pilot_name.text);
        title.confirmDeletePlayerPilot();
        EngineHost.RunSeconds(1f);
        // After the confirmation, the pilot's folder is deleted and the list is rebuilt without
        // the pilot.
        Assert.False(Directory.Exists(data + "/MOD/saves/vega"));
        Assert.Equal(new[] { "nova" }, Rows(title).Select(r => r.pilot_name.text));
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_backup_is_made_and_restored_with_the_same_files_and_the_pilot_loads()
    {
        string data = TestData.Copy(), saves = data + "/MOD/saves/";
        Pilot(data, "nova", "3725");
        File.WriteAllText(saves + "nova/ships/ship_1.txt", "SHIP;1");
        string player = File.ReadAllText(saves + "nova/player_data.txt");
        File.WriteAllText(saves + "backup_60_vega.zip", ""); // another pilot's backup: not listed
        var title = Title(data);
        title.openContiunePanel();
        EngineHost.RunSeconds(0.5f);
        Rows(title)[0].createBackup();
        Rows(title)[0].createBackup(); // same rounded playtime: refused, the first zip is kept
        EngineHost.RunSeconds(0.5f);
        // The zip is named backup_<playtime>_<pilot>.zip.
        Assert.Equal(new[] { "backup_3725_nova.zip", "backup_60_vega.zip" }, Directory.GetFiles(saves, "backup*").Select(Path.GetFileName).OrderBy(f => f));
        var backup = Rows(title).Single(r => r.button_mode == "backup");
        // The backup's row shows the pilot's playtime, and the level slot reads BACKUP.
        Assert.Equal(new[] { "1h 2m 5s ", "BACKUP" }, new[] { backup.pilot_time.text, backup.pilot_lvl.text });

        // The save is changed after the backup so that the restore has something to overwrite.
        File.WriteAllText(saves + "nova/player_data.txt", "PLAYER;name;nova\r\n");
        File.Delete(saves + "nova/ships/ship_1.txt");
        backup.clickSavedGameSlot();
        Assert.True(backup.restore_button.activeSelf);
        backup.restoreBackup();
        RunUntilLoaded("main");
        // The restore puts back the files as they were, removes its backup_temp folder and loads
        // main with the pilot.
        Assert.Equal(player, File.ReadAllText(saves + "nova/player_data.txt"));
        Assert.Equal("SHIP;1", File.ReadAllText(saves + "nova/ships/ship_1.txt"));
        Assert.False(Directory.Exists(saves + "backup_temp"));
        Assert.Equal("nova", title.PILOT_LOAD_NAME);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_backup_is_deleted_and_the_pilot_row_goes_back_to_the_saves()
    {
        string data = TestData.Copy();
        Pilot(data, "nova", "3725");
        var title = Title(data);
        title.openContiunePanel();
        EngineHost.RunSeconds(0.5f);
        var pilot = Rows(title)[0];
        pilot.createBackup();
        EngineHost.RunSeconds(0.5f);
        Rows(title).Single(r => r.button_mode == "backup").deleteBackup();
        EngineHost.RunFrame();
        Assert.Empty(Directory.GetFiles(data + "/MOD/saves/", "backup*"));
        // Only the pilot's own row, the same object, is left after the zip is deleted.
        Assert.Equal(new[] { pilot }, Rows(title));

        pilot.clickSavedGameSlot(); // in the backups view a click goes back to the saves
        EngineHost.RunSeconds(0.5f);
        Assert.NotEqual("backups", Rows(title).Single().view_mode);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void A_title_button_opens_a_web_address_and_quit_leaves_for_the_desktop()
    {
        var title = Title(TestData.Copy());
        // The application records opened URLs and quit requests, so both can be checked without
        // leaving the process.
        title.openGameUrl("https://example.org/");
        // The quit button's method spells the game's name in its own; it is found by its ending.
        typeof(MAIN_title).GetMethods().Single(m => m.Name.EndsWith("ToDesktop")).Invoke(title, null);
        Assert.Equal(new[] { "https://example.org/" }, Application.openedURLs);
        Assert.True(Application.quitRequested);
        Assert.Empty(Debug.exceptions);
    }

    [Theory]
    [InlineData("faderCampaign", "new_campaign")]
    [InlineData("faderSandbox", "new_sandbox")]
    [InlineData("faderModTools", "modtools")]
    public void A_start_button_fades_out_and_loads_its_scene(string button, string scene)
    {
        var title = Title(TestData.Copy());
        // SendMessage calls the button's method by name, so the theory passes each name as data.
        title.SendMessage(button);
        EngineHost.RunSeconds(1.5f);
        // After 1.5 s the loading panel is shown, before the scene has changed.
        Assert.True(title.panel_loading.activeSelf);
        RunUntilLoaded(scene);
        Assert.Equal(new[] { "boot", "title", scene }, EngineHost.loadedScenes);
        Assert.Empty(Debug.exceptions);
    }
}
