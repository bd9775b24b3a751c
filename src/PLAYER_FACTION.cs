/*
 * Holds one faction's standing for the player: ids, name, score, icon file, values text,
 * description and colour, all copied straight from the constructor arguments.
 */
using UnityEngine;

public class PLAYER_FACTION {
	public int FACTIONparentid;
	public int FACTIONid;
	public string FACTIONname;
	public float FACTIONscore;
	public string FACTIONiconfilename;
	public string FACTIONdescription;
    public string FACTIONvalues;
    public Color FACTIONcolor;

	/// <summary>
	/// The argument order puts values before description.
	/// </summary>
	public PLAYER_FACTION(int pid, int id, string name, float score, string icon, string values, string description, Color faction_color)
	{
		FACTIONparentid = pid;
		FACTIONid = id;
		FACTIONname = name;
		FACTIONscore = score;
		FACTIONiconfilename = icon;
        FACTIONvalues = values;
		FACTIONdescription = description;
        FACTIONcolor = faction_color;
    }

}
