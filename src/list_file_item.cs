/*
 * A journal list entry that, when clicked, asks the journal panel to show its file in the view
 * chosen by its type string. It can also fill its icon from the first matching image found in a
 * fixed sequence of MOD folders. Start tints the button with a global UI color, and mouseScroll
 * moves the shared scroll box vertically by wheel input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class list_file_item : MonoBehaviour
{
    public GameObject panel_journal;
    public GameObject item_scrollbox;

    public RawImage scan_icon;
    public Text scan_name;
    public Text scan_sector;
    public string scan_type;
    public string scan_image;
    public string scan_filename;

    public Image MAIN_image_button;

    void Start() {
        if(MAIN_image_button.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3) {
            MAIN_image_button.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }

    public void clickLog()
    {
        // Matching is exact and case-sensitive: any type other than Station or Note, including
        // null, falls to the scanned view, which is the only one that also receives the icon.
        if (scan_type == "Station")
        {
            panel_journal.GetComponent<PANEL_journal>().displayStationFile(scan_filename);
        }
        else if (scan_type == "Note")
        {
            panel_journal.GetComponent<PANEL_journal>().displayNotesFile(scan_filename);
        }
        else
        {
            panel_journal.GetComponent<PANEL_journal>().displayScannedFile(scan_filename, scan_icon);
        }
    }

    public void loadIcon(string filename)
    {
        // Load Item
        Texture2D icon = new Texture2D(2, 2, TextureFormat.RGB24, false);
        bool found = false;
        string path = Application.dataPath + "/MOD/stations/images/" + filename;
        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            icon.LoadImage(fileData);
            scan_icon.texture = (Texture)icon;
            found = true;
        }

        // Folders are tried in order: station images, structures, objects, items, then ships_npc
        // before ships. The found flag skips every later folder after a hit, so a name present in
        // two folders loads from the earlier one.
        path = Application.dataPath + "/MOD/structures/" + filename;
        if (found == false)
        {
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                icon.LoadImage(fileData);
                scan_icon.texture = (Texture)icon;
                found = true;
            }
        }

        path = Application.dataPath + "/MOD/objects/" + filename;
        if (found == false)
        {
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                icon.LoadImage(fileData);
                scan_icon.texture = (Texture)icon;
                found = true;
            }
        }

        path = Application.dataPath + "/MOD/items/" + filename;
        if (found == false)
        {
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                icon.LoadImage(fileData);
                scan_icon.texture = (Texture)icon;
                found = true;
            }
        }

        path = Application.dataPath + "/MOD/ships_npc/" + filename;
        string path2 = Application.dataPath + "/MOD/ships/" + filename;
        if (found == false)
        {
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                icon.LoadImage(fileData);
                scan_icon.texture = (Texture)icon;
                found = true;
            }
            else if(File.Exists(path2))
            {
                var fileData = File.ReadAllBytes(path2);
                icon.LoadImage(fileData);
                scan_icon.texture = (Texture)icon;
                found = true;
            }
        }
    }

    public void mouseScroll()
    {
        Vector2 updatedPos = item_scrollbox.transform.position;
        // The wheel delta is negated and scaled by 100 and the user sensitivity, so with
        // sensitivity 1 a wheel step of 0.1 gives -10 on y. The z coordinate is always set to 1.
        float scrollspeed = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);
        item_scrollbox.transform.position = new Vector3(updatedPos.x, (updatedPos.y + scrollspeed), 1f);
    }
}
