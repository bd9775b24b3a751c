/*
 * Runs one interior scene object: a looping video screen with sound, particles and a light, and
 * optionally a scripted station dialog. Both are started by the Player-tagged object entering the
 * trigger or clicking the object, and stopped when it leaves. Start builds the video player only
 * when prefab_id is 19. triggerON and triggerOFF flip triggerIsOn, which Update reads each frame
 * to show or hide videoScreen and turn it toward the player. The dialog branch opens the dialog,
 * forces the structure UI on and points the interior FPS camera at script_camera_focus_object;
 * leaving closes any open dialog panel and releases the camera.
 */
using UnityEngine;
using UnityEngine.Video;

public class INTERIOR_part : MonoBehaviour
{
    /// <summary>
    /// Only the value 19 changes behaviour in this class: it enables the video setup in Start and
    /// the particle, video and light toggling in the trigger methods.
    /// </summary>
    public int prefab_id;
    public string prefab_type;

    /// <summary>
    /// For prefab 19, data_1 is the Resources path that Start loads the video clip from.
    /// </summary>
    public string data_1;
    public string data_2;
    public string data_3;
    public string data_4;

    public GameObject door_1;
    public GameObject door_2;
    public GameObject door_3;
    public GameObject door_4;

    /// <summary>
    /// Renderer whose "_MainTex" the video player overrides with each frame.
    /// </summary>
    public Renderer video_renderer;
    public VideoClip videoClip;
    public GameObject videoScreen;
    public GameObject FPSplayer;
    public VideoPlayer videoPlayer;
    /// <summary>
    /// Set only by the prefab 19 branches of triggerON and triggerOFF; Update uses it to drive
    /// videoScreen.
    /// </summary>
    public bool triggerIsOn;

    // Scripting vars
    public string SCRIPTING_filename;
    /// <summary>
    /// The dialog branch in triggerON and triggerOFF runs only when this is above zero and
    /// SCRIPTING_filename is not empty.
    /// </summary>
    public int SCRIPTING_id;
    public int SCRIPTING_faction_id;
    public string SCRIPTING_name;
    public string SCRIPTING_face_1;
    public string SCRIPTING_face_2;
    public GameObject script_camera_focus_object;

    void Start()
    {
        triggerIsOn = false;

        if (prefab_id == 19)
        {
            // spatialBlend 1.0 makes the video sound fully 3D; min and max distance are both 0.2,
            // so attenuation starts and ends at the same very short range.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.spatialBlend = 1.0f;
            audioSource.maxDistance = 0.2f;
            audioSource.minDistance = 0.2f;

            // Add a video player to the game object
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
            // Playback must wait for triggerON, which calls Play.
            videoPlayer.playOnAwake = false;

            // Set video clip from Resources
            videoClip = Resources.Load<VideoClip>(data_1);
            videoPlayer.clip = videoClip;

            // Setup the VideoPlayer
            videoPlayer.renderMode = VideoRenderMode.MaterialOverride;
            // MaterialOverride with these two settings writes video frames straight into the
            // renderer's main texture, so no render texture is needed.
            videoPlayer.targetMaterialRenderer = video_renderer;
            videoPlayer.targetMaterialProperty = "_MainTex";
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            // Track 0 of the clip is routed into the 3D source made above.
            videoPlayer.SetTargetAudioSource(0, audioSource);
            // Looping keeps the clip running until triggerOFF calls Stop.
            videoPlayer.isLooping = true;

            // Make sure to enable/disable the lights
            GetComponentInChildren<Light>().enabled = false;
        }
    }

    void Update()
    {
        // Without a videoScreen Update does nothing; otherwise the screen's active state follows
        // triggerIsOn every frame.
        if (videoScreen != null)
        {
            if (triggerIsOn == true)
            {
                if (videoScreen.activeSelf == false)
                {
                    videoScreen.SetActive(true);
                }

                // The player is looked up again each frame, so the screen still tracks it if it
                // was respawned.
                FPSplayer = GameObject.FindWithTag("Player");

                if (FPSplayer != null)
                {
                    // The screen aims at a point 1.4 units below the player's position.
                    videoScreen.transform.LookAt(FPSplayer.transform.position + (Vector3.up * -1.4f));
                }
            }
            else
            {
                if (videoScreen.activeSelf == true)
                {
                    videoScreen.SetActive(false);
                }
            }
        }
    }

