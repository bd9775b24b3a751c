using UnityEngine.UI;
using UnityEngine;

// used for controlling the tactical turret cone intensity as the camera dolly changes to different distances

public class item_tactical_turret_cone : MonoBehaviour {

    public GameObject MODULE_button; // the button object "binded" to this component
    public LineRenderer tactical_line; // the Line Renderer object for this component

    private Color line_color; // the color of the tactical_line
    public float line_fader = 0.2F; // how much the cone transparency fades or brightens depending on camera view distance

	void Start () {	
	}
	
	void LateUpdate () {
        // Below 600 the alpha is proportional to distance: 300 gives 0.09. At 600 it would reach
        // 0.18, so the step up to 0.2 is small.
        if (MAIN_camera.GO.GetComponent<MAIN_camera>().distance < 600.0F) // under a 600 distance... the cones get super bright on screen -- so we tone down the cone using the line_fader variable
        {
            line_fader = MAIN_camera.GO.GetComponent<MAIN_camera>().distance*0.0003f; // when camera is near -- reduce the brightness of the cone intensity -- otherwise it's unbearable
        } else
        {
            line_fader = 0.2f; // otherwise make sure the cone is bright enough to see when the camera is very far away
        }
        if ((MODULE_button!=null)&&(MODULE_button.GetComponent<list_module_script>().MODULE_is_active)) // if the item is associated to a module item, and the module is active in the list...
        {
            // An active module uses the distance-based alpha. The range highlight below uses a
            // fixed 0.75 so it stands out.
            line_color = new Color((float)(1.0F), (float)(0.7F), (float)(0.0F), line_fader); // bright orange cone
        } else if ((MODULE_button!=null)&&(MODULE_button.GetComponent<list_module_script>().MODULE_tactical_range_highlight)) // OR
        {
            line_color = new Color((float)(1.0F), (float)(0.7F), (float)(0.0F), 0.75f); // bright min range
        } else
        {
            // With no button, or neither state set, the cone is fully transparent but still
            // rendered.
            line_color = new Color((float)(0.0F), (float)(0.0F), (float)(0.0F), (float)(0.0F)); // invisible
        }
        tactical_line.widthMultiplier = MAIN_camera.GO.GetComponent<MAIN_camera>().distance * 0.0045f; // cone thickeness depends upon distance
        tactical_line.startColor = line_color; // set the color of the cone
        tactical_line.endColor = line_color;
    }
}
