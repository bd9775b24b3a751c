/*
 * A news list row that loads its picture from the mod events folder. When clicked, it copies its
 * text, picture and record into the news_mouseover box, hides the overview panel and gives the box
 * a reference to that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class news_list_item : MonoBehaviour
{
    public RawImage NEWS_img;
    public Text NEWS_title;
    public Text NEWS_type;
    public Text NEWS_time;
    public Text NEWS_location;
    public string NEWS_body;
    public string NEWS_image;
    public PLAYER_NEWS NEWS_dbitem;
    public GameObject NEWS_mouseover_box;
    public GameObject NEWS_overview;

    void Start()
    {
        // Start runs once, so the picture loads only when the row first becomes active.
        loadIcon(NEWS_img, NEWS_image);
        gameObject.transform.Find("Button").gameObject.GetComponent<Image>().color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
    }

    /// <summary>
    /// The path is built under Application.dataPath, and a missing file leaves the RawImage's
    /// current texture. The 2x2 texture is a placeholder that LoadImage resizes to the decoded
    /// image.
    /// </summary>
    public void loadIcon(RawImage icon, string icon_filename)
    {
        string img_location = Application.dataPath + "/MOD/events/" + icon_filename;

        if (File.Exists(img_location))
        {
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGB24, false);

            byte[] img_bytes = File.ReadAllBytes(img_location);

            tex.LoadImage(img_bytes);

            icon.texture = tex;
        }
    }

    public void showNewsPost()
    {
        NEWS_overview.SetActive(false);
        NEWS_mouseover_box.SetActive(true);
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_title.text = NEWS_title.text;
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_type.text = NEWS_type.text;
        // Only the time gets a prefix; the other fields are copied as shown in the row.
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_time.text = "Time :" + NEWS_time.text;
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_location.text = NEWS_location.text;
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_body.text = NEWS_body;
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_rimg.texture = NEWS_img.texture;
        NEWS_mouseover_box.GetComponent<news_mouseover>().NEWS_dbitem = NEWS_dbitem;
        // Hands over the overview panel that this row just hid.
        NEWS_mouseover_box.GetComponent<news_mouseover>().box_news_overview = NEWS_overview;

        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(12);
    }

}
