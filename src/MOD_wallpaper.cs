/*
 * Runs a slideshow of PNG screenshots from the MOD/screenshots folder under the application data
 * path, using two RawImage slides. Start gathers up to ten file names and makes both slides
 * transparent. Update fades the active slide in, and each time slide_timer runs out it swaps the
 * active slide, loads the next image onto it and brings it to the front, so the previous image
 * stays visible underneath while the new one fades in. Textures made here are tracked so only
 * those are destroyed when their slide is reused. With is_mod_wallpaper set, the list is walked
 * backwards from its last entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class MOD_wallpaper : MonoBehaviour
{
    public List<string> screenshots = new List<string>();
    public int WALLPAPER_show_id = 0;
    public RawImage WALLPAPER_active_slide;
    public RawImage WALLPAPER_slide_1;
    public RawImage WALLPAPER_slide_2;
    /// <summary>
    /// Seconds until the next slide change; it starts at 0.25 so the first image appears almost at
    /// once, then resets to max_timer (30).
    /// </summary>
    private float slide_timer = 0f;
    private float slide_fader=0f;
    private float max_timer = 0f;
    private int wallpaper_pick = 0;
    public bool is_mod_wallpaper = false;
    /// <summary>
    /// Only textures returned by loadIcon go in here, so a texture assigned to a slide in the
    /// inspector is never destroyed by this component.
    /// </summary>
    private HashSet<Texture> loaded_textures = new HashSet<Texture>();

    void Start()
    {
        slide_timer = 0.25f;
        max_timer = 30f;
        wallpaper_pick = 0;

        DirectoryInfo dir = new DirectoryInfo(Application.dataPath+"/MOD/screenshots/");
        // A missing folder gives an empty array instead of an exception; Update then never loads
        // an image.
        FileInfo[] info = dir.Exists ? dir.GetFiles("*.png") : new FileInfo[0];

        System.Array.Reverse(info);

        // file_int rises by one per file starting from 0, so only the first ten entries after the
        // reversal are kept.
        int file_int = -1;
        screenshots.Clear();
        foreach (FileInfo f in info) 
        {
            file_int = file_int += 1;
            if (file_int < 10)
            {
                string name = Path.GetFileName(f.Name);
                screenshots.Add(name);
            }
        }

        if (is_mod_wallpaper == true)
        {
            // Backwards mode starts at the last stored name; with no files this is -1, but Update
            // returns before indexing an empty list.
            wallpaper_pick = screenshots.Count-1;
        }

        WALLPAPER_active_slide = WALLPAPER_slide_1;
        WALLPAPER_slide_1.color = new Color(1f,1f,1f,0f);
        WALLPAPER_slide_2.color = new Color(1f,1f,1f,0f);
        WALLPAPER_show_id = 1;
    }

    void Update()
    {
        if (WALLPAPER_active_slide.color.a<1)
        {
            // Alpha rises 0.25 per second, so a new slide takes four seconds to become opaque;
            // nothing clamps it, so the final step can end slightly above 1.
            WALLPAPER_active_slide.color = new Color(1f,1f,1f,WALLPAPER_active_slide.color.a+(Time.deltaTime*0.25f));
        }

        slide_timer -= Time.deltaTime;
        if (slide_timer<0)
        {
            // The timer is reset before the empty-list check, so with no screenshots nothing is
            // tried again for another 30 seconds.
            slide_timer = max_timer;
            if (screenshots.Count==0)
            {
                return;
            }
            string the_image = screenshots[wallpaper_pick];
            
            if (WALLPAPER_show_id==1)
            {
                WALLPAPER_show_id = 2;
                WALLPAPER_active_slide = WALLPAPER_slide_2;
            }
            else
            {
                WALLPAPER_show_id = 1;
                WALLPAPER_active_slide = WALLPAPER_slide_1;
            }

            WALLPAPER_active_slide.color = new Color(1f,1f,1f,0f);

            Texture old_texture = WALLPAPER_active_slide.texture;
            // HashSet.Remove returns true only for a texture this component created, so that
            // texture is both untracked and destroyed, while any other texture is left alone.
            if (old_texture != null && loaded_textures.Remove(old_texture))
            {
                Destroy(old_texture);
            }
            // loadIcon returns null if the file is no longer at its path; the slide then gets no
            // texture and nothing new is tracked.
            Texture2D new_texture = loadIcon(the_image);
            if (new_texture != null)
            {
                loaded_textures.Add(new_texture);
            }
            WALLPAPER_active_slide.texture = new_texture;
            // A sibling index past the end places the slide last among its siblings, so it draws
            // above the other slide.
            WALLPAPER_active_slide.gameObject.transform.SetSiblingIndex(100);

            if (is_mod_wallpaper==true)
            {
                // Steps backwards and wraps to the last entry, e.g. with 3 names the picks go 2,
                // 1, 0, 2.
                wallpaper_pick = wallpaper_pick - 1;

                if (wallpaper_pick<0)
                {
                    wallpaper_pick = screenshots.Count-1;
                }
            }
            else
            {
                // Steps forwards and wraps to 0 after the last entry.
                wallpaper_pick = wallpaper_pick + 1;
                if (wallpaper_pick>screenshots.Count-1)
                {
                    wallpaper_pick = 0;
                }
            }
        }
    }

    /// <summary>
    /// Builds the full path inside the screenshots folder and decodes the file with LoadImage,
    /// which resizes the 2x2 placeholder to the image's own size; returns null when no file exists
    /// at that path.
    /// </summary>
    public Texture2D loadIcon(string ui_image)
    {   
        string item_image = Application.dataPath+"/MOD/screenshots/" + ui_image;
        Texture2D Tex2Ducon = new Texture2D(2,2,TextureFormat.RGB24,false);
         
         if (File.Exists(item_image))
         {
               byte[] FileData = File.ReadAllBytes(item_image);
               Tex2Ducon.LoadImage(FileData);
               return Tex2Ducon;
         }
        return null;         
    }
}
