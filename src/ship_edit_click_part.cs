/*
 * Ctrl-clicking a part's collider in the ship editor marks it as the hovered component, finds its
 * row in the parts list by part_line, and opens that row for editing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ship_edit_click_part : MonoBehaviour
{
    public int part_line;
    public GameObject part_btn;
    public GameObject mouse_over_component;

    void Start()
    {
    }


    void OnMouseDown()
    {
        if (Input.GetKey (KeyCode.LeftControl))
        {
            GameObject ship_edit = GameObject.Find("SHIP_EDITOR");

            ship_edit.GetComponent<MAIN_ship_editor>().mouse_over_component = this.gameObject;

            // If no row matches, part_btn keeps whatever it held before, which can be null.
            foreach (Transform child in ship_edit.GetComponent<MAIN_ship_editor>().list_item_components.transform) 
            {
                // Every child of list_item_components must carry ship_parts_list_item, or this
                // line throws.
                if (child.gameObject.GetComponent<ship_parts_list_item>().PART_line_id == part_line)
                {   
                    part_btn = child.gameObject;
                    break;
                }
            }	
            ship_edit.GetComponent<MAIN_ship_editor>().EditComponent(part_line,part_btn);
        }
    }
}
