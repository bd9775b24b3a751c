/*
 * Runs a hover box that follows the mouse, stays on screen, matches the UI colour, grows to fit
 * its text and fades in when shown. It hides itself whenever the main GUI fader is visible at all.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.UI;

public class skill_mouseover_item : MonoBehaviour
{
    public Text var_skill_details;
    public RawImage img_icon;
    public float alpha_fade;
    public RectTransform box_rect;
    public RectTransform box_text_rect;
    public float ui_scalefactor;
    public Image MAIN_image_background;

    // Start is called before the first frame update
    void Start()
    {
        // Read once at start, so later changes to the canvas scale are not picked up.
        this.ui_scalefactor = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.scaleFactor;
    }

    // Update is called once per frame
    void Update()
    {
        // turn off if overlay is faded
        if (MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color.a > 0)
        {
            // Deactivating the object also stops a running fade coroutine.
            this.gameObject.SetActive(false);
        }

        if (this.box_rect != null)
        {   
            Vector3 v3Pos = Input.mousePosition;

            // flip horizontally
            if (v3Pos.x > Screen.width - (435 * ui_scalefactor))
            {
                // Pushes the box left so its assumed 435-unit width ends at the screen edge; with
                // scale 1, a 1920 screen and the mouse at 1800, x becomes 1485.
                v3Pos.x -= ((435 * ui_scalefactor) - (Screen.width - v3Pos.x));
            }

            // flip vertically
            if (v3Pos.y < (this.box_rect.sizeDelta.y * ui_scalefactor))
            {
                // Raises the box so its bottom is not below the screen; the y becomes the scaled
                // box height.
                v3Pos.y += ((this.box_rect.sizeDelta.y * ui_scalefactor) - v3Pos.y);
            }

            this.transform.position = v3Pos;

            // change in ui colors
            if (this.MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2)
                this.MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2;

            // fit mouseover panel to text (height)
            this.box_rect.sizeDelta = new Vector2(this.box_rect.sizeDelta.x, this.box_text_rect.sizeDelta.y + 20);      
        }
        else
        {
            // On the first frame only the rect is fetched, so positioning starts on the next
            // frame.
            this.box_rect = this.GetComponent<RectTransform>();
        }
    }

    public void FadeIn()
	{
        this.gameObject.SetActive(true);
        this.alpha_fade = 0f;
		StartCoroutine(this.DoFade());
	}

	IEnumerator DoFade()
	{
		CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();

		while (this.alpha_fade < 1)
		{
			// Alpha rises 2.5 per second, so a full fade takes about 0.4 s.
			this.alpha_fade += Time.deltaTime * 2.5f;
			canvasGroup.alpha = Mathf.Clamp(this.alpha_fade, 0f, 1f);

			yield return null;
		}
		
		canvasGroup.interactable = false;
		
		yield return null;
	}
}
