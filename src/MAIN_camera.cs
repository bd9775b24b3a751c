/*
 * Runs the main gameplay camera each frame: it samples keyboard, mouse and gamepad input, orbits
 * the camera around a pointer object that trails the current target, smooths the zoom distance,
 * and switches between orbit, ship-locked and pilot (cockpit) views. Update drives everything,
 * while togglePilotView, toggleCameraLock and toggleGalaxyView are called both from Update and
 * from other objects, all sharing fields such as distance, current_distance, target and
 * override_alt_view. Zooming far enough hands control to the galaxy-map camera, and while docked
 * the pose is mirrored onto the garage camera. The remaining methods edit the post-processing
 * profile's depth of field, bloom, motion blur, eye adaptation and color grading.
 */
using UnityEngine;

using UnityEngine.PostProcessing;

public class MAIN_camera : MonoBehaviour
{
	/// <summary>
	/// Profile whose effect models are switched and retuned by the toggle and update methods below
	/// and by depthFocus.
	/// </summary>
	public PostProcessingProfile m_Profile;

	/// <summary>
	/// Object the orbit follows; Update keeps resetting it to the player's ship unless an alternate
	/// view overrides it, and depthFocus measures the focus distance to it.
	/// </summary>
	public GameObject target;

	/// <summary>
	/// Start stops entries 0 and 1, so this array needs at least two particle systems.
	/// </summary>
	public ParticleSystem[] SHIP_warp_fx;

	public GameObject GALAXY_map_camera;
	public Light main_cam_light;
	public GameObject SKYBOX;

	public GameObject CANVAS;

	/// <summary>
	/// Each of these flags is flipped by a LeftControl key combination in Update; the canvas flag
	/// mirrors CANVAS's active state, shiplock pins the camera behind the ship, and stationary
	/// freezes the orbit pivot in place.
	/// </summary>
	public bool CAM_canvas_toggle;
	public bool CAM_cinema_toggle;
	public bool CAM_zoom_fov_toggle;
	public bool CAM_mouselook_toggle;
	public bool CAM_shiplock_toggle;
	public bool CAM_stationary_toggle;

	public GameObject PANEL_station;

	/// <summary>
	/// Recomputed every frame as distanceMax minus 1750; for example a max of 20000 gives 18250,
	/// and once current_distance passes it the galaxy map opens automatically.
	/// </summary>
	public float mapview_distance;

	/// <summary>
	/// Accumulated yaw and pitch in degrees; pitch is clamped to yMinLimit..yMaxLimit so the orbit
	/// cannot flip over the poles.
	/// </summary>
	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;

	/// <summary>
	/// Per-frame angular deltas added to the yaw and pitch, then eased toward zero each frame,
	/// which gives the orbit its drift after a drag ends.
	/// </summary>
	private float velocityX = 0.0f;
	private float velocityY = 0.0f;
	public float distanceMax;
	private float distanceOfObject;

	private float targetFocusRange;
	private float targetFocusDistance;
	private float depth_target_distance;

	/// <summary>
	/// distance is the requested zoom and current_distance the smoothed value that lerps toward it;
	/// pilot view and galaxy-map checks read current_distance.
	/// </summary>
	public float distance = 25.0f;
	public float current_distance = 5.0f;

	private float xSpeed = 11.0f;
	private float ySpeed = 5.0f;
	private float yMinLimit = -80f;
	private float yMaxLimit = 80f;

	/// <summary>
	/// Lerp rates that are multiplied by Time.deltaTime before use.
	/// </summary>
	private float smoothTime = 5.0f;
	private float smoothTime_follow = 10.0f;
	private float smooth_cam_follow = 0.45f;

	private float zoomSpeed = 0.95f;
	private float distanceMin = 5.0f;

	public float last_zoom_distance;

	public bool CAMERA_pilot_view;
	public float CAM_fov;
	/// <summary>
	/// Added to distanceMin this gives 10: when the smoothed distance drops below 10 while undocked
	/// and looking at the ship, Update enters pilot view.
	/// </summary>
	private float distancePilotView = 5.0f;

	public bool override_alt_view = false;
	public GameObject override_alt_view_target;

	/// <summary>
	/// Scroll-wheel zoom ceiling: 100 while docked, otherwise distanceMax.
	/// </summary>
	public float tmpdistanceMax;

	public float skybox_timer;

	/// <summary>
	/// Set in Start and used for the right-click raycasts; shared statically together with GO.
	/// </summary>
	public static Camera CAMERA_main;

	private bool keyboard_steering;

	private Vector3 offsetPosition;

	public string cam_mode;

	private float autocam_timer;
	private float autocam_rot;
	public float cam_mouse_drag_speed = 0.05f;

	private float cam_ldist;
	private float cam_xpos;
	private float cam_ypos;

	private float rc_cl_speedH = 2f;
	private float rc_cl_speedV = 2f;

	/// <summary>
	/// Pose computed by the orbit branch of Update and then written to the transform.
	/// </summary>
	Quaternion rotation;
	Vector3 position;

