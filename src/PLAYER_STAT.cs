/*
 * Holds one named stat with its id, point value and type text, copied from the constructor
 * arguments.
 */
using UnityEngine;

public class PLAYER_STAT
{
    public int STATid;
	public string STATname;
	public float STATpoints;
	public string STATtype;

	public PLAYER_STAT(int sid, string name, float points, string stype)
	{
		STATid = sid;
		STATname = name;
		STATpoints = points;
		STATtype =stype;
    }

}
