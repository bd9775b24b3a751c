using System.IO.Compression;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cursor = UnityEngine.Cursor;
using UnityEngine.Video;

/// <summary>
/// Floating video panel: plays a file or URL through VideoPlayer, shows frame progress, and can be
/// dragged and resized from its corner.
/// </summary>
public class PANEL_video : MonoBehaviour {

    //panel method
    public Text panel_title_name;                        //panel title text
    public Text panel_title_video_details;                        //video progress details text
    public VideoPlayer video_player;                    //link to video player
    public InputField video_url_input_text;              //the url of the video
    public Slider video_slider_position;                 //video position slider
    public GameObject play_img;

    //main background
    public Image MAIN_image_header;                      //colour of the panel title bar image
    public Image MAIN_image_header_2;                      //colour of the panel title bar image
    public Image MAIN_image_background;                  //colour of the panel background image

    //main panel setup
    public float alpha_fade;                            //alpha fading panel
    public bool PANEL_isdragging;                       //true if the box is currently being dragged

    //video player
    public bool PANEL_video_isplaying;                  //true if the video is playing

    //main panel image
    public RectTransform box_main_rect;                 //panel rect transform
    public Vector2 mouse_position_drag;                 //relative offset of the panel
    public Vector2 mouse_start_drag;                    //start of mouse click for dragging purposes
    public Vector2 rect_start_drag;                     //last size of the rect panel
    public Vector2 rect_start_anchor;                   //last position of the panel
    public Vector2 PANEL_offset;                        //drag offset for panel
    public Vector2 rect_last_sizedelta;                 //last adjustindrag size of the panel
    public Vector2 rect_last_anchored;                  //last adjusting anchor position of panel
    public Vector2 rect_last_thumb_anchored;            //last thumb anchor position
    public RectTransform box_text_rect;
    public RectTransform box_face_rect;

    public float loading_timer;

    //runs a loop to update the video progress being shown
    void Update()
    {
        //update the panel border to colours based on the selected theme
        if (MAIN_image_header != null)
        {
            if (MAIN_image_header.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        }
        if (MAIN_image_header_2 != null)
        {
            if (MAIN_image_header_2.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1) { MAIN_image_header_2.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_1; }
        }
        if (MAIN_image_background != null) { if (MAIN_image_background.color != GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2) { MAIN_image_background.color = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_2; } }

        // VideoPlayer reports a negative frame until the video is prepared, so that case is shown
        // as loading.
        if (PANEL_video_isplaying)
        {
            if (video_player.frame >= 0)
            {
                panel_title_video_details.text = video_player.frame.ToString() + " / " + video_player.frameCount.ToString();
                video_slider_position.maxValue = video_player.frameCount;
                video_slider_position.value = video_player.frame;
                loading_timer = 0.0f;
            }
            else
            {
                loading_timer += Time.deltaTime;
                // The figure shown is the number of seconds spent waiting, even though it carries
                // a "%" sign.
                panel_title_video_details.text = "Locating Video: (" + (loading_timer).ToString("F1") + "% )";
                video_slider_position.maxValue = 1.0f;
                video_slider_position.value = 0.0f;

                //stop after 30 secs and show an error
                if (loading_timer > 30.0f) { panel_title_video_details.text = "Error: Can not load video FILE or URL"; }
            }
        }
    }

    //close button pressed, hide this panel
    public void closePanel()
    {
        //hide the video panel
        gameObject.SetActive(false);
    }

    //restore the panel to its last adjusted size and position
    public void togglePanelScale()
    {
        //set the panel to the normal adjusted size
        box_main_rect.sizeDelta = rect_last_sizedelta;

        //set the panel to the normal _adjusted position
        box_main_rect.anchoredPosition = rect_last_anchored;
    }

    //fade in overlay
    public void FadeIn()
    {
        gameObject.SetActive(true);
        alpha_fade = 0.0f;
        StartCoroutine(DoFade());
    }

    IEnumerator DoFade()//this fades the panel in
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        while (alpha_fade < 1.0f)
        {
            alpha_fade += Time.deltaTime * 2.5f;
            canvasGroup.alpha = Mathf.Clamp(alpha_fade, 0.0f, 1.0f);
            yield return null;
        }
        yield return null;
    }

    public void mouseOverbtn()
    {
    }

    //open the video player panel
    public void openPlayer(string mode)
    {
        gameObject.SetActive(true);
    }

