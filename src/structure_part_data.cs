/*
 * Configures one placed structure part from the generic strings type and var_a to var_h, and
 * reacts when the player enters or leaves its trigger. setupSpecials must run first: it parses
 * those strings by type, setting light colours and beam values, dialog script fields for Trigger
 * and Actor parts, actor animation and clothing colours, or a looping video with 3D audio. The
 * trigger callbacks pass the entering object to triggerON and triggerOFF, which act only for
 * objects tagged "Player". They open or close the scripted dialog and camera focus, start or stop
 * non-autoplay videos with any child particles, and animate doors. Locked doors use lockCheck
 * against the player's plot values.
 */
using UnityEngine;
using UnityEngine.Video;
using VLB;

public class structure_part_data: MonoBehaviour
{
    public Texture BASE_texture;

    /// <summary>
    /// Chooses the setupSpecials branch by exact match: "Light", "Trigger", "Actor" or "Video".
    /// triggerON and triggerOFF also check it for "Doors".
    /// </summary>
    public string type;
    /// <summary>
    /// The meaning of each var_ field depends on type. Several optional fields use the literal text
    /// "null" to mean "keep the default".
    /// </summary>
    public string var_a;
    public string var_b;
    public string var_c;
    public string var_d;
    public string var_e;
    public string var_f;
    public string var_g;
    public string var_h;

    public bool SCRIPTING_trigger;
    public string SCRIPTING_filename;
    public int SCRIPTING_id;
    public int SCRIPTING_faction_id;
    public string SCRIPTING_name;
    public string SCRIPTING_face_1;
    public string SCRIPTING_face_2;
    public string SCRIPTING_animation;
    public GameObject SCRIPTING_object;
    /// <summary>
    /// The dialog opens only once GlobalVars.PLAYER_playtime reaches this value; at its default of
    /// 0 there is no delay.
    /// </summary>
    public float SCRIPTING_timer;
    public string SCRIPTING_mission_key;

    public Renderer video_renderer;
    public VideoClip videoClip;
    public VideoPlayer videoPlayer;
    public string video_filename;

    /// <summary>
    /// When true, triggerON skips the door-opening animation.
    /// </summary>
    public bool DOOR_is_open;

    //----------