    void OnTriggerEnter(Collider GO)
    {
        // Any collider is forwarded; triggerON itself ignores everything not tagged "Player".
        triggerON(GO.gameObject);
    }

    void OnTriggerExit(Collider GO)
    {
        triggerOFF(GO.gameObject);
    }

    void OnMouseDown()
    {
        GameObject PANEL_dialog = GameObject.Find("panel_DIALOG");
        GameObject PANEL_dialog_NPCTALK = GameObject.Find("panel_DIALOG_NPC");

        // A click only starts the part when neither dialog panel is open (Find skips inactive
        // panels), so a click cannot stack a second dialog on an open one.
        if ((PANEL_dialog == null || PANEL_dialog.activeSelf == false) && (PANEL_dialog_NPCTALK == null || PANEL_dialog_NPCTALK.activeSelf == false))
        {
            // The click is treated as the player walking in, so the same prefab 19 and dialog
            // branches run.
            FPSplayer = GameObject.FindWithTag("Player");
            triggerON(FPSplayer);
        }
    }

    public void triggerON(GameObject GO)
    {
        if (GO.tag == "Player") // Only allow the player to activate events
        {
            if (prefab_id == 19)
            {
                triggerIsOn = true;
                // These three effects are started together here and stopped together in
                // triggerOFF.
                GetComponentInChildren<ParticleSystem>().Play();
                videoPlayer.Play();
                GetComponentInChildren<Light>().enabled = true;
            }

            if (SCRIPTING_id > 0 && SCRIPTING_filename != "")
            {
                MAIN_gui.GO.GetComponent<MAIN_gui>().playGUISFX(2);
                // openStationDialogBox gets the dialog's name, faction, two face values, script
                // file and script id.
                MAIN_scripting.GO.GetComponent<MAIN_scripting>().openStationDialogBox(SCRIPTING_name, SCRIPTING_faction_id, SCRIPTING_face_1, SCRIPTING_face_2, SCRIPTING_filename, SCRIPTING_id);

                GameObject PANEL_structure = GameObject.Find("panel_STRUCTURE");

                // The toggle is called only when the structure UI is hidden, so a trigger never
                // turns it off.
                if (PANEL_structure.GetComponent<PANEL_structure>().STRUCTURE_show_UI == false)
                {
                    PANEL_structure.GetComponent<PANEL_structure>().toggleStructureUi();
                }

                // Locates the interior FPS controller by hierarchy path and locks its camera onto
                // the focus object.
                GameObject INTERIOR_FPS = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
                INTERIOR_FPS.GetComponent<interior_fps>().focus_target = script_camera_focus_object;
                INTERIOR_FPS.GetComponent<interior_fps>().focus_mode = true;
            }
        }
    }

    /// <summary>
    /// Undoes what triggerON did, with the same Player and prefab 19 and scripting checks.
    /// </summary>
    public void triggerOFF(GameObject GO)
    {
        if (GO.tag == "Player") // Only allow the player to activate events
        {
            if (prefab_id == 19)
            {
                triggerIsOn = false;
                GetComponentInChildren<ParticleSystem>().Stop();
                videoPlayer.Stop();
                GetComponentInChildren<Light>().enabled = false;
            }

            if (SCRIPTING_id > 0 && SCRIPTING_filename != "")
            {
                GameObject PANEL_dialog = GameObject.Find("panel_DIALOG");
                GameObject PANEL_dialog_NPCTALK = GameObject.Find("panel_DIALOG_NPC");

                // Each dialog panel is closed only if it was found and is active, since either may
                // already be shut.
                if (PANEL_dialog != null && PANEL_dialog.activeSelf == true)
                {
                    PANEL_dialog.GetComponent<PANEL_dialog>().closeDialogBox();
                }

                if (PANEL_dialog_NPCTALK != null && PANEL_dialog_NPCTALK.activeSelf == true)
                {
                    PANEL_dialog_NPCTALK.GetComponent<PANEL_dialog>().closeDialogBox();
                }

                // Clearing the target and turning focus_mode off hands the camera back to the
                // player.
                GameObject INTERIOR_FPS = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
                INTERIOR_FPS.GetComponent<interior_fps>().focus_target = null;
                INTERIOR_FPS.GetComponent<interior_fps>().focus_mode = false;
            }
        }
    }
}
