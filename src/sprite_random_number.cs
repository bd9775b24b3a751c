/*
 * Shows one sprite from frames, picked at random at start unless currentFrame was set beforehand.
 */
using UnityEngine;

public class sprite_random_number : MonoBehaviour
{
    public Sprite[] frames;

    private SpriteRenderer spriteRenderer;
    public int currentFrame = -1;

    void Awake () 
    {
        this.spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start () 
    {
        if (this.currentFrame == -1)
            this.currentFrame = UnityEngine.Random.Range(0, 16);

        this.spriteRenderer.sprite = this.frames[this.currentFrame];
    }
}
