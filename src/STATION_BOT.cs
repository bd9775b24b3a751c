/*
 * Drives a small bot that exists only while the player is docked. It flies to the player's ship,
 * and after touching the ship it plays a work effect for ten scaled seconds. It then flies to a
 * random point near the ship and heads back again, in a loop. The string modes "travelto",
 * "assist" and "return" change in botMoveToTarget and OnCollisionEnter.
 */
using UnityEngine; 

public class STATION_bot : MonoBehaviour {
    private GameObject BOT_target;
    private Quaternion BOT_Rotation;
    private Rigidbody BOT_rigidbody;
    public ParticleSystem[] BOT_work_effects;
    public Vector3 BOT_goto_location;
    public string BOT_mode;
    public float BOT_timer;
    public float GAMETIMER;

    void Start () {
        BOT_rigidbody = GetComponent<Rigidbody>();
        BOT_mode = "travelto";
        BOT_timer = 0;
        BOT_rigidbody.detectCollisions = true;
        BOT_rigidbody.isKinematic = false;
    }

    void Update () {
        GAMETIMER = Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed;
        if (GlobalVars.PLAYER_isdocked) {
            botMoveToTarget();
        }
        else
        {
            // Destroyed on the first frame in which the player is not docked.
            Destroy(this.gameObject);
        }
    }

    public void botMoveToTarget() {
        BOT_target = GlobalGUIVars.SHIP_gameobject;
        float gotoDistance = Vector3.Distance(gameObject.transform.position, BOT_goto_location);
        float bot_speed = 5.0f;
        // Steps are per frame and scaled by game time: 5 units per second beyond 30 units, 2 under
        // 30, and 0.5 under 10, so the bot slows as it nears its goal.
        if (gotoDistance > 30) { bot_speed = 5.0f * GAMETIMER; }
        if (gotoDistance < 30) { bot_speed = 2.0f * GAMETIMER; }
        if (gotoDistance < 10) { bot_speed = 0.5f * GAMETIMER; }
        // In "travelto" the goal follows the player's ship every frame; if there is no ship, the
        // bot doesn't move in this mode.
        if (BOT_target != null && BOT_mode == "travelto") {
            BOT_goto_location = BOT_target.transform.position;  
            transform.position = Vector3.MoveTowards(transform.position, BOT_goto_location, bot_speed);
        }
        if (BOT_mode == "assist") {
            BOT_timer += 1 * GAMETIMER;    
            if (!BOT_work_effects[0].isPlaying) {
                BOT_work_effects[0].Play(); 
            }  
            if (BOT_timer > 10) {
                BOT_mode = "return";
                BOT_rigidbody.isKinematic = false;
                BOT_rigidbody.detectCollisions = true;
                // The return goal is a random point up to 200 units from the ship, reached at the
                // speeds above.
                BOT_goto_location = BOT_target.transform.position + UnityEngine.Random.insideUnitSphere*200;
            }
        }
        if (BOT_mode == "return") {
            if (BOT_work_effects[0].isPlaying) {
                BOT_work_effects[0].Stop(); 
            }  
            transform.position = Vector3.MoveTowards(transform.position, BOT_goto_location, bot_speed);
            if (Vector3.Distance(gameObject.transform.position, BOT_goto_location) < 10) {
                BOT_mode = "travelto";
            }
        }
        if (BOT_goto_location - transform.position != Vector3.zero) { BOT_Rotation = Quaternion.LookRotation(BOT_goto_location - transform.position); }
        // Only the yaw is kept, so the bot stays level. The lerp factor is the scaled frame time:
        // at 60 fps with speed 1, it turns about 1/60 of the remaining angle each frame.
        BOT_Rotation = Quaternion.Euler (new Vector3 (0, BOT_Rotation.eulerAngles.y, 0));  
        BOT_Rotation = Quaternion.Lerp(transform.rotation, BOT_Rotation, 1.0f * GAMETIMER);       // SMOOTH ROTATION.
        transform.rotation = BOT_Rotation;
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "SHIP") {
            if (BOT_mode == "travelto") {
                BOT_mode = "assist";
                BOT_timer = 0;
                // Touching the player's ship while travelling starts the assist. Physics and
                // collisions are switched off so the bot holds still, and they are switched back
                // on when it enters "return".
                BOT_rigidbody.isKinematic = true;
                BOT_rigidbody.detectCollisions = false;
            }
        }
    }
    
    // (CN) if the STATION BOT is selected. 
    void OnMouseDown() {

    }

}
