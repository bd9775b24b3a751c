/*
 * Holds a station's identity, ownership, appearance, health, fees, generation seeds, service flags
 * and market supply and demand text. All of it is copied from constructor arguments without
 * parsing or checks.
 */
using UnityEngine;

public class STATION_ITEM {

	public int STATIONid;
	public int STATIONsectorid;
	public string STATIONtype;
	public string STATIONname;
	public string STATIONowner;
	public string STATIONfaction;
	public string STATIONmaterial;
	public string STATIONcolor;
	public int STATIONlevel;
	public string STATIONicon;
	public string STATIONfilename;
	public float STATIONmaxhp;
	public float STATIONhp;
	public float STATIONdockfee;
    public float STATIONlease;
	public string STATIONseed;
    public string STATIONinteriorseed;
    public string STATIONmarket_supply;
    public string STATIONmarket_demand;
    public bool STATIONlounge;
	public bool STATIONmarket;
	public bool STATIONrefinery;
	public bool STATIONgarage;
	public bool STATIONuniversity;
	public bool STATIONhangar;
	public bool STATIONstorage;
	public bool STATIONfabricator;
	public bool STATIONcontracts;
	public bool STATIONadmin;

    /// <summary>
    /// The service flags arrive in a fixed order from lounge to admin, followed by supply and then
    /// demand. Because these arguments are all bools or strings in a row, swapping two of them
    /// still compiles, so callers must match this order exactly.
    /// </summary>
    public STATION_ITEM(int id, int secid, string type, string name, string owner, string faction, string material, string color, int level, string icon, string filename, float maxhp, float hp, float dockfee, float lease, string seed, string interoirseed, 
        bool lounge, 
        bool market, 
        bool refinery, 
        bool garage, 
        bool university, 
        bool hangar, 
        bool storage, 
        bool fabricator, 
        bool contracts, 
        bool admin, 
        string supply, 
        string demand)
	{
		STATIONid = id;
		STATIONsectorid = secid;
		STATIONtype = type;
		STATIONname = name;
		STATIONowner = owner;
		STATIONfaction = faction;
		STATIONmaterial = material;
		STATIONcolor = color;
		STATIONlevel = level;
		STATIONicon = icon;
		STATIONfilename = filename;
		STATIONmaxhp = maxhp;
		// hp is stored as passed; nothing here ties it to maxhp.
		STATIONhp = hp;
		STATIONdockfee = dockfee;
        STATIONlease = lease;
		STATIONseed = seed;
        STATIONinteriorseed = interoirseed;
		STATIONlounge = lounge;
		STATIONmarket = market;
		STATIONrefinery = refinery;
		STATIONgarage = garage;
		STATIONuniversity = university;
		STATIONhangar = hangar;
		STATIONstorage = storage;
		STATIONfabricator = fabricator;
		STATIONcontracts = contracts;
		STATIONadmin = admin;
        // Supply and demand are stored as raw strings with no parsing here.
        STATIONmarket_supply = supply;
        STATIONmarket_demand = demand;
    }

}
