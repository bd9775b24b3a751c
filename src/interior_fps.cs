/*
 * First-person controller for an interior scene. Start finds the structure and journal panels,
 * pushes the controller down once, seeds the look accumulator from the current facing and applies
 * bloom. Each Update skips all input while a focused input field on the open journal takes keys.
 * Otherwise, while the structure UI is shown, focus mode turns body and head toward a target and a
 * movement key closes the UI. While it is hidden, mouse look and grounded key movement run with
 * gravity. The rotation field holds angles divided by mouse_speed, and every write to the
 * transforms multiplies them back.
 */
using UnityEngine;

public class interior_fps : MonoBehaviour
{
	public float move_speed = 1.0f;
	public float mouse_speed = 2.0f;
	public float jump_speed = 8.0f;
	public float gravity = 20.0f;

	public UnityEngine.PostProcessing.PostProcessingProfile i_Profile;

	public GameObject CameraHead;
	public GameObject UI_panel;
	public GameObject UI_panel_journal;
	public GameObject UI_trigger;
	public GameObject GRID;

	private Vector3 moveDirection = Vector3.zero;
	private Vector2 rotation = new Vector2(0, 0);

	public Vector3 move_to_position;

	private CharacterController controller;
	private Quaternion original_rotation;

	public bool focus_mode;
	public bool inputfield_is_active;
	public GameObject focus_target;

	void Start ()
	{
		UI_panel = GameObject.Find ("panel_STRUCTURE");

		UI_panel_journal = MAIN_gui.UI_PANEL [26];

		controller = GetComponent<CharacterController> ();

		focus_mode = false;
		focus_target = null;

		inputfield_is_active = false;



		// One unscaled downward move so the controller touches the floor and isGrounded can be
		// true on the first Update.
		moveDirection.y -= gravity;
		controller.Move (moveDirection);

		rotation.x = transform.eulerAngles.x;
		rotation.y = transform.eulerAngles.y / mouse_speed;

		updateBloom (GlobalVars.GAME_OPTIONS_GRAPHICS_bloom_brightness);

	}

