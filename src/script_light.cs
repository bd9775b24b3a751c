/*
 * Drives a Light: a non-blinker is forced on every frame, and a blinker toggles between on and off
 * using timers scaled by game speed.
 */
using UnityEngine;

public class script_light: MonoBehaviour
{
    public Light LIGHT_gameobject;
    public bool LIGHT_is_blinker;
    public bool LIGHT_state;

    public float LIGHT_blink_on_time;
    public float LIGHT_blink_off_time;
    public float LIGHT_blink_timer;
    public float LIGHT_blink_interval;

    void Start()
    {
        LIGHT_gameobject = GetComponent<Light>();
        // Each light gets its own random interval, so lights placed together do not blink in step.
        LIGHT_blink_interval = Random.Range(0.5f, 1.0f);
        LIGHT_blink_timer = LIGHT_blink_interval;
    }

    void Update()
    {

        if (LIGHT_is_blinker)
        {

            LIGHT_blink_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

            if (LIGHT_state)
            {
                if (LIGHT_blink_timer > LIGHT_blink_on_time)
                {
                    LIGHT_state = false;
                    LIGHT_gameobject.enabled = false;
                    // The timer restarts at the interval, not at 0, so the on phase lasts on_time
                    // minus interval. Example: interval 0.7 with on_time 1.5 stays lit a little
                    // over 0.8 seconds.
                    LIGHT_blink_timer = LIGHT_blink_interval;
                }
            }

            // Checked in the same frame just after the block above, so an off_time below the
            // interval turns the light straight back on.
            if (!LIGHT_state)
            {
                if (LIGHT_blink_timer > LIGHT_blink_off_time)
                {
                    LIGHT_state = true;
                    LIGHT_gameobject.enabled = true;
                    LIGHT_blink_timer = LIGHT_blink_interval;
                }
            }

        } else
        {
            LIGHT_state = true;
            LIGHT_gameobject.enabled = true;
        }

    }

}
