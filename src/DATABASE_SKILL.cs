/*
 * Holds a skill definition parsed from a semicolon-separated row, plus a price modifier supplied
 * by the caller. Both constructors run the same positional parse over fields 1 to 22. The second
 * also records a trained level, which the first leaves at the int default of 0. Because each
 * constructor reads the layout on its own, a change to the row format must be made in both.
 */
using UnityEngine;

public class DATABASE_SKILL {
	public string SKILLrawdata;
	public int SKILLid;
	public string SKILLname;
	public string SKILLtype;
	public string SKILLclass;
	public string SKILLsubclass;
	public string SKILLfaction;
	public string SKILLimage;
	public float SKILLbaseprice;
	public int SKILLpoints;
	public int SKILLlevel;
	public string SKILLeffect;
	public float SKILLvalue;
	public float SKILLtraintime;
	public string SKILLrequirments;
	public int SKILL_max_level;
	public string SKILL_gen_lvl;
	public string SKILL_17;
	public string SKILL_18;
	public string SKILL_19;
	public string SKILL_20;
	public string SKILL_21;
	public string SKILLdesc;
	public float SKILLpricemod;
	public int SKILLleveltrained;	// used for training dialog

    public DATABASE_SKILL(string raw_item_string, float pricemod)
	{
		// Field 0 is not read. The row needs at least 23 fields, with fields 1, 9, 10 and 15
		// parsed as integers and fields 8, 12 and 13 as floats; a blank or non-numeric value in
		// any of these throws.
		string[] t_item_array = raw_item_string.Split (';');

		SKILLrawdata = raw_item_string;
		SKILLid = int.Parse(t_item_array[1]);
		SKILLname = t_item_array [2];
		SKILLtype = t_item_array [3];
		SKILLclass = t_item_array [4];
		SKILLsubclass = t_item_array [5];
		SKILLfaction = t_item_array [6];
		SKILLimage = t_item_array [7];
		SKILLbaseprice = float.Parse(t_item_array[8]);
		SKILLpoints = int.Parse(t_item_array[9]);
		SKILLlevel = int.Parse(t_item_array[10]);
		SKILLeffect = t_item_array [11];
		SKILLvalue = float.Parse(t_item_array[12]);
		SKILLtraintime = float.Parse(t_item_array[13]);
		SKILLrequirments = t_item_array [14];
        SKILL_max_level = int.Parse(t_item_array[15]);
		SKILL_gen_lvl = t_item_array [16];
		SKILL_17 = t_item_array [17];
		SKILL_18 = t_item_array [18];
		SKILL_19 = t_item_array [19];
		SKILL_20 = t_item_array [20];
		SKILL_21 = t_item_array [21];
		SKILLdesc = t_item_array [22];

        // The price modifier is stored separately, so SKILLbaseprice stays exactly as read from
        // the row.
        SKILLpricemod = pricemod;
    }

    /// <summary>
    /// Same parse as the two-argument constructor, for callers that also need the level being
    /// trained, which is stored in SKILLleveltrained.
    /// </summary>
    public DATABASE_SKILL(string raw_item_string, float pricemod, int train_lvl)
    {
        string[] t_item_array = raw_item_string.Split(';');

        SKILLrawdata = raw_item_string;
        SKILLid = int.Parse(t_item_array[1]);
        SKILLname = t_item_array[2];
        SKILLtype = t_item_array[3];
        SKILLclass = t_item_array[4];
        SKILLsubclass = t_item_array[5];
        SKILLfaction = t_item_array[6];
        SKILLimage = t_item_array[7];
        SKILLbaseprice = float.Parse(t_item_array[8]);
        SKILLpoints = int.Parse(t_item_array[9]);
        SKILLlevel = int.Parse(t_item_array[10]);
        SKILLeffect = t_item_array[11];
        SKILLvalue = float.Parse(t_item_array[12]);
        SKILLtraintime = float.Parse(t_item_array[13]);
        SKILLrequirments = t_item_array[14];
        SKILL_max_level = int.Parse(t_item_array[15]);
        SKILL_gen_lvl = t_item_array[16];
        SKILL_17 = t_item_array[17];
        SKILL_18 = t_item_array[18];
        SKILL_19 = t_item_array[19];
        SKILL_20 = t_item_array[20];
        SKILL_21 = t_item_array[21];
        SKILLdesc = t_item_array[22];
        SKILLpricemod = pricemod;
        SKILLleveltrained = train_lvl;
    }

}
