using UnityEngine.UI;
using UnityEngine;

// Controls the line pulled from the player ship to the target ship -- or the line pulled from the player ship TO the Mission Beacon pointer

public class item_tactical_line : MonoBehaviour {
    public LineRenderer tactical_line; // Line Renderer object
    public GameObject parent_object;   // parent object of the line
    public GameObject target_object;    // the target object to pull the LineRenderer line to

	void Start () {
        tactical_line.startColor = Color.green; // Line Start color
        tactical_line.endColor = Color.green;  // Line End Color
        tactical_line.startWidth = 5f; // default line width
        tactical_line.endWidth = 5f;
    }

    void LateUpdate ()
    {
        // SHIP_target must be non-null to draw, but the line ends at SHIP_autopilot_target, which
        // can be a different object.
        if ((GlobalGUIVars.SHIP_gameobject != null)&&(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target != null))  // if there is a player ship and it has a target...
        {
            // When the overlay is off or the target is inactive, the line keeps its last positions
            // and stays active.
            if ((GlobalVars.PLAYER_tactical_overlay)&&(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target.activeSelf)&&(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target != null))  // if the tactical overlay is enabled, the target is active (not destroyed) and there is an autopilot target -- proceed
            {
                tactical_line.SetPosition(0, GlobalGUIVars.SHIP_gameobject.transform.position); // set start point of line to player ship
                tactical_line.SetPosition(1, GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_autopilot_target.transform.position); // draw line to target
            }
        } else
        {
            // Once disabled, LateUpdate stops, so something else has to reactivate this object.
            gameObject.SetActive(false); // if nothing, then disable this line renderer object.
        }
        // Width grows with camera distance so the line keeps roughly the same size on screen:
        // distance 1000 gives a multiplier of 5.
        tactical_line.widthMultiplier = MAIN_camera.GO.GetComponent<MAIN_camera>().distance * 0.005f; // make line width depend upon camera distance
    }
}
