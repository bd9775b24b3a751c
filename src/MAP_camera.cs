/*
 * Runs the galaxy-map camera, which orbits a hidden focus object each frame. The focus follows
 * `target` unless a left-drag pans it. Right mouse or LeftShift adds spin velocity that then
 * decays. The scroll wheel and slow-zoom keys set `distance`, and `current_distance` eases toward
 * it. When `current_distance` falls below 800 with auto map on, it turns itself off, turns on
 * `MAIN_cam` and passes its remaining zoom to that camera. `Start` must create `target_focus`
 * before `Update` uses it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;

public class MAP_camera : MonoBehaviour
{
    public PostProcessingProfile m_Profile;

    public GameObject target;
    public GameObject target_focus;
    public GameObject target_home;
    public static Camera CAMERA_map;
    public GameObject MAIN_cam;

    public float current_distance = 850.0f;
    public float cam_mouse_drag_speed = 0.05f;

    private float rotationYAxis = 0.0f;
    private float rotationXAxis = 0.0f;

    private float velocityX = 0.0f;
    private float velocityY = 0.0f;

    public float distance = 1000.0f;
    private float xSpeed = 11.0f;
    private float ySpeed = 5.0f;

    private float yMinLimit = -80.0f;
    private float yMaxLimit = 80.0f;

    private float smoothTime = 5.0f;
    private float smoothTime_follow = 5.0f;
    private float zoomSpeed = 0.95f;

    private float distanceMin = 5.0f;
    private float distanceMax = 40000.0f;

    public int newfrom_id = 0;
    public string newpath = "";
    public List<string> paths_found = new List<string>();

    public bool cam_is_focused = true;
    public bool cam_is_dragging = false;
    public Vector3 cam_drag_origin;
    public Vector3 original_target_pos;
    public float dragSpeed = 2;

    void Start ()
    {
        // The new empty object sits at the origin; `Update` treats a position of exactly zero as
        // "not placed yet" and snaps it onto the target once.
        target_focus = new GameObject();
        CAMERA_map = GetComponent<Camera>();

        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }

        cam_mouse_drag_speed = GlobalVars.INPUT_OPTIONS_camera_drag_speed;

        setMapBGcolor();
    }

    void Update ()
    {
        if (!GlobalVars.panel_ship_editor_is_active)
        {
            if (target)
            {
                if (target_focus.transform.position == Vector3.zero)
                {
                    target_focus.transform.position = target.transform.position;
                }

                // Copying the camera rotation makes the focus object's right and up axes match the
                // screen, which the pan below relies on.
                target_focus.transform.rotation = transform.rotation;

                // A drag begins only when the left button is down, the pointer is off the UI and
                // no item is being dragged. It records the mouse origin and focus position, so
                // later frames offset from these instead of adding up.
                if (Input.GetMouseButton(0) && !MAIN_gui.checkMouseOverUI() && !cam_is_dragging && !MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_is_dragging_item)
                {
                    cam_is_dragging = true;
                    // Leaving focus mode stops the follow lerp below until `resetCam` sets it
                    // again.
                    cam_is_focused = false;
                    cam_drag_origin = Input.mousePosition;
                    original_target_pos = target_focus.transform.localPosition;
                }
                else if (Input.GetMouseButton(0) && cam_is_dragging)
                {
                    // Pan scales with zoom: at distance 1000, a 100 px mouse move gives 100 *
                    // 0.0005 * 1000 = 50 units, applied opposite to the mouse.
                    Vector3 pos = Input.mousePosition - cam_drag_origin;
                    float xMove = pos.x * (0.0005f * distance);
                    float yMove = pos.y * (0.0005f * distance);
                    target_focus.transform.localPosition = original_target_pos - (target_focus.transform.right * xMove) - (target_focus.transform.up * yMove);
                }
                else if (!Input.GetMouseButton(0))
                {
                    cam_is_dragging = false;
                }

                if (cam_is_focused)
                {
                    // Moves 20% of the remaining gap each frame, so the follow speed depends on
                    // frame rate.
                    target_focus.transform.position = Vector3.Lerp(target_focus.transform.position, target.transform.position, 0.2f);
                }

                if (Input.GetMouseButton(2) && !MAIN_gui.checkMouseOverUI())
                {
                    resetCam();
                }

                // Slow zoom changes `distance` by 0.5 per frame; the clamp further down only runs
                // while the pointer is off the UI.
                if (Input.GetKey(GlobalVars.KEY_OPTIONS_camera_slowzoom_in))
                {
                    distance -= 0.5f;
                }

                if (Input.GetKey(GlobalVars.KEY_OPTIONS_camera_slowzoom_out))
                {
                    distance += 0.5f;
                }

                if ((Input.GetMouseButton(1) && !MAIN_gui.checkMouseOverUI()) || Input.GetKey(KeyCode.LeftShift))
                {
                    // Input adds to velocity rather than setting it, so spin builds up while held
                    // and decays through the lerps near the end of the method.
                    velocityX += xSpeed * Input.GetAxis("Mouse X") * cam_mouse_drag_speed * Time.deltaTime;
                    velocityY += ySpeed * Input.GetAxis("Mouse Y") * cam_mouse_drag_speed * Time.deltaTime;
                }

                rotationYAxis += velocityX;
                rotationXAxis -= velocityY;
                // Pitch is held within ±80 degrees so the camera cannot flip over the poles.
                rotationXAxis = Mathf.Clamp(rotationXAxis, yMinLimit, yMaxLimit);
                Quaternion fromRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);

                Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
                // `Quaternion.Lerp` clamps t to 0..1, so with `smoothTime_follow` at 5 the result
                // is `toRotation` itself.
                toRotation = Quaternion.Lerp(fromRotation, toRotation, smoothTime_follow);

                Quaternion rotation = toRotation;

                if (!MAIN_gui.checkMouseOverUI())
                {
                    // Zoom is proportional to distance: a scroll of 0.1 at distance 1000 gives
                    // 1000 - 0.1 * 950 = 905.
                    distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * (distance * zoomSpeed), distanceMin, distanceMax);
                }

                // Eases the actual distance toward the requested one; at 50 fps the factor is 0.02
                // * 5 = 0.1, so 850 moving toward 1000 becomes 865.
                float dist_cam = Mathf.Lerp(current_distance, distance, Time.deltaTime * smoothTime_follow);
                Vector3 negDistance = new Vector3(0.0f, 0.0f, -dist_cam);
                current_distance = dist_cam;
                // Places the camera `dist_cam` units behind the focus along the rotated -Z axis.
                Vector3 position = rotation * negDistance + target_focus.transform.position;

                transform.rotation = rotation;
                transform.position = position;

                velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
                velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

                // Re-reads yaw from the transform, which Unity reports in the range 0..360.
                rotationYAxis = transform.rotation.eulerAngles.y;
            }

            //DO AUTO CAM
            if (current_distance < 800 && GlobalVars.WORLD_OPTIONS_galaxy_map_auto)
            {
                // This hand-off check sits outside the target test, so it runs even with no
                // target.
                GlobalVars.GAME_galaxy_map_on = false;
                MAIN_gui.GO.GetComponent<MAIN_gui>().panel_map_filter.SetActive(false);

                if (GlobalVars.PLAYER_tactical_overlay)
                {
                    MAIN_gui.GO.GetComponent<MAIN_gui>().panel_tactical.SetActive(true);
                    MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
                }

                MAIN_cam.SetActive(true);
                MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.SetActive(false);
                // Deactivating stops later `Update` calls, but the rest of this block still runs
                // in this frame.
                gameObject.SetActive(false);

                // Carries over the unfinished zoom: with `mapview_distance` 500,
                // `current_distance` 790 and `distance` 700, the main camera gets 500 - 90 = 410.
                MAIN_cam.GetComponent<MAIN_camera>().distance = (MAIN_cam.GetComponent<MAIN_camera>().mapview_distance - (current_distance - distance));
                if (!GlobalVars.PLAYER_isdocked)
                {
                    MAIN_cam.GetComponent<MAIN_camera>().current_distance = MAIN_cam.GetComponent<MAIN_camera>().mapview_distance;
                }
                else
                {
                    // When docked, the main camera aims for 100 and its eased distance is shifted
                    // down by that same 100.
                    MAIN_cam.GetComponent<MAIN_camera>().distance = 100;
                    MAIN_cam.GetComponent<MAIN_camera>().current_distance = (MAIN_cam.GetComponent<MAIN_camera>().current_distance - MAIN_cam.GetComponent<MAIN_camera>().distance);
                }

                MAIN_cam.GetComponent<MAIN_camera>().CAMERA_pilot_view = false;

                if (GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station)
                {
                    MAIN_cam.GetComponent<MAIN_camera>().PANEL_station.SetActive(true);
                }
            }
        }
    }

    public void resetCam()
    {
        cam_is_focused = true;
        cam_is_dragging = false;
        target = target_home;
    }

    /// <summary>
    /// Dims the sensor UI color by its own alpha, then halves it: r 0.8 with a 0.5 gives 0.8 - 0.4
    /// = 0.4, then 0.2. The background alpha is always 1. It fetches the Camera itself, so it also
    /// works when called from outside `Start`.
    /// </summary>
    public void setMapBGcolor()
    {
        float r = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.r - ((GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.r) * GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a);
        float g = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.g - ((GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.g) * GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a);
        float b = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.b - ((GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.b) * GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a);

        CAMERA_map = GetComponent<Camera>();
        if (CAMERA_map != null)
        {
            CAMERA_map.backgroundColor = new Color((r / 2), (g / 2), (b / 2), 1f);
        }
    }
}
