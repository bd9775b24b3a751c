/*
 * Shows a mercenary ship button. On start it loads the ship's saved PNG from the current save
 * folder into the button image, and a click plays a sound and opens the transfer panel for that
 * ship.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class list_merc_ship : MonoBehaviour
{
	public GameObject merc_ship_gameobject;

	public RawImage merc_raw_image;
	public GameObject inactive_state;

	private void Start()
	{
		loadIcon ();
	}

	public void clickMercButton()
	{ 
		MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (14);

		MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTRANSFERpanel (merc_ship_gameobject, "open");
	}

	public void loadIcon()
	{  
		if (merc_ship_gameobject != null) { 
			string tmp_png_file = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + merc_ship_gameobject.GetComponent<NPC_SHIP>().SHIP_filename + ".png";  
			// The 2x2 texture is only a placeholder, since LoadImage resizes it; a missing file
			// leaves the button image unchanged.
			Texture2D tmp_png_texture = new Texture2D (2, 2, TextureFormat.RGB24, false); 

			if (File.Exists (tmp_png_file)) {
				byte[] tmp_png_file_data = File.ReadAllBytes (tmp_png_file);
				tmp_png_texture.LoadImage (tmp_png_file_data);

				merc_raw_image.texture = tmp_png_texture;
			}
		}
	}

}
