/*
 * Holds a medal as shown to the player, with MEDALbool carrying the state passed to the
 * constructor.
 */
using UnityEngine;

public class PLAYER_MEDAL {
	public int MEDALid;
	public bool MEDALbool;
	public string MEDALimg;
	public string MEDALname;
	public string MEDALdesc;

	public PLAYER_MEDAL(int id, bool state, string img, string name, string desc)
	{
		MEDALid = id;
		MEDALbool = state;
		MEDALimg = img;
		MEDALname = name;
		MEDALdesc = desc;
    }
	
}
