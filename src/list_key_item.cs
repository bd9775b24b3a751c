using UnityEngine;
using UnityEngine.UI;

public class list_key_item : MonoBehaviour
{
    //key variables
    public Text var_sector; // variable for item string data

    public Text var_id; // variable for item integer data, 

    public GameObject list_key_content_box;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Key lists scroll vertically at twice the hangar step, moving y by the wheel delta times -100
    /// times the sensitivity and resetting z to 1.
    /// </summary>
    public void mouseScroll()
    {
        Vector2 temp_pos = list_key_content_box.transform.position;
        float calc_var = GlobalVars.INPUT_OPTIONS_mouse_scroll_sensitivity * (Input.GetAxis("Mouse ScrollWheel") * -100);
        list_key_content_box.transform.position = new Vector3(temp_pos.x, temp_pos.y + calc_var, 1);
    }



}