	public bool cam_is_focused = true;

	public float dragSpeed = 2f;

	public Texture2D cursor_pilot_view;
	public Texture2D cursor_normal;
	public bool cursor_is_normal = true;

	/// <summary>
	/// Empty object created in Start that serves as the orbit pivot; it snaps to the target while
	/// focused and can be panned away with a Right Shift drag.
	/// </summary>
	public GameObject target_pointer;
	public float drag_timer;
	public float drag_timer_max;

	/// <summary>
	/// Input is sampled once at the top of Update and then read from these flags for the rest of
	/// the frame.
	/// </summary>
	bool inputkey_altcamview;
	bool inputkey_anykey;
	bool inputkey_zoomin;
	bool inputkey_zoomout;
	bool inputjoy_zoomin;
	bool inputjoy_zoomout;
	bool inputkey_turnleft;
	bool inputkey_turnright;
	bool inputkey_leftclick;
	bool inputkey_rightclick;
	bool inputkey_mousewheelclick;

	/// <summary>
	/// Euler angles for free look in shiplock or pilot view; while the right button is up they are
	/// resynced to the ship's rotation so the next look starts from the ship's heading.
	/// </summary>
	float rc_cl_yaw;
	float rc_cl_pitch;
	float rc_cl_tilt;

	public static GameObject GO;

	public GameObject COCKPIT_ui;

	public GameObject garage_camera;

	/// <summary>
	/// cam_drag_origin and original_target_pos capture the mouse position and the pointer's local
	/// position when a Right Shift drag starts, and the drag offsets are applied against them.
	/// </summary>
	public bool cam_is_dragging = false;
	public Vector3 cam_drag_origin;
	public Vector3 original_target_pos;

	/// <summary>
	/// True while the bookmark panel is open; the turn and mouse-button flags are then not
	/// resampled and keep their previous values.
	/// </summary>
	public bool input_blocker;




	/// <summary>
	/// Object hit when the right button went down; on release the radial menu is built for this
	/// object, not for whatever is under the cursor then.
	/// </summary>
	public GameObject start_rightclick_target;

    void Start()
    {
		// GO and CAMERA_main let other scripts and the raycasts reach this camera without a
		// lookup.
		GO = this.gameObject;

		CAMERA_main = GetComponent<Camera>();

		Vector3 angles = this.transform.eulerAngles;

		// Seeding yaw and pitch from the current rotation keeps the first Update from snapping the
		// camera to zero angles.
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;

		// Keeps physics from turning the camera when a Rigidbody is attached.
		if(this.GetComponent<Rigidbody>())
			this.GetComponent<Rigidbody>().freezeRotation = true;
		//////

		cam_mode = "autocam";

		//warp fx
		SHIP_warp_fx[0].Stop();
		SHIP_warp_fx[1].Stop();

		override_alt_view = false;
		override_alt_view_target = null;

		autocam_timer = GlobalVars.WORLD_OPTIONS_autocam_rotate_timer;
		autocam_rot = 0;

		distance = 100;
		CAM_canvas_toggle = true;
		CAM_zoom_fov_toggle = false;
		CAM_shiplock_toggle = false;
		CAM_stationary_toggle = false;
		distanceMax = GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance;
		// Same derivation Update repeats each frame, so the galaxy-map threshold exists before the
		// first Update.
		mapview_distance = distanceMax - 1750;

		this.gameObject.GetComponent<Camera>().fieldOfView = 60;

		target_pointer = new GameObject();
		target_pointer.name = "MAIN_cam_pointer";
    }

	////////MAIN UPDATE//////////////////////////
    void Update()
	{
		// The pivot follows the target only while focused, so after a Right Shift pan it stays
		// where it was dragged until Right Shift is released.
		if(target && cam_is_focused) 
			target_pointer.transform.position = target.transform.position;

		// Options are reread every frame so changes in the settings menus apply immediately.
		CAM_fov = GlobalVars.GAME_OPTIONS_cam_fov;
		distanceMax = GlobalVars.WORLD_OPTIONS_galaxy_map_max_distance;
		mapview_distance = distanceMax - 1750;

		//ios 13 stupid thing
		inputkey_altcamview = Input.GetKey(GlobalVars.KEY_OPTIONS_alt_camera_view);
		inputkey_anykey = Input.anyKey;
		inputkey_zoomin = Input.GetKey(GlobalVars.KEY_OPTIONS_camera_slowzoom_in);
		inputkey_zoomout = Input.GetKey(GlobalVars.KEY_OPTIONS_camera_slowzoom_out);
		inputjoy_zoomin = Input.GetKey("joystick button 4");
		inputjoy_zoomout = Input.GetKey("joystick button 5");

		input_blocker = false;
		// An open bookmark panel blocks the turn keys and mouse buttons below.
		if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_bookmark.activeSelf == true)
		{
			input_blocker = true;
		}

