/*
 * Makes a helmet light flicker at random, switching it on for a random spell of up to one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class prop_helmet : MonoBehaviour
{
    public Light helmet_light;

    private float timer;


    void Start()
    {

    }

    void Update()
    {
        if (helmet_light != null)
        {
            int rnd = Random.Range(0, 100);

            timer -= Time.deltaTime;

            // Random.Range(0, 100) gives 0 to 99, so rnd > 95 is a 4% chance per frame. A hit
            // while the timer is still running turns the light off instead.
            if (rnd > 95 && timer < 0)
            {
                timer = Random.Range(0f, 1f);
                helmet_light.enabled = true;
                return;
            }

            if (rnd > 95 || timer <= 0)
            {
                helmet_light.enabled = false;
            }
        }
    }
}
