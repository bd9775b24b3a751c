/*
 * Plays a set of particle systems once: all stop at Start, start together after a random 0–2 s
 * delay, stop once 10 s have passed, and the object is destroyed 10 s after that.
 */
using UnityEngine;

public class ship_fx : MonoBehaviour
{

    public ParticleSystem[] partical_systems;
    public float particle_system_timer;
    public float particle_system_delay;
    public bool initialized;

    void Start()
    {
        foreach (ParticleSystem fx in this.partical_systems)
        {
            fx.Stop();
        }
        this.particle_system_delay = Random.Range(0f, 2f);
        this.particle_system_timer = 10f;
        this.initialized = false;
    }

    void Update()
    {
        this.particle_system_timer -= Time.deltaTime;
        this.particle_system_delay -= Time.deltaTime;

        // The initialized flag makes Play happen once, however long the delay stays negative.
        if (this.particle_system_delay < 0 && this.initialized == false)
        {
            this.initialized = true;
            foreach (ParticleSystem fx in this.partical_systems)
            {
                fx.Play();
            }
        }
        
        if(this.particle_system_timer < 0)
        {
            foreach (ParticleSystem fx in this.partical_systems)
            {
                fx.Stop();
            }

            Destroy(this.gameObject, 10f);

        }
    }
}