		if(!input_blocker)
		{
			inputkey_turnleft = Input.GetKey(GlobalVars.KEY_OPTIONS_left);
			inputkey_turnright = Input.GetKey(GlobalVars.KEY_OPTIONS_right);

			inputkey_leftclick = Input.GetMouseButton(0);
			inputkey_rightclick = Input.GetMouseButton(1);
		}

		// Middle click is read even when input is blocked; further down it selects and releases
		// the alternate view.
		inputkey_mousewheelclick = Input.GetMouseButton(2);
		////////////////





		cam_mouse_drag_speed = GlobalVars.INPUT_OPTIONS_camera_drag_speed;

		//SET CAM MODE
		if(Input.GetKeyDown(GlobalVars.KEY_OPTIONS_camera_ui) && Input.GetKey(KeyCode.LeftControl))
		{
			// These combos use GetKeyDown together with a held LeftControl, so each toggles once
			// per key press.
			CAM_canvas_toggle = !CAM_canvas_toggle;
			CANVAS.SetActive(CAM_canvas_toggle);
		}

		if(Input.GetKeyDown(GlobalVars.KEY_OPTIONS_camera_lock) && Input.GetKey(KeyCode.LeftControl))
		{
			toggleCameraLock();
		}

		if(Input.GetKeyDown(GlobalVars.KEY_OPTIONS_camera_release) && Input.GetKey(KeyCode.LeftControl))
		{
			// Stationary mode copies the target's position into the pointer and makes the pointer
			// the override target; the alternate-view branch below then orbits that fixed point
			// while the ship moves away.
			CAM_stationary_toggle = !CAM_stationary_toggle;
			if(CAM_stationary_toggle == true)
			{
				override_alt_view = true;

				target_pointer.transform.position = target.transform.position;
				override_alt_view_target = target_pointer;
			}
			else
			{
				override_alt_view = false;
				override_alt_view_target = null;
			}
		}

		if(Input.GetKeyDown(GlobalVars.KEY_OPTIONS_camera_fov) && Input.GetKey(KeyCode.LeftControl))
		{
			// FOV zoom narrows the view to 20 degrees; switching off restores the options FOV.
			CAM_zoom_fov_toggle = !CAM_zoom_fov_toggle;

			if(CAM_zoom_fov_toggle == true)
				this.gameObject.GetComponent<Camera>().fieldOfView = 20;
			else
				this.gameObject.GetComponent<Camera>().fieldOfView = CAM_fov;
		}

		if(Input.GetKeyDown(GlobalVars.KEY_OPTIONS_camera_fov) && Input.GetKey(KeyCode.LeftControl))
		{
			// This condition uses the same key as the FOV toggle, so the mouselook flag flips on
			// the same press.
			CAM_mouselook_toggle = !CAM_mouselook_toggle;
		}
		////////////////////



