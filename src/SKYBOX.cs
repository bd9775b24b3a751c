/*
 * Drives the space backdrop: twelve particle-system cloud layers, three lights, ambient light and
 * a DynamicFog effect on the main camera. newSkyboxColors rolls random colors, materials and fog
 * settings into the public fields and then calls setSkybox, which applies whatever those fields
 * hold. setSkybox can also be called on its own with fields filled elsewhere. resetSkybox hides
 * every layer, and indoorLighting and outdoorLighting switch the ambient source and the top and
 * bottom lights. The static GO points to this object once Start has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.UI.Extensions;
using DynamicFogAndMist;

public class SKYBOX : MonoBehaviour
{
   
    public static GameObject GO;

    public GameObject TACTICAL;
    public GameObject SKYBOX_editor;
    public ParticleSystem[] SKYBOX_cloud;
    public Material[] SKYBOX_materials;

    public Light LIGHT_top;
    public Light LIGHT_bottom;
    public Light LIGHT_star;

    public Color SKYBOX_fog_color;

    public GameObject MAIN_camera;
    public GameObject SKYBOX_particles;

    public bool SKYBOX_foggy;
    public float SKYBOX_distance;
    public float SKYBOX_alpha;
    public Color SKYBOX_color_1;
    public Color SKYBOX_color_2;
    public Color SKYBOX_light_top_color;
    public Color SKYBOX_light_bottom_color;
    public Color SKYBOX_light_star_color;
    public int[] SKYBOX_matid;
    /// <summary>
    /// These arrays, SKYBOX_cloud and SKYBOX_matid are all indexed by layer, and the loops assume
    /// at least 12 entries in each.
    /// </summary>
    public Color[] SKYBOX_color; // max 12 layers
    public int[] SKYBOX_size; // max 12 layers
    public float[] SKYBOX_rotation; // max 12 layers

    public Color render_ambient_light_space;
    public Color render_ambient_light_structure;

    void Start()
    {
        GO = this.gameObject;
        MAIN_camera.GetComponent<Camera>().Render();
        TACTICAL.SetActive(false);
    }

    public void resetSkybox()
    {
        // A zero alpha marks a layer as unused, and setSkybox skips such layers.
        for (int i = 0; i < 12; i++)
        {
            // safeguard, just invisible
            SKYBOX_color[i] = new Color(0, 0, 0, 0);
            SKYBOX_cloud[i].Clear();
            SKYBOX_cloud[i].gameObject.SetActive(false);
        }
    }

    public void setSkybox()
    {
        TACTICAL.SetActive(false);

        if (SKYBOX_foggy == true)
        {
            // Fog colors are capped at 0.35 alpha, so the 1.0 alpha rolled by newSkyboxColors
            // reaches the fog as 0.35.
            if (SKYBOX_color_1.a > 0.35f)
                SKYBOX_color_1.a = 0.35f;
            if (SKYBOX_color_2.a > 0.35f)
                SKYBOX_color_2.a = 0.35f;

            MAIN_camera.GetComponent<DynamicFog>().distance = SKYBOX_distance;
            MAIN_camera.GetComponent<DynamicFog>().alpha = SKYBOX_alpha;
            MAIN_camera.GetComponent<DynamicFog>().color = SKYBOX_color_1;
            MAIN_camera.GetComponent<DynamicFog>().color2 = SKYBOX_color_2;

            MAIN_camera.GetComponent<DynamicFog>().enabled = false;
            MAIN_camera.GetComponent<DynamicFog>().enabled = true;
        }
        else
        {
            MAIN_camera.GetComponent<DynamicFog>().alpha = 0.0f;
        }


        for (int i = 0; i < 12; i++)
        {
            // quick safeguard
            if (SKYBOX_color[i].a > 0)
            {
                int mat_nr = SKYBOX_matid[i];
                SKYBOX_cloud[i].GetComponent<ParticleSystemRenderer>().material = SKYBOX_materials[mat_nr];
                var main = SKYBOX_cloud[i].main;
                main.startLifetime = 50000;
                // The stored size is forced into 50000 to 90000, so a layer size of 20000 becomes
                // 50000.
                main.startSize = Mathf.Clamp(SKYBOX_size[i], 50000, 90000);
                main.startRotation = SKYBOX_rotation[i];
                main.startColor = SKYBOX_color[i];
                SKYBOX_cloud[i].gameObject.SetActive(true);
            }
        }

        LIGHT_top.color = SKYBOX_light_top_color;
        LIGHT_bottom.color = SKYBOX_light_bottom_color;
        LIGHT_star.color = SKYBOX_light_star_color;

        // Light intensity comes from each color's alpha: alpha 0.6 gives the top light an
        // intensity of 6, and the same alpha on the star gives 1.8.
        LIGHT_top.intensity = SKYBOX_light_top_color.a * 10;
        LIGHT_bottom.intensity = SKYBOX_light_bottom_color.a * 10;

        // fix for it becoming to faint;
        LIGHT_star.intensity = SKYBOX_light_star_color.a * 3;

        outdoorLighting();
    }

    public void indoorLighting()
    {
        // Multiplying a Color scales its alpha along with r, g and b.
        RenderSettings.ambientLight = render_ambient_light_structure * 0.75f;

        LIGHT_top.gameObject.SetActive(false);
        LIGHT_bottom.gameObject.SetActive(false);
    }

    public void outdoorLighting()
    {
        // Outdoors the ambient light follows the top light color at half strength.
        RenderSettings.ambientLight = SKYBOX_light_top_color * 0.5f;
 
        LIGHT_top.gameObject.SetActive(true);
        LIGHT_bottom.gameObject.SetActive(true);
    }


    public void toggleSkyboxEditor()
    {
        if (SKYBOX_editor.activeSelf)
        {
            SKYBOX_editor.SetActive(false);
            GlobalVars.panel_skybox_editor_is_active = false;
        }
        else
        {
            SKYBOX_editor.SetActive(true);
            GlobalVars.panel_skybox_editor_is_active = true;
        }
    }

    public void newSkyboxColors()
    {
        // Layer 0 always gets an alpha of at least 0.75, so setSkybox always shows it.
        SKYBOX_color[0] = new Color(Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0.75f, 1.0f));
        SKYBOX_cloud[0].Clear();
        var main = SKYBOX_cloud[0].main;
        main.startLifetime = 50000;
        main.startColor = SKYBOX_color[0];

        // Adding up to 0.4 per channel can push components above 1.
        LIGHT_top.color = new Color(SKYBOX_color[0].r + Random.Range(0.0f, 0.4f), SKYBOX_color[0].g + Random.Range(0.0f, 0.4f), SKYBOX_color[0].b + Random.Range(0.0f, 0.4f), SKYBOX_color[0].a + Random.Range(0.0f, 0.4f));
        LIGHT_bottom.color = new Color(SKYBOX_color[0].r + Random.Range(0.0f, 0.4f), SKYBOX_color[0].g + Random.Range(0.0f, 0.4f), SKYBOX_color[0].b + Random.Range(0.0f, 0.4f), SKYBOX_color[0].a + Random.Range(0.0f, 0.4f));
        LIGHT_star.color = new Color(Random.Range(0.8f, 1.0f), Random.Range(0.8f, 1.0f), Random.Range(0.8f, 1.0f), Random.Range(0.75f, 1.0f));

        // Integer Random.Range excludes its upper bound, so the roll is 0 to 99. Rolls of 51 to 99
        // (49 in 100) give a dark fog color, 31 to 50 (20) a mid one, and 0 to 30 (31) any shade
        // from 0.1 up.
        int sim_foggy_base = Random.Range(0, 100);
        if (sim_foggy_base > 50)
        {
            SKYBOX_fog_color = new Color(Random.Range(0.1f, 0.30f), Random.Range(0.1f, 0.30f), Random.Range(0.1f, 0.30f), 1.0f);
        }
        else if (sim_foggy_base > 30)
        {
            SKYBOX_fog_color = new Color(Random.Range(0.3f, 0.70f), Random.Range(0.3f, 0.70f), Random.Range(0.3f, 0.70f), 1.0f);
        }
        else {
            SKYBOX_fog_color = new Color(Random.Range(0.1f, 1f), Random.Range(0.1f, 1f), Random.Range(0.1f, 1f), 1.0f);
        }

        int count = -1;
        foreach (ParticleSystem cloud in SKYBOX_cloud)
        {
            count++;

            // we have already set background and all light;
            if (count > 0)
            {
                cloud.Clear();
                var main2 = cloud.main;

                // Layer 10 keeps whatever start lifetime it already had.
                if (count != 10)
                {
                    main2.startLifetime = 50000;
                }
 
                // The spawn roll is 1 to 99, so a layer is filled on 49 of 99 rolls; otherwise it
                // gets zero alpha and setSkybox skips it. The material index excludes Length, so
                // it is always a valid index.
                int p_spawn = Random.Range(1, 100);
                int p_skybox_mat_no = Random.Range(0, SKYBOX_materials.Length);

                if (p_spawn > 50)
                {
                    SKYBOX_color[count] = new Color(SKYBOX_color[0].r + Random.Range(-0.5f, 0.5f), SKYBOX_color[0].g + Random.Range(-0.5f, 0.5f), SKYBOX_color[0].b + Random.Range(-0.5f, 0.5f), Random.Range(0.75f, 1.0f));
                    cloud.GetComponent<ParticleSystemRenderer>().material = SKYBOX_materials[p_skybox_mat_no];
                    SKYBOX_matid[count] = p_skybox_mat_no;
                    // When layer 1 or 2 is filled, its color replaces the bottom or star light
                    // color picked above.
                    if (count == 1)
                    {
                        LIGHT_bottom.color = SKYBOX_color[count];
                    }
                    if (count == 2)
                    {
                        LIGHT_star.color = SKYBOX_color[count];
                    }
                }
                else
                {
                    SKYBOX_color[count] = new Color(0, 0, 0, 0);
                }
 
                main2.startColor = SKYBOX_color[count];
            }
        }

        GameObject go;
        // Only the first object tagged STAR is recolored, if one exists. Its first color is the
        // fog color chosen above and its last is the current star light color.
        go = GameObject.FindWithTag("STAR");
        if (go != null)
        {
            go.GetComponent<STAR>().STAR_colors[0] = SKYBOX_fog_color;

            go.GetComponent<STAR>().STAR_colors[1] = new Color(Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0.75f, 1.0f));
            go.GetComponent<STAR>().STAR_colors[2] = new Color(Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0.75f, 1.0f));
            go.GetComponent<STAR>().STAR_colors[3] = LIGHT_star.color;
        }

        // Rolls of 66 to 99 turn fog on, 34 in 100.
        int sim_foggy = Random.Range(0, 100);

        if (sim_foggy > 65)
        {

    
            SKYBOX_foggy = true;
            MAIN_camera.GetComponent<DynamicFog>().distance = SKYBOX_distance = Random.Range(0.002f, 0.013f);
            MAIN_camera.GetComponent<DynamicFog>().alpha = SKYBOX_alpha = Random.Range(0.2f, 0.3f);
            MAIN_camera.GetComponent<DynamicFog>().color = SKYBOX_color_1 = new Color(Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f), 1.0f);
            MAIN_camera.GetComponent<DynamicFog>().color2 = SKYBOX_color_2 = new Color(Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f), 1.0f);

            MAIN_camera.GetComponent<DynamicFog>().enabled = false;
            MAIN_camera.GetComponent<DynamicFog>().enabled = true;
        }
        else
        {
            SKYBOX_foggy = false;
            MAIN_camera.GetComponent<DynamicFog>().alpha = 0.0f;
        }


        // Ser til, at shipspace follower med space skyen;
        if (GlobalGUIVars.SHIP_gameobject != null)
        {
            if (SKYBOX_particles != null)
            {
                SKYBOX_particles.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position;
                SKYBOX_particles.transform.SetParent(GlobalGUIVars.SHIP_gameobject.transform);
            }
        }

        // setSkybox sets the lights from these fields and recomputes intensities from their alpha.
        // Copying the rolled light colors back here is what keeps them when it runs.
        SKYBOX_light_top_color = LIGHT_top.color;
        SKYBOX_light_bottom_color = LIGHT_bottom.color;
        SKYBOX_light_star_color = LIGHT_star.color;
        setSkybox();
    }
}
