/*
 * Orbits a camera around a target transform for a ship editor. The right mouse button adds angular
 * velocity, and a slider controls the distance. Left Alt or the middle mouse button pans by moving
 * the target. Update first computes the orbit position from pitch, yaw and distance, then rotates
 * the target to match the camera so that panning follows screen axes. checkMouseOverUI keeps
 * scrolling over HUD panels from zooming. setCameraView snaps the angles to preset views.
 */
using UnityEngine;
using UnityEngine.UI;

public class script_ship_editor_camera : MonoBehaviour
{

    public Transform target;
    
    private float distance = 5;
    private float xSpeed = 11.0f;
    private float ySpeed = 7.0f;
    private float yMinLimit = -160;
    private float yMaxLimit = 160;
    private float distanceMin = .5f;
    private float distanceMax = 200;
    private float smoothTime = 5f;
    private float zoomSpeed = 0.95f;
    
    float rotationYAxis = 0.0f;
    float rotationXAxis = 0.0f;
    
    private float velocityX = 0.0f;
    private float velocityY = 0.0f;

    public Slider camdist;

    public float dragSpeed = 2;

    public Vector3 cam_shifter = new Vector3(0,0,0);

    //camera drag
    public Vector3 dragOrigin = Vector3.zero;
    public Vector3 original_target_pos;
    public bool cam_drag = false;


    public float ui_scale;

    public Camera SHIP_CAM;

    void Start() {

        SHIP_CAM = GetComponent<Camera>();

        dragOrigin = Vector3.zero;

        camdist.value = 5;

        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }
    
    void Update() {


        // The distance is read before this frame's scroll is added to the slider, so zoom input
        // takes effect on the next frame.
        distance = camdist.value;


        bool isDrag = false;

        if (Input.GetKey(KeyCode.LeftAlt)) {
            isDrag = true;
        }

        if (Input.GetMouseButton(2)) {
            isDrag = true;
        }

        if (Input.GetMouseButton(1)) {
            // Holding the button adds velocity rather than setting angles directly, and the lerp
            // below decays it, so the orbit coasts after release.
            velocityX += xSpeed * Input.GetAxis("Mouse X") * Time.deltaTime;
            velocityY += ySpeed * Input.GetAxis("Mouse Y") * Time.deltaTime;
        
        }



        float scrollValue = 0;
        if(checkMouseOverUI() == false) {
            scrollValue = Input.GetAxis("Mouse ScrollWheel") * -2f;
        }
        //Zoom
        
            camdist.value += scrollValue;

        
        rotationYAxis += velocityX;
        rotationXAxis -= velocityY;
            
        // Only pitch is limited, to ±160 degrees; yaw grows without bound.
        rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
        Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
        
        
        // The slider value is squared and scaled, which makes zoom finer near the object. A slider
        // value of 5 gives 5 × 5 × 0.95 = 23.75 units, and 1 gives 0.95.
        distance = Mathf.Clamp(distance * (distance * zoomSpeed), distanceMin, distanceMax);
        
        Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
        // Rotating (0,0,-distance) places the camera behind the target along its view direction.
        // cam_shifter offsets the orbit centre without moving the target.
        Vector3 position = rotation * negDistance + (target.position+cam_shifter);
        
        transform.rotation = rotation;
        transform.position = position;
           
        
        velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
        velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);


        // The target shares the camera's rotation so that its right and up axes match the screen
        // when panning.
        target.rotation = rotation;

        if (isDrag && cam_drag==false) {
            cam_drag = true;
            // The first frame of a pan only records the mouse and target positions and returns.
            // Later frames measure from this fixed origin instead of accumulating deltas.
            dragOrigin = Input.mousePosition;
            original_target_pos = target.transform.localPosition;
            return;
        }

        if (isDrag && cam_drag == true) {

            var pos = Input.mousePosition - dragOrigin;

            // Pan speed scales with distance. At 23.75 units, a 100 pixel move shifts the target
            // 100 × 0.011875 ≈ 1.19 units.
            float x1 = pos.x * (0.0005f*distance);
            float y1 = pos.y * (0.0005f*distance);
                
        // Subtracting along right and up makes the scene follow the cursor.
        target.transform.localPosition = original_target_pos - target.transform.right * x1 - target.transform.up * y1;
            return;
        }



        if (!isDrag) {
            // Reached only when no pan is active, because both pan branches return early.
            cam_drag = false;
        }

        
    }

    public void resetCam() {
        target.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Wraps at most one turn, so -400 becomes -40 before clamping.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max) {
        
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Only the angles change; any leftover velocity keeps spinning the view, and Update applies
    /// the new pose on its next run. Unknown modes change nothing.
    /// </summary>
    public void setCameraView(string mode) {

        if(mode=="y") {
            rotationXAxis = 0;
            rotationYAxis = 90;
        }

        if (mode == "z") {
            rotationXAxis = 0;
            rotationYAxis = 0;
        }

        if (mode == "x") {
            rotationXAxis = 0;
            rotationYAxis = -90;
        }

        if (mode == "f") {
            rotationXAxis = 0;
            rotationYAxis = 180;
        }

        if (mode == "t") {
            rotationXAxis = 90;
            rotationYAxis = 90;
        }



    }


    public bool checkMouseOverUI()
    {
        Vector2 m = Input.mousePosition;
        bool massert = false;
        GameObject[] g = GameObject.FindGameObjectsWithTag("hud_ui"); // Grabbing all HUD UI elements

        ui_scale = MAIN_modtools.GO.GetComponent<MAIN_modtools>().OPTION_ui_scale;


        //Check all the UI elements if the mouse is hovering over one of them
        for (int ij = 0; ij < g.Length; ij++)
        {
            GameObject g2 = g[ij];
            
            if (g2 != null)
            {
                if (g2.activeSelf)
                {
                    // Each element is treated as a box centred on its position, with RectTransform
                    // size multiplied by the UI scale. The upper bound reduces to position plus
                    // half the scaled size. Every active tagged element must have a RectTransform.
                    if (m.x >= g2.transform.position.x - (g2.GetComponent<RectTransform>().rect.width * ui_scale) / 2)
                    {
                        if (m.x <= (g2.GetComponent<RectTransform>().rect.width * ui_scale) + g2.transform.position.x - (g2.GetComponent<RectTransform>().rect.width * ui_scale) / 2)
                        {
                            if (m.y >= g2.transform.position.y - (g2.GetComponent<RectTransform>().rect.height * ui_scale) / 2)
                            {
                                //full check
                                if (m.y <= (g2.GetComponent<RectTransform>().rect.height * ui_scale) + g2.transform.position.y - (g2.GetComponent<RectTransform>().rect.height * ui_scale) / 2)
                                {
                                    massert = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
        }
        if (massert == true)
        {
            return true;
        }

        return false;
    }

    





}
