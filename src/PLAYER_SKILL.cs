/*
 * Holds a player skill's level and its two training times. SKILLlistobject starts null for other
 * code to set.
 */
using UnityEngine;

public class PLAYER_SKILL
{
    public int SKILLid;
	public int SKILLlevel;
	public float SKILLtime;
    public float SKILLtotaltime;
    public GameObject SKILLlistobject;

	public PLAYER_SKILL(int id, int lvl, float traintime, float totaltime)
	{
		SKILLid = id;
		SKILLlevel = lvl;
		SKILLtime = traintime;
        SKILLlistobject = null;
        SKILLtotaltime = totaltime;
    }

}
