/*
 * Shows one entertainment option in a list and, when clicked, copies its details into the lounge
 * panel. On Start it loads the option's icon and tints its child button with the current UI color.
 * loadIcon reads a PNG or JPG from the MOD folders and is also used for the icon on the lounge
 * panel. clickEntertainmentItem writes text fields and VAR_ values on PANEL_lounge, so the panel
 * holds the price, bonuses and image filename of the last item clicked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class entertain_list_item : MonoBehaviour
{
    public RawImage ENTERTAIN_img;
    public Text ENTERTAIN_title;
    public Text ENTERTAIN_details;
    public string ENTERTAIN_bonuses;
    public string ENTERTAIN_type;
    public string ENTERTAIN_description;
    public string ENTERTAIN_img_filename;
    public float ENTERTAIN_price;
    public GameObject ENTERTAIN_details_box;

    public GameObject PANEL_lounge;
    void Start() {
        loadIcon(this.ENTERTAIN_img, this.ENTERTAIN_img_filename);
        gameObject.transform.Find("Button").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    //Load icon image
    public void loadIcon(RawImage icon, string icon_filename) {
        // Both candidate paths sit under Application.dataPath and use the same bare filename, so
        // one name is looked up in two folders.
        string mod_filename_event = Application.dataPath + "/MOD/events/" + icon_filename;
        string mod_filename_object = Application.dataPath + "/MOD/objects/" + icon_filename;

        // The 2x2 size is only a starting size; LoadImage resizes the texture to the decoded
        // image's dimensions.
        Texture2D THETEXTURE = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        // The events folder wins when the file exists in both folders; if it exists in neither,
        // icon.texture is left unchanged.
        if (File.Exists(mod_filename_event))
        {
            byte[] imageData = File.ReadAllBytes(mod_filename_event);
            THETEXTURE.LoadImage(imageData);
            icon.texture = THETEXTURE;
        }
        else
        {
            if (File.Exists(mod_filename_object))
            {
                byte[] imageData = File.ReadAllBytes(mod_filename_object);
                THETEXTURE.LoadImage(imageData);
                icon.texture = THETEXTURE;
            }
        }


    }
    public void clickEntertainmentItem() {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
        // The panel's own loadIcon is used with its entertain_icon, so the panel image goes
        // through the same folder lookup as the list icon.
        this.PANEL_lounge.GetComponent<PANEL_lounge>().loadIcon(this.PANEL_lounge.GetComponent<PANEL_lounge>().entertain_icon, this.ENTERTAIN_img_filename);
        this.PANEL_lounge.GetComponent<PANEL_lounge>().TXT_entertain_title.text = this.ENTERTAIN_title.text;
        this.PANEL_lounge.GetComponent<PANEL_lounge>().TXT_entertain_type.text = this.ENTERTAIN_type;
        // "n0" adds group separators and drops decimals, so under an en-US culture 12500.4
        // displays as "12,500".
        this.PANEL_lounge.GetComponent<PANEL_lounge>().TXT_entertain_price.text = this.ENTERTAIN_price.ToString("n0");
        // The unrounded price is stored next to the rounded text, so later steps use the exact
        // value.
        this.PANEL_lounge.GetComponent<PANEL_lounge>().VAR_entertain_price = this.ENTERTAIN_price;
        this.PANEL_lounge.GetComponent<PANEL_lounge>().VAR_entertain_bonuses = this.ENTERTAIN_bonuses;


        this.PANEL_lounge.GetComponent<PANEL_lounge>().TXT_entertain_desc.text = this.ENTERTAIN_description;

        // Only the filename is passed on, not the loaded texture, and the panel keeps it alongside
        // the other VAR_ fields.
        this.PANEL_lounge.GetComponent<PANEL_lounge>().VAR_entertain_image = this.ENTERTAIN_img_filename;
    }



}
