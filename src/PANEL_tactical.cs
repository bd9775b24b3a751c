/*
 * Lets the player drag the tactical sensor box, shows hover labels in its tooltip, and keeps its
 * background matched to the UI colour option. dragOffset must run at the start of a drag so that
 * dragBox can keep the grab point under the cursor. dragBox also stores the box's position in
 * MAIN_gui.
 */
using UnityEngine;
using UnityEngine.UI;

public class PANEL_tactical : MonoBehaviour
{

    public Vector2 MSGBOX_offset;
    public Text tool_tip;
    public Image MAIN_image_background;

    private void LateUpdate()
    {
        if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
        {
            MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;
        }
    }

    public void dragOffset()
    {
        // Mouse position measured from the screen centre. For example, (1060,600) on a 1920x1080
        // screen becomes (100,60).
        Vector2 mouseCenter = new Vector2((Input.mousePosition.x - (Screen.width / 2)), (Input.mousePosition.y - (Screen.height / 2)));
        this.MSGBOX_offset = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y) - mouseCenter;
    }
    public void dragBox()
    {
        Vector2 mouseCenter = new Vector2((Input.mousePosition.x - (Screen.width / 2)), (Input.mousePosition.y - (Screen.height / 2)));
        this.transform.localPosition = mouseCenter + this.MSGBOX_offset;
        // Stores the world position, not the local position just set.
        MAIN_gui.GO.GetComponent<MAIN_gui>().box_tactical_pos = this.transform.position;
    }
    public void mouseRollOver(string label)
    {
        tool_tip.text = "<color='grey'>" + label + "</color>";
    }
    public void mouseRollOut()
    {
        // Rolling out restores the default "SENSORS" label.
        tool_tip.text = "<color='white'>SENSORS</color>";
    }
}
