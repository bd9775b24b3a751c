using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static store of the game's databases, filled at load time. The fixed-size tables are indexed by
/// the id read from each record, so unused slots stay null and readers must null-check; the lists
/// are filled in file order.
/// </summary>
public class GlobalDatabase
{
    // --- id-indexed tables
    /// <summary>
    /// Item ids run 0 to 4999, the same range the item editor uses. Ids of 4000 and up hold the
    /// generated special items.
    /// </summary>
    public static DATABASE_ITEM[] DBITEMS = new DATABASE_ITEM[5000];
    public static DATABASE_SKILL[] DBSKILLS = new DATABASE_SKILL[2000];
    public static DATABASE_MISSION[] DBMISSIONS = new DATABASE_MISSION[1000];
    public static DATABASE_PROFESSION[] DBPROFESSIONS = new DATABASE_PROFESSION[100];
    public static DATABASE_SPECIAL[] DBSPECIAL = new DATABASE_SPECIAL[100];
    public static string[] DBSTRUCTUREBUILDS = new string[100];

    // --- galaxy tables, refilled by loadGalaxyStations and loadGalaxyMap
    /// <summary>
    /// Sectors are stored by sector id, so ids must be 0 to 999, the range createGalaxyMap walks.
    /// </summary>
    public static SECTOR_ITEM[] SECITEMS = new SECTOR_ITEM[1000];
    public static STATION_ITEM[] STAITEMS = new STATION_ITEM[1000];

    // --- lists
    public static List<DATABASE_EVENT> DBEVENTS = new List<DATABASE_EVENT>();
    public static List<DATABASE_LOOT> DBLOOT = new List<DATABASE_LOOT>();
    public static List<DATABASE_MANAGER> DBMANAGERS = new List<DATABASE_MANAGER>();
    public static List<DATABASE_MEDAL> DBMEDALS = new List<DATABASE_MEDAL>();
    public static List<string> DBRAIDERS = new List<string>();

    // --- npc heads
    public static List<string> NPC_all_heads = new List<string>();
    public static List<string> NPC_male_heads = new List<string>();
    public static List<string> NPC_female_heads = new List<string>();
    public static List<string> NPC_raider_heads = new List<string>();
    public static List<string> NPC_accessory_heads = new List<string>();

    // --- resource and salvage item ids
    public static List<int> RESOURCE_list = new List<int>();
    public static List<int> SALVAGE_list = new List<int>();

    // --- ship textures, the name and the texture share one index
    public static string[] SHIP_TEXTURES_NAME = new string[100];
    public static List<Texture> SHIP_TEXTURES_RAW = new List<Texture>();
}
