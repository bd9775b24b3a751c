using System.IO;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main scene's database object. On Awake it copies the inspector-assigned prefabs into
/// GlobalPrefabs, keeping each prefab at the same index, and loads every MOD database into
/// GlobalDatabase, so both are filled before any other main scene script's Start reads them.
/// </summary>
public class MAIN_database : MonoBehaviour
{
    //THIS OBJECT STATIC ACCESS THROUGH OTHER SCRIPTS HERE
    public static GameObject GO;

    //STATION MATERIALS (index 1 to 6, picked by station faction id in STATION)
    public List<Material> STATION_TEXTURES = new List<Material>(new Material[7]);

    //PREFABS (same sizes as GlobalPrefabs)
    public GameObject[] ITEMPF = new GameObject[100];
    public GameObject[] ITEM_resources = new GameObject[100];
    public GameObject[] ITEM_shipparts = new GameObject[100];
    public GameObject[] ITEM_module = new GameObject[101];
    public GameObject[] ITEM_ammo = new GameObject[100];
    public GameObject[] FX_explosion = new GameObject[20];
    public GameObject[] ITEM_props = new GameObject[100];
    public GameObject[] ITEM_usable = new GameObject[25];
    public GameObject[] INTERIOR_structure_parts = new GameObject[229];
    public Sprite[] BILLBOARD_ads = new Sprite[200];

    void Awake()
    {
        //DEFAULT FOR FLOAT CONVERSIONS
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        GO = this.gameObject;

        loadPrefabs();

        // Items come first: the resource and salvage id lists are read back out of them.
        loadItemsDatabase();
        loadResourceLists();
        loadSkillsDatabase();
        loadMissionsDatabase();
        loadEventsDatabase();
        loadLootDatabase();
        loadMedalsDatabase();
        loadManagersDatabase();
        loadSpecialDatabase();
        loadProfessionsDatabase();
        loadRaidersDatabase();
        loadStructureBuildsDatabase();
        loadNPCHeads();
        loadShipTextures();
    }

    /// <summary>
    /// Copies each inspector array into the GlobalPrefabs array of the same name, index for index.
    /// An inspector array longer than its GlobalPrefabs array throws.
    /// </summary>
    public void loadPrefabs()
    {
        System.Array.Copy(ITEMPF, GlobalPrefabs.ITEMPF, ITEMPF.Length);
        System.Array.Copy(ITEM_resources, GlobalPrefabs.ITEM_resources, ITEM_resources.Length);
        System.Array.Copy(ITEM_shipparts, GlobalPrefabs.ITEM_shipparts, ITEM_shipparts.Length);
        System.Array.Copy(ITEM_module, GlobalPrefabs.ITEM_module, ITEM_module.Length);
        System.Array.Copy(ITEM_ammo, GlobalPrefabs.ITEM_ammo, ITEM_ammo.Length);
        System.Array.Copy(FX_explosion, GlobalPrefabs.FX_explosion, FX_explosion.Length);
        System.Array.Copy(ITEM_props, GlobalPrefabs.ITEM_props, ITEM_props.Length);
        System.Array.Copy(ITEM_usable, GlobalPrefabs.ITEM_usable, ITEM_usable.Length);
        System.Array.Copy(INTERIOR_structure_parts, GlobalPrefabs.INTERIOR_structure_parts, INTERIOR_structure_parts.Length);

        // BILLBOARD picks a random ad below the count, so only the filled slots are counted.
        System.Array.Copy(BILLBOARD_ads, GlobalPrefabs.BILLBOARD_ads, BILLBOARD_ads.Length);
        int ads_count = 0;
        foreach (Sprite s in BILLBOARD_ads) {
            if (s != null) { ads_count++; }
        }
        GlobalPrefabs.BILLBOARD_ads_max_count = ads_count;
    }

    /// <summary>
    /// The rows of a MOD database whose first field is one of the kinds given, with any bad tabs
    /// filtered out; other lines, like "//" comments, are skipped.
    /// </summary>
    IEnumerable<string> databaseRows(string path, params string[] kinds)
    {
        foreach (string line in File.ReadAllLines(Application.dataPath + path))
        {
            //FILTER OUT ANY BAD TABS
            string clean_line = line.Replace("\t", "");
            if (System.Array.IndexOf(kinds, clean_line.Split(';')[0]) >= 0) { yield return clean_line; }
        }
    }

    // The id in a row's second field.
    static int rowId(string row)
    {
        return int.Parse(row.Split(';')[1]);
    }

    // Lists read by id hold each row at the index equal to its id, with null in the gaps.
    static void placeAtId<T>(List<T> list, int id, T value) where T : class
    {
        while (list.Count <= id) { list.Add(null); }
        list[id] = value;
    }

