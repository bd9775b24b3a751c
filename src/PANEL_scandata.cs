/*
 * Drives a draggable scan-info panel. Each frame it copies the two global UI colors onto its
 * header and background images. updateData loads the picture named by SCAN_image_filename from the
 * first mod folder that holds it. dragOffset and dragBox move the panel with the mouse, and
 * dragOffset must run when a drag starts so dragBox has a stored grab offset to apply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class PANEL_scandata : MonoBehaviour
{
    

    public Text SCAN_title;
    public Text SCAN_data_1;
    public Text SCAN_data_2;
    public Text SCAN_data_3;
    public Text SCAN_data_4;
    public Text SCAN_data_5;

    public RawImage SCAN_image;
    public string SCAN_image_filename;

    /// <summary>
    /// Panel position minus mouse position, captured by dragOffset and added back by dragBox so the
    /// grabbed point stays under the cursor.
    /// </summary>
    public Vector2 SCANBOX_offset;

    public Image MAIN_image_header;
    public Image MAIN_image_background;


    // Update is called once per frame
    void Update()
    {
        // Assigns only when the color differs, so an unchanged option is not written again every
        // frame.
        if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; }
    }

    public void updateData()
    {
        loadIcon(SCAN_image, SCAN_image_filename);
    }

    public void loadIcon(RawImage icon, string icon_filename)
    {
        // The 2x2 size is only a starting size; LoadImage resizes the texture to match the decoded
        // image.
        var tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
        var mod_filename1 = Application.dataPath + "/MOD/objects/" + icon_filename;
        var mod_filename2 = Application.dataPath + "/MOD/medals/" + icon_filename;
        var mod_filename3 = Application.dataPath + "/MOD/missions/" + icon_filename;
        var mod_filename4 = Application.dataPath + "/MOD/ships_npc/" + icon_filename;
        var mod_filename5 = Application.dataPath + "/MOD/structures/" + icon_filename;
        var mod_filename6 = Application.dataPath + "/MOD/items/" + icon_filename;

        // Folders are tried in the order built above, and only the first existing file is loaded.
        // If no folder has the file, the image keeps its previous texture.
        if (File.Exists(mod_filename1))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename1);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
        else if (File.Exists(mod_filename2))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename2);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
        else if (File.Exists(mod_filename3))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename3);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
        else if (File.Exists(mod_filename4))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename4);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
        else if (File.Exists(mod_filename5))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename5);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
        else if (File.Exists(mod_filename6))
        {
            byte[] bytes = File.ReadAllBytes(mod_filename6);
            tex.LoadImage(bytes);
            SCAN_image.texture = tex;
        }
    }

    public void dragOffset()
    {
        

        // Mouse position measured from the screen centre; the halving is integer division, so a
        // 1921-pixel width gives 960.
        Vector2 new_mouse_pos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
        // Example: with the panel at (100,50) and the mouse at (120,60), the stored offset is
        // (-20,-10).
        SCANBOX_offset = new Vector2(transform.localPosition.x, transform.localPosition.y) - new_mouse_pos;
    }

    public void dragBox()
    {
        

        Vector2 new_mouse_pos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

        // Continuing the example, moving the mouse to (200,100) places the panel at (180,90),
        // keeping the same grab point.
        transform.localPosition = new_mouse_pos + SCANBOX_offset;
    }
}