	void Update ()
	{


		// Only checked while the journal is open and a key is held; a focused field returns early
		// so typing never walks the player.
		if (UI_panel_journal.activeSelf && Input.anyKey) {

			inputfield_is_active = false;

			foreach (GameObject _inputfield_ in GameObject.FindGameObjectsWithTag("input_field")) {
				if (_inputfield_.GetComponent<UnityEngine.UI.InputField>().isFocused) {
					inputfield_is_active = true;
					break;
				}
			}

			if (inputfield_is_active) {
				return; 
			}

		}



		// Example: drag speed 2.5 gives 1.0, while 10 gives 4 and is clamped to 2.0.
		mouse_speed = Mathf.Clamp ((GlobalVars.INPUT_OPTIONS_camera_drag_speed / 2.5f), 0.1f, 2.0f);
		

		if (focus_mode && focus_target != null) {

			Quaternion lookRotation = Quaternion.LookRotation (focus_target.transform.position - transform.position);
			// Eases only the yaw toward the target; LerpAngle takes the short way across 0/360.
			transform.eulerAngles = new Vector2 (transform.eulerAngles.x, Mathf.LerpAngle (transform.eulerAngles.y, lookRotation.eulerAngles.y, Time.deltaTime *2.0f));

			Quaternion lookRotationHead = Quaternion.Lerp (CameraHead.transform.rotation, Quaternion.LookRotation (focus_target.transform.position - CameraHead.transform.position), Time.deltaTime * 2.0f);
			CameraHead.transform.localEulerAngles = new Vector2 (lookRotationHead.eulerAngles.x, CameraHead.transform.localEulerAngles.y);
	

			// Re-derives the accumulator from the new facing so mouse look resumes from here
			// without snapping.
			rotation.y = transform.eulerAngles.y / mouse_speed;
			// DeltaAngle maps a local pitch of 350 to -10 before dividing.
			rotation.x = Mathf.DeltaAngle (0f, CameraHead.transform.localEulerAngles.x) / mouse_speed;


			controller.Move(new Vector3(0f, moveDirection.y - gravity, 0f));

		}


		if (Input.GetMouseButton(0) && UI_panel != null && !UI_panel.GetComponent<PANEL_structure>().STRUCTURE_show_UI) {
			UI_panel.GetComponent<PANEL_structure>().toggleStructureUi();
		}


		if (Input.GetKeyDown (GlobalVars.KEY_OPTIONS_options_toggle) && UI_panel != null && !UI_panel.GetComponent<PANEL_structure>().STRUCTURE_show_UI) {
			UI_panel.GetComponent<PANEL_structure>().toggleStructureUi();
		}
			

		if (UI_panel != null && UI_panel.GetComponent<PANEL_structure> ().STRUCTURE_show_UI) {


			// A movement key press cancels focus, closes the UI and skips movement for this frame.
			if (Input.GetKeyDown (GlobalVars.KEY_OPTIONS_forward) || 
			    Input.GetKeyDown (GlobalVars.KEY_OPTIONS_reverse) ||
			    Input.GetKeyDown (GlobalVars.KEY_OPTIONS_right) ||
			    Input.GetKeyDown (GlobalVars.KEY_OPTIONS_left)) {

				
				focus_mode = false;
				focus_target = null;

				UI_panel.GetComponent<PANEL_structure> ().toggleStructureUi ();

				return;
			}



		} else {

			focus_mode = false;
			focus_target = null;


			rotation.y += Input.GetAxis ("Mouse X");

			if (GlobalVars.GAME_OPTIONS_invert_mouse) {
				rotation.x += Input.GetAxis ("Mouse Y");
			} else {
				rotation.x += -Input.GetAxis ("Mouse Y");
			}

			// Values above 60 are forced into 220..320, e.g. 70 becomes 220; others stay within
			// -50..50.
			if (rotation.x > 60) {
				rotation.x = Mathf.Clamp (rotation.x, 220, 320);
			} else {
				rotation.x = Mathf.Clamp (rotation.x, -50, 50);
			}



			transform.eulerAngles = (new Vector2 (transform.eulerAngles.x, rotation.y) * mouse_speed);
			CameraHead.transform.localEulerAngles = (new Vector2 (rotation.x, CameraHead.transform.localEulerAngles.y) * mouse_speed);



			// Direction is rebuilt only on the ground, so airborne frames keep the last direction
			// while y keeps falling.
			if (controller.isGrounded) {
				move_to_position = Vector3.zero;


				if (Input.GetKey (GlobalVars.KEY_OPTIONS_forward)) { 
					move_to_position += transform.forward;
				}

				if (Input.GetKey (GlobalVars.KEY_OPTIONS_reverse)) { 
					move_to_position -= transform.forward;
				}

				if (Input.GetKey (GlobalVars.KEY_OPTIONS_right)) { 
					move_to_position += transform.right;
				}

				if (Input.GetKey (GlobalVars.KEY_OPTIONS_left)) { 
					move_to_position -= transform.right;
				}
				

				moveDirection = move_to_position;
			}


			moveDirection.y -= gravity;
			// The whole vector, gravity included, is scaled by the sum of the world walk speed and
			// move_speed.
			controller.Move (moveDirection * (Time.deltaTime * (GlobalVars.WORLD_OPTIONS_interior_walk_speed + move_speed)));

		}



	}


	void OnTriggerEnter(Collider other)
	{

		// Entering the assigned trigger opens the structure UI if it is closed.
		if (other.gameObject == UI_trigger) {
			
			if (UI_panel.GetComponent<PANEL_structure> ().STRUCTURE_show_UI == false) {
				UI_panel.GetComponent<PANEL_structure> ().toggleStructureUi ();
			}

		}

	}


	public void updateBloom(float brightness) {
		UnityEngine.PostProcessing.BloomModel.Settings bloomSettings = i_Profile.bloom.settings;

		if (GlobalVars.GAME_OPTIONS_GRAPHICS_bloom) {
			// When bloom is disabled, intensity becomes 0 and the passed brightness is ignored.
			bloomSettings.bloom.intensity = brightness;
		} else {
			bloomSettings.bloom.intensity = 0f;
		}

		// The settings are edited as a copy, so this write-back is what changes the profile.
		i_Profile.bloom.settings = bloomSettings;
	}



}
