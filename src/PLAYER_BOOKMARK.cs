using UnityEngine;

/*
 * Bookmarks.
 * 
 * A saved sector position with a title and notes that can be returned to later.
 */

public class PLAYER_BOOKMARK
{
	public int BOOKMARKsectorid;
	public string BOOKMARKtitle;
	public string BOOKMARKnotes;
	public Vector3 BOOKMARKposition;
	public GameObject BOOKMARKtacticalhud;

    /// <summary>
    /// The row layout is sector ID, title, notes, x, y, z. Title and notes cannot contain ';'
    /// without shifting the coordinates.
    /// </summary>
    public PLAYER_BOOKMARK(string raw_bookmark_string)
	{
		BOOKMARKtacticalhud = null;
		string[] t_bookmark_array = raw_bookmark_string.Split(';');
        BOOKMARKsectorid = int.Parse(t_bookmark_array[0]);
        BOOKMARKtitle = t_bookmark_array[1];
        BOOKMARKnotes = t_bookmark_array[2];
        BOOKMARKposition = new Vector3(float.Parse(t_bookmark_array[3]), float.Parse(t_bookmark_array[4]), float.Parse(t_bookmark_array[5]));

	}
	
}
