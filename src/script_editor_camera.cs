/*
 * Orbit camera for an editor view. Right-drag spins the view around target, the scroll wheel zooms
 * unless the pointer is over a tagged HUD element, and Left Alt or the middle button pans target
 * in the view plane. Each Update builds a rotation from accumulated angles, places the camera
 * distance units behind target along it, and copies that rotation onto target so its right and up
 * axes match the screen for panning. resetCam and setCameraView only set angles, which the next
 * Update applies.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class script_editor_camera : MonoBehaviour {

    public Transform target;
    public float ui_scale;

    //camera 
    private float distance = 5;
    private float xSpeed = 11f;
    private float ySpeed = 7f;
    private float rotationYAxis = 0f;
    private float rotationXAxis = 0f;
    private float velocityX = 0f;
    private float velocityY = 0f;
    /// <summary>
    /// Bounds applied to rotationXAxis, the pitch; at ±160 the camera can swing past straight over
    /// the top.
    /// </summary>
    private float yMinLimit = -160f;
    private float yMaxLimit = 160f;
    private float distanceMin = 5;
    private float distanceMax = 200;
    /// <summary>
    /// Decay rate of the orbit velocity; a larger value stops the spin sooner.
    /// </summary>
    private float smoothTime = 5f;

    /// <summary>
    /// Zoom value; the orbit distance is derived from its square in Update.
    /// </summary>
    public float camdist = 0f;
    private float zoomSpeed = 0.95f;

    public float dragSpeed = 2;
    public Vector3 dragOrigin;
    public Vector3 original_target_pos;
    public bool cam_drag = false;

    //componets
    public Camera EDITOR_CAM;

    void Start()
    {
        EDITOR_CAM = this.GetComponent<Camera>();

        dragOrigin = Vector3.zero;
        camdist = 5f;

         //setting up the camera
        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;
    }

    void Update()
     {
        // distance is rebuilt from camdist every frame, so last frame's value is discarded.
        distance = camdist;

        bool camera_drag_button_pressed = false;

        if (Input.GetKey (KeyCode.LeftAlt))
        {
            camera_drag_button_pressed = true;
        }

        if (Input.GetMouseButton(2))
        {
            camera_drag_button_pressed = true;
        }

        if(Input.GetMouseButton(1)) 
         {
            // Mouse movement adds to velocity instead of setting the angles, so the orbit keeps
            // turning briefly after the button is released.
            velocityX += xSpeed * Input.GetAxis("Mouse X") * Time.deltaTime;
            velocityY += ySpeed * Input.GetAxis("Mouse Y") * Time.deltaTime;
         }

         // Calculate Orbit and Zoom 
        float scroll = 0f;
        // Scroll is read only when checkMouseOverUI finds no HUD element under the pointer; the -2
        // makes a positive wheel value shrink camdist and move the camera closer.
        if (checkMouseOverUI()==false)
        {
            scroll = Input.GetAxis ("Mouse ScrollWheel") * -2;
        }

        // camdist is kept within the range whose derived distance falls inside distanceMin..distanceMax.
        camdist = Mathf.Clamp(camdist + scroll, Mathf.Sqrt(distanceMin / zoomSpeed), Mathf.Sqrt(distanceMax / zoomSpeed));

        rotationYAxis += velocityX;
        rotationXAxis -= velocityY;
        // ClampAngle folds the pitch by one turn if it is beyond ±360 and then clamps it to
        // -160..160.
        rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

        Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
        Quaternion rotation = toRotation;

        // distance is camdist squared times 0.95, clamped to 5..200, so zoom steps grow as the
        // camera moves out. E.g. camdist 5 gives 23.75; the camdist limits of about 2.29 and 14.51
        // map to 5 and 200.
        distance = Mathf.Clamp(distance * (distance * zoomSpeed), distanceMin, distanceMax);
        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
        Vector3 position = rotation * negDistance + target.position;

        transform.rotation = rotation;
        transform.position = position;

        // Lerping toward 0 with t = deltaTime × 5 removes about that fraction of the velocity each
        // frame, roughly 8% at 60 frames per second.
        velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
        velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

        // target takes the camera's rotation so that target.right and target.up below are the
        // screen's horizontal and vertical directions.
        target.rotation = rotation;

        // The first frame of a pan records the mouse and target positions; later frames offset
        // from those, so the pan follows total mouse travel, not per-frame steps.
        if (camera_drag_button_pressed && cam_drag==false)
        {   
            cam_drag=true;

            dragOrigin = Input.mousePosition;
            original_target_pos = target.transform.position;
        }
        else if (camera_drag_button_pressed && cam_drag==true)
        {
            Vector3 diff = Input.mousePosition - dragOrigin;
            // Pan scale grows with distance: at distance 100 a 200-pixel move shifts target by 10
            // units.
            float x = diff.x * ( (0.0005f) * distance);
            float y = diff.y * ((0.0005f) * distance);
            
            target.transform.localPosition = original_target_pos - target.transform.right * x - target.transform.up * y;
        }
        else if (camera_drag_button_pressed==false)
        {
            cam_drag=false;
        }
     }

    /// <summary>
    /// Moves target to a fixed point and sets the angles; velocity and camdist are left as they
    /// are, so any spin in progress continues.
    /// </summary>
    public void resetCam()
    {
        target.transform.position = new Vector3(20f,-5,20f);
        rotationXAxis = 45f;
        rotationYAxis = 0f;
    }

    /// <summary>
    /// Only one turn is added or removed, so 400 becomes 40 before the clamp, while 800 becomes 440
    /// and clamps to max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max) 
     {
         if (angle < -360)
             angle += 360;
         if (angle > 360)
             angle -= 360;
         return Mathf.Clamp(angle, min, max);
     }

     /// <summary>
     /// Sets preset angles for the modes y, z, x, f and t; any other string changes nothing.
     /// Velocity is not cleared, so leftover spin can drift away from the preset.
     /// </summary>
     public void setCameraView(string mode)
     {
        if (mode=="y")
        {
            rotationXAxis  = 0f;
            rotationYAxis  = 90f;
        }

        if (mode=="z")
        {
            rotationXAxis  = 0f;
            rotationYAxis  = 0f;
        }

        if (mode=="x")
        {
            rotationXAxis  = 0f;
            rotationYAxis  = -90f;
        }

        if (mode=="f")
        {
            rotationXAxis  = 0f;
            rotationYAxis  = 180f;
        }

        if (mode=="t")
        {
            rotationXAxis  = 90f;
            rotationYAxis  = 90f;
        }
     }

    /// <summary>
    /// Tests the pointer against a box around each active object tagged hud_ui, centred on its
    /// transform position and sized by its rect times the UI scale read from MAIN_modtools; the
    /// first hit ends the loop. E.g. a 100-wide item at x=500 with scale 1 covers x 450 to 550.
    /// </summary>
    public bool checkMouseOverUI()
    {
        Vector2 mouse_pos = Input.mousePosition;

        bool button_found = false; 

        GameObject[] sorted_buttons = GameObject.FindGameObjectsWithTag("hud_ui");

        // MAIN_modtools.GO must be set before this runs, or this line throws; the scale is also
        // stored in ui_scale.
        ui_scale = MAIN_modtools.GO.GetComponent<MAIN_modtools>().OPTION_ui_scale;

        foreach (GameObject item in sorted_buttons) {
            // activeSelf ignores parent objects, so an item under a hidden parent is still tested.
            if (item!=null && item.activeSelf==true)
            {   
                if (mouse_pos.x>=(item.transform.position.x)-(item.GetComponent<RectTransform>().rect.width*ui_scale/2))
                {
                    if (mouse_pos.x<=((item.GetComponent<RectTransform>().rect.width*ui_scale)+(item.transform.position.x)-(item.GetComponent<RectTransform>().rect.width*ui_scale/2)))
                    {
                        if (mouse_pos.y>=(item.transform.position.y)-(item.GetComponent<RectTransform>().rect.height*ui_scale/2))
                        {
                            if (mouse_pos.y<=((item.GetComponent<RectTransform>().rect.height*ui_scale)+(item.transform.position.y)-(item.GetComponent<RectTransform>().rect.height*ui_scale/2)))
                            {
                                button_found = true;
                                break; // exit the loop
                            }
                        }
                    }
                }
            }
        }

        if (button_found==true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
