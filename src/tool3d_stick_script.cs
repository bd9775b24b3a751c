/*
 * One handle of a 3D move gizmo in the ship editor. Pressing it records the pointer's world offset
 * from the gizmo's grandparent, dragging moves that grandparent along one world axis chosen by
 * stick_type, and releasing reports it to MAIN_ship_editor.ValueChange3dtool. Update resets the
 * parent's world rotation every frame so the handles stay aligned with the world axes.
 */
using UnityEngine;

public class tool3d_stick_script : MonoBehaviour
{
    public string stick_type;
    public string drag_stick_type ;
    public Camera editor_cam;

    private GameObject MAIN_ship_editor;
    public Vector3 pos_start;
    

    void Start ()
    {
        // Both objects must be active when Start runs, since GameObject.Find only sees active
        // objects.
        MAIN_ship_editor = GameObject.Find("SHIP_EDITOR");
        editor_cam = GameObject.Find("SHIP_camera").GetComponent<Camera>();       
    }

    void Update()
    {
      //fix the rotation to axis aligned
      transform.parent.eulerAngles = new Vector3(0f,0f,0f);
    }


    void OnMouseDown() 
    {
      if (editor_cam.GetComponent<script_ship_editor_camera>().checkMouseOverUI()==false){
        // Keeping the handle's own screen depth projects the pointer onto a plane through the
        // handle, so the drag follows the cursor at that depth.
        float z = editor_cam.WorldToScreenPoint(transform.position).z;
        Vector3 mouse = editor_cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z));
        // Storing the offset from grandparent to grab point keeps the object from jumping to the
        // cursor.
        pos_start =  mouse-transform.parent.parent.position;
        // drag_stick_type is set only here, so a press over UI leaves the previous axis in place
        // for later drags.
        drag_stick_type = stick_type;
      }
    }


    void OnMouseDrag() 
    {
      if (editor_cam.GetComponent<script_ship_editor_camera>().checkMouseOverUI()==false){
        // stick_type must be green, red or blue. Otherwise newpos stays at the current position.
        Vector3 newpos = transform.parent.parent.position;
        float z = editor_cam.WorldToScreenPoint(transform.position).z;
        Vector3 mouse = editor_cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z));

        //vertex y axis height direction
        if (drag_stick_type =="green")
        {
        // Green: grabbing at y=3 with the object at y=1 gives pos_start.y of 2, and moving the
        // pointer to y=5 sets the object's y to 3.
        newpos = new Vector3(transform.parent.parent.position.x,mouse.y-pos_start.y,transform.parent.parent.position.z);
        }

        //vertex z axis depth direction
        if (drag_stick_type =="red")
        {
        newpos = new Vector3(transform.parent.parent.position.x,transform.parent.parent.position.y,mouse.z-pos_start.z);
        }

        //vertex x axis width direction
        if (drag_stick_type =="blue")
        {
        newpos = new Vector3(mouse.x-pos_start.x,transform.parent.parent.position.y,transform.parent.parent.position.z);
        }

        transform.parent.parent.position = newpos;
      }
    }


    /// <summary>
    /// Runs on every release, even when the press was over UI and nothing moved.
    /// </summary>
    void  OnMouseUp() 
    {
        MAIN_ship_editor.GetComponent<MAIN_ship_editor>().ValueChange3dtool(transform.parent.parent.gameObject);
    }

    
}
