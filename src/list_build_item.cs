using UnityEngine.UI;
using UnityEngine;

public class list_build_item : MonoBehaviour {
    public GameObject PANEL_structure; // base structure panel

    public RawImage BUILD_icon_img; // icon image --- only used for BUILD tab in base structures -- where the item to craft is
    public Text BUILD_name; // label and name of constructable item
    public Text BUILD_details; // description of item
    
    public int BUILD_id; // id number in database of blueprint item

    public bool isopen; // item is currently opened in the window -- other stuff appears like number of blueprints available to use

    public void ClickMouse()
    {
        MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2); // play a sound effect from the GUI array
        // isopen is passed through so the panel can show extra details, such as blueprint counts,
        // for the item that is open.
        PANEL_structure.GetComponent<PANEL_structure>().showBuildDetails(BUILD_id, isopen); // show the details panel for this item and if it's open or not
    }
}
