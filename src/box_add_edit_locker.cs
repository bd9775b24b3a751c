/*
 * Handles a draggable dialog that adds, edits or deletes a storage locker. It repaints its images
 * with the global UI theme colors both at start and every frame, so color option changes show
 * while it is open. dragOffset records where the window was grabbed and dragBox keeps that grab
 * point under the mouse. The mode string decides what doLocker and deleteLocker send to the
 * PANEL_storage component before the dialog hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class box_add_edit_locker : MonoBehaviour
{
    public GameObject PANEL_storage;

    /// <summary>
    /// Difference between the window position and the mouse, set by dragOffset and used by dragBox.
    /// </summary>
    public Vector2 WINDOW_offset;

    public InputField locker_title;

    public Image MAIN_image_header;
    public Image MAIN_image_background;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;
    public Image MAIN_image_btn_textbox_1;

    /// <summary>
    /// Only "addnew" and "edit" lead to calls; any other value just closes the dialog.
    /// </summary>
    public string mode;
    public string locker_id;
    /// <summary>
    /// Used only by deleteLocker.
    /// </summary>
    public string locker_parent_id;

    void Start()
    {
        #region UI
        // Each color is written only when it differs from the theme: header uses color 1,
        // background and text box color 2, buttons color 3.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn_textbox_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_btn_textbox_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        #endregion
    }

    void Update()
    {
        #region UI
        // Same checks as in Start, repeated so theme changes take effect while the dialog is open.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1)
        {
            MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1;
        }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn_textbox_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_btn_textbox_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        #endregion
    }

    public void dragOffset()
    {
        // Mouse position measured from the screen center; the halves use integer division.
        // Example: 1920x1080 and mouse (1060, 640) gives (100, 100).
        Vector2 drag_point = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
        // Example: window at (150, 120) with the mouse point above gives an offset of (50, 20).
        WINDOW_offset = new Vector2(transform.localPosition.x, transform.localPosition.y) - drag_point;
    }

    public void dragBox()
    {
        Vector2 drag_point = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

        // Continuing the example, mouse (1160, 540) → (200, 0) + (50, 20) puts the window at (250,
        // 20).
        transform.localPosition = drag_point + WINDOW_offset;
    }

    public void doLocker()
    {
        if (mode == "addnew")
        {
            // Both modes make the same call; the mode string is passed so PANEL_storage can tell
            // them apart.
            PANEL_storage.GetComponent<PANEL_storage>().editLocker(locker_title.text, locker_id, mode);
        }

        if (mode == "edit")
        {
            PANEL_storage.GetComponent<PANEL_storage>().editLocker(locker_title.text, locker_id, mode);
        }

        gameObject.SetActive(false);
    }

    public void deleteLocker()
    {
        // Delete goes through only in edit mode; the dialog closes either way.
        if (mode == "edit")
        {
            PANEL_storage.GetComponent<PANEL_storage>().deleteLocker(locker_id, locker_parent_id);
        }

        gameObject.SetActive(false);

    }

}