    /// <summary>
    /// ITEM, MODULE and PMODULE rows go into DBITEMS at the slot named by their id, the way
    /// MOD_item_editor reads the same file. The save's player_database.txt rows are merged over
    /// these later by loadPlayerData.
    /// </summary>
    public void loadItemsDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBITEMS, 0, GlobalDatabase.DBITEMS.Length);
        foreach (string row in databaseRows("/MOD/items/items_database.txt", "ITEM", "MODULE", "PMODULE"))
        {
            GlobalDatabase.DBITEMS[rowId(row)] = new DATABASE_ITEM(row, 0, 0, "");
        }
    }

    /// <summary>
    /// Sorts every Resource item id by its harvest category (value 9): "Salvage" rows, which only
    /// a salvage beam takes, go to SALVAGE_list, and the mined rows ("Raw Ore", "Raw Energy") go to
    /// RESOURCE_list. MAIN_event picks from these for its random resource and salvage events.
    /// </summary>
    public void loadResourceLists()
    {
        GlobalDatabase.RESOURCE_list.Clear();
        GlobalDatabase.SALVAGE_list.Clear();

        foreach (DATABASE_ITEM item in GlobalDatabase.DBITEMS)
        {
            if (item != null && item.DBtype == "Resource")
            {
                if (item.DBvalue_9 == "Salvage") {
                    GlobalDatabase.SALVAGE_list.Add(item.DBid);
                } else {
                    GlobalDatabase.RESOURCE_list.Add(item.DBid);
                }
            }
        }
    }

    /// <summary>
    /// SKILL rows go into DBSKILLS at the slot named by their id.
    /// </summary>
    public void loadSkillsDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBSKILLS, 0, GlobalDatabase.DBSKILLS.Length);
        foreach (string row in databaseRows("/MOD/skills/skills_database.txt", "SKILL"))
        {
            GlobalDatabase.DBSKILLS[rowId(row)] = new DATABASE_SKILL(row, 0);
        }
    }

    /// <summary>
    /// MISSION rows go into DBMISSIONS at the slot named by their id; MAIN_missions reads them back
    /// by MISSIONid.
    /// </summary>
    public void loadMissionsDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBMISSIONS, 0, GlobalDatabase.DBMISSIONS.Length);
        foreach (string row in databaseRows("/MOD/missions/missions_database.txt", "MISSION"))
        {
            GlobalDatabase.DBMISSIONS[rowId(row)] = new DATABASE_MISSION(row);
        }
    }

    /// <summary>
    /// MAIN_event indexes DBEVENTS by event id.
    /// </summary>
    public void loadEventsDatabase()
    {
        GlobalDatabase.DBEVENTS.Clear();
        foreach (string row in databaseRows("/MOD/events/events_database.txt", "EVENT"))
        {
            placeAtId(GlobalDatabase.DBEVENTS, rowId(row), new DATABASE_EVENT(row));
        }
    }

    /// <summary>
    /// dropLootCrate indexes DBLOOT by a rolled crate id from 1 to 30.
    /// </summary>
    public void loadLootDatabase()
    {
        GlobalDatabase.DBLOOT.Clear();
        foreach (string row in databaseRows("/MOD/loot/loot_database.txt", "LOOT"))
        {
            placeAtId(GlobalDatabase.DBLOOT, rowId(row), new DATABASE_LOOT(row));
        }
    }

    public void loadMedalsDatabase()
    {
        GlobalDatabase.DBMEDALS.Clear();
        foreach (string row in databaseRows("/MOD/medals/medals_database.txt", "MEDAL"))
        {
            placeAtId(GlobalDatabase.DBMEDALS, rowId(row), new DATABASE_MEDAL(row));
        }
    }

    /// <summary>
    /// The station services list hands MANAGERid back as SERVICE_id, which indexes DBMANAGERS.
    /// </summary>
    public void loadManagersDatabase()
    {
        GlobalDatabase.DBMANAGERS.Clear();
        foreach (string row in databaseRows("/MOD/managers/managers_database.txt", "MANAGER"))
        {
            placeAtId(GlobalDatabase.DBMANAGERS, rowId(row), new DATABASE_MANAGER(row));
        }
    }

    /// <summary>
    /// SPECIAL rows go into DBSPECIAL at the slot named by their id. generateSpecialItem rolls every
    /// entry in order and the last one that passes wins.
    /// </summary>
    public void loadSpecialDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBSPECIAL, 0, GlobalDatabase.DBSPECIAL.Length);
        foreach (string row in databaseRows("/MOD/specials/specials_database.txt", "SPECIAL"))
        {
            GlobalDatabase.DBSPECIAL[rowId(row)] = new DATABASE_SPECIAL(row);
        }
    }

    /// <summary>
    /// PROFESSION rows go into DBPROFESSIONS at the slot named by their id, which is the
    /// PLAYER_profession_id the new campaign writes. Hidden rows (level requirement below 0) are
    /// kept; PANEL_pilot skips them itself.
    /// </summary>
    public void loadProfessionsDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBPROFESSIONS, 0, GlobalDatabase.DBPROFESSIONS.Length);
        foreach (string row in databaseRows("/MOD/professions/professions_database.txt", "PROFESSION"))
        {
            GlobalDatabase.DBPROFESSIONS[rowId(row)] = new DATABASE_PROFESSION(row);
        }
    }

    /// <summary>
    /// RAIDER;id;ships rows: each entry of the raider table is a comma list of NPC ship filenames,
    /// stored at the index equal to its id. The table size is handed to the raider spawner, which
    /// maps the sector level onto it (higher levels pick lower ids).
    /// </summary>
    public void loadRaidersDatabase()
    {
        GlobalDatabase.DBRAIDERS.Clear();
        foreach (string row in databaseRows("/MOD/raiders/raiders_database.txt", "RAIDER"))
        {
            placeAtId(GlobalDatabase.DBRAIDERS, rowId(row), row.Split(';')[2]);
        }
        GlobalVars.WORLD_OPTIONS_max_raider_table = GlobalDatabase.DBRAIDERS.Count;
    }

    /// <summary>
    /// BUILD rows are kept whole at the slot named by their id; PANEL_structure splits them itself
    /// (BUILD;id;name;structure file;parent id;price;materials;build time) and reads a parent by
    /// its id.
    /// </summary>
    public void loadStructureBuildsDatabase()
    {
        System.Array.Clear(GlobalDatabase.DBSTRUCTUREBUILDS, 0, GlobalDatabase.DBSTRUCTUREBUILDS.Length);
        foreach (string row in databaseRows("/MOD/objects/structures_database.txt", "BUILD"))
        {
            GlobalDatabase.DBSTRUCTUREBUILDS[rowId(row)] = row;
        }
    }

    /// <summary>
    /// Portraits are sorted by their prefix before the first underscore, e.g. "male_03.png", as
    /// the new campaign does. The all-heads list holds every male and female face; raider
    /// portraits only go on raider pilots.
    /// </summary>
    public void loadNPCHeads()
    {
        GlobalDatabase.NPC_male_heads.Clear();
        GlobalDatabase.NPC_female_heads.Clear();
        GlobalDatabase.NPC_accessory_heads.Clear();
        GlobalDatabase.NPC_raider_heads.Clear();
        GlobalDatabase.NPC_all_heads.Clear();

        string folderpath = Application.dataPath + "/MOD/scripting/npcs/faces/";
        var info = new DirectoryInfo(folderpath);
        var fileInfo = info.GetFiles("*.png");
        foreach (FileInfo file in fileInfo) {
            string _file = file.Name;
            string[] _file_std = _file.Split('_');
            if (_file_std[0] == "male") {
                GlobalDatabase.NPC_male_heads.Add(_file);
                GlobalDatabase.NPC_all_heads.Add(_file);
            }
            if (_file_std[0] == "female") {
                GlobalDatabase.NPC_female_heads.Add(_file);
                GlobalDatabase.NPC_all_heads.Add(_file);
            }
            if (_file_std[0] == "accessory") {
                GlobalDatabase.NPC_accessory_heads.Add(_file);
            }
            if (_file_std[0] == "raider") {
                GlobalDatabase.NPC_raider_heads.Add(_file);
            }
        }
    }

    /// <summary>
    /// Loads every ship texture PNG the way MAIN_modtools does; a texture and its file name share
    /// the same index, which SHIP and SHIPYARD_carousel match against the ship's texture names.
    /// </summary>
    public void loadShipTextures()
    {
        System.Array.Clear(GlobalDatabase.SHIP_TEXTURES_NAME, 0, GlobalDatabase.SHIP_TEXTURES_NAME.Length);
        GlobalDatabase.SHIP_TEXTURES_RAW.Clear();

        string folderpath = Application.dataPath + "/MOD/ship_parts/textures/";
        var info = new DirectoryInfo(folderpath);
        var fileInfo = info.GetFiles("*.png");

        int found_texture = 0;
        foreach (FileInfo file in fileInfo) {
            string _file = Path.GetFileName(file.Name);
            GlobalDatabase.SHIP_TEXTURES_NAME[found_texture] = _file;

            byte[] texture_filebyte = File.ReadAllBytes(folderpath + _file);
            // The 2x2 size is only a placeholder; LoadImage resizes the texture to the decoded
            // image.
            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            texture.LoadImage(texture_filebyte);
            GlobalDatabase.SHIP_TEXTURES_RAW.Add(texture);
            found_texture += 1;
        }
    }
}
