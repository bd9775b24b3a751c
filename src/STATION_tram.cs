/*
 * Drives a train of physics cars around the station. The first car spawned becomes the head and
 * builds a chain of joint-linked cars behind it. The head then steers toward random points around
 * the player's ship, and the other cars are pulled along through their joints.
 */
using UnityEngine;

public class STATION_tram : MonoBehaviour
{

	public string TRAM_mode;
	
	public Vector3 TRAM_goto_vector3;
	
	float TRAM_spacer = 3.5f;
	
	public float TRAM_thrust;
	public GameObject TRAM_head;
	public GameObject TRAM_light_blinker;
	public TrailRenderer TRAM_trail;

	private GameObject TRAM_parent;
	
	private Rigidbody TRAM_rigidbody;
	private Quaternion TRAM_Rotation;

	private bool TRAM_is_head;
	private int TRAM_number_of_cars;

	
	void Awake()
	{
		TRAM_rigidbody = GetComponent<Rigidbody>();
	}

    // Start is called before the first frame update
    void Start()
    {
			
			// A car with no parent is the head; cars made in the loop below get TRAM_parent right
			// after Instantiate, before their own Start runs, so they take the else branch.
			if (TRAM_parent == null)
			{
				TRAM_is_head = true;
				TRAM_head.SetActive(true);
				
				GameObject tram = this.gameObject;
				
				TRAM_mode = "pick_spot";
				TRAM_goto_vector3 = GlobalGUIVars.SHIP_gameobject.transform.position + UnityEngine.Random.insideUnitSphere * 1000;
			
				// Integer Random.Range excludes the upper bound, giving 10 to 19 cars; with 12
				// cars, thrust is 18000 and mass is 9000.
				TRAM_number_of_cars = UnityEngine.Random.Range(10,20);
				TRAM_thrust = 1500 * TRAM_number_of_cars;
				TRAM_rigidbody.mass = TRAM_thrust * 0.5f;
				
				while(TRAM_number_of_cars > 0)
				{
					TRAM_number_of_cars--;
					
					GameObject new_car = Instantiate(GlobalPrefabs.ITEM_props[4], tram.transform.position - tram.transform.forward * TRAM_spacer, Quaternion.identity);

					new_car.GetComponent<STATION_tram>().TRAM_parent = tram;
					// Trails are hidden on every new car; only the last one, which is tram after
					// the loop, has its trail re-enabled with a random colour and a 300 second
					// lifetime.
					new_car.GetComponent<STATION_tram>().TRAM_trail.GetComponent<Renderer>().enabled = false;

					tram = new_car;
				}
				
				// The head has no car ahead to attach to, so its joint and its own trail are
				// removed.
				Destroy(GetComponent<CharacterJoint>());
				Destroy(TRAM_trail);
				
				Color random_color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);
				tram.GetComponent<STATION_tram>().TRAM_trail.GetComponent<Renderer>().material.color = random_color;
				tram.GetComponent<STATION_tram>().TRAM_trail.time = 300;
				tram.GetComponent<STATION_tram>().TRAM_trail.GetComponent<Renderer>().enabled = true;
				
				
			}
			else
			{
				TRAM_head.SetActive(false);
				TRAM_is_head = false;
				GetComponent<CharacterJoint>().connectedBody = TRAM_parent.GetComponent<Rigidbody>();
			}
			
			TRAM_light_blinker.GetComponent<script_light>().LIGHT_blink_on_time = UnityEngine.Random.Range(0.25f,2f);


    }

    // Update is called once per frame
    void Update()

    {
			if (TRAM_is_head)
			{
				
				// Within 250 units of the target, a new point up to 1000 units from the ship is
				// chosen, so the tram keeps wandering around the ship.
				if (Vector3.Distance(gameObject.transform.position,TRAM_goto_vector3) < 250)
				{
					TRAM_mode = "pick_spot";
				}

				if (TRAM_mode == "pick_spot")
				{
					TRAM_goto_vector3 = GlobalGUIVars.SHIP_gameobject.transform.position + UnityEngine.Random.insideUnitSphere * 1000;
					TRAM_mode = "goto";
				}
				
				if (TRAM_mode == "goto")
				{
				
					// Force pushes along the current facing rather than toward the target; the
					// rotation below turns the head so that the thrust gradually bends toward the
					// target.
					TRAM_rigidbody.AddForce(transform.forward * TRAM_thrust);
					
				}

				TRAM_Rotation = Quaternion.LookRotation((TRAM_goto_vector3) - transform.position);
				// The turn rate scales with frame time and the global game speed.
				TRAM_Rotation = Quaternion.Lerp(transform.rotation, TRAM_Rotation,1f * Time.deltaTime * GlobalVars.WORLD_OPTIONS_game_speed);
				transform.rotation = TRAM_Rotation;
				

			}
			
    }
	
	void OnMouseDown()
	{

	}
	
}
