using UnityEngine.UI;
using UnityEngine;
using System.Collections;

// Notification Popup message

public class item_notify : MonoBehaviour {
    public Text MSG_title; // message title
	public Text MSG_body;  // message body text goes here
    public Text MSG_counter;   // number showing how many duplicate messages there are
    public RawImage MSG_icon;  // icon 

    public int MSG_count; // if adding a notice consolidating the same message, it counts how many times that message has been addd.  (Does not count if not duplicating)
    public float MSG_timer; // Timer for how long the popup stays on screen
    public float MSG_timer_max; // Timer Max to count up to

    public float alpha_fade;  // current fade

    void Start()
    {
        // Start overwrites any value set before it runs, so a parent has to assign MSG_timer_max
        // after Start for a custom lifetime to stick.
        MSG_timer_max = 7.0F; // default if nothing is assigned by the Panel_Notify Parent object
        MSG_timer = 0.0F;   // initialize timer
        FadeIn();           // start the fade animation
    }
    void Update()
    {
        MSG_timer += Time.deltaTime;  // increment timer
        // Resetting the timer keeps FadeOut and the destroy from being queued again every frame
        // during the half-second fade.
        if (MSG_timer > MSG_timer_max) // when the timer is past it's limit... get rid of this
        {
            MSG_timer = 0; // reset
            FadeOut(); // start the fade out animation
            // The 0.5 s delay matches the fade speed of 2.5 per second: alpha goes from 1 to 0 in
            // 0.4 s, which finishes before Destroy.
            Invoke("removeNotify", 0.5f);  // after 0.5 secs, destroy the object (so we can see the fade animation
        }
        // This runs every frame, so a count raised later by a parent shows up without any extra
        // call.
        if (MSG_count > 1) // if there are notices with the exact same title and body text, add a "counter"
        {
            MSG_counter.text = "+"+MSG_count.ToString(); // each duplicate message item adds +1 to the counter.
        } else
        {
            MSG_counter.text = "";
        }
	}

    public void removeNotify()
    {
        Destroy(gameObject); // destroy the notification GameObject
    }
    public void ClickRemove()
    {
        FadeOut();  // fade out the animation
        Invoke("removeNotify", 0.5f); // destroy it
    }
    public void FadeIn()
    {
        gameObject.SetActive(true);  // make sure the notification object is active
        alpha_fade = 0.0F; // default state
        StartCoroutine(DoFadeIn());  // start the animation
    }
    /// <summary>
    /// Alpha climbs 2.5 per second, so it takes 0.4 s to reach full opacity. Needs a CanvasGroup on
    /// this object.
    /// </summary>
    IEnumerator DoFadeIn()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>(); // get Canvas Group component

        while (alpha_fade < 1f)  // if the fade animation is not finished, keep looping
        {
            alpha_fade += Time.deltaTime * 2.5f; // counts up from 0 to 1 over time 
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1); // Adjust the canvas group fade to over alpha
            yield return null; // loop
        }
        yield return null;
    }
    public void FadeOut()
    {
        gameObject.SetActive(true); // make sure the object is active
        StartCoroutine(DoFadeOut()); // start the animation coroutine
    }
    /// <summary>
    /// Starts from the current alpha_fade, so a fade out during a fade in continues from the partly
    /// visible state. Both coroutines can run at once.
    /// </summary>
    IEnumerator DoFadeOut()
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>(); // get the canvas group

        while (alpha_fade > 0f) // while fade is still active... keep going
        {
            alpha_fade -= Time.deltaTime * 2.5f; // fade from 1 to 0 over time
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0, 1); // adjust alpha
            yield return null; // loop
        }
        yield return null;
    }
}
