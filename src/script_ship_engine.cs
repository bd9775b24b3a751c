/*
 * Drives a ship engine's visuals and sound from its parent each frame: the particles, afterburner,
 * light, dust trail and a looping engine sound. LateUpdate reads speed and thrust from a SHIP or
 * NPC_SHIP parent, sets the light from the speed ratio, starts or stops the thrust effects around
 * a 0.25 thrust threshold, and turns thrust into sound volume and pitch. setEngineColors applies
 * the engine colour to every effect once, after a 0.75 second delay from Start.
 */
using UnityEngine;

public class script_ship_engine: MonoBehaviour {

    public ParticleSystem engine_thrust;
    public ParticleSystem afterburner;
    public ParticleSystem engine_glow;
    public Light engine_light;

    public AudioSource sound_fx_1;

    private float sound_volume;
    private float sound_pitch;

    public TrailRenderer Traildust;
    public Color ENGINE_trail_color;

    private float trailrender_timer;

    public float SHIP_tmp_speed;
    public float SHIP_tmp_max_speed;
    public bool SHIP_tmp_is_thrusting;
    public bool SHIP_tmp_is_warping;

    public SpriteRenderer engine_decal;

    public float tmpratio;

    public Vector2 shifter;

    private float ship_thrust;
    private float ship_max_thrust;
    private float ship_afterburner;
    private bool ship_is_afterburner;
    private float engine_sfx_ratio;
    private float engine_sfx_modifier;

    void Start () {
        engine_thrust.Stop();
        SHIP_tmp_is_thrusting = false;
        // A random start offset for the trail texture, so engines do not scroll in step.
        trailrender_timer = Random.Range(0.0f, 0.9f);
        Invoke("setEngineColors", 0.75f);
    }

    /// <summary>
    /// Clamps each channel to 0..1, then puts the same colour on the particles, glow, decal, light
    /// and trail material. The trail tapers from width 1 to 0. The glow of the player ship is moved
    /// to layer 10. In the ship editor, a running afterburner stops when the engine is off.
    /// </summary>
    public void setEngineColors()
    {
        float colorR = Mathf.Clamp(ENGINE_trail_color.r, 0.0f, 1.0f);
        float colorG = Mathf.Clamp(ENGINE_trail_color.g, 0.0f, 1.0f);
        float colorB = Mathf.Clamp(ENGINE_trail_color.b, 0.0f, 1.0f);
        float colorA = Mathf.Clamp(ENGINE_trail_color.a, 0.0f, 1.0f);
        ENGINE_trail_color = new Color(colorR, colorG, colorB, colorA);

        var thrust_main = engine_thrust.main;
        var afterburner_main = afterburner.main;
        thrust_main.startColor = ENGINE_trail_color;
        afterburner_main.startColor = ENGINE_trail_color;

        if (engine_glow != null)
        {
            var glow_main = engine_glow.main;
            glow_main.startColor = ENGINE_trail_color;
            if (transform.parent.tag == "SHIP")
            {
                engine_glow.gameObject.layer = 10;
            }
        }

        engine_decal.color = ENGINE_trail_color;
        engine_light.color = ENGINE_trail_color;
        Traildust.GetComponent<Renderer>().material.color = ENGINE_trail_color;

        Traildust.startWidth = 1.0f;
        Traildust.endWidth = 0.0f;
        Traildust.time = GlobalVars.GAME_OPTIONS_engine_trail_time;
        Traildust.minVertexDistance = 3.0f;

        if ((transform.parent) && transform.parent.tag == "SHIP_editor")
        {
            if ((transform.parent.GetComponent<SHIP_edit>().SHIP_engine_is_on == false) && (afterburner.isPlaying))
            {
                afterburner.Stop();
            }
        }
    }

