/*
 * Rotates billboard content and works only while an object named STATION_INTERIOR exists in the
 * scene. Image billboards pick a random sprite from GlobalPrefabs whenever their scaled timer runs
 * out. Video billboards pick one random clip from the station interior's list and keep it.
 */
using UnityEngine.Networking;
using UnityEngine.Video;
using UnityEngine;

public class BILLBOARD : MonoBehaviour {

  public SpriteRenderer     BILLBOARD_sprite_renderer_screen;
  public Sprite             BILLBOARD_sprite_station;
  public Sprite             BILLBOARD_sprite_ad;

  public VideoPlayer        BILLBOARD_video_renderer_screen;
  public VideoClip          BILLBOARD_video_ad;
  public string             BILLBOARD_video_name;
  public float              BILLBOARD_timer;
  public float              BILLBOARD_max_timer;
  public string             BILLBOARD_type;
  public int                BILLBOARD_image_counter;
  public int                BILLBOARD_video_counter;
  
  public GameObject         STATION_INTERIOR;
  
  public float GAMETIMER;
  
  // =======================================================================

  void Start () {
    // Each billboard draws its own interval between 60 and 300 seconds, so screens do not change
    // in step.
    BILLBOARD_max_timer  = Random.Range(60.0f, 300.0f);
    BILLBOARD_video_ad   = null;
    
    STATION_INTERIOR = GameObject.Find("STATION_INTERIOR");
  }

	// =============================================================================

	void Update () {
    if(STATION_INTERIOR != null) {
      
      GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
      
      if(BILLBOARD_type == "image") {
        
        BILLBOARD_timer -= GAMETIMER;
        // ------------
        if(BILLBOARD_timer <= 0f) {
          BILLBOARD_timer = BILLBOARD_max_timer;
          // The integer Range excludes its upper bound, so indices run from 0 to count minus 1. An
          // empty slot sets the timer to 0, so another pick is tried on the next frame.
          BILLBOARD_image_counter = UnityEngine.Random.Range(0, GlobalPrefabs.BILLBOARD_ads_max_count);
          BILLBOARD_sprite_ad = GlobalPrefabs.BILLBOARD_ads[BILLBOARD_image_counter];
          BILLBOARD_sprite_renderer_screen.sprite = BILLBOARD_sprite_ad;
          if(BILLBOARD_sprite_ad == null) { BILLBOARD_image_counter = 0; BILLBOARD_timer = 0f; }
        }
        
        return;
      }
      // ---------------
      if(BILLBOARD_type == "video" && BILLBOARD_video_ad == null) {
        
        // The clip is cleared in Start, so this pick happens once. After that the else branch only
        // keeps resetting the timer.
        BILLBOARD_video_counter = UnityEngine.Random.Range(0, STATION_INTERIOR.GetComponent<STATION_INTERIOR>().BILLBOARD_max_videos);
        BILLBOARD_video_ad      = STATION_INTERIOR.GetComponent<STATION_INTERIOR>().BILLBOARD_videos[BILLBOARD_video_counter];
        BILLBOARD_video_renderer_screen.clip = BILLBOARD_video_ad;
        BILLBOARD_timer = BILLBOARD_max_timer;
        BILLBOARD_video_renderer_screen.Play();
        
      } else {
        BILLBOARD_timer = BILLBOARD_max_timer;
      }
      
    }
	}
}
