/*
 * Draws a two-point line from a point tied to the main camera to a target module every frame while
 * the garage panel, UI_PANEL[11], is open, and otherwise deactivates itself.
 */
using UnityEngine;

using UnityEngine.UI;

public class garage_line : MonoBehaviour
{
    // target
    public GameObject target_module;

    // line
    public LineRenderer gline;
    public Vector3 target_position;
    public Vector3 start_position;

    // Update is called once per frame
    void Update()
    {
        if ((target_module != null) && (MAIN_gui.UI_PANEL[11] /*MAIN_ship_garage*/.activeSelf == true))
        {
            // The start point is 20 units below the camera along its up axis and 5 units ahead,
            // since subtracting forward times -5 adds it.
            start_position = (MAIN_camera.GO.transform.position - (MAIN_camera.GO.transform.up * 20f) - (MAIN_camera.GO.transform.forward * (-5f)));
            gline.SetPosition(0, start_position);

            // end
            target_position = target_module.transform.position;
            gline.SetPosition(1, target_position);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
