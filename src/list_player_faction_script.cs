/*
 * Shows one row of the faction standings list. Start fills a table of seven standing names and
 * sets a meter whose fill is the score's size divided by 10, green at zero or above and red below
 * zero. It then loads the icon from the MOD/factions folder and writes the name, score and
 * standing. getStatus indexes the ranking table, so that table must be filled first, as Start does
 * before calling it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Security.Cryptography;

using UnityEngine.Video;
using System.IO.Compression;

public class list_player_faction_script : MonoBehaviour
{
	public int FACTION_id;
	public string FACTION_name;
	public string FACTION_icon_filename;
	public float FACTION_score;
	public int FACTION_parent_id;
	public string FACTION_desc;	

	
	public RawImage FACTION_img_icon;
    public Image FACTION_meter;

    public GameObject list_faction_content_box;
	public Text var_name;
	public Text var_score;
	public Text var_status;
	public Text var_description;
	
	private Texture2D imgtex;


    /// <summary>
    /// Ordered from worst at index 0 to best at index 6. getStatus picks entries by position.
    /// </summary>
    public string[] ranking = new string[7];

    // Start is called before the first frame update
    void Start()
    {
        ranking[0] = "Hostile";
        ranking[1] = "Bad";
        ranking[2] = "Disliked";
        ranking[3] = "Neutral";
        ranking[4] = "Friendly";
        ranking[5] = "Good";
        ranking[6] = "Excellent";

        float meter_amount = 0;
        Color meter_color = Color.white;

        if (FACTION_score >= 0)
        {          
            // Example: score 4.2 gives fill 0.42 in green, and −6 gives 0.6 in red. Image clamps
            // fillAmount to 0..1, so scores beyond ±10 show a full meter.
            meter_amount = FACTION_score / 10;
            meter_color = Color.green;
        }

        if (FACTION_score < 0)
        {
            meter_amount = FACTION_score / -10;
            meter_color = Color.red;
        }

        FACTION_meter.GetComponent<Image>().fillAmount = meter_amount;
        FACTION_meter.GetComponent<Image>().color = meter_color;

        loadIcon();	
		
		var_name.text = FACTION_name;
		
		// A score of exactly 0 leaves the label's existing color unchanged.
		if(FACTION_score > 0)
        {
			var_score.color = Color.green;
		}
		
		if(FACTION_score < 0)
        {
			var_score.color = Color.red;
		}
		
		var_score.text = FACTION_score.ToString("F3");
		var_description.text = FACTION_desc;
		var_status.text = getStatus();
    }
	
	
	public void loadIcon()
	{
		string item_source = Application.dataPath + "/" + "MOD" + "/" + "factions" + "/" + FACTION_icon_filename;

		// LoadImage resizes the placeholder texture to the file's size. If the file is missing,
		// the icon keeps whatever texture it had.
		imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false);
		
		if (File.Exists(item_source))
		{
			byte[] fileData = File.ReadAllBytes(item_source);			
			imgtex.LoadImage(fileData); //..this will auto-resize the texture

			FACTION_img_icon.texture = imgtex;
		}	
	}



	public void mouseScroll()
	{
		float list_x = list_faction_content_box.transform.position.x;
		float list_y = list_faction_content_box.transform.position.y;

		list_faction_content_box.transform.position = new Vector3(list_x, list_y + (GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel")*-100)), 1.0f);
	}
	
	
	
    /// <summary>
    /// Thresholds are checked from highest to lowest and the first match wins, with strict
    /// comparisons. Examples: 6 gives "Good", exactly 5 gives "Friendly", 0 gives "Neutral", −3
    /// gives "Disliked" and −8 gives "Hostile". A score of −11 or below matches nothing and falls
    /// back to "Neutral".
    /// </summary>
    public string getStatus()
    {
        string ret = "Neutral";

        if (FACTION_score > 7.5)
        {
            ret = ranking[6];
        }
        else if (FACTION_score > 5)
        {
            ret = ranking[5];
        }
        else if (FACTION_score > 2)
        {
            ret = ranking[4];
        }
        else if (FACTION_score > -2)
        {
            ret = ranking[3];
        }
        else if (FACTION_score > -5)
        {
            ret = ranking[2];
        }
        else if (FACTION_score > -7.5)
        {
            ret = ranking[1];
        }
        else if (FACTION_score > -11)
        {
            ret = ranking[0];
        }       

        return ret;
    }

}
