/*
 * A draggable node for one script line on a map view. updateValues fills its texts and tints the
 * background by command type. dragOffset, dragBox and endDragBox move the node using pointer
 * coordinates measured from the screen centre, and endDragBox writes the final position into the
 * editor's SCRIPTING_lines entry and saves the file. The two later drag methods rely on dragOffset
 * having run first to set DRAGBOX_offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class scripting_list_map : MonoBehaviour
{
    public int SCRIPTING_lineid = 0;
    public int SCRIPTING_id = 0;
    public string SCRIPTING_label;
    public string SCRIPTING_command;
    public int SCRIPTING_chain = 0;

    public Text scripting_id;
    public Text scripting_command;
    public Text scripting_label;
    public Image bg_image;

    /// <summary>
    /// Offset from the pointer to the node's local position, taken at drag start so the node keeps
    /// its place relative to the pointer.
    /// </summary>
    public Vector2 DRAGBOX_offset;
    public GameObject draw_line;

    public void updateValues()
    {
        scripting_id.text = SCRIPTING_id.ToString();
        scripting_label.text = SCRIPTING_label;
        scripting_command.text = SCRIPTING_command;
        setCommandColor();
    }     

    public void clickCommandButton()
    {
        GameObject.Find("SCRIPT_EDITOR").GetComponent<MOD_scripting_editor>().selectCommandToEdit(SCRIPTING_lineid);
    }

    /// <summary>
    /// Each test is independent; a command not listed leaves the previous colour unchanged.
    /// </summary>
    public void setCommandColor()
    {   
        if (SCRIPTING_command=="TEXT")
        {
            bg_image.color = Color.white;
        }

        if (SCRIPTING_command=="OPTION" || SCRIPTING_command=="MENU")
        {
            bg_image.color = Color.blue;
        }

        if (SCRIPTING_command=="SET_VALUE" || SCRIPTING_command=="INC_VALUE" || SCRIPTING_command=="DEC_VALUE")
        {
            bg_image.color = Color.cyan;
        }

        if (SCRIPTING_command=="CHECK_VALUE" || SCRIPTING_command=="CHECK_STAT" || SCRIPTING_command=="CHECK_SHIP" || SCRIPTING_command=="CHECK_PLAYER" || SCRIPTING_command=="CHECK_CARGO" || SCRIPTING_command=="CHECK_FACTION")
        {
            bg_image.color = Color.yellow;
        }

        if (SCRIPTING_command=="SPAWN_RAIDERS" || SCRIPTING_command=="NPC_ATTACK")
        {
            bg_image.color = Color.red;
        }

        if (SCRIPTING_command=="SPAWN_RESOURCE" || SCRIPTING_command=="SPAWN_CRATE" || SCRIPTING_command=="SPAWN_NPC")
        {
            bg_image.color = Color.green;
        }

         if (SCRIPTING_command=="BUY_ITEM" || SCRIPTING_command=="GET_ITEM")
        {
            bg_image.color = Color.magenta;
        }
    }

    public void dragOffset()
    {        
        // Integer division drops half a pixel on odd screen sizes, e.g. a width of 1921 gives a
        // centre of 960.
        var center_x = Screen.width/2;
        var center_y = Screen.height/2;
        
        // A sibling index past the end puts the node last among its siblings, so it draws on top
        // while dragged.
        transform.SetSiblingIndex(100);

        var newpos = new Vector2(Input.mousePosition.x - center_x,Input.mousePosition.y  - center_y);
        // E.g. a node at (100,50) with the pointer at centre plus (90,40) gives an offset of
        // (10,10).
        DRAGBOX_offset = new Vector2(transform.localPosition.x,transform.localPosition.y)- newpos;
    }

    public void dragBox()
    {
        var center_x = Screen.width/2;
        var center_y = Screen.height/2;

        var newpos = new Vector2(Input.mousePosition.x - center_x,Input.mousePosition.y  - center_y);
        // Continuing the example, a pointer at centre plus (190,40) places the node at (200,50).
        transform.localPosition = newpos + DRAGBOX_offset;
    }

    public void endDragBox()
    {
        var center_x = Screen.width/2;
        var center_y = Screen.height/2;

        var newpos = new Vector2(Input.mousePosition.x - center_x,Input.mousePosition.y  - center_y);
        // Repeats the dragBox placement so the stored position matches the release point.
        transform.localPosition = newpos + DRAGBOX_offset;
             
        GameObject main_editor = GameObject.Find("SCRIPT_EDITOR");

        // SCRIPTING_lineid must be a valid index into SCRIPTING_lines; every drop writes the file
        // to disk.
        main_editor.GetComponent<MOD_scripting_editor>().SCRIPTING_lines[SCRIPTING_lineid].SLxpos = transform.localPosition.x;
        main_editor.GetComponent<MOD_scripting_editor>().SCRIPTING_lines[SCRIPTING_lineid].SLypos = transform.localPosition.y;    

        main_editor.GetComponent<MOD_scripting_editor>().saveFile();  
    }
}