    //open the url / try and load it
    public void videoLoadUrl(string url)
    {
        play_img.SetActive(false);
        //get video link
        string video_url = "";

        //restart the counter
        loading_timer = 0.0f;

        //check the url imputed
        if (url == "")
        {
            video_url = video_url_input_text.text;
        }
        else
        {
            video_url = url;
            video_url_input_text.text = url;
        }

        //setup the video player
        video_player.playOnAwake = false;
        video_player.url = video_url;
        video_player.isLooping = false;

        //play the video
        video_player.Prepare();
        video_player.Play();
        PANEL_video_isplaying = true;

        play_img.SetActive(true);
    }

    //play the video
    public void videoPlay()
    {
        // Acts as a toggle: when the video is already playing it pauses instead.
        if (!PANEL_video_isplaying)
        {
            video_player.Play();
            PANEL_video_isplaying = true;
            play_img.SetActive(true);
        }
        else
        {
            videoStop();
        }
    }

    //stop the video
    public void videoStop()
    {
        video_player.Pause();
        PANEL_video_isplaying = false;
        play_img.SetActive(false);
    }

    //scrub the video player to a new location using the slider
    public void videoJump()
    {
        // After the jump, a video that was playing keeps playing and a paused one stays paused.
        video_player.frame = (long) Mathf.RoundToInt(video_slider_position.value);
        if (PANEL_video_isplaying) { video_player.Play(); }
    }

    
    public void loadVideoLibrary()
    {
      
    }

    //drag functions.
    //Mouse over the overlay, down and get the relative drag position of the mouse from the rect centrez
    public void starDrag()
    {
        Vector2 mousePosi = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Stores the panel-minus-mouse offset so the panel does not jump to the cursor while
        // dragging.
        PANEL_offset = new Vector2(this.transform.position.x, this.transform.position.y);
        PANEL_offset -= mousePosi;

        //set the main panel to highest sibling index to bring the forwards
        this.transform.SetSiblingIndex(100);

    }

    //move the panel
    public void dragBox()
    {
        Vector2 mousePosi = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        this.transform.position = mousePosi + PANEL_offset;
        PANEL_isdragging = true;

    }

    //when the player lifts up the mouse, stop the dragging
    public void dropBox()
    {
        PANEL_isdragging = false;
    }


    //start resizing - drag down and start drag the size
    public void startDragResize()
    {
        // Mouse position is measured from the top-right corner of the screen.
        mouse_start_drag = new Vector2(Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        rect_start_drag = new Vector2(box_main_rect.sizeDelta.x, box_main_rect.sizeDelta.y);
        rect_start_anchor = new Vector2(box_main_rect.anchoredPosition.x, box_main_rect.anchoredPosition.y);

    }

    //stop both drags
    public void stopDrag()
    {
        // A press and release without any drag in between resets the panel to its last saved size
        // and position.
        if (!PANEL_isdragging)
        {
            //a click without dragging restores the panel size
            togglePanelScale();
        }
        PANEL_isdragging = false;

        //set the main panel to highest sibling index to bring the forwards
        this.transform.SetSiblingIndex(100);
    }

    //move the mouse
    public void dragResize(){
        PANEL_isdragging = true;
        Vector2 ui_canvas_size = MAIN_gui.GO.GetComponent<MAIN_gui>().ui_canvas_main_panel.GetComponent<CanvasScaler>().referenceResolution;

        Vector2 MAIN_mouse_position = new Vector2(Screen.width - Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // Converts screen pixels into reference-resolution units. Example: a 960 reference on a
        // 1920 px screen gives 0.5.
        float mo = ui_canvas_size.x / Screen.width;      //size

        mouse_position_drag = ((MAIN_mouse_position - mouse_start_drag) *mo);
        Vector2 new_rect_sizedelta = new Vector2(rect_start_drag.x - mouse_position_drag.x /1.0f, rect_start_drag.y + mouse_position_drag.y /1.0f);

        //min max the panel
        if (new_rect_sizedelta.x < 300) { new_rect_sizedelta.x = 300; }
        if (new_rect_sizedelta.x > 1200) { new_rect_sizedelta.x = 1200; }
        if (new_rect_sizedelta.y < 300) { new_rect_sizedelta.y = 300; }
        if (new_rect_sizedelta.y > 1200) { new_rect_sizedelta.y = 1200; }

        // Shifts the position by half the size change so the edge opposite the dragged corner
        // stays put, which assumes a centre pivot.
        Vector2 size_adjust = box_main_rect.sizeDelta - new_rect_sizedelta;

        //set the new size
        box_main_rect.sizeDelta = new Vector2(new_rect_sizedelta.x, new_rect_sizedelta.y);
        box_main_rect.ForceUpdateRectTransforms();
        box_main_rect.anchoredPosition = new Vector2(box_main_rect.anchoredPosition.x - (size_adjust.x / 2.0f), box_main_rect.anchoredPosition.y - ((size_adjust.y / 2.0f)*-1.0f));
    }
}
