/*
 * An office row in a station list. It loads two manager face images and, when its open button is
 * clicked, passes the manager's name, faction, face filenames and script to MAIN_scripting to open
 * a dialog box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class office_list_item : MonoBehaviour
{
    public RawImage OFFICE_img;
    public RawImage OFFICE_face_1;
    public RawImage OFFICE_face_2;
    public Text OFFICE_name;
    public Text OFFICE_manager;
    public Text OFFICE_faction;
    public Text OFFICE_access;
    public string OFFICE_img_filename;
    public string OFFICE_face_1_filename;
    public string OFFICE_face_2_filename;
    public string OFFICE_scripting_file;
    public int OFFICE_scripting_id;
    public int OFFICE_faction_id;
    public GameObject OFFICE_closed;
    public bool OFFICE_is_closed;

    void Start()
    {
        // Reset on every Start, whatever value was serialized.
        OFFICE_is_closed = false;
        loadIcon(OFFICE_face_1, OFFICE_face_1_filename);
        loadIcon(OFFICE_face_2, OFFICE_face_2_filename);
    }

    void LateUpdate()
    {
        // Finds the Button child every frame to reapply the third UI colour, so option changes
        // show at once.
        gameObject.transform.Find("Button").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    /// <summary>
    /// Faces come from the mod npcs faces folder. A missing file leaves the icon untouched, though
    /// the placeholder texture is still created.
    /// </summary>
    public void loadIcon(RawImage icon, string icon_filename)
    {

        string img_location = Application.dataPath + "/MOD/scripting/npcs/faces/" + icon_filename;
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);

        if (File.Exists(img_location))
        {
            byte[] img_bytes = File.ReadAllBytes(img_location);
            tex.LoadImage(img_bytes);

            icon.texture = tex;
        }
    }


    // Called when a player clicks the open button on this particular office.
    public void openOffice()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
        // The face images go on as filenames rather than textures, together with the script file
        // and id.
        MAIN_scripting.GO.GetComponent<MAIN_scripting>().openStationDialogBox(OFFICE_manager.text, OFFICE_faction_id, OFFICE_face_1_filename, OFFICE_face_2_filename, OFFICE_scripting_file, OFFICE_scripting_id);
    }


}
