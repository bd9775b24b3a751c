/*
 * Parses a special-effect row by semicolon position, including a colour packed as comma-separated
 * floats in field 7.
 */
using UnityEngine;

public class DATABASE_SPECIAL {

	public string SPECIALrawdata;
	public int SPECIALid;
	public string SPECIALtype;
	public string SPECIALimage;
	public float SPECIALchance;
	public float SPECIALbonus;
	public int SPECIALluck;
	public Color SPECIALcolor;
	public string SPECIALdesc;

	public DATABASE_SPECIAL(string raw_item_string)
	{
		
		string[] t_item_array = raw_item_string.Split (';');
		SPECIALrawdata = raw_item_string;
		SPECIALid = int.Parse(t_item_array[1]);
		SPECIALtype = t_item_array[2];
		SPECIALimage = t_item_array[3];
		SPECIALchance = float.Parse(t_item_array[4]);
		SPECIALbonus = float.Parse(t_item_array[5]);
		SPECIALluck = int.Parse(t_item_array[6]);
		// Field 7 needs at least four comma parts, read as red, green, blue and alpha. For
		// example, "1,0.5,0,1" gives an opaque orange.
		string[] color_array = t_item_array [7].Split(',');

		SPECIALcolor = new Color(
			float.Parse(color_array[0]),
			float.Parse(color_array[1]),
			float.Parse(color_array[2]),
			float.Parse(color_array[3])
		);
		
		SPECIALdesc = t_item_array[8];
		
	}
	
}