		if(!GlobalVars.panel_ship_editor_is_active)
		{
			// The orbit logic runs only with a target and while the galaxy map camera is off;
			// otherwise the failsafe branch returns the target to the ship.
			if(target && !GALAXY_map_camera.activeSelf)
			{
				//AUTOCAM
				autocam_timer += Time.deltaTime;
				// Any held key resets the idle timer and the autocam spin.
				if(inputkey_anykey == true)
				{
					//reset autocam when input is active
					autocam_timer = 0;
					autocam_rot = 0;
				}

				if(autocam_timer > GlobalVars.WORLD_OPTIONS_autocam_rotate_timer)
				{
					// After the idle time passes, the spin speed ramps by 0.002 per second until
					// it reaches about 0.01 and feeds the yaw velocity; the timer is pinned at the
					// threshold so autocam stays on until input arrives.
					if(autocam_rot < 0.01f)
						autocam_rot += 0.002f * Time.deltaTime;

					velocityX += autocam_rot * cam_mouse_drag_speed * Time.deltaTime;
					autocam_timer = GlobalVars.WORLD_OPTIONS_autocam_rotate_timer;
					cam_mode = "autocam";
				}


				//ZOOM CAM
				if(inputkey_zoomin == true || inputjoy_zoomin == true)
				{
					if(CAM_shiplock_toggle == false)
					{
						// Slow-zoom keys move distance by 1.5 per frame and are not clamped here;
						// scroll zoom further down clamps to the allowed range.
						distance -= 1.5f;
					}
				}
				if(inputkey_zoomout == true || inputjoy_zoomout == true)
				{
					if(CAM_shiplock_toggle == false)
					{
						distance += 1.5f;
					}
				}

				//UPDATE VARS
				if(GlobalVars.PLAYER_isdocked == true)
				{
					// Docked: zoom is capped at 100, the cursor is restored and the pilot flag is
					// cleared directly.
					tmpdistanceMax = 100;
					Cursor.SetCursor(cursor_normal, Vector2.zero, CursorMode.Auto);
					CAMERA_pilot_view = false;
				}
				else
				{
					tmpdistanceMax = distanceMax;
					// Undocked: depth of field is refocused on the target every frame.
					depthFocus();
				}

				//ESCAPE FROM PILOT VIEW W/ MOUSE OR ESCAPE KEY//
				if((CAMERA_pilot_view == true && Input.GetAxis("Mouse ScrollWheel") < 0) || (CAMERA_pilot_view == true && (inputkey_zoomout == true || inputjoy_zoomout == true)))
				{
					if(MAIN_gui.checkMouseOverUI() == false)
					{
						// Scrolling out or pressing zoom-out leaves pilot view unless the pointer
						// is over UI; adding 20 lets the smoothed distance climb back above the
						// 10-unit pilot threshold so the check below does not re-enter at once.
						distance += 20;
						togglePilotView(false);
					}
				}


				if(CAMERA_pilot_view == false)
				{
					if(inputkey_turnleft == true || inputkey_turnright == true)
					{
						// Keyboard turning chooses follow or no-follow mode from the follow-cam
						// option.
						keyboard_steering = true;
						if(GlobalVars.WORLD_OPTIONS_follow_cam == true)
							cam_mode = "mouse follow";
						else
							cam_mode = "no follow";
					}
					else
					{
						keyboard_steering = false;
					}


					// Giving the pointer the camera's rotation makes its right and up axes match
					// the screen, which the drag pan below relies on.
					target_pointer.transform.rotation = this.transform.rotation;


					//DRAG CAM FROM intitial origin position

					if(Input.GetKey(KeyCode.RightShift) && Input.GetMouseButton(0) && cam_is_dragging == false && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
					{
						// Right Shift plus left button, without left Alt or Control, starts a pan:
						// focus is dropped so the pointer stops tracking the target.
						cam_is_dragging = true;
						cam_is_focused = false;
						cam_drag_origin = Input.mousePosition;
						original_target_pos = target_pointer.transform.localPosition;
					}

					else if(Input.GetKey(KeyCode.RightShift) && Input.GetMouseButton(0) && cam_is_dragging == true && !Input.GetKey(GlobalVars.KEY_OPTIONS_lalt) && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
					{
						// The pan scales with zoom: at distance 1000 a 200 pixel move gives 200 ×
						// 0.0005 × 1000 = 100 units, and the pointer moves opposite to the mouse
						// with each axis clamped to ±7000.
						Vector3 diff = Input.mousePosition - cam_drag_origin;

						cam_xpos = diff.x * (0.0005f * distance);
						cam_ypos = diff.y * (0.0005f * distance);

						Vector3 tpos = original_target_pos - target_pointer.transform.right * cam_xpos - target_pointer.transform.up * cam_ypos;
						tpos.x = Mathf.Clamp(tpos.x, -7000, 7000);
						tpos.y = Mathf.Clamp(tpos.y, -7000, 7000);
						tpos.z = Mathf.Clamp(tpos.z, -7000, 7000);

						target_pointer.transform.localPosition = tpos;
					}

					else if(!Input.GetMouseButton(0))
					{
						// Releasing the left button ends the drag; releasing Right Shift
						// refocuses, which snaps the pointer back to the target next frame.
						cam_is_dragging = false;
					}

					if(!Input.GetKey(KeyCode.RightShift))
						cam_is_focused = true;




					//fix camera spinning while clicking on shipyard
					if(inputkey_rightclick == true && GlobalVars.PLAYER_isdocked == true && MAIN_gui.checkMouseOverUItag("shipyard_cam_rt") == true)
					{
						// Right click is ignored over the shipyard camera area and while an item
						// is being dragged, so those clicks do not spin the camera.
						inputkey_rightclick = false;
					}

					//fix camera spinning while dragging item
					if(MAIN_gui.GO.GetComponent<MAIN_gui>().MAIN_is_dragging_item == true)
					{
						inputkey_rightclick = false;
					}

					//if dragging with right click and not pilot view, do camera control check
					if(inputkey_rightclick == true)
					{
						// Right drag adds horizontal mouse motion to yaw; the gamepad's RPAD_V
						// axis also drives yaw and RPAD_H drives inverted pitch, each past a 0.1
						// deadzone.
						cam_mode = "mouse drag";
						velocityX += xSpeed * Input.GetAxis("Mouse X") * cam_mouse_drag_speed * Time.deltaTime;
					}

					if(Input.GetAxis("RPAD_V") > 0.1f || Input.GetAxis("RPAD_V") < -0.1f)
					{
						cam_mode = "mouse drag";
						velocityX += xSpeed * Input.GetAxis("RPAD_V") * cam_mouse_drag_speed * Time.deltaTime;
					}


					if((GlobalVars.panel_skybox_editor_is_active == false && inputkey_leftclick == true && keyboard_steering == true ) || inputkey_rightclick == true)
					{
						// Pitch follows vertical mouse motion when right dragging, or when left
						// dragging while turning with the keyboard outside the skybox editor.
						velocityY += ySpeed * Input.GetAxis("Mouse Y") * cam_mouse_drag_speed * Time.deltaTime;
					}

					if(Input.GetAxis("RPAD_H") > 0.1f || Input.GetAxis("RPAD_H") < -0.1f)
					{
						cam_mode = "mouse drag";
						velocityY += ySpeed * -Input.GetAxis("RPAD_H") * cam_mouse_drag_speed * Time.deltaTime;
					}


					rotationYAxis += velocityX;
					rotationXAxis -= velocityY;
					// Pitch is subtracted so it moves opposite to positive Mouse Y, then clamped
					// to ±80.
					rotationXAxis = Mathf.Clamp(rotationXAxis, yMinLimit, yMaxLimit);

					// Current pose with roll dropped, used as the starting point for the follow
					// lerp.
					Quaternion fromRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0);
					Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);

					//default keyboard follow, reset position after turning
					if(!Input.GetKey(KeyCode.LeftControl))
					{
						if(cam_mode == "mouse follow")
						{
							// In mouse follow mode without LeftControl, yaw eases toward the
							// ship's heading while keeping the user's pitch; the lerp fraction is
							// deltaTime × 10 × 0.45, about 0.075 at 60 frames per second.
							toRotation = Quaternion.Euler(rotationXAxis, target.transform.rotation.eulerAngles.y, 0);
							toRotation = Quaternion.Lerp(fromRotation, toRotation, Time.deltaTime * smoothTime_follow * smooth_cam_follow);
						}
					}

					rotation = toRotation;



					//MOUSE ZOOM
					//if is shipyard or HUD docking gui and station panel is off
					if(Input.GetAxis("Mouse ScrollWheel") != 0)
					{
						if(!CAM_shiplock_toggle || GlobalVars.PLAYER_isdocked == true)
						{
							if(MAIN_gui.checkMouseOverUI() == false)
							{
								// Scroll zoom is proportional: at distance 100 a wheel value of
								// 0.1 removes 100 × 0.95 × 0.1 = 9.5, giving 90.5, clamped to
								// distanceMin..tmpdistanceMax.
								distance = Mathf.Clamp(distance - (Input.GetAxis("Mouse ScrollWheel") * (distance * zoomSpeed)), distanceMin, tmpdistanceMax);	
							}
							else if(MAIN_gui.checkMouseOverUItag("garage_ship_win") == true)
							{
								// Over UI, only the garage ship window still passes scroll zoom
								// through.
								distance = Mathf.Clamp(distance - (Input.GetAxis("Mouse ScrollWheel") * (distance * zoomSpeed)), distanceMin, tmpdistanceMax);	
							}
						}
					}

					// The smoothed distance places the camera that far back along its own forward
					// axis from the pointer.
					cam_ldist = Mathf.Lerp(current_distance, distance, Time.deltaTime * smoothTime_follow);
					Vector3 negDistance = new Vector3(0.0f, 0.0f, -cam_ldist);

					current_distance = cam_ldist;

					position = rotation * negDistance + target_pointer.transform.position;

					transform.rotation = rotation;
					transform.position = position;

					// Decaying the velocities each frame turns one drag into a gradually stopping
					// spin.
					velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
					velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

					// Reading yaw back from the transform keeps the accumulated value within the
					// 0-360 range Unity reports.
					rotationYAxis = transform.rotation.eulerAngles.y; //fix cam spinning after pilot view
				}
				else if(target != null && target == GlobalGUIVars.SHIP_gameobject)
				{
					//set cam to ship rotation and POV at ship
					base.transform.position = target.GetComponent<SHIP>().SHIP_pilot_cam.transform.position;
					// Pilot view copies the ship's cockpit anchor pose; the shiplock and pilot
					// block below may then replace the rotation with free-look angles.
					base.transform.rotation = target.GetComponent<SHIP>().SHIP_pilot_cam.transform.rotation;
				}


				/////////////////
				//shiplock and pilot view
				//this needs to be on its own update
				if(CAM_shiplock_toggle == true || CAMERA_pilot_view == true)
				{
					if(GlobalVars.PLAYER_isdocked == false)
					{
						// The cockpit UI is shown only while undocked in shiplock or pilot view;
						// every other path hides it.
						COCKPIT_ui.SetActive(true);

						if(CAM_shiplock_toggle == true)
						{
							// Shiplock runs after the orbit code and overrides its position: 50
							// units behind and 10 above the ship along the ship's own axes.
							distance = 50;
							base.transform.position = GlobalGUIVars.SHIP_gameobject.transform.position + (GlobalGUIVars.SHIP_gameobject.transform.forward * -distance) + (GlobalGUIVars.SHIP_gameobject.transform.up * 10);
						}

						// Roll is kept so free look changes only pitch and yaw.
						rc_cl_tilt = base.transform.eulerAngles.z;

						if(inputkey_rightclick == true)
						{
							// Free look accumulates 2 degrees per unit of mouse axis on each axis.
							rc_cl_yaw += rc_cl_speedH * Input.GetAxis("Mouse X");
							rc_cl_pitch -= rc_cl_speedV * Input.GetAxis("Mouse Y");

							base.transform.eulerAngles = new Vector3(rc_cl_pitch, rc_cl_yaw, rc_cl_tilt);
						}
						else
						{
							//in pilot view, use ship rotation only when not rc_cl_ locking
							base.transform.rotation = GlobalGUIVars.SHIP_gameobject.transform.rotation;
							rc_cl_pitch = base.transform.eulerAngles.x;
							rc_cl_yaw = base.transform.eulerAngles.y;
						}
					}
					else
					{
						COCKPIT_ui.SetActive(false);
					}
				}
				else
				{
					COCKPIT_ui.SetActive(false);
				}
				/////////////////


				if(CAMERA_pilot_view == false)
				{
					// Holding the middle button looks at the ship's current target, and the same
					// press clears any override; once it is released the else branch below returns
					// the target to the ship.
					if(override_alt_view == true || inputkey_mousewheelclick == true)
					{
						//override camera target
						if(override_alt_view == false && target != null)
							target = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_target;
						else if(override_alt_view == true)
							target = override_alt_view_target; //set target to external stationary position OR ship target position
						else
							target = GlobalGUIVars.SHIP_gameobject;


						if(inputkey_altcamview == true || inputkey_mousewheelclick == true)
						{
							//unoverride all button pressed
							override_alt_view = false;
							override_alt_view_target = null;
							CAM_stationary_toggle = false;

							// An object named npc_hud is destroyed whenever the alternate view is
							// released.
							GameObject TMP_hud = GameObject.Find("npc_hud");
							if(TMP_hud != null)
							{
								Destroy(TMP_hud);
							}
						}

					}
					else
					{
						target = GlobalGUIVars.SHIP_gameobject;
						override_alt_view = false;
						override_alt_view_target = null;
						CAM_stationary_toggle = false;
					}
				}
	
				// Pilot view starts when the smoothed distance falls below distanceMin +
				// distancePilotView (10) while undocked and targeting the ship, and ends as soon
				// as any of these conditions fails.
				if(current_distance < (distanceMin + distancePilotView) && GlobalVars.PLAYER_isdocked == false && target == GlobalGUIVars.SHIP_gameobject)
				{
					if(CAMERA_pilot_view == false)
					{
						togglePilotView(true);
					}
				}
				else
				{
					if(CAMERA_pilot_view == true)
					{
						togglePilotView(false);
					}
				}

			}
			else
			{
				//FAILSAFE
				target = GlobalGUIVars.SHIP_gameobject;
				// Reached when there is no target or the galaxy map is open; alternate and
				// stationary views are cleared.
				override_alt_view = false;
				override_alt_view_target = null;
				CAM_stationary_toggle = false;
			}

		}


