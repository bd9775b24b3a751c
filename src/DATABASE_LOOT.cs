/*
 * Parses a loot row split on semicolons, skipping field 0, into an id, a credit amount, a type and
 * five item fields. It needs at least nine fields and numeric values in fields 1 and 2.
 */
using UnityEngine;

public class DATABASE_LOOT {

	public string LOOTrawdata;
	public int LOOTid;
	public float LOOTcredits;
	public string LOOTtype;
	public string LOOTitem1;
	public string LOOTitem2;
	public string LOOTitem3;
	public string LOOTitem4;
	public string LOOTitem5;

	public DATABASE_LOOT(string raw_item_string)
	{
		
		string[] t_item_array = raw_item_string.Split (';');
		LOOTrawdata = raw_item_string;
		LOOTid = int.Parse(t_item_array[1]);
		LOOTcredits = float.Parse(t_item_array[2]);
		LOOTtype = t_item_array[3];
		LOOTitem1 = t_item_array[4];
		LOOTitem2 = t_item_array[5];
		LOOTitem3 = t_item_array[6];
		LOOTitem4 = t_item_array[7];
		LOOTitem5 = t_item_array[8];

		
	}
	
}
