/*
 * Holds a prescanned map entry: its name, type, class, the map game object and the PRESCANmapline
 * integer, stored as given.
 */
using UnityEngine;

public class PLAYER_PRESCAN {
	public string PRESCANname;
	public string PRESCANtype;
	public string PRESCANclass;
	public GameObject PRESCANobject;
	public int PRESCANmapline;

	public PLAYER_PRESCAN(string pname, string ptype, string pclass, GameObject map_object, int mapline)
	{
		PRESCANname = pname;
		PRESCANtype = ptype;
		PRESCANclass = pclass;
		PRESCANobject = map_object;
		PRESCANmapline = mapline;
    }
	

}
