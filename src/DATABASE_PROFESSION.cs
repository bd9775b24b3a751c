/*
 * Parses a profession row by semicolon position, keeping the raw row alongside its faction, image,
 * name, type, level requirement, skills, buffs, two special fields and description.
 */
using UnityEngine;

public class DATABASE_PROFESSION {

	public string PROFESSIONrawdata;
	public int PROFESSIONid;
	public int PROFESSIONfaction;
	public string PROFESSIONimage;
	public string PROFESSIONname;
	public string PROFESSIONtype;
	public int PROFESSIONlvlreq;
	public string PROFESSIONskills;
	public string PROFESSIONbuffs;
	public string PROFESSIONspecial1;
	public string PROFESSIONspecial2;
	public string PROFESSIONdesc;

    public DATABASE_PROFESSION(string raw_item_string)
	{
		string[] t_item_array = raw_item_string.Split (';');
		PROFESSIONrawdata = raw_item_string;
		// Field 0 is skipped. Fields 1, 2 and 6 must be integers, and the row needs at least 12
		// fields.
		PROFESSIONid = int.Parse(t_item_array[1]);
		PROFESSIONfaction = int.Parse(t_item_array[2]);
		PROFESSIONimage = t_item_array[3];
		PROFESSIONname = t_item_array[4];
		PROFESSIONtype = t_item_array[5];
		PROFESSIONlvlreq = int.Parse(t_item_array[6]);
		PROFESSIONskills = t_item_array[7];
		PROFESSIONbuffs = t_item_array[8];
		PROFESSIONspecial1 = t_item_array[9];
		PROFESSIONspecial2 = t_item_array[10];
		PROFESSIONdesc = t_item_array[11];

	}
	
}
