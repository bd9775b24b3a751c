/*
 * Builds a sector record from constructor arguments, then derives values from two packed strings.
 * A comma-separated stats string fills eight economy and environment values. The warp gate string
 * is scanned to build SECneighbors, a comma list of the sector numbers its gates lead to. Stats
 * that are not supplied stay at their default of 0.
 */
using UnityEngine;

public class SECTOR_ITEM
{

    public int SECid;
    public int SECfid;
    public int SECpid;
    public string SECname;
    public float SEClvl;
    public string SECfaction;
    public string SECfilename;
    public Vector3 SECposition;
    public string SECwarpgates;
    public bool SECexplored;
    public GameObject SECmapobject;
    public string SECls;
    public int SECgates;
    public string SECneighbors;
    public int SECstations;
    public int SECstructures;
    public int SECships;
    public string SECgamemode_data;
    public string SECdetails;
    public float SECenergy;
    public float SECpopulation;
    public float SEChabitation;
    public float SECfarming;
    public float SECeconomy;
    public float SECproduction;
    public float SECdefense;
    public float SECenvironment;

    public SECTOR_ITEM(int id, int fid, int pid, string name, float lvl, string faction, string filename, Vector3 location, string warpgates, bool explored, string sec_ls, int sec_gates, int sec_stations, int sec_structures,int sec_ships, string gamemode_data, string details, string stats)
    {
        SECid = id;
        SECfid = fid;
        SECpid = pid;
        SECname = name;
        SEClvl = lvl;
        SECfaction = faction;
        SECfilename = filename;
        SECposition = location;
        SECwarpgates = warpgates;
        SECexplored = explored;
        SECls = sec_ls;
        SECgates = sec_gates;
        SECstations = sec_stations;
        SECstructures = sec_structures;
        SECships = sec_ships;
        SECgamemode_data = gamemode_data;
        // SECneighbors starts empty so the gate loop below can tell whether a separating comma is
        // needed.
        SECneighbors = "";
        SECdetails = details;
        // An empty stats string leaves all eight values at 0. Otherwise it needs at least eight
        // comma parts, and a blank part skips only that value. For example, ",5,,,,,,1" sets
        // population to 5 and environment to 1.
        if (stats != "")
        {
            string[] sl_array = stats.Split(','); 
            if (sl_array[0] != "")
            {
                SECenergy = float.Parse(sl_array[0]);
            }
            if (sl_array[1] != "")
            {
                SECpopulation = float.Parse(sl_array[1]);
            }
            if (sl_array[2] != "")
            {
                SEChabitation = float.Parse(sl_array[2]);
            }
            if (sl_array[3] != "")
            {
                SECfarming = float.Parse(sl_array[3]);
            }
            if (sl_array[4] != "")
            {
                SECeconomy = float.Parse(sl_array[4]);
            }
            if (sl_array[5] != "")
            {
                SECproduction = float.Parse(sl_array[5]);
            }
            if (sl_array[6] != "")
            {
                SECdefense = float.Parse(sl_array[6]);
            }       
            if (sl_array[7] != "")
            {
                SECenvironment = float.Parse(sl_array[7]);
            }
        }
    
        // Gates are separated by '#' and each gate's fields by ';'. Field 2 names the destination,
        // and a value of "generate" adds no neighbour.
        if (warpgates != "") {
            string[] wg_array = warpgates.Split('#');
            foreach(string warp in wg_array)
            {
                if (warp != "")
                {
                    string[] warp_array = warp.Split(';');
                    string gt = warp_array[2];
                    if (gt != "generate")
                    {
                        // Takes the text before the first dot, then the part after the first
                        // underscore, as the sector number. For example, "sector_12.xml" gives 12
                        // and turns SECneighbors "3" into "3,12".
                        int n = int.Parse(gt.Split('.')[0].Split('_')[1]);
                        if (SECneighbors != "")
                        {
                            SECneighbors += ",";
                        }
                        SECneighbors += n.ToString();
                    }
                }
            }
        }
    }
}
