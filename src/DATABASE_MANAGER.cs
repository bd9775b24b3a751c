/*
 * Parses a manager row by semicolon position into its fields, keeping the raw row.
 */
using UnityEngine;

public class DATABASE_MANAGER {

	public string MANAGERrawdata;
	public int MANAGERid;
	public string MANAGERimage;
	public string MANAGERname;
	public string MANAGERtype;
	public int MANAGERlvlreq;
	public float MANAGERfee;
	public float MANAGERpayrate;
	public string MANAGERspecial1;
	public string MANAGERspecial2;
	public string MANAGERdesc;

    public DATABASE_MANAGER(string raw_item_string)
	{
		
		string[] t_item_array = raw_item_string.Split (';');
		MANAGERrawdata = raw_item_string;
		// Field 0 is ignored. At least 11 fields are needed, and fields 1, 5, 6 and 7 must parse
		// as numbers or the constructor throws.
		MANAGERid = int.Parse(t_item_array[1]);
		MANAGERimage = t_item_array[2];
		MANAGERname = t_item_array[3];
		MANAGERtype = t_item_array[4];
		MANAGERlvlreq = int.Parse(t_item_array[5]);
		MANAGERfee = float.Parse(t_item_array[6]);
		MANAGERpayrate = float.Parse(t_item_array[7]);
		MANAGERspecial1 = t_item_array[8];
		MANAGERspecial2 = t_item_array[9];
		MANAGERdesc = t_item_array[10];

	}
	
}
