/*
 * Detail box for one news post, whose fields news_list_item.showNewsPost fills. LateUpdate keeps
 * its button tinted with the third UI colour and skips this when no button image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class news_mouseover : MonoBehaviour
{
    public Text NEWS_title;
    public Text NEWS_time;
    public Text NEWS_type;
    public Text NEWS_location;
    public Text NEWS_body;
    public PLAYER_NEWS NEWS_dbitem;
    public RawImage NEWS_rimg;
    public GameObject PANEL_lounge;
    public GameObject box_news_overview;

    public Image MAIN_image_btn_1;

    void LateUpdate()
    {
        if (MAIN_image_btn_1 != null && MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }
}
