/*
 * Moves a decorative traffic craft by rigidbody force. In play it picks a random station, warp
 * gate or structure, thrusts toward it, and on arrival hides its model for 30 scaled seconds
 * before picking again. On the title screen it wanders between random nearby points at half real
 * time. Thrust is always applied along the craft's forward axis, while rotation toward the goal
 * does the steering.
 */
using UnityEngine; 

public class STATION_car : MonoBehaviour {
    private GameObject BOT_target;
    private Quaternion BOT_Rotation;
    private Rigidbody BOT_rigidbody;
    public ParticleSystem[] BOT_work_effects;
    public Vector3 BOT_goto_location;
    public string BOT_mode;
    public float BOT_timer;
    public GameObject BOT_model;
    public float GAMETIMER;
    public TrailRenderer ENGINE_trail;
    public Color ENGINE_trail_color;
    public bool BOT_titlescreen;

    void Start () {
        BOT_rigidbody = GetComponent<Rigidbody>();
        BOT_mode = "needtarget";
        // Each channel lies between 0.2 and 1, so the trail is never near black; the color is
        // applied to the trail material whenever a target is picked.
        ENGINE_trail_color = new Color(Random.Range(0.2f, 1f), Random.Range(0.2f, 1f), Random.Range(0.2f, 1f), 1.0f);
    }

    void Update () {
        if (!BOT_titlescreen) {
            GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        } else {
            // The title screen ignores the game speed option and always runs at half real time.
            GAMETIMER = Time.deltaTime * 0.5f;
        }
        if (BOT_titlescreen) {
            botMoveInsideStation();
        } else {
            botMoveToTarget();
        }
    }

    public void botMoveToTarget() {
        // A game speed of 0 zeroes the velocity and skips all mode logic and steering for that
        // frame.
        if (GlobalVars.WORLD_OPTIONS_game_speed == 0) {
            BOT_rigidbody.velocity = Vector3.zero; 
            return;
        }  
        if (BOT_mode == "needtarget") {
            BOT_work_effects[0].Play();  
            ENGINE_trail.GetComponent<Renderer>().material.color = ENGINE_trail_color;
            GameObject target_go = null;
            GameObject[] station_list = GameObject.FindGameObjectsWithTag("STATION");
            GameObject[] ws_list = GameObject.FindGameObjectsWithTag("WARPGATE");
            GameObject[] st_list = GameObject.FindGameObjectsWithTag("STRUCTURE");
                // The integer Random.Range excludes its maximum, so this picks 1, 2 or 3. If the
                // chosen category has no objects, the mode stays "needtarget" and the pick is
                // retried next frame.
                int pick_location_type = Random.Range(1, 4);
                if (pick_location_type == 1 && station_list.Length != 0) {
                    target_go = station_list[Random.Range(0, station_list.Length)];
                }
                if (pick_location_type == 2 && ws_list.Length != 0) {
                    target_go = ws_list[Random.Range(0, ws_list.Length)];
                }
                if (pick_location_type == 3 && st_list.Length != 0) {
                    target_go = st_list[Random.Range(0, st_list.Length)];
                }
            if (target_go != null) { 
                BOT_goto_location = target_go.transform.position;   
                BOT_mode = "travelto"; 
            } else { 
                BOT_mode = "needtarget"; 
            }

        }
        if (BOT_mode == "travelto") {
            float gotoDistance = Vector3.Distance(gameObject.transform.position, BOT_goto_location);
            // Coming within 300 units counts as arrival. The force is scaled by frame time: 5000
            // inside 500 units and 10000 beyond that.
            if (gotoDistance < 300) {
                BOT_work_effects[0].Play();  
                BOT_mode = "wait"; 
                // The model is hidden while the craft waits, and no thrust is added in "wait"
                // mode.
                BOT_model.SetActive (false);
            } else { 
                if (gotoDistance < 500) { 
                    BOT_rigidbody.AddForce(transform.forward * (5000f * GAMETIMER)); 
                } else { 
                    BOT_rigidbody.AddForce(transform.forward * (10000f * GAMETIMER)); 
                }
            } 
        }
        if (BOT_mode == "wait") {
            BOT_timer += 1 * GAMETIMER;    
            // After 30 scaled seconds the craft shows its model again and looks for a new target.
            if (BOT_timer > 30) {
                BOT_timer = 0;
                BOT_model.SetActive (true);
                BOT_mode = "needtarget"; 
            }
        }
        // Skipped when the craft is exactly at its goal, because LookRotation needs a non-zero
        // direction.
        if (BOT_goto_location != transform.position) { 
            BOT_Rotation = Quaternion.LookRotation(BOT_goto_location - transform.position); 
            BOT_Rotation = Quaternion.Lerp(transform.rotation, BOT_Rotation, 1.0f * GAMETIMER);       // SMOOTH ROTATION.
            transform.rotation = BOT_Rotation;
        }
    }

    public void botMoveInsideStation() {
        // This method is only called when BOT_titlescreen is true, so the 200-unit radius and the
        // 10-second trail are what apply.
        float wander_distance = 1500f;
        if (BOT_titlescreen) {
            wander_distance = 200f;
            ENGINE_trail.time = 10;
        }
        if (BOT_mode == "needtarget") {
            BOT_goto_location = transform.position + UnityEngine.Random.insideUnitSphere * wander_distance;   
            BOT_mode = "travelto"; 
        }
        if (BOT_mode == "travelto") {
            float gotoDistance = Vector3.Distance(gameObject.transform.position, BOT_goto_location);
            // Arriving within 100 units picks a new random point on the next frame, with no wait.
            if (gotoDistance < 100) {
                BOT_mode = "needtarget"; 
            } else { 
                if (gotoDistance < 500) { 
                    BOT_rigidbody.AddForce(transform.forward * (5000f * GAMETIMER)); 
                } else { 
                    BOT_rigidbody.AddForce(transform.forward * (10000f * GAMETIMER)); 
                }
            } 
        }
        if (BOT_goto_location != transform.position) { 
            BOT_Rotation = Quaternion.LookRotation(BOT_goto_location - transform.position); 
            BOT_Rotation = Quaternion.Lerp(transform.rotation, BOT_Rotation, 1.0f * GAMETIMER);       // SMOOTH ROTATION.
            transform.rotation = BOT_Rotation;
        }
    }
    
}
