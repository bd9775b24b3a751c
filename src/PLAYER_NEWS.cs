/*
 * Holds one news entry. The constructor takes the time before the image, which is the reverse of
 * the field order.
 */
using UnityEngine;

public class PLAYER_NEWS {
	public int NEWSid;
	public string NEWStitle;
	public string NEWSdesc;
	public string NEWSlocation;
	public string NEWStype;
	public string NEWSimage;
	public float NEWStime;

	public PLAYER_NEWS(int nid, string title, string desc, string location, string type, float ntime, string img)
	{
		NEWSid = nid;
		NEWStitle = title;
		NEWSdesc = desc;
		NEWSlocation = location;
		NEWStype = type;
		NEWStime = ntime;
		NEWSimage = img;
    }
	
}
