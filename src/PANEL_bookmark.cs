/*
 * Runs a draggable bookmark edit box. `Update` keeps its images matched to the three UI theme
 * colors, and `dragOffset` with `dragBox` moves it with the mouse. `FadeIn` clears the fields and
 * fades the box in. `doBookmark` then saves or deletes an entry in `GlobalVars.PLAYER_bookmarks`,
 * refreshes the tactical overlay and hides the box. `BOOKMARK_item` picks the entry to edit;
 * `FadeIn` resets it to null, so a save that follows adds a new bookmark unless something sets it
 * first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PANEL_bookmark : MonoBehaviour
{
    public Vector2 BOOKMARK_offset = new Vector2(0, 0);

    public float alpha_fade = 0;
    public PLAYER_BOOKMARK BOOKMARK_item = null;
    public InputField bookmark_title;
    public InputField bookmark_notes;

    public Image MAIN_image_header;
    public Image MAIN_image_background;
    public Image MAIN_image_btn_1;
    public Image MAIN_image_btn_2;
    public Image MAIN_image_btn_textbox_1;
    public Image MAIN_image_btn_textbox_2;

    private void Update()
    {
        // Each image is set only when it differs, so a theme color change shows on the next frame.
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
        if (MAIN_image_btn_textbox_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_btn_textbox_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }

        if (MAIN_image_btn_1.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_1.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
        if (MAIN_image_btn_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3)
        {
            MAIN_image_btn_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_3;
        }
    }

    /// <summary>
    /// Call at drag start: it stores the box position minus the mouse position, both measured from
    /// the screen center, so `dragBox` keeps the grab point and the box does not jump to the
    /// cursor.
    /// </summary>
    public void dragOffset()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

        BOOKMARK_offset = (new Vector2(transform.localPosition.x, transform.localPosition.y) - mousePos);
    }

    public void dragBox()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);

        transform.localPosition = (mousePos + BOOKMARK_offset);
    }

    public void FadeIn()
    {
        gameObject.SetActive(true);
        alpha_fade = 0;
        BOOKMARK_item = null;
        bookmark_title.text = "";
        bookmark_notes.text = "";

        StartCoroutine(DoFade());
    }

    /// <summary>
    /// Needs a `CanvasGroup` on this object; alpha rises 2.5 per second, so the box is fully shown
    /// after about 0.4 s.
    /// </summary>
    IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();

        while (alpha_fade < 1f)
        {
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1f);
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Accepts "save" or "clear"; any other mode only refreshes the overlay and hides the box.
    /// </summary>
    public void doBookmark(string mode)
    {
        PLAYER_BOOKMARK the_bookmark = null;

        if (mode == "save")
        {
            // get the correct entry;
            foreach (PLAYER_BOOKMARK BOOKMARK in GlobalVars.PLAYER_bookmarks)
            {
                // Entries are matched by reference, so a null `BOOKMARK_item` selects nothing and
                // saving adds a new entry.
                if (BOOKMARK_item == BOOKMARK)
                {
                    the_bookmark = BOOKMARK;
                    break;
                }
            }

            // modify if already exists, add if not.
            if (the_bookmark != null)
            {
                // Editing changes only the title and notes; the stored sector and position stay as
                // first saved.
                the_bookmark.BOOKMARKtitle = bookmark_title.text.Replace(";", " ");
                the_bookmark.BOOKMARKnotes = bookmark_notes.text.Replace(";", " ");
            }
            else
            {
                // A new bookmark records the ship's current position and the current sector id.
                Vector3 v3 = GlobalGUIVars.SHIP_gameobject.transform.position;

                // The fields are sector;title;notes;x;y;z. The title and notes have ';' turned into
                // spaces on this path too.
                GlobalVars.PLAYER_bookmarks.Add(new PLAYER_BOOKMARK(
                    GlobalVars.SECTOR_id.ToString() + ";" + bookmark_title.text.Replace(";", " ") + ";" + bookmark_notes.text.Replace(";", " ") + ";" + v3.x.ToString() + ";" + v3.y.ToString() + ";" + v3.z.ToString()
                    ));
            }
        }
        else if (mode == "clear")
        {
            // get the correct entry;
            foreach (PLAYER_BOOKMARK BOOKMARK in GlobalVars.PLAYER_bookmarks)
            {
                if (BOOKMARK_item == BOOKMARK)
                {
                    the_bookmark = BOOKMARK;
                    break;
                }
            }

            if (the_bookmark != null)
            {
                // With no matching entry, "clear" removes nothing.
                GlobalVars.PLAYER_bookmarks.Remove(the_bookmark);
            }
        }

        // Refreshes the overlay only while it is shown, so an added or removed bookmark appears
        // there at once.
        if (GlobalVars.PLAYER_tactical_overlay)
        {
            MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
        }

        // The box hides after every mode, whether or not anything changed.
        this.gameObject.SetActive(false);
    }
}
