/*
 * Drives the action buttons of the hangar panel for one ship, where mode "local" means the ship
 * can be activated or sold and "remote" means it can only be moved. Each LateUpdate repaints four
 * button images in the UI theme colour and swaps which buttons are visible whenever mode and the
 * buttons disagree. The click handlers pass the real work to the list_dock_script on
 * list_dock_btn, which also supplies the move cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class hangar_active_ship : MonoBehaviour
{
    public string mode;
    public Text var_price;
    public GameObject PANEL_hangar;
    public GameObject list_dock_btn;
    public GameObject sell_ship_btn;
    public GameObject move_ship_btn;
    public GameObject activate_ship_btn;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;
    public Image MAIN_image_btn_3;
    public Image MAIN_image_btn_4;

    private void LateUpdate()
    {
        // Follows the player's chosen theme colour. Assigning only on change avoids rewriting the
        // colour every frame.
        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_3.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_3.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_4.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_4.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }

        // move_ship_btn's active state marks which layout is showing, so each block runs once per
        // mode change rather than every frame. var_price is filled only at the switch to "remote".
        if (mode == "local" && move_ship_btn.activeSelf)
        {
            move_ship_btn.SetActive(false);
            activate_ship_btn.SetActive(true);
            sell_ship_btn.SetActive(true);
        }
        if (mode == "remote" && !move_ship_btn.activeSelf)
        {
            move_ship_btn.SetActive(true);
            activate_ship_btn.SetActive(false);
            sell_ship_btn.SetActive(false);
            var_price.text = list_dock_btn.GetComponent<list_dock_script>().HSHIP_move_cost.ToString("n0");
        }
    }
    public void activeShip()
    {
        // A remote ship cannot be activated. Only sound 19 plays, and the dock script is not
        // called.
        if (mode == "remote")
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(19);
            return;
        }
        else
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(5);
            list_dock_btn.GetComponent<list_dock_script>().startActivateShip();
        }
    }
    public void sellShip()
    {
        if (mode == "remote")
        {
            return;
        }
        else
        {
            // The panel hides itself after handing the sale to the dock script. A remote ship is
            // ignored.
            list_dock_btn.GetComponent<list_dock_script>().clickSellShip();
            this.gameObject.SetActive(false);
            return;
        }
    }
    public void backShip()
    {
        // Swaps the mouse-over box back to the log box before closing this panel.
        list_dock_btn.GetComponent<list_dock_script>().hangar_mouseover_box.SetActive(false);
        list_dock_btn.GetComponent<list_dock_script>().hangar_log_box.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void moveShip()
    {
        // Moving applies only to remote ships, so a local ship returns without calling the dock
        // script.
        if (mode == "local")
        {
            return;
        }
        list_dock_btn.GetComponent<list_dock_script>().moveShipToStation();
    }
}
