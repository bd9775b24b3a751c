/*
 * Runs one row in the station services list, holding an index into GlobalDatabase.DBMANAGERS. On
 * Start it loads its icon from the MOD objects folder, and each frame it keeps its button in the
 * UI colour option. A click closes the office panels, opens the shared manager box and fills its
 * service_details_box with the manager's name, description, level requirement and fee. It then
 * passes SERVICE_id and PANEL_offices on, resets the merc choice and calls setupMercs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class service_list_item : MonoBehaviour
{
    public GameObject PANEL_offices;
    public GameObject manager_box;
    public RawImage SERVICE_img;
    public Text SERVICE_name;
    public Text SERVICE_type;
    public Text SERVICE_pay;
    public Text SERVICE_extra;
    public string SERVICE_img_filename;
    public GameObject SERVICE_button;
    public int SERVICE_id;

    void Start()
    {
        this.loadIcon(SERVICE_img, SERVICE_img_filename);
    }
    void LateUpdate()
    {
        // Comparing first means the colour is only assigned when the option differs from what the
        // button shows.
        if (SERVICE_button.GetComponent<Image>().color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            SERVICE_button.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }
    public void loadIcon(RawImage icon, string icon_filename)
    {
        // The filename is relative to MOD/objects; a missing file leaves the current texture.
        string filePath = Application.dataPath + "/MOD/objects/" + icon_filename;
        Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex.LoadImage(fileData);
            icon.texture = tex;
        }

    }

    public void openServiceBox()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
        this.PANEL_offices.GetComponent<PANEL_offices>().closeAllPanels();
        this.PANEL_offices.GetComponent<PANEL_offices>().manager_box.SetActive(true);
        // The field is replaced with the panel's own box, so all rows fill the same shared details
        // box.
        this.manager_box = this.PANEL_offices.GetComponent<PANEL_offices>().manager_box;
        string box_1_text = "<color='white'><size='30'>" + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERname + "</size></color>\n\n";
        box_1_text += "<color='grey'>Description:</color>\n<color='white'>" + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERdesc + "</color>\n\n";
        box_1_text += "<color='grey'>Requirements:</color>\n<color='white'>Level: " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERlvlreq.ToString() +" / Training Fee: " + GlobalDatabase.DBMANAGERS[this.SERVICE_id].MANAGERfee.ToString() +" credits.</color>\n\n";
        this.manager_box.GetComponent<service_details_box>().SERVICE_img_filename = this.SERVICE_img_filename;
        this.manager_box.GetComponent<service_details_box>().SERVICE_text_1.text = box_1_text;
        this.manager_box.GetComponent<service_details_box>().SERVICE_text_2.text = "<color='orange'>Please select a MERC for this position.</color>";
        this.manager_box.GetComponent<service_details_box>().SERVICE_id = this.SERVICE_id;
        this.manager_box.GetComponent<service_details_box>().PANEL_offices = this.PANEL_offices;
        // The box keeps its last merc index between openings, so it is reset to 0 before
        // setupMercs to start at the first fleet entry.
        this.manager_box.GetComponent<service_details_box>().merc_select_id = 0;
        this.manager_box.GetComponent<service_details_box>().setupMercs();
    }

}
