/*
 * Fades an explosion light: intensity holds at 2 for ten game-speed-scaled seconds, then drops by
 * one per scaled second.
 */
using UnityEngine;

public class explosion_light : MonoBehaviour
{
    public Light LIGHT_gameobject;

    public float amplitude;
    public float light_timer;

    // Use this for initialization
    void Start()
    {
        amplitude = 2.0f;
        light_timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Both the hold timer and the fade scale with the world game speed.
        light_timer += Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;

        if (light_timer > 10.0f)
        {
            amplitude -= Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        }

        LIGHT_gameobject.intensity = amplitude;
    }
}
