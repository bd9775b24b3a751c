/*
 * Shows one medal entry in a UI list: on start, it reads the image file named by MEDAL_img from
 * the MOD/medals folder under the game data path and puts it into icon_img.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.IO.Compression;
using MODMANAGER;

public class list_metal_item_script : MonoBehaviour
{
    
    public RawImage icon_img;

    public int MEDAL_id;

    public Text MEDAL_name;

    public Text MEDAL_desc;

    public string MEDAL_img;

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
        string medalIconPath = Application.dataPath + "/MOD/medals/" + MEDAL_img;
        imgtex = new Texture2D(512, 512, TextureFormat.RGBA32, false);
        // If no file exists at that path, the icon keeps whatever texture it already had.
        if(File.Exists(medalIconPath))
        {
            byte[] fileData = File.ReadAllBytes(medalIconPath);
            imgtex.LoadImage(fileData);
            icon_img.texture = imgtex;
        }
    }
}
