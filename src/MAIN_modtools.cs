/*
 * Runs the mod tools scene. Start caps the frame rate and copies the canvas scale into the UI
 * slider. It then loads every PNG in the mod ship-part textures folder into paired name and
 * texture arrays, and takes the UI scale and colors from the title scene object when that object
 * is present. The button hover and click handlers send their sounds to the same title object, and
 * the slider writes straight back to the canvas scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.IO;

public class MAIN_modtools : MonoBehaviour
{
    public static GameObject GO;
    public CanvasScaler canvas_scaler;
    public float OPTION_ui_scale;
    public Slider slider_uiscale;
    public Texture2D[] SHIP_TEXTURES_RAW = new Texture2D[100];
    public string[] SHIP_TEXTURES_NAME = new string[100];

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        GO = this.gameObject;
        OPTION_ui_scale = canvas_scaler.scaleFactor;
        slider_uiscale.value = OPTION_ui_scale;

        /// scanning textures
        string folderpath = Application.dataPath + "/MOD/ship_parts/textures/";
        var info = new DirectoryInfo(folderpath);
        var fileInfo = info.GetFiles("*.png");
		
		// found_texture indexes both arrays in step, so name i belongs to texture i. A folder with
		// more than 100 PNGs would run past the 100-slot arrays.
		int found_texture = 0;
        foreach (FileInfo file in fileInfo) {
			string _file = Path.GetFileName(file.Name);
			if (_file != null) {
				SHIP_TEXTURES_NAME[found_texture] = _file;
				
				byte[] texture_filebyte = File.ReadAllBytes(folderpath + _file);
				// The 2x2 size is only a starting size: LoadImage resizes the texture to the PNG's
				// own dimensions.
				SHIP_TEXTURES_RAW[found_texture] = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				SHIP_TEXTURES_RAW[found_texture].LoadImage(texture_filebyte);
				found_texture += 1;
			}
		}
		
		updateUIColors();
    }

    public void exitModtools() {
        SceneManager.LoadScene("title");
    }

    public void updateUIColors() {
        // MAIN_title is looked up by name. When the scene runs without it, the canvas keeps its
        // own scale and colors.
        GameObject GO_title = GameObject.Find("MAIN_title");
        if (GO_title != null) {
            canvas_scaler.scaleFactor = GO_title.GetComponent<MAIN_title>().OPTION_ui_scale;
            GO_title.GetComponent<MAIN_title>().setUIColors();
        }
    }
	
	public void mouseOverBtn() {
		GameObject GO_title = GameObject.Find("MAIN_title");
		if (GO_title != null) {
			GO_title.GetComponent<MAIN_title>().playGUISFX(0);
		}
	}
	
	public void mouseClickBtn() {
		GameObject GO_title = GameObject.Find("MAIN_title");
		if (GO_title != null) {
			GO_title.GetComponent<MAIN_title>().playGUISFX(1);
		}
	}

    public void changeUiScale() {
        // Called when the slider changes; the new scale is not stored in OPTION_ui_scale.
        canvas_scaler.scaleFactor = slider_uiscale.value;
    }
}
