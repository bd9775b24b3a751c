/*
 * Sets up a star's look from a five-entry color array and the skybox's shared star light, and
 * handles mouse input on the star. setStarColors runs from Start and is also public, and it does
 * nothing unless an object tagged SKYBOX exists. A press targets the star for the player's ship
 * and may start autopilot. A left-alt release hands the star to the fleet panel. In map-editor
 * mode a release sends the star's map line to the editor panel, and a drag moves the star on
 * screen.
 */
using UnityEngine; 

public class STAR : MonoBehaviour {
    
    public GameObject SKYBOX;

    // VISUALS
    public GameObject STAR_core; 
    public ParticleSystem STAR_strands; 
    public ParticleSystem STAR_corona; 
    public ParticleSystem STAR_surface;
    public LensFlare STAR_flare;

    // COLORS 
    public Color[] STAR_colors; // star_color / flare_color / corona_color / strands_color / star_surface_color 

    // LIGHT 
    public Light STAR_light;
    public Color STAR_light_color; // alpha is the light intensity. 
    
    // MAP 
    public int STAR_line_id; // (CN) this is the object id in the galaxy map file. (SAVED)
    public string STAR_icon_filename; // (CN) this is the minimap icon image. (SAVED)
    public float STAR_scale;
    public float STAR_light_radius; // (CN) used for the scanning and sensors systems. (SAVED)
    public string STAR_scripting_filename; // (CN) scripting filename. (SAVED)
    public int STAR_scripting_id; // (CN) scripting database id (not used). (SAVED)

    // MISC 
    public GameObject star_shine_sprite;

    /// <summary>
    /// Holds the Time.time of the last press that OnMouseDown accepted with a player ship present;
    /// a second press less than one second later counts as a double click.
    /// </summary>
    private float double_click_timer;
    private GameObject main_camera;

    void Start () {
        // Set on every Start, so any icon name given in the inspector is replaced before the star
        // is used.
        STAR_icon_filename = "star.png";
        setStarColors();
    }
        
    public void setStarColors() {
        // Looked up again on every call; when no object tagged SKYBOX is found, the whole body is
        // skipped and scale, light and colors keep their previous values.
        SKYBOX = GameObject.FindWithTag ("SKYBOX");
        if (SKYBOX != null) {
            // The clamped value is stored back into STAR_scale, which the editor map line later
            // reports. A scale of 0 becomes 1, and a scale of 5000 becomes 1000.
            STAR_scale = Mathf.Clamp(STAR_scale, 1f, 1000f);
            gameObject.transform.localScale = new Vector3(STAR_scale, STAR_scale, STAR_scale);
            // The star's own light copies the skybox star light's color; STAR_light_color is not
            // read here.
            STAR_light.color = SKYBOX.GetComponent<SKYBOX>().LIGHT_star.color;
            STAR_flare.color = new Color(STAR_colors[1].r, STAR_colors[1].g, STAR_colors[1].b, STAR_colors[1].a);
            // Brightness follows the flare color's alpha: an alpha of 0.6 gives 5 × 0.6 = 3, and a
            // full alpha gives 5.
            STAR_flare.brightness = 5f * STAR_colors[1].a;
            STAR_core.GetComponent<Renderer>().material.SetColor("_Color", STAR_colors[0]);
            STAR_core.GetComponent<Renderer>().material.SetColor("_EmissionColor", STAR_colors[0]);
            // The corona is stopped and played again around its color change, while strands and
            // surface get a new start color without a restart; a start color applies to particles
            // emitted after it is set.
            STAR_corona.Stop ();
            var corona_sys = STAR_corona.main;
            corona_sys.startColor = new Color(STAR_colors[2].r, STAR_colors[2].g, STAR_colors[2].b, STAR_colors[2].a);
            STAR_corona.Play ();
            var strands_sys = STAR_strands.main;
            strands_sys.startColor = new Color(STAR_colors[3].r, STAR_colors[3].g, STAR_colors[3].b, STAR_colors[3].a);
            var surface_sys = STAR_surface.main;
            surface_sys.startColor = new Color(STAR_colors[4].r, STAR_colors[4].g, STAR_colors[4].b, STAR_colors[4].a);
            // Moves the shared skybox star light onto this star and points it at the world origin;
            // with several stars, the last one to run this method decides where that light sits.
            SKYBOX.GetComponent<SKYBOX>().LIGHT_star.transform.position = transform.position;
            SKYBOX.GetComponent<SKYBOX>().LIGHT_star.transform.LookAt(Vector3.zero);
        } 
    }

    private void OnMouseDown() {
        // Presses over HUD-tagged or other UI elements are ignored, as are presses made while left
        // control or left alt is held; alt clicks are handled on release in OnMouseUp.
        if (!MAIN_gui.checkMouseOverUItag ("hud_ui") && !MAIN_gui.checkMouseOverUI () && !(Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol)) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) {
            MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX (2);
            if (!GlobalVars.GAME_OPTIONS_map_editor_mode) {
                if (GlobalGUIVars.SHIP_gameobject != null) {
                    // Every accepted press targets the star. Autopilot starts on a second press
                    // within one second, or on every press when the autopilot-select option is
                    // off. For example, presses at 10.0 s and 10.6 s are 0.6 s apart, so the
                    // second one engages autopilot.
                    GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(this.gameObject); 
                    if (Time.time - double_click_timer < 1f || !GlobalVars.GAME_OPTIONS_autopilot_select) {
                        GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().autoPilotToTarget(this.gameObject);
                    }
                    double_click_timer = Time.time;
                }
            }
        }
    }

    private void OnMouseUp() {
        if (!MAIN_gui.checkMouseOverUI ()) {
            if (GlobalVars.GAME_OPTIONS_map_editor_mode) {
                GameObject panel = GameObject.Find ("panel_map_editor"); 
                panel.GetComponent<PANEL_map_editor>().selected_map_object_line_id = STAR_line_id;
                // The map line uses semicolon-separated fields, with position, scale and light
                // radius written to one decimal. A star at (12.34, 0, -5) with scale 3 and radius
                // 250 gives "STAR;object;1;12.3;0.0;-5.0;3.0;250.0".
                string map_data = 
                    "STAR" + ";" + 
                    "object" + ";" +
                    "1" + ";" +
                    this.transform.position.x.ToString("F1") + ";" +
                    this.transform.position.y.ToString("F1") + ";" +
                    this.transform.position.z.ToString("F1") + ";" +
                    STAR_scale.ToString("F1") + ";" +
                    STAR_light_radius.ToString("F1");
                panel.GetComponent<PANEL_map_editor>().editMapData(map_data);     
            } 
            else 
            {
                // A release outside editor mode does something only while left alt is held; plain
                // clicks are fully handled on press.
                if (Input.GetKey(GlobalVars.KEY_OPTIONS_lalt)) {
                    PANEL_fleet.GO.GetComponent<PANEL_fleet> ().clickTargetAllSelected (gameObject);
                }
            }
        }
    }

     void OnMouseDrag() {
        if (GlobalVars.GAME_OPTIONS_map_editor_mode) {
            // Reuses the star's current screen-space depth as the distance when converting the
            // mouse back to world space, so dragging moves the star in a plane parallel to the
            // screen without changing its distance from the camera.
            float distance = Camera.main.WorldToScreenPoint(transform.position).z;
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3( 
                Input.mousePosition.x ,
                Input.mousePosition.y,
                distance));
            transform.position = worldPosition;
        }
     }

}
