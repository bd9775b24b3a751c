/*
 * Parses a medal row by semicolon position into its fields, keeping the raw text in MEDALrawdata.
 */
using UnityEngine;

public class DATABASE_MEDAL {
	public string MEDALrawdata;
	public int MEDALid;
	public string MEDALtitle;
	public string MEDALtype;
	public string MEDALclass;
	public string MEDALsubclass;
	public string MEDALimage;
	public int MEDALcredits;
	public int MEDALskillpoints;
	public string MEDALextra;
	public int MEDALlevel;
	public string MEDALrequirements;
	public string MEDALdesc;

	public DATABASE_MEDAL(string raw_item_string)
	{
		
		string[] t_item_array = raw_item_string.Split (';');
		MEDALrawdata = raw_item_string;
		// Field 0 is skipped and the row needs at least 13 fields. Fields 1, 7, 8 and 10 must be
		// whole numbers, so a value like 12.5 for credits makes int.Parse throw.
		MEDALid = int.Parse(t_item_array[1]);
		MEDALtitle = t_item_array[2];
		MEDALtype = t_item_array[3];
		MEDALclass = t_item_array[4];
		MEDALsubclass = t_item_array[5];
		MEDALimage = t_item_array[6];
		MEDALcredits = int.Parse(t_item_array[7]);
		MEDALskillpoints = int.Parse(t_item_array[8]);
		MEDALextra = t_item_array[9];
		MEDALlevel = int.Parse(t_item_array[10]);
		MEDALrequirements = t_item_array[11];
		MEDALdesc = t_item_array[12];

	}
	
}
