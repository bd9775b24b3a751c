/*
 * Cycles a SpriteRenderer through the frames array, holding each frame for a few seconds. With
 * randomTimer on, each hold lasts a random whole number from 1 to 10 seconds.
 */
using UnityEngine;

public class animateSprite : MonoBehaviour
{
    // animate a sprite

    public Sprite[] frames;

    SpriteRenderer spriteRenderer;
    private int currentFrame;
    private float frameTimer;
    private float frameTime = 5f;
    private bool randomTimer = true;

	// Use this for initialization
	void Awake ()
    {
        // Cached in Awake so Start can use it; frames needs at least one sprite or Start fails.
        spriteRenderer = GetComponent<SpriteRenderer>();
	}

    void Start()
    {
        spriteRenderer.sprite = frames[0];
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (frameTimer < frameTime)
        {
            frameTimer += Time.deltaTime;
        }
        else
        {
            spriteRenderer.sprite = frames[currentFrame];
            // The index moves on after showing the frame and wraps to 0 after the last one.
            currentFrame = (currentFrame + 1) % frames.Length;
            frameTimer = 0f;

            if (randomTimer)
            {
                // The int Range leaves out its upper bound, so this gives 0–9, then +1 gives 1–10.
                frameTime = Random.Range(0, 10) + 1;
            }

        }

	}
}
