/*
 * Shows a scrolling list of notification rows, keeps a text log of them in the current save
 * folder, and shifts the list down while certain views are open. addNotify either raises the count
 * on the newest row when its title repeats, or builds a new row from the item_notify template. For
 * a new row it loads the icon, trims the oldest row and prepends the entry to the log through
 * updateNotifyLog. Start stores this object in GO so other code can reach the panel statically.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PANEL_notify : MonoBehaviour
{
    public static GameObject GO;
    public GameObject item_notify;
    /// <summary>
    /// The most recently added row, the only one checked when merging repeats by title.
    /// </summary>
    public GameObject last_notify;
    public GameObject notify_scrollbox;
    public Vector3 goto_position;
    public string last_notification_title;
    void Start ()
    {
        GO = this.gameObject;
    }
    void Update ()
    {
        //update offsets
        if (GlobalVars.GAME_galaxy_map_on == true || GlobalVars.PLAYER_tactical_overlay == true || (GlobalVars.PLAYER_isdocked == true && MAIN_gui.UI_PANEL[(int)MAIN_gui.UI.PANEL_STATION].activeSelf == false)) 
        {
            // Moves only from the resting -100 to -200, so a y set elsewhere is kept while these
            // views are open; outside them, y is forced back to -100 every frame.
            if (this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y == -100f) { this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x, -200f, 0f); }
        }
        else
        {
            this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x, -100f, 0f);
        }
    }
    public void addNotify(string icon_filename, string title, string body)
    {
        // A repeat of the newest title only raises MSG_count, with no new row, log line or sound.
        // Only the newest row is compared, so the titles A, B, A still produce three rows.
        if (last_notify != null && last_notify.GetComponent<item_notify>().MSG_title.text == title) { last_notify.GetComponent<item_notify>().MSG_count += 1; return; }
        //cull list below
        // Destroys at most one child, the oldest (first), per call once 13 rows exist, so a list
        // already over 13 shrinks by one row per new alert rather than all at once.
        if (notify_scrollbox.transform.childCount > 12) { UnityEngine.GameObject.Destroy(notify_scrollbox.transform.GetChild(0).gameObject); }
        //add new
        GameObject go;
        go = (GameObject)Instantiate(item_notify);
        go.transform.SetParent(notify_scrollbox.transform, false);
        go.GetComponent<item_notify>().MSG_title.text = title;
        go.GetComponent<item_notify>().MSG_body.text = body;
        loadIcon(go.GetComponent<item_notify>().MSG_icon, icon_filename);
        last_notify = go;
        //save to file
        string notify_data;
        // One line of icon, title and body joined by semicolons; a semicolon inside the text would
        // split into extra columns when the line is read back.
        notify_data = icon_filename + ";" + title + ";" + body + "\r\n";
        updateNotifyLog(notify_data);
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX((int)MAIN_gui.GAME_SFX.SFX_SCAN_NOTIFY);
    }
    public void loadIcon(RawImage icon, string icon_filename)
    {
        Texture2D tex2d;
        byte[] imgdata;
        tex2d = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        string SFILE;
        SFILE = Application.dataPath + "/MOD/objects/" + icon_filename;
        string MFILE;
        MFILE = Application.dataPath + "/MOD/medals/" + icon_filename;
        string FFILE;
        FFILE = Application.dataPath + "/MOD/missions/" + icon_filename;
        string EFILE;
        EFILE = Application.dataPath + "/MOD/events/" + icon_filename;
        string IFILE;
        IFILE = Application.dataPath + "/MOD/items/" + icon_filename;
        string[] paths = { SFILE, MFILE, FFILE, EFILE, IFILE};
        foreach (string p in paths)
        {
            // Searches objects, medals, missions, events and items in that order; the first
            // existing file wins, and if none is found the icon is left unchanged.
            if (System.IO.File.Exists(p) == true) { imgdata = System.IO.File.ReadAllBytes(p); tex2d.LoadImage(imgdata); icon.texture = tex2d; return; }
        }
    }
    public void updateNotifyLog(string new_log)
    {
        int count;
        count = 0;
        // Keeps at most 45 older entries behind the new one, so the file holds up to 46 entries
        // after the header.
        int max_count = 45;
        string content;
        //start with new
        content = "//;LOG DATA FILE (Astrox Imperium)\r\n";
        //add new
        content += new_log;
        //add existing
        string[] records = File.ReadAllLines(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_notifications.txt");
        foreach (string row in records)
        {
            string[] columns;
            columns = row.Split(';');
            // Skips the old header and any other "//" row; every other row, empty ones included,
            // counts toward the limit.
            if (columns[0] == "//") { continue; }
            count += 1;
            // Rows beyond the limit are dropped; because the newest entry always goes first, the
            // oldest ones fall off.
            if (count <= max_count) { content = content + row + "\r\n"; }
        }
        System.IO.File.WriteAllText(Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/log_notifications.txt", content);
    }
}