		//DRAW DISTANCE for skybox autoadjust
		if(target && GlobalGUIVars.SHIP_gameobject != null)
		{	
			if(current_distance > mapview_distance && GALAXY_map_camera.activeSelf == false && GlobalVars.WORLD_OPTIONS_galaxy_map_auto == true)
			{
				// Clamping to the threshold first means toggleGalaxyView stores this distance as
				// the zoom to return to.
				current_distance = mapview_distance;
				toggleGalaxyView();
			}

			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true)
			{
				// While docked, the garage camera copies this camera's pose and the camera light
				// is switched on.
				garage_camera.transform.position = transform.position;
				garage_camera.transform.rotation = transform.rotation;

				main_cam_light.enabled = true;
			}
			else
			{
				main_cam_light.enabled = false;
			}


			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().mouse_steering == true && !Input.GetKey(GlobalVars.KEY_OPTIONS_lcontrol))
			{
				if(cursor_is_normal == true)
				{
					// cursor_is_normal limits SetCursor to actual state changes; the pilot cursor
					// uses hotspot (64,64) and the normal one (0,0).
					Cursor.SetCursor(cursor_pilot_view, new Vector2(64,64), CursorMode.Auto);
					cursor_is_normal = false;
				}
			}
			else
			{
				if(cursor_is_normal == false)
				{
					Cursor.SetCursor(cursor_normal, Vector2.zero, CursorMode.Auto);
					cursor_is_normal = true;
				}
			}
		}
		else
		{
			//FAILSAFE
			target = GlobalGUIVars.SHIP_gameobject;
		}




		//UPDATE CAM DEPTH
		if(m_Profile.depthOfField.enabled == true)
		{
			// Refocus happens only when it can change: in pilot view, while the rounded zoom has
			// not settled, or while docked.
			if(CAMERA_pilot_view == true || Mathf.Round(distance) != Mathf.Round(current_distance)|| (GlobalGUIVars.SHIP_gameobject != null && GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true))
				depthFocus();
		}

		///////////////


		if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.activeSelf == false)
		{
			// Clearing the radial mode while the HUD is hidden lets the next right click build a
			// new radial.
			MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "";
		}


		//MODAL SHIP GUI
		if(Input.GetMouseButtonDown(1) && GlobalVars.PLAYER_isdocked == false && GlobalVars.GAME_galaxy_map_on == false)
		{
			Ray ray;
			RaycastHit hit;

			// The target is cleared first, so a press that hits nothing within 15000 units leaves
			// no target to act on at release.
			start_rightclick_target = null;


			ray = CAMERA_main.ScreenPointToRay(Input.mousePosition);

			if(Physics.Raycast(ray, out hit, 15000.0f))
			{
				start_rightclick_target = hit.transform.gameObject;
			}
		}

		if(Input.GetMouseButtonUp(1) && GlobalVars.PLAYER_isdocked == false && GlobalVars.GAME_galaxy_map_on == false)
		{
			bool build_radial = false;
			GameObject target_object;
			Ray ray;
			RaycastHit hit;


			ray = CAMERA_main.ScreenPointToRay(Input.mousePosition);
			// The release ray must also hit something, but the object used is the one from the
			// press.
			if(Physics.Raycast(ray, out hit, 15000.0f))
			{
				if(start_rightclick_target != null)
				{
					target_object = start_rightclick_target;

					if(target_object.tag ==  "SHIP")
						build_radial = true;

					if(target_object.tag ==  "NPC_SHIP")
						build_radial = true;

					// Resources are also added to ship targeting before the radial opens.
					if(target_object.tag ==  "RESOURCE")
					{
						GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().addToShipTargeting(target_object);
						build_radial = true;
					}

					if(build_radial == true)
					{
						//rebuild on new target if reset is done or radial is unactivated
						if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "done" || MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode == "")
						{
							//if panel is active and target the radial is already drawn to, close the thing
							if(MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.activeSelf == true && MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object == target_object)
							{
								// The radial acts only when idle ("done" or ""): right-clicking
								// the target it already shows closes it, any other target opens
								// the panel and resets it.
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "close";
							}
							else
							{
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.SetActive(true);
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().HUD_target_object = target_object;
								MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.GetComponent<PANEL_ship_hud>().RADIAL_mode = "reset";
							}
							start_rightclick_target = null;
						}
					}
				}
			}
		}

	} //END UPDATE


	//////////FUNCTIONS////////////
	public void toggleCameraLock()
	{
		//override while in pilot view
		if(CAMERA_pilot_view == true)
		{
			// Leaving pilot view first pushes the distance out by 20, as scrolling out does.
			distance += 20;
			togglePilotView(false);
		}

		CAM_shiplock_toggle = !CAM_shiplock_toggle;	
	}


	/// <summary>
	/// This method and zoomDockCamOut do the same thing: clear the alternate-view override and
	/// restore the options FOV.
	/// </summary>
	public void zoomDockCamIn()
	{
		override_alt_view = false;
		this.gameObject.GetComponent<Camera>().fieldOfView = CAM_fov;
	}

	public void zoomDockCamOut()
	{
		override_alt_view = false;
		this.gameObject.GetComponent<Camera>().fieldOfView = CAM_fov;
	}


	/// <summary>
	/// Forces the ship as target and clears the override; entering pilot view removes the
	/// player_ship layer bit from the culling mask so the hull is not drawn around the camera, and
	/// leaving sets the bit again. The small ship HUD is always closed.
	/// </summary>
	public void togglePilotView(bool mode)
	{
		override_alt_view = false;
		target = GlobalGUIVars.SHIP_gameobject;
		
		if(mode == true)
		{
			//turn off ship
			this.gameObject.GetComponent<Camera>().cullingMask &= ~(1 << LayerMask.NameToLayer("player_ship")); 
			COCKPIT_ui.SetActive(true);
			CAMERA_pilot_view = true;
		}
		else
		{
			//turn on ship
			this.gameObject.GetComponent<Camera>().cullingMask |= 1 << LayerMask.NameToLayer("player_ship"); 
			COCKPIT_ui.SetActive(false);
			CAMERA_pilot_view = false;
		}

		MAIN_gui.GO.GetComponent<MAIN_gui>().panel_ship_small_hud.SetActive(false);
	}



	public void toggleGalaxyView()
	{
		// Returns without effect while the fader is visible, during undocking, or when docked at a
		// structure.
		if(MAIN_gui.GO.GetComponent<MAIN_gui>().FADER.color.a > 0 || this.PANEL_station.GetComponent<PANEL_station>().is_undocking == true || GlobalVars.PLAYER_isdocked_type == "structure")
			return;

		if(GlobalVars.GAME_galaxy_map_on == false)
		{
		    // The zoom in effect is saved so leaving the map restores it.
		    last_zoom_distance = current_distance;
			GlobalVars.GAME_galaxy_map_on = true;

			GALAXY_map_camera.SetActive(true);

			if(GlobalVars.PLAYER_tactical_overlay == true)
			{
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_tactical.SetActive(false);
			}


			//default SA always on start
			if(MAIN_gui.GO.GetComponent<MAIN_gui>().box_galaxy_pos != Vector2.zero)
				MAIN_gui.GO.GetComponent<MAIN_gui>().panel_map_filter.transform.position = MAIN_gui.GO.GetComponent<MAIN_gui>().box_galaxy_pos;

			MAIN_gui.GO.GetComponent<MAIN_gui>().panel_map_filter.SetActive(true);

			// Fixed starting zoom for the map camera: target distance 2000, current distance 800.
			GALAXY_map_camera.GetComponent<MAP_camera>().distance = 2000;
			GALAXY_map_camera.GetComponent<MAP_camera>().current_distance = 800;

			GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().resetCameraOntoShip();

			//tactical mode   regular mode
			MAIN_gui.GO.GetComponent<MAIN_gui>().toggleMapFilter(MAIN_gui.GO.GetComponent<MAIN_gui>().MAP_FILTER_mode);

			//set galaxy view bg color
			GALAXY_map_camera.GetComponent<MAP_camera>().setMapBGcolor();

			//hide panel station
			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true)
			{
				this.PANEL_station.SetActive(false);
			}

			//disable main cam and turn on galaxy map cam

			this.gameObject.SetActive(false);


		}
		else
		{
			GlobalVars.GAME_galaxy_map_on = false;
			GALAXY_map_camera.SetActive(false);

			MAIN_gui.GO.GetComponent<MAIN_gui>().panel_map_filter.SetActive(false);
			//failsafe
			MAIN_gui.GO.GetComponent<MAIN_gui>().galaxy_mouse_over.SetActive(false);

			this.gameObject.SetActive(true);

			// Setting both distances restores the saved zoom without a smoothing animation.
			current_distance = last_zoom_distance;
			distance = last_zoom_distance;

			if(GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().SHIP_is_docked_at_station == true)
			{
				this.PANEL_station.SetActive(true);
			}
			else
			{
				if(GlobalVars.PLAYER_tactical_overlay == true)
				{
					MAIN_gui.GO.GetComponent<MAIN_gui>().toggleTacticalOverlay("refresh");
				}
			}
		}
	}



	/// <summary>
	/// This method and the three after it just set their effect model's enabled flag to the given
	/// state.
	/// </summary>
	public void toggleDepth(bool state)
	{
		if(state == false)
			m_Profile.depthOfField.enabled = false;
		if(state == true)
			m_Profile.depthOfField.enabled = true;
	}

	public void toggleBlur(bool state)
	{
		if(state == false)
			m_Profile.motionBlur.enabled = false;
		if(state == true)
			m_Profile.motionBlur.enabled = true;
	}
	
	public void toggleBloom(bool state)
	{
		if(state == false)
			m_Profile.bloom.enabled = false;
		if(state == true)
			m_Profile.bloom.enabled = true;
	}
	
	public void toggleExposure(bool state)
	{
		if(state == false)
			m_Profile.eyeAdaptation.enabled = false;
		if(state == true)
			m_Profile.eyeAdaptation.enabled = true;
	}
	
	
	public void updateBloom(float brightness)
	{
		// The settings are edited as a local copy and assigned back so the new intensity reaches
		// the profile.
		var bloomModelSettings = m_Profile.bloom.settings;

		bloomModelSettings.bloom.intensity = brightness;

		m_Profile.bloom.settings = bloomModelSettings;
	}	

	public void toggleSensorsBlue(float mode)
	{
		var bloomModelSettings = m_Profile.colorGrading.settings;

		// Mode 0 restores an identity channel mixer and saturation 1; any other value scales each
		// channel by the matching component of the sensor color and uses its alpha as saturation,
		// so a red component of 0.2 keeps 20% of red.
		if(mode == 0)
		{
			bloomModelSettings.basic.saturation = 1;

			bloomModelSettings.channelMixer.red = new Vector3(1f, 0, 0);
			bloomModelSettings.channelMixer.green = new Vector3(0, 1f, 0);
			bloomModelSettings.channelMixer.blue = new Vector3(0, 0, 1f);
		}
		else
		{
			bloomModelSettings.basic.saturation = GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.a;

			bloomModelSettings.channelMixer.red = new Vector3(GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.r, 0, 0);
			bloomModelSettings.channelMixer.green = new Vector3(0, GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.g, 0);
			bloomModelSettings.channelMixer.blue = new Vector3(0, 0, GlobalVars.GAME_OPTIONS_GRAPHICS_ui_color_sensors.b);

		}

		m_Profile.colorGrading.settings = bloomModelSettings;
	}	



	public void depthFocus()
	{
		if(target != null)
		{
			// The distance is rounded and clamped to 10..1000: 1523.6 becomes 1000 and 4.2 becomes
			// 10.
			depth_target_distance = Vector3.Distance(base.transform.position, target.transform.position);
			depth_target_distance = Mathf.Round(depth_target_distance);
			depth_target_distance = Mathf.Clamp(depth_target_distance, 10, 1000);



	        var doFModel = m_Profile.depthOfField.settings;

			targetFocusDistance = depth_target_distance;

			if(CAMERA_pilot_view == true)
			{
				// In pilot view the focus distance is held at 1000 instead of the measured
				// distance.
				doFModel.focusDistance = 1000; //artifical follow in pilot view for SHIP_damage_values
			}
			else
			{
				doFModel.focusDistance = depth_target_distance;
			}

			m_Profile.depthOfField.settings = doFModel;
		}
	}


	public void playWarpFX(bool starwarp)
	{	
	}

}
