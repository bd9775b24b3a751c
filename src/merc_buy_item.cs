/*
 * Confirmation dialog for hiring a mercenary. merc_market_list_item.clickMerc fills its fields and
 * points merc_market_list_item at the clicked row. confirmPurchase then has that row run hireMerc,
 * and both buttons restore the lounge log box, hide the mouseover and close the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class merc_buy_item : MonoBehaviour {

	public GameObject PANEL_lounge;
    public GameObject merc_market_list_item;
    public string merc_filename;
    public int merc_level;
    public string merc_owner;

	public Image MAIN_image_btn_1;
	public Image MAIN_image_btn_2;

	/// <summary>
	/// Keeps both buttons tinted with the UI color option.
	/// </summary>
	void LateUpdate(){
		if(MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3){ MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
		if(MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3){ MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3; }
	}

    public void confirmPurchase(){
        this.merc_market_list_item.GetComponent<merc_market_list_item>().hireMerc();
        PANEL_lounge.GetComponent<PANEL_lounge>().merc_log_box.SetActive(true);
        PANEL_lounge.GetComponent<PANEL_lounge>().merc_mouseover.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void cancelBuy(){ 
    	MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
    	PANEL_lounge.GetComponent<PANEL_lounge>().merc_log_box.SetActive(true);
    	PANEL_lounge.GetComponent<PANEL_lounge>().merc_mouseover.SetActive(false);
        this.gameObject.SetActive(false); 
    }
	
}
