/*
 * Holds one event record parsed from a semicolon-separated row. The constructor splits the row
 * once, assigns fields by position, and keeps the whole row in EVENTrawdata.
 */
using UnityEngine;

public class DATABASE_EVENT {

	public string EVENTrawdata;
	public int EVENTid;
	public string EVENTtitle;
	public string EVENTtype;
	public string EVENTclass;
	public string EVENTsubclass;
	public string EVENTimage;
	public string EVENTeffect;
	public string EVENTvalue_1;
	public string EVENTvalue_2;
	public string EVENTvalue_3;
	public float EVENTfrequency;
	public string EVENTdesc;

	public DATABASE_EVENT(string raw_item_string){
		
		string[] t_item_array = raw_item_string.Split (';');

		EVENTrawdata = raw_item_string;
		// Field 0 is not read. The row needs at least 13 fields or indexing throws, and int.Parse
		// throws on a non-numeric id.
		EVENTid = int.Parse(t_item_array[1]);
		EVENTtitle = t_item_array [2];
		EVENTtype = t_item_array [3];
		EVENTclass = t_item_array [4];
		EVENTsubclass = t_item_array [5];
		EVENTimage = t_item_array [6];
		EVENTeffect = t_item_array [7];
		EVENTvalue_1 = t_item_array [8];
		EVENTvalue_2 = t_item_array [9];
		EVENTvalue_3 = t_item_array [10];
		EVENTfrequency = float.Parse(t_item_array[11]);
		EVENTdesc = t_item_array [12];
		
	}
	
}
