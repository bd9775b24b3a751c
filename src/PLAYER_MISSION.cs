/*
 * Holds a mission the player has taken, with its timer, key, data, faction, objective, completion
 * flag and pay. All three constructors share the same first eleven arguments. The second adds a
 * script file and id, and the third adds a total pay and its data text. Whichever extra pair is
 * not given is set to an empty string or zero.
 */
using UnityEngine;

public class PLAYER_MISSION
{
	public int MISSIONid;
	public float MISSIONtimer;
	public int MISSIONkey;
	public string MISSIONdata;
	public string MISSIONtitle;
	public int MISSIONfactionid;
	public int MISSIONobjective;
	public bool MISSIONcomplete;
	public float MISSIONpay;
	public float MISSIONcvalue;
    public string MISSIONdesc;
    public string MISSIONscript;
    public int MISSIONscriptid;
    public float MISSIONtotalpay;
    public string MISSIONtotalpaydata;
    /// <summary>
    /// This is the plain form, with no script and no total pay, so MISSIONscript is empty and
    /// MISSIONscriptid is 0.
    /// </summary>
    public PLAYER_MISSION(int id, float mtimer, int key, string dat, string title, int factionid, int objective, bool complete, float payment, float cvalue, string desc)
	{
		MISSIONid = id;
		MISSIONtimer = mtimer;
		MISSIONkey = key;
		MISSIONdata = dat;
		MISSIONtitle = title;
		MISSIONfactionid = factionid;
		MISSIONobjective = objective;
		MISSIONcomplete = complete;
		MISSIONpay = payment;
		MISSIONcvalue = cvalue;
		MISSIONdesc = desc;
        MISSIONscript = "";
        MISSIONscriptid = 0;
        MISSIONtotalpay = 0f;
        MISSIONtotalpaydata = "";
    }

    /// <summary>
    /// This is the scripted form; the total pay still starts at 0 and its data text empty.
    /// </summary>
    public PLAYER_MISSION(int id, float mtimer, int key, string dat, string title, int factionid, int objective, bool complete, float payment, float cvalue, string desc, string script_file, int script_id )
    {
        MISSIONid = id;
        MISSIONtimer = mtimer;
        MISSIONkey = key;
        MISSIONdata = dat;
        MISSIONtitle = title;
        MISSIONfactionid = factionid;
        MISSIONobjective = objective;
        MISSIONcomplete = complete;
        MISSIONpay = payment;
        MISSIONcvalue = cvalue;
        MISSIONdesc = desc;
        MISSIONscript = script_file;
        MISSIONscriptid = script_id;
        MISSIONtotalpay = 0f;
        MISSIONtotalpaydata = "";
    }

    /// <summary>
    /// This form carries a running total pay. MISSIONscript stays empty and MISSIONscriptid 0, so
    /// no single constructor sets both a script and a total pay.
    /// </summary>
    public PLAYER_MISSION(int id, float mtimer, int key, string dat, string title, int factionid, int objective, bool complete, float payment, float cvalue, string desc, float tpay, string paydata)
    {
        MISSIONid = id;
        MISSIONtimer = mtimer;
        MISSIONkey = key;
        MISSIONdata = dat;
        MISSIONtitle = title;
        MISSIONfactionid = factionid;
        MISSIONobjective = objective;
        MISSIONcomplete = complete;
        MISSIONpay = payment;
        MISSIONcvalue = cvalue;
        MISSIONdesc = desc;
        MISSIONscript = "";
        MISSIONscriptid = 0;
        MISSIONtotalpay = tpay;
        MISSIONtotalpaydata = paydata;
    }
}
