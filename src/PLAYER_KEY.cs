/*
 * Parses a key row of three semicolon-separated integers, starting at field 0: sector, KEYwgid and
 * KEYgateto.
 */
using UnityEngine;

public class PLAYER_KEY
{
	public int KEYsector;
	public int KEYwgid;
	public int KEYgateto;

    public PLAYER_KEY (string raw_key_string)
	{
		string[] t_key_array = raw_key_string.Split(';');
        KEYsector = int.Parse(t_key_array[0]);
        KEYwgid = int.Parse(t_key_array[1]);
        KEYgateto = int.Parse(t_key_array[2]);
	}
	
}
