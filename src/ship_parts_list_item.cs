/*
 * A row in the ship editor's parts list that forwards click, hover and unhover to MAIN_ship_editor
 * with its line id; rows in mode "new" forward nothing. mouseScroll moves the parent list
 * vertically.
 */
using UnityEngine;
using UnityEngine.UI;

public class ship_parts_list_item : MonoBehaviour
{
    public GameObject MAIN_ship_editor;
    public int PART_line_id;
    public GameObject PART_gameobject;
    public string PART_mode;

    public void mouseClick()
    {
        if (PART_mode!="new")
        {        
            MAIN_ship_editor.GetComponent<MAIN_ship_editor>().EditComponent(PART_line_id,this.gameObject);
        }
    }

    public void mouseRollOver()
    {
        if (PART_mode!="new")
        {        
            MAIN_ship_editor.GetComponent<MAIN_ship_editor>().mouseOverComponent(PART_line_id,this.gameObject);
        }
    }

    public void mouseRollOut()
    {
        if (PART_mode!="new")
        {   
            MAIN_ship_editor.GetComponent<MAIN_ship_editor>().mouseExitComponent();
        }
    }

    public void mouseScroll()
    {
        Vector2 pos = transform.parent.position;
        // The wheel axis is scaled by -200, so a reading of 0.1 moves the list down by 20 units.
        float scrl = Input.GetAxis ("Mouse ScrollWheel") * -100 * 2f;
        // z is always set to 1, whatever it was before.
        transform.parent.position = new Vector3(pos.x,pos.y+scrl,1f);
    }
}
