/*
 * Drives the mod tools scene end to end against a fresh copy of the test data. Each test boots,
 * opens the tools from the title screen through Open, and shows one editor through Editor<T>. It
 * then calls the editor's button handlers directly, advances frames or seconds, and checks both
 * the UI fields and the text files the editor writes. Expected file contents are built from the
 * lines read before each change, so only the edited lines may differ. Every test ends by asserting
 * that Debug.exceptions stayed empty, so a logged exception fails a test even when its other
 * assertions pass.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModtoolsTests
{
    // The title's mod tools button: the scene loads after the fade and the loading panel.
    static MAIN_modtools Open(string data)
    {
        // Seven seconds give the title scene time to come up; calling faderModTools earlier would
        // leave GameObject.Find with no MAIN_title to return.
        Scenes.Boot(data);
        EngineHost.RunSeconds(7f);
        GameObject.Find("MAIN_title").GetComponent<MAIN_title>().faderModTools();
        // Waits until modtools is the most recent load, then runs two more frames so the scene's
        // Start methods have run before the component is fetched.
        RunUntilLoaded("modtools");
        EngineHost.RunFrames(2);
        return GameObject.Find("MAIN_modtools").GetComponent<MAIN_modtools>();
    }

    static void RunUntilLoaded(string scene)
    {
        // The 500-frame cap stops a scene that never loads from hanging the test; the caller's
        // later asserts then fail instead. loadedScenes is kept in load order, so Last() is the
        // newest scene.
        for (int i = 0; i < 500 && EngineHost.loadedScenes.Last() != scene; i++) EngineHost.RunFrame();
    }

    // A tools-menu button shows its editor, whose Start runs on the next frame.
    static T Editor<T>(string name) where T : Component
    {
        // Transform.Find is used because, unlike GameObject.Find, it also returns inactive
        // children, and the editor panel may be hidden until shown here.
        GameObject go = GameObject.Find("Canvas").transform.Find(name).gameObject;
        go.SetActive(true);
        EngineHost.RunFrames(2);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so hidden rows are not counted.
    /// </summary>
    static T[] Rows<T>(GameObject list) { return list.GetComponentsInChildren<T>(); }

    [Fact]
    public void The_tools_open_with_the_ship_textures_parts_and_title_look_show_the_screenshots_and_go_back_to_the_title()
    {
        // Each test works on its own copy, so the files the editors write never reach the shared
        // test data.
        string data = TestData.Copy();
        // The config's ui scale is rewritten from 1 to 0.75 before boot, so the scaler assertion
        // below can only pass if the tools read the file.
        File.WriteAllText(data + "/MOD/game_config.txt", File.ReadAllText(data + "/MOD/game_config.txt").Replace("OPTION_ui_scale;1", "OPTION_ui_scale;0.75"));
        var tools = Open(data);
        var title = GameObject.Find("MAIN_title").GetComponent<MAIN_title>();
        // The name and texture arrays are parallel: the index of the file name picks its texture.
        // The test data's hull_default.png is 4 pixels wide.
        Assert.Equal(4, tools.SHIP_TEXTURES_RAW[System.Array.IndexOf(tools.SHIP_TEXTURES_NAME, "hull_default.png")].width);
        // Slot 99 of the ship parts table holds the module slot prefab, and slot 0 must be filled
        // as well.
        Assert.Equal("module_slot", GlobalMODPrefabs.ITEM_shipparts[99].name);
        Assert.NotNull(GlobalMODPrefabs.ITEM_shipparts[0]);
        Assert.Equal(0.75f, tools.canvas_scaler.scaleFactor);
        // UI colours come from the title's options: colour 1 tints the title bar and colour 3 the
        // exit button.
        Assert.Equal(title.OPTION_ui_color_1, GameObject.Find("img_bg_titlebar").GetComponent<Image>().color);
        Assert.Equal(title.OPTION_ui_color_3, GameObject.Find("btn_modtools_exit").GetComponent<Image>().color);

        var wallpaper = GameObject.Find("MOD_wallpaper").GetComponent<MOD_wallpaper>();
        // Half a second lets the wallpaper list the screenshots folder and show the first image on
        // slide 2, which starts as the active slide.
        EngineHost.RunSeconds(0.5f);
        Assert.Equal(new[] { "screenshot_1.png", "screenshot_2.png" }, wallpaper.screenshots.OrderBy(f => f));
        Assert.Same(wallpaper.WALLPAPER_slide_2, wallpaper.WALLPAPER_active_slide);
        Assert.Equal(4, wallpaper.WALLPAPER_slide_2.texture.width);
        // After 30 seconds the slideshow has swapped to slide 1, which now has a texture, while
        // slide 2 is left fully opaque.
        EngineHost.RunSeconds(30f);
        Assert.Same(wallpaper.WALLPAPER_slide_1, wallpaper.WALLPAPER_active_slide);
        Assert.True(wallpaper.WALLPAPER_slide_2.color.a >= 1f);
        Assert.NotNull(wallpaper.WALLPAPER_slide_1.texture);

        tools.slider_uiscale.value = 0.9f;
        // changeUiScale copies the slider's value into the canvas scaler, so 0.9 shows up at once.
        tools.changeUiScale();
        Assert.Equal(0.9f, tools.canvas_scaler.scaleFactor);
        // Exiting loads the title again. The full history boot, title, modtools, title shows that
        // no other scene was loaded on the way.
        tools.exitModtools();
        RunUntilLoaded("title");
        Assert.Equal(new[] { "boot", "title", "modtools", "title" }, EngineHost.loadedScenes);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_item_editor_lists_items_by_type_and_saves_an_edited_item_in_its_own_line()
    {
        // The database is read before the editor opens, so the counts and the per-line comparison
        // use the untouched file.
        string data = TestData.Copy(), db = data + "/MOD/items/items_database.txt";
        string[] before = File.ReadAllLines(db);
        Open(data);
        var items = Editor<MOD_item_editor>("ITEM_EDITOR");
        // Resources are counted straight from the file: ITEM lines whose fourth field is the type.
        // The list starts on the Resource filter, so both the row count and the "Showing (n)"
        // label must match this count.
        int resources = before.Count(l => l.StartsWith("ITEM;") && l.Split(';')[3] == "Resource");
        Assert.Equal(resources, Rows<itemdatabase_list_item>(items.ITEMS_item_scrollbox).Length);
        Assert.Equal("Showing (" + resources + ") Resource items.", items.show_items.text);
        // The filter rebuilds the rows. One frame lets the old rows be destroyed before the new
        // ones are read.
        items.sortTypeButton("Ammo");
        EngineHost.RunFrame();
        var rows = Rows<itemdatabase_list_item>(items.ITEMS_item_scrollbox);
        Assert.All(rows, r => Assert.Equal("Ammo", r.item_type.text));

        // Clicking a row opens the details box with labels for the item's type. For Ammo, value 2
        // reads IMPACT DAMAGE.
        rows[0].clickItemDatabaseButton();
        Assert.True(items.DETAILS_box.activeSelf);
        Assert.Equal("IMPACT DAMAGE", items.ITEMS_label_2.text);
        Assert.False(items.ITEMS_5.gameObject.activeSelf); // an unused value field is hidden
        int id = items.EDIT_ID;
        items.ITEMS_name.text = "Heavy Slug";
        items.ITEMS_baseprice.text = "99";
        // After 0.3 s the save has written the file and the saving box has closed again.
        items.saveBox();
        EngineHost.RunSeconds(0.3f);
        string[] after = File.ReadAllLines(db);
        // The line is found in the old file by its id prefix. Because the save edits in place, the
        // same index holds the new line.
        int line = System.Array.FindIndex(before, l => l.StartsWith("ITEM;" + id + ";"));
        Assert.StartsWith("ITEM;" + id + ";Heavy Slug;Ammo;", after[line]);
        // Field 8 of an ITEM line is the base price typed above.
        Assert.Equal("99", after[line].Split(';')[8]);
        // Every other line must be unchanged and in the same order, so the save rewrites only this
        // item's line.
        Assert.Equal(before.Where((l, i) => i != line), after.Where((l, i) => i != line));
        Assert.False(items.SAVING_box.activeSelf);
        // The list row for this id already shows the new name without reopening the editor.
        Assert.Equal("Heavy Slug", Rows<itemdatabase_list_item>(items.ITEMS_item_scrollbox).Single(r => r.item_id.text == id.ToString()).item_name.text);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void The_scripting_editor_creates_a_script_edits_its_commands_maps_their_links_and_deletes_it()
    {
        // file is the script the test creates, fills, trims and finally deletes.
        string data = TestData.Copy(), file = data + "/MOD/scripting/test_dialog.txt";
        Open(data);
        var scripts = Editor<MOD_scripting_editor>("SCRIPT_EDITOR");
        var shipped = Rows<scripting_list_item>(scripts.SCRIPTING_file_scrollbox)[0];
        // Clicking a shipped script loads its commands without opening the edit box; the number
        // loaded equals the file's SCRIPT; lines.
        shipped.clickScriptingFileButton();
        Assert.False(scripts.EDIT_box.activeSelf);
        Assert.Equal(File.ReadAllLines(data + "/MOD/scripting/" + shipped.scripting_filename.text).Count(l => l.StartsWith("SCRIPT;")), scripts.SCRIPTING_lines.Count);
        scripts.addScriptingFile("test_dialog.txt");
        // After 0.6 s the new script is listed, holds only comment lines and so no commands, and
        // is the current file, shown with its folder path.
        EngineHost.RunSeconds(0.6f);
        Assert.Contains("test_dialog.txt", Rows<scripting_list_item>(scripts.SCRIPTING_file_scrollbox).Select(r => r.scripting_filename.text));
        Assert.All(File.ReadAllLines(file), l => Assert.StartsWith("//", l));
        Assert.Equal("/MOD/scripting/test_dialog.txt", scripts.current_scripting_filename.text);

        // A new command takes the autofill values, with the file's own name in its links, and the tips.
        scripts.addScriptingCommand("TEXT");
        Assert.True(scripts.EDIT_box.activeSelf);
        Assert.Equal("test_dialog.txt>0>OK Button Text", scripts.edit_value_2.text);
        Assert.Equal("Text message", scripts.tip_value_1.text);
        Assert.False(scripts.edit_value_3.gameObject.activeSelf);
        // The first command gets id 1 and a goto link to command 2, stored in value 2 as
        // file>id>button text.
        scripts.edit_id.text = "1";
        scripts.edit_value_1.text = "Hello";
        scripts.edit_value_2.text = "test_dialog.txt>2>Next";
        scripts.saveCommandChanges();
        // Two more commands, ids 2 and 3, are each chained to command 1, which the map draws as
        // chain links.
        foreach (var (command, id) in new[] { ("CHECK_VALUE", "2"), ("EXIT", "3") })
        {
            scripts.addScriptingCommand(command);
            scripts.edit_id.text = id;
            scripts.edit_chain.text = "1";
            scripts.saveCommandChanges();
        }
        EngineHost.RunSeconds(0.1f);
        string[] commands = File.ReadAllLines(file).Where(l => l.StartsWith("SCRIPT")).ToArray();
        Assert.Equal(3, commands.Length);
        // A saved command line is SCRIPT, the id, a five-digit number, the command, chain 0, the
        // two values, six null fields, then 100.00 and -100.00. Every field is separated by a
        // semicolon and two tabs.
        Assert.Matches("^SCRIPT;\t\t1;\t\t[0-9]{5};\t\tTEXT;\t\t0;\t\tHello;\t\ttest_dialog.txt>2>Next(;\t\tnull){6};\t\t100.00;\t\t-100.00$", commands[0]);

        // The node map: a node per command, a goto link 1 > 2 and chain links 2 > 1 and 3 > 1.
        var map = scripts.SCRIPTING_map_scrollbox.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "cmd_map_obj_1", "cmd_map_obj_2", "cmd_map_obj_3" }, map.Select(t => t.name).Where(n => n.StartsWith("cmd_map_obj_")).OrderBy(n => n));
        var links = map.Where(t => t.name.StartsWith("SCRIPTING_line_A")).Select(t => t.GetComponent<Image>().color).ToList();
        // Sorting by blue puts cyan (b = 1) before the two yellows (b = 0): one goto link and two
        // chain links.
        Assert.Equal(new[] { Color.cyan, Color.yellow, Color.yellow }, links.OrderByDescending(c => c.b));

        // selectCommandToEdit(2) picks the third command, id 3. After the delete, the first two
        // command lines remain unchanged.
        scripts.selectCommandToEdit(2);
        scripts.deleteCommand();
        Assert.Equal(commands.Take(2), File.ReadAllLines(file).Where(l => l.StartsWith("SCRIPT")));

        scripts.openDeleteBox();
        // The delete box names the current file, without its folder.
        Assert.Equal("test_dialog.txt", scripts.DELETE_filename.text);
        scripts.deleteScriptingFile();
        // Three frames let the file be removed and the list rebuilt without its row.
        EngineHost.RunFrames(3);
        Assert.False(File.Exists(file));
        Assert.DoesNotContain("test_dialog.txt", Rows<scripting_list_item>(scripts.SCRIPTING_file_scrollbox).Select(r => r.scripting_filename.text));
        Assert.Empty(Debug.exceptions);
    }

    /// <summary>
    /// Reads a ship file from MOD/ships; the name is given without the .txt extension.
    /// </summary>
    static string[] ShipLines(string data, string name) { return File.ReadAllLines(data + "/MOD/ships/" + name + ".txt"); }

    /// <summary>
    /// Takes the first parts row of the given type and hovers, then clicks it, as a mouse would.
    /// The click makes it the part the sliders and buttons act on.
    /// </summary>
    static ship_parts_list_item Part(MAIN_ship_editor ships, string type)
    {
        var row = Rows<ship_parts_list_item>(ships.list_item_components).First(r => r.name == type);
        row.mouseRollOver();
        row.mouseClick();
        return row;
    }

    [Fact]
    public void The_ship_editor_makes_a_ship_edits_its_data_specials_and_parts_saves_it_with_a_preview_and_clones_it()
    {
        string data = TestData.Copy();
        var tools = Open(data);
        var ships = Editor<MAIN_ship_editor>("SHIP_EDITOR");
        // Showing the ship editor hides the tools menu.
        Assert.False(ships.MOD_tools_menu.activeSelf);
        Assert.Equal(new[] { "Thrust", "Shield", "Cargo", "Mass" }, ships.list_ship_specials);

        // A new ship from the template, listed and loaded.
        ships.openPanel("New Ship");
        // The panel proposes a file name starting with ship_data_(; the test replaces it, so the
        // file path below is known.
        Assert.StartsWith("ship_data_(", ships.new_ship_filename.text);
        ships.new_ship_filename.text = "ship_data_(test)";
        ships.new_ship_name.text = "Test Hauler";
        ships.makeNewShip();
        // One second lets the file be written and the load list rebuilt.
        EngineHost.RunSeconds(1f);
        Assert.Contains("SHIP_name;Test Hauler", ShipLines(data, "ship_data_(test)"));
        // The loaded ship is found by its shown name, and its button is pressed as a click would.
        var listed = ships.list_load_ships.transform.Cast<Transform>().Single(t => t.Find("txt_shipname").GetComponent<Text>().text == "Test Hauler");
        listed.GetComponent<Button>().onClick.Invoke();
        EngineHost.RunFrames(2);
        Assert.Equal("Test Hauler", ships.TXT_name.text);
        // A ship from the template has three parts, one each of ITEM, PILOTCAM and MODSLOT, and
        // the hull object has one ship_component child per part.
        Assert.Equal(new[] { "ITEM", "PILOTCAM", "MODSLOT" }, Rows<ship_parts_list_item>(ships.list_item_components).Select(r => r.name));
        var edit = ships.SHIP_gobj.GetComponent<SHIP_edit>();
        Assert.Equal(3, ships.SHIP_gobj.transform.Cast<Transform>().Count(t => t.tag == "ship_component"));
        // The hull texture is the very object the tools loaded at start, not a new copy.
        Assert.Same(tools.SHIP_TEXTURES_RAW[System.Array.IndexOf(tools.SHIP_TEXTURES_NAME, "hull_default.png")], edit.SHIP_texture_a);

        // Data and a special bonus: only their lines change.
        string[] before = ShipLines(data, "ship_data_(test)");
        ships.TXT_shield.text = "250";
        // The bonus is added with the slider at 15 and saved as Thrust#0.15: the first entry of
        // list_ship_specials and 15 / 100.
        ships.addSpecialBonus();
        ships.slider_special_value.value = 15;
        ships.saveSpecialBonus();
        ships.saveShipData();
        EngineHost.RunSeconds(0.2f);
        string[] after = ShipLines(data, "ship_data_(test)");
        // Expected file: every line as before, except the shield base and the raw specials line.
        Assert.Equal(before.Select(l => l.StartsWith("SHIP_base_shield;") ? "SHIP_base_shield;250" : l.StartsWith("SHIP_specials_raw;") ? "SHIP_specials_raw;Thrust#0.15" : l), after);

        // A part moved, cloned and deleted, and a hull part and a module slot added.
        Part(ships, "ITEM");
        // The ITEM part is raised to y = 2, then cloned. Both copies keep that position, so two
        // identical lines with 2.00000 in the y field appear.
        ships.Slider_ypos.value = 2f;
        ships.Button_cloneComponent.onClick.Invoke();
        EngineHost.RunSeconds(0.2f);
        Assert.Equal(2, ShipLines(data, "ship_data_(test)").Count(l => l == "ITEM;hull;0; 0 ;0.00000;2.00000;0.00000;0.00000;0.00000;0.00000"));
        // Part again takes the first ITEM row; after deleting it and saving, one ITEM line is
        // left.
        Part(ships, "ITEM");
        ships.Button_deleteComponent.onClick.Invoke();
        ships.saveShipData();
        EngineHost.RunSeconds(0.2f);
        Assert.Single(ShipLines(data, "ship_data_(test)"), l => l.StartsWith("ITEM;"));
        ships.newComponent("ITEM");
        // After newComponent("ITEM"), the row whose txtid reads 5 is clicked, and the part is
        // written with " 5 ", padded with spaces, in field 3.
        Rows<ship_parts_list_item>(ships.list_item_components).First(r => r.transform.Find("txtid").GetComponent<Text>().text == "5").GetComponent<Button>().onClick.Invoke();
        ships.newComponent("MODSLOT");
        EngineHost.RunSeconds(0.2f);
        string[] parts = ShipLines(data, "ship_data_(test)");
        Assert.Contains(parts, l => l.StartsWith("ITEM;") && l.Split(';')[3] == " 5 ");
        // Module slots are numbered in field 2, so the added slot is 2, after the template's 1.
        Assert.Equal(new[] { "1", "2" }, parts.Where(l => l.StartsWith("MODSLOT;")).Select(l => l.Split(';')[2]));
        // Five components: the pilot cam, the kept ITEM, the new ITEM and two module slots.
        Assert.Equal(5, ships.SHIP_gobj.transform.Cast<Transform>().Count(t => t.tag == "ship_component"));

        // The preview image, the raw file, and a clone.
        ships.prepSavePNG();
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(64, ships.img_preview.texture.width);
        Assert.True(File.Exists(data + "/MOD/ships/ship_data_(test).png"));
        // The raw panel edits the whole file as text. Saving it reloads the ship at once, so the
        // class field already reads Hauler.
        ships.openRawShipDataFile();
        ships.raw_ship_data.text = ships.raw_ship_data.text.Replace("SHIP_class;Frigate", "SHIP_class;Hauler");
        ships.saveRawShipDataFile();
        Assert.Equal("Hauler", ships.TXT_class.text);
        EngineHost.RunFrame();
        ships.openPanel("Clone Ship");
        Assert.StartsWith("ship_data_(", ships.clone_ship_filename.text);
        ships.clone_ship_filename.text = "ship_data_(test_clone)";
        ships.clone_ship_name.text = "Test Clone";
        ships.makeCloneShip();
        // The clone is read before the wait below, so makeCloneShip has already written it, with
        // its own file name and ship name lines.
        string[] clone = ShipLines(data, "ship_data_(test_clone)");
        Assert.Contains("SHIP_filename;ship_data_(test_clone)", clone);
        Assert.Contains("SHIP_name;Test Clone", clone);
        EngineHost.RunSeconds(1f);
        Assert.Empty(Debug.exceptions);
    }

    /// <summary>
    /// Holds the key for one frame and runs that frame, so the editor's Update sees the press.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.HoldKey(key, 1);
        EngineHost.RunFrame();
    }

    [Fact]
    public void The_structure_editor_loads_a_structure_places_turns_and_removes_parts_and_saves_its_parts_data_and_raw_text()
    {
        string data = TestData.Copy(), file = data + "/MOD/structures/storage_1.txt";
        string[] before = File.ReadAllLines(file);
        Open(data);
        var structures = Editor<MAIN_structure_editor>("STRUCTURE_EDITOR");
        // setupStructureEditor fills the structure list; 0.3 s lets its rows and icons be built.
        structures.setupStructureEditor();
        EngineHost.RunSeconds(0.3f);
        var listed = structures.LIST_box_structure.transform.Cast<Transform>().Single(t => t.Find("var_name").GetComponent<Text>().text == "Storage Depot");
        Assert.NotNull(listed.Find("img_icon").GetComponent<RawImage>().texture);
        listed.GetComponent<Button>().onClick.Invoke();
        EngineHost.RunFrame();
        var map = structures.STRUCTURE_map.transform;
        // Parts of a loaded structure are named PART_index_type in file order.
        Assert.Equal(new[] { "PART_0_Floor", "PART_1_Wall", "PART_2_Doors" }, map.Cast<Transform>().Select(t => t.name));

        // E picks the first part, A turns it, W flips it, R raises it; the click places it.
        Press(KeyCode.E);
        Press(KeyCode.A);
        Press(KeyCode.W);
        Press(KeyCode.R);
        // E took the first part type, shown as Floor_1, and R raised the build elevation to 1.
        Assert.Equal("Floor_1", structures.PART_selected_id.text);
        Assert.Equal(1f, structures.PART_structure_build_elevation.y);
        structures.placeBuildPart();
        // The doors are picked up, locked and put back; the wall is picked up and dropped (Space).
        structures.selectPart(map.Find("PART_2_Doors").gameObject);
        Assert.Equal("Unlocked", structures.PART_selected_var_a.text);
        structures.PART_selected_var_a.text = "Locked";
        structures.placeBuildPart();
        structures.selectPart(map.Find("PART_1_Wall").gameObject);
        EngineHost.RunFrame();
        // Space drops the picked-up wall, so it is missing from the saved parts.
        Press(KeyCode.Space);
        structures.saveStructureData();
        // Only the PARTS block is compared here: the original floor, the placed floor with its two
        // 45.00 fields, and the doors now Locked.
        string[] parts = File.ReadAllLines(file).SkipWhile(l => l != "<PARTS>").ToArray();
        Assert.Equal(new[] { "<PARTS>", "PART;0;Floor;0.00;0.00;0.00;0.00;0.00;0.00;START;null;null;null;null;null;null;null",
            "PART;0;Floor;0.00;0.00;0.00;0.00;45.00;45.00;null;null;null;null;null;null;null;null",
            "PART;2;Doors;0.00;0.00;4.00;0.00;0.00;0.00;Locked;null;null;null;null;null;null;null", "</PARTS>" }, parts);
        // Lines before <PARTS> must be untouched by a parts save.
        Assert.Equal(before.TakeWhile(l => l != "<PARTS>"), File.ReadAllLines(file).TakeWhile(l => l != "<PARTS>"));

        // The structure's data, then the raw text.
        structures.openDataPanel();
        Assert.Equal("Storage Depot", structures.TXT_STRUCTURE_name.text);
        Assert.True(structures.TXT_STRUCTURE_is_dockable.isOn);
        structures.TXT_STRUCTURE_name.text = "Deep Storage";
        structures.TXT_STRUCTURE_is_raider.isOn = true;
        // Only the name and is_raider lines change; every other header line keeps its text and
        // place.
        structures.saveDataPanel();
        Assert.Equal(before.TakeWhile(l => l != "<PARTS>").Select(l => l == "STRUCTURE;name;Storage Depot" ? "STRUCTURE;name;Deep Storage" : l == "STRUCTURE;is_raider;False" ? "STRUCTURE;is_raider;True" : l),
            File.ReadAllLines(file).TakeWhile(l => l != "<PARTS>"));
        structures.openEditRawPanel();
        // The level line is edited inside the raw text and written back as typed.
        structures.TXT_edit_raw_data.text = structures.TXT_edit_raw_data.text.Replace("STRUCTURE;level;1", "STRUCTURE;level;2");
        structures.saveRawData();
        Assert.Contains("STRUCTURE;level;2", File.ReadAllLines(file));
        // The save notification closes by itself within 2.5 s.
        EngineHost.RunSeconds(2.5f);
        Assert.False(structures.PARTS_panel_notify.activeSelf);

        // A new structure: listed, loaded with no parts, a floor placed and saved.
        structures.newStructureFile();
        EngineHost.RunSeconds(0.5f);
        structures.LIST_box_structure.transform.Cast<Transform>().Single(t => t.Find("var_name").GetComponent<Text>().text == "New Structure").GetComponent<Button>().onClick.Invoke();
        EngineHost.RunFrame();
        // map is the same transform as before; loading the new structure emptied it.
        Assert.Empty(map.Cast<Transform>());
        // BTNselectPart(0) takes the first part type, the floor, as E did above.
        structures.BTNselectPart(0);
        structures.placeBuildPart();
        structures.saveStructureData();
        // The new file's name is generated, so it is read back from STRUCTURE_LOADED_filename; the
        // file's own filename line adds .txt.
        string[] made = File.ReadAllLines(data + "/MOD/structures/" + structures.STRUCTURE_LOADED_filename + ".txt");
        Assert.Contains("STRUCTURE;filename;" + structures.STRUCTURE_LOADED_filename + ".txt", made);
        // Parts lines are compared only on their first three fields.
        Assert.Equal(new[] { "<PARTS>", "PART;0;Floor", "</PARTS>" }, made.SkipWhile(l => l != "<PARTS>").Select(l => string.Join(";", l.Split(';').Take(3))));
        Assert.Empty(Debug.exceptions);
    }

    // An entry of a list, clicked; the rows of the last reload are replaced at the frame's end.
    static string Entry(GameObject list, int index)
    {
        // The entry's raw line is returned, so callers can key the expected change by the original
        // text.
        EngineHost.RunFrame();
        var entry = Rows<station_box_item>(list)[index];
        entry.clickStationBoxButton();
        return entry.item_rawdata;
    }

    static string[] With(string line, int field, string value)
    {
        string[] f = line.Split(';');
        f[field] = value;
        return new[] { string.Join(";", f) };
    }

    [Fact]
    public void The_station_editor_adds_edits_and_deletes_market_skill_hangar_and_merc_entries_and_saves_the_header()
    {
        string data = TestData.Copy(), file = data + "/MOD/stations/sector_0_station_0.txt";
        // Creating the nova save's stations folder makes the folder list show it after ROOT.
        Directory.CreateDirectory(data + "/MOD/saves/nova/stations");
        string[] before = File.ReadAllLines(file);
        // The first ship file in each folder: ship from MOD/ships and merc from MOD/ships_npc,
        // used to check that each list refuses the other folder's file.
        string ship = Path.GetFileName(Directory.GetFiles(data + "/MOD/ships", "*.txt")[0]), merc = Path.GetFileName(Directory.GetFiles(data + "/MOD/ships_npc", "*.txt")[0]);
        Open(data);
        var stations = Editor<MOD_station_editor>("STATION_EDITOR");
        Assert.Equal(new[] { "ROOT", "nova" }, stations.STATIONS_folder_box.transform.Cast<Transform>().Select(t => t.Find("var_folder_name").GetComponent<Text>().text));
        var listed = Rows<station_list_item>(stations.STATIONS_file_scrollbox).Single(r => r.station_filename.text == "sector_0_station_0.txt");
        Assert.Contains("STATION;name;" + listed.station_name.text, before);
        listed.clickStationFileButton();
        Assert.Equal(listed.station_name.text, stations.STATION_name.text);
        // changed maps an original line to the lines that replace it. A section tag maps to itself
        // plus the inserted entry, an edited line to its new text, and a deleted line to nothing.
        var changed = new System.Collections.Generic.Dictionary<string, string[]>();

        // Market and university: add, edit, delete; an unknown item id is refused.
        stations.NEW_market_id.text = "2"; stations.NEW_market_qty.text = "10"; stations.NEW_market_pricemod.text = "1.00";
        // A new market entry is written just after the <MARKET> tag.
        stations.saveNewMarketItem();
        changed["<MARKET>"] = new[] { "<MARKET>", "ITEM;2;10;1.00" };
        // Index 1 is an original entry, so its raw line is a key of before.
        string edited = Entry(stations.STATIONS_market_scrollbox, 1);
        stations.EDIT_market_qty.text = "75";
        stations.saveMarketChanges();
        changed[edited] = With(edited, 2, "75");
        // Index 2 is marked for deletion and selected; deleteMarketItem then removes it.
        changed[Entry(stations.STATIONS_market_scrollbox, 2)] = new string[0];
        stations.deleteMarketItem();
        stations.NEW_market_id.text = "4999";
        // The invalid id is refused: the name field shows the error, and no line is added.
        stations.saveNewMarketItem();
        Assert.Equal("Invalid Item ID #", stations.NEW_market_name.text);
        stations.NEW_skill_id.text = "6"; stations.NEW_skill_pricemod.text = "1.50";
        stations.saveNewUniversityItem();
        changed["<SKILLS>"] = new[] { "<SKILLS>", "SKILL;6;1.50" };
        edited = Entry(stations.STATIONS_university_scrollbox, 1);
        stations.EDIT_skill_pricemod.text = "0.90";
        stations.saveUniversityChanges();
        changed[edited] = With(edited, 2, "0.90");
        changed[Entry(stations.STATIONS_university_scrollbox, 2)] = new string[0];
        stations.deleteUniversityItem();

        // Hangar ships come from MOD/ships, mercs from MOD/ships_npc: a file of the other folder is refused.
        stations.NEW_hangar_filename.text = merc; stations.NEW_hangar_pricemod.text = "1.25";
        stations.saveNewHangarItem();
        Assert.Equal("Invalid Ship Filename", stations.NEW_hangar_name.text);
        stations.NEW_hangar_filename.text = ship;
        stations.saveNewHangarItem();
        // The new ship's price mod is edited before saving, so only its edited line is expected
        // after <HANGAR>.
        Entry(stations.STATIONS_hangar_scrollbox, 0);
        stations.EDIT_hangar_pricemod.text = "0.80";
        stations.saveHangarChanges();
        changed["<HANGAR>"] = new[] { "<HANGAR>", "SHIP;1;0.80;" + ship };
        stations.NEW_merc_lvl.text = "3"; stations.NEW_merc_pricemod.text = "1.20"; stations.NEW_merc_filename.text = ship;
        stations.saveNewMercItem();
        Assert.Equal("Invalid Ship Filename", stations.NEW_merc_name.text);
        stations.NEW_merc_filename.text = merc;
        stations.saveNewMercItem();
        // The new merc is deleted again at once, so entry 0 is then an original merc whose level
        // field 1 becomes 7.
        Entry(stations.STATIONS_mercs_scrollbox, 0);
        stations.deleteMercItem();
        edited = Entry(stations.STATIONS_mercs_scrollbox, 0);
        stations.EDIT_merc_lvl.text = "7";
        stations.saveMercChanges();
        changed[edited] = With(edited, 1, "7");

        // Header and services; a header key the editor has no field for (hp) is dropped.
        stations.STATION_name.text = "Haven Prime";
        // The admin service is flipped, and its expected text comes from bool.ToString, True or
        // False.
        stations.STATION_admin.isOn = !stations.STATION_admin.isOn;
        stations.saveStationData();
        foreach (string line in before.Where(l => l.StartsWith("STATION;name;") || l.StartsWith("SERVICES;admin;") || l.StartsWith("STATION;hp;")))
            changed[line] = line.StartsWith("STATION;hp;") ? new string[0] : With(line, 2, line.StartsWith("STATION") ? "Haven Prime" : stations.STATION_admin.isOn.ToString());
        // Each old line expands to its replacement, or stays as it is; the result must equal the
        // saved file line by line.
        Assert.Equal(before.SelectMany(l => changed.TryGetValue(l, out var n) ? n : new[] { l }), File.ReadAllLines(file));

        // A save's folder lists that save's stations.
        stations.STATIONS_folder_box.transform.Cast<Transform>().Last().GetComponent<Button>().onClick.Invoke();
        Assert.Equal(data + "/MOD/saves/nova/stations/", stations.STATIONS_folder);
        Assert.Empty(Debug.exceptions);
    }
}
