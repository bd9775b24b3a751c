/*
 * Slides the modules bar between an expanded height of 100 and a collapsed height of 52, depending
 * on how close the mouse is to the bottom of the screen. It also reorders the module entries to
 * match their slot ids, and toggles the turret ship-lock setting while tinting its icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PANEL_modules : MonoBehaviour
{
    public RectTransform box_rect;
    public float box_y_pos = 100.0f;
    public bool is_expanded;
    public Image MAIN_image_header;
    public Image icon_target_shiplock;
    public GameObject modules_box;
    //=======================================================================
    void Start()
    {
        box_rect = this.GetComponent<RectTransform>();
        is_expanded = false;
    }
    //=======================================================================
    void Update()
    {
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
        // The gap between 20 and 160 pixels means the bar keeps its current state while the mouse
        // is in that band, so it does not flicker.
        if (Input.mousePosition.y < 20.0f) 
        { is_expanded = true; }
        else if (Input.mousePosition.y > 160.0f) 
        { is_expanded = false; }
        if (GlobalVars.GAME_galaxy_map_on) { is_expanded = false; }
        // While docked the bar is not moved and stays wherever it was.
        if (!GlobalVars.PLAYER_isdocked)
        {
            if (is_expanded)
            {
                // Moves a quarter of the remaining distance each frame, so the easing speed
                // depends on the frame rate.
                box_y_pos = Mathf.Lerp(box_y_pos, 100.0f, 0.25f);                
                box_rect.anchoredPosition = new Vector2(box_rect.anchoredPosition.x, box_y_pos);
            }
            else
            {
                box_y_pos = Mathf.Lerp(box_y_pos, 52.0f, 0.25f);
                box_rect.anchoredPosition = new Vector2(box_rect.anchoredPosition.x, box_y_pos);
            }
        }
    }
    //=======================================================================
    public void refreshModulesOrder()
    {
        // The children are copied first because SetSiblingIndex changes the child order during the
        // loop.
        Transform[] children = new Transform[modules_box.transform.childCount];
        for (int i = 0; i < children.Length; i++) { children[i] = modules_box.transform.GetChild(i); }
        foreach (Transform child in children)
        {
            if (child.gameObject != null && child.gameObject.name != "module_hud_buttons")
            {
                int find_slot = child.gameObject.GetComponent<list_module_script>().MODULE_slot_id;
                // Slot ids are 1-based, while sibling indices are 0-based; the hud buttons child
                // is left where it is.
                child.SetSiblingIndex(find_slot - 1);
            }
        }
    }
    //=======================================================================
    public void turretShipLock()
    {
        GlobalVars.SETTING_modbtn_target_shiplock = !GlobalVars.SETTING_modbtn_target_shiplock;
        if (GlobalVars.SETTING_modbtn_target_shiplock)
        { icon_target_shiplock.color = new Color(0.0f, 1.0f, 0.0f, 1.0f); }
        else { icon_target_shiplock.color = new Color(1.0f, 1.0f, 1.0f, 1.0f); }
    }
}