    public void setupSpecials()
    {
        // A null type leaves the part unconfigured.
        if(type != null)
        {
            if(type == "Light")
            {
                // var_a holds "r,g,b" floats, parsed with the current culture. For example,
                // "1,0.5,0" gives an orange light, and fewer than three parts throws.
                string[] var_a_split = var_a.Split(',');
                Light lightComponent = transform.Find("Point Light").GetComponent<Light>();
                lightComponent.color = new Color(float.Parse(var_a_split[0]), float.Parse(var_a_split[1]), float.Parse(var_a_split[2]), 1f);
                lightComponent.intensity = float.Parse(var_b);
                lightComponent.range = float.Parse(var_c);

                Transform lightCone = gameObject.transform.Find("Lightcone");
                // The same RGB at 0.2 alpha tints both the cone and the volumetric beam.
                Color glowColor = new Color(float.Parse(var_a_split[0]), float.Parse(var_a_split[1]), float.Parse(var_a_split[2]), 0.2f);
                if(lightCone!=null)
                { lightCone.gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color",glowColor); }

                Transform lightBeam = gameObject.transform.Find("Volumetric Light Beam");
                if(lightBeam!=null)
                {
                    VolumetricLightBeam beamComponent = lightBeam.gameObject.GetComponent<VolumetricLightBeam>();
                    if(beamComponent != null)
                    {
                        beamComponent.color = glowColor;
                        // var_d to var_g set beam intensity, noise, fall-off end and fall-off
                        // start; "null" keeps the beam's own value.
                        if(var_d != "null")
                        { beamComponent.intensityGlobal = float.Parse(var_d); }
                        if(var_e != "null")
                        { beamComponent.noiseIntensity = float.Parse(var_e); }
                        if(var_f != "null")
                        { beamComponent.fallOffEnd = float.Parse(var_f); }
                        if(var_g != "null")
                        { beamComponent.fallOffStart = float.Parse(var_g); }
                    }
                }
            }

            if(type == "Trigger")
            {
                SCRIPTING_trigger = true;
                SCRIPTING_name = var_a;

                // var_b is "face1,face2", var_c is "filename,id" and var_d is the faction id. For
                // example, var_c "intro,3" gives the filename "intro" and id 3.
                string[] var_b_split = var_b.Split(',');
                SCRIPTING_face_1 = var_b_split[0];
                SCRIPTING_face_2 = var_b_split[1];

                string[] var_c_split = var_c.Split(',');
                SCRIPTING_filename = var_c_split[0];
                SCRIPTING_id = int.Parse(var_c_split[1]);
                SCRIPTING_faction_id = int.Parse(var_d);
            }

            if(type == "Actor")
            {
                SCRIPTING_trigger = true;
                SCRIPTING_name = var_a;

                string[] var_b_split = var_b.Split(',');
                SCRIPTING_face_1 = var_b_split[0];
                SCRIPTING_face_2 = var_b_split[1];

                string[] var_c_split = var_c.Split(',');
                SCRIPTING_filename = var_c_split[0];
                SCRIPTING_id = int.Parse(var_c_split[1]);
                SCRIPTING_faction_id = int.Parse(var_d);

                // var_e names an animation state on the "Main Layer" layer, so "Idle" becomes
                // "Main Layer.Idle".
                SCRIPTING_animation = "Main Layer."+var_e;
                SCRIPTING_object = gameObject;

                // BODY_HAIR_UNIFORM_SHOES
                Color bodyCustom = Color.white;
                Color hairCustom = Color.white;
                Color uniformCustom = Color.white;
                Color shoesCustom = Color.white;
                // var_f holds four "r,g,b" groups split by '#' in the order body, hair, uniform,
                // shoes, for example "1,0.8,0.6#0.2,0.1,0#0,0,1#0,0,0". When it is empty, null or
                // "null", all four colours stay white.
                if(var_f!=null && var_f!="" && var_f!="null")
                {
                    string[] varColors = var_f.Split('#');
                    string[] varBodyCusto = varColors[0].Split(',');
                    string[] varHairCusto = varColors[1].Split(',');
                    string[] varUniformCusto = varColors[2].Split(',');
                    string[] varShoesCusto = varColors[3].Split(',');
                    bodyCustom = new Color(float.Parse(varBodyCusto[0]), float.Parse(varBodyCusto[1]), float.Parse(varBodyCusto[2]), 1f);
                    hairCustom = new Color(float.Parse(varHairCusto[0]), float.Parse(varHairCusto[1]), float.Parse(varHairCusto[2]), 1f);
                    uniformCustom = new Color(float.Parse(varUniformCusto[0]), float.Parse(varUniformCusto[1]), float.Parse(varUniformCusto[2]), 1f);
                    shoesCustom = new Color(float.Parse(varShoesCusto[0]), float.Parse(varShoesCusto[1]), float.Parse(varShoesCusto[2]), 1f);
                }
                
                SkinnedMeshRenderer[] smrList = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach(SkinnedMeshRenderer smr in smrList)
                {
                    // The part of the material name before the first underscore picks the colour,
                    // so "hair_long" receives hairCustom. Other names are left unchanged.
                    string[] split_name = smr.material.name.Split('_');
                    if(split_name[0] == "body")
                    { smr.material.color = bodyCustom; }
                    if(split_name[0] == "hair")
                    { smr.material.color = hairCustom; }
                    if(split_name[0] == "uniform")
                    { smr.material.color = uniformCustom; }
                    if(split_name[0] == "shoes")
                    { smr.material.color = shoesCustom; }
                }

                // The random start time of 0 to 0.1 (normalised) keeps actors spawned together
                // slightly out of step.
                gameObject.GetComponent<Animator>().Play(SCRIPTING_animation,0,UnityEngine.Random.Range(0f,0.1f));
            }

            if(type == "Video")
            {
                video_filename = var_a;
                AudioSource localAudio = gameObject.AddComponent<AudioSource>();
                localAudio.spatialBlend = 1f; //full 3d sound
                localAudio.maxDistance = 0.2f;
                localAudio.minDistance = 0.2f;
                videoPlayer = gameObject.AddComponent<VideoPlayer>();
                // var_b "Autoplay" makes the video play on awake; otherwise it plays only while
                // the player is inside the trigger.
                if(var_b == "Autoplay")
                { videoPlayer.playOnAwake = true; }
                else
                { videoPlayer.playOnAwake = false; }
                // var_a is a file name looked up in MOD/videos under Application.dataPath.
                videoPlayer.url = Application.dataPath+"/MOD/videos/"+video_filename;
                videoPlayer.renderMode = VideoRenderMode.MaterialOverride;
                videoPlayer.targetMaterialRenderer = video_renderer;
                videoPlayer.targetMaterialProperty = "_MainTex";
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                // Sends audio track 0 to the 3D AudioSource added above.
                videoPlayer.SetTargetAudioSource(ushort.Parse("0"), localAudio);
                videoPlayer.isLooping = true;
            }
        }
    }

    void OnTriggerEnter(Collider GO)
    { triggerON(GO.gameObject); }

    void OnTriggerExit(Collider GO)
    { triggerOFF(GO.gameObject); }

    //----------

    public void triggerON(GameObject GO)
    {
        //check if GO is player
        if(GO.tag == "Player")
        {
            // Needs a positive script id and a non-empty filename, as parsed by the Trigger and
            // Actor branches.
            if(SCRIPTING_id > 0 && SCRIPTING_filename != "")//contact
            {
                GameObject MAIN_gui_trigger = GameObject.Find("MAIN_gui");
                if(MAIN_gui_trigger != null)
                { MAIN_gui_trigger.GetComponent<MAIN_gui>().playGUISFX(2); }

                GameObject MAIN_scripting_trigger = GameObject.Find("MAIN_scripting");
                if(MAIN_scripting_trigger!=null && GlobalVars.PLAYER_playtime >= SCRIPTING_timer)
                {
                    MAIN_scripting_trigger.GetComponent<MAIN_scripting>().openStructureDialogBox(gameObject,SCRIPTING_name,SCRIPTING_faction_id,"","",SCRIPTING_filename,SCRIPTING_id);
                    GameObject structureui = GameObject.Find("panel_STRUCTURE");
                    // Turns the structure UI on if it is hidden, so the dialog can be seen.
                    if(structureui!=null && !structureui.GetComponent<PANEL_structure>().STRUCTURE_show_UI)
                    { structureui.GetComponent<PANEL_structure>().toggleStructureUi(); }

                    GameObject structureCamObj = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
                    if(structureCamObj!=null)
                    {
                        // The interior camera focuses on the child "center_obj" only if the part
                        // has one.
                        Transform centerObj = gameObject.transform.Find("center_obj");
                        if(centerObj!=null)
                        {
                            structureCamObj.GetComponent<interior_fps>().focus_target = centerObj.gameObject;
                            structureCamObj.GetComponent<interior_fps>().focus_mode = true;
                        }
                    }
                }
            }

            //video
            if(videoPlayer != null && videoPlayer.playOnAwake != true)
            {
                videoPlayer.Play();

                //play particlesystem if exists
                ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
                if(ps != null)
                { ps.Play(); }
            }

            if(type == "Doors" && DOOR_is_open != true)
            {
                AudioSource[] AUDIO = GetComponents<AudioSource>();
                Animation structureANIM = gameObject.GetComponent<Animation>();

                // Lock rules apply only when no "STRUCTURE_EDITOR" object exists. var_b is the
                // plot name and var_c the required value. A pass opens slowly at speed 0.25 with
                // sound 4, a failure plays sound 2, and unlocked doors open at speed 0.9 with
                // sound 0. The sounds are picked by their order among the part's AudioSources.
                if(var_a == "Locked" && GameObject.Find("STRUCTURE_EDITOR") == null)
                {
                    if(lockCheck(var_b, var_c) == true)
                    {
                        AUDIO[4].Play();
                        structureANIM["doors_open"].speed = 0.25f;
                        structureANIM.Play("doors_open");
                    }
                    else
                    {
                        AUDIO[2].Play();
                    }
                }
                else
                {
                    structureANIM["doors_open"].speed = 0.9f;
                    structureANIM.Play("doors_open");
                    AUDIO[0].Play();
                }
            }
        }
    }

    //----------

    public void triggerOFF(GameObject GO)
    {
        //check if GO is player
        if(GO.tag == "Player")
        {
            //dialog box
            if(SCRIPTING_id > 0 && SCRIPTING_filename != "")
            {
                GameObject DIALOG = GameObject.Find("panel_DIALOG");
                GameObject DIALOG_NPC = GameObject.Find("panel_DIALOG_NPC");
                if(DIALOG != null && DIALOG.activeSelf)
                { DIALOG.GetComponent<PANEL_dialog>().closeDialogBox(); }
                if(DIALOG_NPC != null && DIALOG_NPC.activeSelf)
                { DIALOG_NPC.GetComponent<PANEL_dialog>().closeDialogBox(); }

                GameObject structureCamObj = GameObject.Find("STRUCTURE_INTERIOR/INTERIOR/FPS");
                if(structureCamObj!=null)
                {
                    structureCamObj.GetComponent<interior_fps>().focus_target = null;
                    structureCamObj.GetComponent<interior_fps>().focus_mode = false;
                }
            }

            //video
            if(videoPlayer != null && videoPlayer.playOnAwake != true)
            {
                videoPlayer.Stop();

                //stop particlesystem if exists
                ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
                if(ps != null)
                { ps.Stop(); }
            }

            if(type == "Doors")
            {
                AudioSource[] AUDIO = GetComponents<AudioSource>();
                Animation structureANIM = gameObject.GetComponent<Animation>();
                // A locked door closes only if the lock check still passes; otherwise nothing
                // plays. Unlocked doors close at speed 0.9 with sound 1.
                if(var_a == "Locked" && GameObject.Find("STRUCTURE_EDITOR") == null)
                {
                    if(lockCheck(var_b, var_c) == true)
                    {
                        structureANIM.Play("doors_close");
                        structureANIM["doors_close"].speed = 0.25f;
                        AUDIO[4].Play();
                    }
                }
                else
                {
                    structureANIM["doors_close"].speed = 0.9f;
                    structureANIM.Play("doors_close");
                    AUDIO[1].Play();
                }
            }
        }
    }

    //----------

    //----------

    public bool lockCheck(string lockname, string lockvalue)
    {
        bool result = false;

        // Returns true at the first plot whose name matches and whose value is at least lockvalue;
        // later duplicate names are checked if earlier ones fail. For example, plot "keycard" =
        // "2" passes a required value of "1" but not "3".
        foreach(PLAYER_PLOT PLOT in GlobalVars.PLAYER_plot)
        {
            if(PLOT.PLOTname == lockname)
            {
                int value = 0;
                // A plot value that cannot be parsed counts as 0. lockvalue is parsed only when a
                // name matches, and a non-numeric value throws.
                int.TryParse(PLOT.PLOTvalue,out value);

                if(value >= int.Parse(lockvalue))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    //------------------------------------------------------

    //----------
}
