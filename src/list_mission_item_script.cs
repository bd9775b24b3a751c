/*
 * Shows one mission entry in a UI list: on start, it loads the mission's icon from the
 * MOD/missions folder. When openMissionDetails is called, it passes the stored mission record and
 * the shown icon to the PANEL_pilot component on the pilot panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;
using MODMANAGER;

public class list_mission_item_script : MonoBehaviour
{
    public PLAYER_MISSION MISSION_player_mission;
    
    public RawImage icon_img;

    public Text MISSION_title;

    public Text MISSION_desc;

    public Text MISSION_time;

    public int MISSION_id;

    public int MISSION_key;

    public float MISSION_timer;

    public string MISSION_img;

    public string MISSION_data;

    public GameObject MISSION_pilot_panel;

    private Texture2D imgtex;
    
	// Use this for initialization
	void Start ()
	{
        loadIcon();

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void loadIcon()
    {
        string missionIconPath = Application.dataPath + "/MOD/missions/" + MISSION_img;
        // LoadImage resizes the texture to the image's own dimensions, so 512 by 512 is only a
        // starting size.
        imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false);

        // If the file is missing, icon_img keeps its previous texture.
        if(File.Exists(missionIconPath))
        {
            byte[] fileData = File.ReadAllBytes(missionIconPath);
            imgtex.LoadImage(fileData);
            icon_img.texture = imgtex;
        }
    }

    public void openMissionDetails()
    {
        MISSION_pilot_panel.GetComponent<PANEL_pilot>().openMissionDetailsBox(MISSION_player_mission, icon_img);
    }
}