    void LateUpdate () {

        // Reset each frame, so a parent that is neither SHIP nor NPC_SHIP gets no thrust and takes
        // the stop branch below.
        ship_thrust = 0f;
        ship_max_thrust = 0.0f;
        ship_is_afterburner = false;
        ship_afterburner = 0f;

        if (transform.parent != null)
        {
                // === LOAD SHIP DATA AND VALIDATE ===

                if ((transform.parent) && transform.parent.tag == "SHIP")
                {
                    SHIP_tmp_speed = transform.parent.GetComponent<SHIP>().SHIP_speed;
                    SHIP_tmp_max_speed = transform.parent.GetComponent<SHIP>().SHIP_max_speed;
                    SHIP_tmp_is_thrusting = transform.parent.GetComponent<SHIP>().SHIP_is_thrusting;
                    SHIP_tmp_is_warping = transform.parent.GetComponent<SHIP>().SHIP_is_warping;
                    ENGINE_trail_color = transform.parent.GetComponent<SHIP>().SHIP_engine_color;
                    ship_thrust = transform.parent.GetComponent<SHIP>().SHIP_thrust;
                    ship_afterburner = transform.parent.GetComponent<SHIP>().SHIP_afterburner;
                    ship_max_thrust = transform.parent.GetComponent<SHIP>().SHIP_max_thrust;

                    // Either afterburner flag counts; the afterburner particles start and stop
                    // only when their state changes.
                    if ((transform.parent.GetComponent<SHIP>().SHIP_is_afterburner) || (transform.parent.GetComponent<SHIP>().SHIP_is_shift_afterburner))
                    {
                        if (!afterburner.isPlaying)
                        {
                            afterburner.Play();
                        }
                        ship_is_afterburner = true;
                    }
                    else
                    {
                        if (afterburner.isPlaying)
                        {
                            afterburner.Stop();
                        }
                        ship_is_afterburner = false;
                    }

                }
                else if ((transform.parent) && transform.parent.tag == "NPC_SHIP")
                {
                    SHIP_tmp_speed = transform.parent.GetComponent<NPC_SHIP>().SHIP_speed;
                    SHIP_tmp_max_speed = transform.parent.GetComponent<NPC_SHIP>().SHIP_max_speed;
                    SHIP_tmp_is_thrusting = transform.parent.GetComponent<NPC_SHIP>().SHIP_is_thrusting;
                    SHIP_tmp_is_warping = transform.parent.GetComponent<NPC_SHIP>().SHIP_is_warping;
                    ENGINE_trail_color = transform.parent.GetComponent<NPC_SHIP>().SHIP_engine_color;
                    ship_thrust = transform.parent.GetComponent<NPC_SHIP>().SHIP_thrust;
                    ship_max_thrust = transform.parent.GetComponent<NPC_SHIP>().SHIP_max_thrust;
                    ship_afterburner = transform.parent.GetComponent<NPC_SHIP>().SHIP_afterburner;

                    if ((transform.parent.GetComponent<NPC_SHIP>().SHIP_is_afterburner) || (transform.parent.GetComponent<NPC_SHIP>().SHIP_is_shift_afterburner))
                    {
                        if (!afterburner.isPlaying)
                        {
                            afterburner.Play();
                        }
                        ship_is_afterburner = true;
                    }
                    else
                    {
                        if (afterburner.isPlaying)
                        {
                            afterburner.Stop();
                        }
                        ship_is_afterburner = false;
                    }
                }

                // === CALC RATIOS ===

                if (SHIP_tmp_speed > 0)
                {
                    // Speed as a fraction of max, rounded to tenths. Example: 37 of 100 gives 3.7,
                    // rounded to 4, then 0.4: light intensity 0.4 and range 4. Above max speed the
                    // intensity is held at 1 while the range keeps growing.
                    tmpratio = (SHIP_tmp_speed / SHIP_tmp_max_speed) * 10f;
                }
                else
                {
                    tmpratio = 0;
                }
                tmpratio = Mathf.Round(tmpratio) / 10.0f;
                engine_light.intensity = Mathf.Clamp(tmpratio, 0.0f, 1.0f);
                engine_light.range = tmpratio * 10;

                if (transform.parent.tag == "NPC_SHIP")
                {
                    // A mercenary locked in formation uses the player ship's thrust, so its engine
                    // effects and sound follow the player.
                    if (transform.parent.GetComponent<NPC_SHIP>().SHIP_is_merc && (transform.parent.GetComponent<NPC_SHIP>().SHIP_is_formation_locked) && (GlobalGUIVars.SHIP_gameobject != null))
                    {
                        ship_thrust = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_thrust;
                        ship_max_thrust = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_max_thrust;
                    }
                }

                // === ENABLE SFX ON ENGINES ===

                if ((GlobalVars.PLAYER_isdocked) && MAIN_gui.UI_PANEL[11] != null && MAIN_gui.UI_PANEL[11].GetComponent<PANEL_garage>().ship_engine_colors_box.activeSelf)
                {
                    if (!engine_thrust.isPlaying)
                    {
                        engine_thrust.Play();
                    }
                }
                else if (ship_thrust > 0.25f)
                {
                    // Scrolls the trail texture; this uses unscaled deltaTime, not the game-speed
                    // factor used elsewhere.
                    trailrender_timer -= (Time.deltaTime * 0.5f);

                    if (!engine_thrust.isPlaying)
                    {
                        engine_thrust.Play();
                    }

                    if (!sound_fx_1.isPlaying)
                    {
                        sound_fx_1.loop = true;
                        sound_fx_1.spatialBlend = 1.0f;
                        // Random delay of up to 1 second so that many engines do not start their
                        // loops together; fully 3D so volume falls off with distance.
                        sound_fx_1.PlayDelayed(Random.Range(0.0f, 1.0f));
                    }

                    if (!SHIP_tmp_is_warping)
                    {
                        Traildust.GetComponent<Renderer>().enabled = true;
                    }
                    else
                    {
                        Traildust.Clear();
                        Traildust.GetComponent<Renderer>().enabled = false;
                    }
                    shifter = new Vector2(trailrender_timer, 0.0f);
                    Traildust.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", shifter);
                    Traildust.time = GlobalVars.GAME_OPTIONS_engine_trail_time;
                }
                else
                {
                    if (engine_thrust.isPlaying)
                    {
                        engine_thrust.Stop();
                    }
                    trailrender_timer = Random.Range(0.0f, 0.9f);
                    // Zero trail time plus Clear drops the whole trail at once instead of letting
                    // it fade.
                    Traildust.time = 0.0f;
                    Traildust.Clear();
                    Traildust.GetComponent<Renderer>().enabled = false;
                }

                // === SET FX VOLUME AND PITCH ===

                engine_sfx_ratio = 0f;
                // Lowest pitch; the clamp below keeps pitch between 0.25 and 1.25.
                engine_sfx_modifier = 0.25f;

                if (ship_thrust > 0)
                {
                    if (ship_is_afterburner)
                    {
                        // With the afterburner on, max/afterburner marks full normal thrust.
                        // Example: max 100, afterburner 2 gives 50; thrust 75 gives 1 + 25/100 =
                        // 1.25, times 0.55 = 0.6875, so volume 0.6875 and pitch 0.9375.
                        if (ship_thrust >= (ship_max_thrust / ship_afterburner))
                        {
                            engine_sfx_ratio = 1f + ((ship_thrust - (ship_max_thrust / ship_afterburner)) / ship_max_thrust);
                        }
                        else
                        {
                            engine_sfx_ratio = ship_thrust / ship_max_thrust;
                        }
                    }
                    else
                    {
                        if (ship_thrust >= ship_max_thrust)
                        {
                            // Without the afterburner, thrust over max is scaled by max times
                            // afterburner, so the ratio goes past 1 more slowly.
                            engine_sfx_ratio = 1f + (ship_thrust - ship_max_thrust) / (ship_max_thrust * ship_afterburner);
                        }
                        else
                        {
                            engine_sfx_ratio = ship_thrust / ship_max_thrust;
                        }
                    }
                }
                engine_sfx_ratio *= 0.55f;

                if (sound_fx_1.isPlaying)
                {
                    // Volume is ratio times 100, clamped to 0..90 as a percentage and applied to
                    // the AudioSource as 0..0.9. Pitch runs 0.25 to
                    // 1.25.
                    sound_volume = Mathf.Clamp(engine_sfx_ratio * 100f, 0f, 90f);
                    sound_pitch = Mathf.Clamp(engine_sfx_ratio + engine_sfx_modifier, engine_sfx_modifier, engine_sfx_modifier + 1f);
                    sound_fx_1.volume = sound_volume / 100f;
                    sound_fx_1.pitch = sound_pitch;
                    // Volume is still a percentage here, so the sound stops only when the ratio is
                    // close to zero, such as when thrust is 0.
                    if (sound_volume < 0.01f)
                    {
                        sound_fx_1.Stop();
                    }
                }
        }

    }
}
