/*
 * Shows a floating harvest, damage or repair number over indicator_target. It tracks the target's
 * screen position, scales with the value, fades out, then destroys itself. Start resets the timer
 * and makes the text transparent. Each LateUpdate colours and positions the number, destroying it
 * when the target is gone, lies behind the camera, the galaxy map is open or the player ship is
 * dead. The timer fades the text during its last second and ends it at 2.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class indicator_ui : MonoBehaviour
{
    public Text indicator_value;
    public float indicator_float;
    public string indicator_mode;
    public GameObject indicator_target;
    public GameObject MAIN_camera;
    private float indicator_display_timer;
    private float indicator_display_timer_max;
    private float text_alpha;
    private float text_sizer;
    private Vector3 shift_start;
    private Vector3 shift_end;
    private Vector3 hudui_pos;

    void Start()
    {
        text_alpha = 1.0f;
        indicator_display_timer_max = 2.5f;
        indicator_display_timer = 0f;
        MAIN_camera = GameObject.Find("MAIN_camera");
        // The text stays transparent until LateUpdate applies a mode colour. A mode other than the
        // three listed keeps it invisible.
        indicator_value.color = new Color(0, 0, 0, 0f);
        shift_end = new Vector3(0, -2f, 0f);

        indicator_value.text = (Mathf.RoundToInt(indicator_float)).ToString();

    }

    void LateUpdate()
    {
        if (indicator_target != null && GlobalVars.GAME_galaxy_map_on == false && MAIN_camera != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_dead == false)
        {
            
            // Scale is 1 + value / 2000, clamped to 0..2. For example, 500 gives 1.25, 2000 or
            // more gives 2, and -2000 or less gives 0.
            text_sizer = Mathf.Clamp(1f + (indicator_float / 2000), 0f, 2f);
            this.transform.localScale = new Vector3(text_sizer, text_sizer, 1f);

            indicator_value.text = (Mathf.RoundToInt(indicator_float)).ToString();

            if(indicator_mode == "harvest")
            {
                indicator_value.color = new Color(1f, 1f, 0f, text_alpha);
            }
            if (indicator_mode == "damage")
            {
                indicator_value.color = new Color(1f, 0.1f, 0f, text_alpha);
            }
            if (indicator_mode == "repair")
            {
                indicator_value.color = new Color(0.1f, 1f, 0f, text_alpha);
            }

            hudui_pos = MAIN_camera.GetComponent<Camera>().WorldToScreenPoint(indicator_target.transform.position);

            // A positive z means the target is in front of the camera. Otherwise the projected
            // point is invalid, so the indicator is removed.
            if (hudui_pos.z > 0)
            {
                this.gameObject.transform.position = new Vector3(hudui_pos.x, hudui_pos.y, 0f);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Destroy is deferred to the end of the frame, so this timing code still runs in the frame
        // where Destroy was called.
        indicator_display_timer = indicator_display_timer + Time.deltaTime;

        // Fading starts at 1.5 s. Alpha falls by 1 per second, reaching about 0 at 2.5 s, when the
        // object is destroyed.
        if (indicator_display_timer > indicator_display_timer_max - 1.0f)
        {
            text_alpha = text_alpha - Time.deltaTime;
        }

        // Opening the galaxy map ends the indicator immediately, whatever time remains.
        if (indicator_display_timer > indicator_display_timer_max || GlobalVars.GAME_galaxy_map_on == true)
        {
            Destroy(this.gameObject);
        }
    }
}
