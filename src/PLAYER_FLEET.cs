/*
 * Links a fleet ship's game object to the location and status read from a semicolon-separated row.
 * The constructor fills only the object, file name, status, station, sector and position. The
 * other fields keep their defaults of 0, false or null until other code sets them.
 */
using UnityEngine;

public class PLAYER_FLEET
{
    public GameObject FLEETgameobject;
    public int FLEETid;
    public string FLEETstatus;               
	public string FLEETfilename;
    public string FLEETowner;
    public string FLEETname;
    public string FLEETtype;
    public string FLEETclass;
    public string FLEETtalent;
    public int FLEETlevel;
    public float FLEETloyalty;
    public float FLEETpayroll;
    public float FLEETxp;
    public float FLEETxpnextlevel;
    public float FLEETshieldmax;
    public float FLEETarmormax;
    public float FLEETenergymax;
    public float FLEETcargomax;
    public string FLEETsector;
	public string FLEETstation;
	public Vector3 FLEETposition;
    public bool FLEETselected;

	public PLAYER_FLEET(GameObject ship, string raw_merc_string)
	{
        // Field 0 is skipped, and fields 5 to 7 are the x, y and z of the position.
        string[] t_merc_array = raw_merc_string.Split(';');
        FLEETgameobject = ship;
        FLEETfilename = t_merc_array[1];
        FLEETstatus = t_merc_array[2];
        FLEETstation = t_merc_array[3];
        FLEETsector = t_merc_array[4];
        FLEETposition = new Vector3(float.Parse(t_merc_array[5]), float.Parse(t_merc_array[6]), float.Parse(t_merc_array[7]));
    }

}
