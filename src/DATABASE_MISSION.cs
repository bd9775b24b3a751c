/*
 * Parses a mission row by semicolon position into its title, type, class, time, image, rewards,
 * item id, level, requirements, faction adjustment, overview and description.
 */
using UnityEngine;

public class DATABASE_MISSION {

	public string MISSIONrawdata;
	public int MISSIONid;
	public string MISSIONtitle;
	public string MISSIONtype;
	public string MISSIONclass;
	public int MISSIONtime;
	public string MISSIONimage;
	public int MISSIONcredits;
	public int MISSIONskillpoints;
	public int MISSIONitemid;
	public int MISSIONlevel;
	public string MISSIONrequirements;
	public float MISSIONfactionadjust;
	public string MISSIONoverview;
	public string MISSIONdesc;


	public DATABASE_MISSION(string raw_item_string)
	{
		
		string[] t_item_array = raw_item_string.Split (';');
		MISSIONrawdata = raw_item_string;
		// Field 0 is skipped and at least 15 fields are needed. Fields 1, 5 and 7 to 10 go through
		// int.Parse and field 12 through float.Parse, so any blank numeric field throws.
		MISSIONid = int.Parse(t_item_array[1]);
		MISSIONtitle = t_item_array[2];
		MISSIONtype = t_item_array[3];
		MISSIONclass = t_item_array[4];
		MISSIONtime = int.Parse(t_item_array[5]);
		MISSIONimage = t_item_array[6];
		MISSIONcredits = int.Parse(t_item_array[7]);
		MISSIONskillpoints = int.Parse(t_item_array[8]);
		MISSIONitemid = int.Parse(t_item_array[9]);
		MISSIONlevel = int.Parse(t_item_array[10]);
		MISSIONrequirements = t_item_array[11];
		MISSIONfactionadjust = float.Parse(t_item_array[12]);
		MISSIONoverview = t_item_array[13];
		MISSIONdesc = t_item_array[14];

	}
	
}
