/*
 * Drives a first-person editor camera through a CharacterController: the mouse turns the body
 * (yaw) and the CameraHead object (pitch), WASD walks while grounded, and gravity pulls down on
 * every frame that gets that far. Update stops early while any part input field of the structure
 * editor has focus, or while the camera is unlocked. Setting focus_mode and focus_target eases the
 * view toward that object, but both are cleared in the same frame, so they must be set again each
 * frame to keep turning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fps_editor : MonoBehaviour
{
    public float move_speed = 6.0f;
    public float mouse_speed = 2f;
    public GameObject CameraHead;
    public float jump_speed = 8.0f;
    public float gravity = 20.0f;
    public Vector3 move_to_position;
    public bool lock_camera;
    public bool focus_mode;
    public GameObject focus_target;

    /// <summary>
    /// Velocity in units per second; its horizontal part is rebuilt only while grounded, and its
    /// vertical part keeps gaining gravity.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Yaw (y) and pitch (x) are stored divided by mouse_speed and multiplied back when applied, so
    /// with mouse_speed 2 a stored 30 means 60 degrees.
    /// </summary>
    private Vector2 rotation = new Vector2(0f, 0f);
    private CharacterController controller;
    private Quaternion original_rotation;

    public GameObject STRUCTURE_EDITOR;

    void Start ()
    {
        controller = GetComponent<CharacterController>();
        this.focus_mode = false;
        this.focus_target = null;
        // One gravity step not scaled by frame time drops the controller up to 20 units at start,
        // so it comes to rest on whatever lies below.
        moveDirection.y = moveDirection.y - gravity * 1f;
        controller.Move(moveDirection * 1f);
        // Seeds the stored yaw from the current facing, so the first Update, which multiplies it
        // back by mouse_speed, keeps the spawn direction.
        rotation.y = this.transform.eulerAngles.y / mouse_speed;
        this.lock_camera = true;
    }

    void Update ()
    {
        // Typing into the part fields must not also steer the camera, so the whole frame is
        // skipped, gravity included.
        if 
        (
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_id.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_type.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_a.isFocused				
        )
		{
            return;
        }
        else if 
        (
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_b.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_c.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_d.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_e.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_f.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_g.isFocused || 
            STRUCTURE_EDITOR.GetComponent<MAIN_structure_editor>().PART_selected_var_h.isFocused
        )
		{
            return;
        }
        
        // Overwrites any inspector value every frame, so the divide and multiply on rotation
        // always use 2.
        this.mouse_speed = 2f;

        if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
        {
            this.lock_camera = !this.lock_camera;
        }

        // When unlocked, the cursor is freed and the rest is skipped, so no turning, walking or
        // falling happens.
        if (!this.lock_camera)
        {
            Cursor.lockState = CursorLockMode.None;
            return;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        // move camera to target 
        if (this.focus_mode && this.focus_target != null)
        {
            // body
            Quaternion TargetBodyRotation = Quaternion.LookRotation (this.focus_target.transform.position - this.transform.position);
            // Eases body yaw toward the target by deltaTime*2 of the remaining gap; at 60 fps that
            // is about 3.3 percent per frame.
            this.transform.eulerAngles = new Vector2 (this.transform.eulerAngles.x, Mathf.Lerp ( this.transform.eulerAngles.y, TargetBodyRotation.eulerAngles.y, Time.deltaTime * 2f)); 
            
            // head
            Quaternion TargetRotation = Quaternion.Lerp (this.CameraHead.transform.rotation, Quaternion.LookRotation (this.focus_target.transform.position - this.CameraHead.transform.position), Time.deltaTime * 2f);
            // Only the pitch of the eased head rotation is kept, because the body carries the yaw.
            this.CameraHead.transform.localEulerAngles = new Vector2 (TargetRotation.eulerAngles.x, this.CameraHead.transform.localEulerAngles.y); 
          
            // update rotations
            this.rotation.y = this.transform.eulerAngles.y / mouse_speed;
            // DeltaAngle maps 350 degrees to -10, so the stored pitch is signed and fits the clamp
            // below; dividing both values lets the later multiply reproduce the eased angles.
            this.rotation.x = Mathf.DeltaAngle(0f, this.CameraHead.transform.localEulerAngles.x) / mouse_speed;

            // move player instead of camera
            controller.Move(new Vector3(0f, moveDirection.y - gravity * 1f, 0) * 1f);
        }

        this.focus_mode = false;
        this.focus_target = null;
        // mouse rotation
        rotation.y += Input.GetAxis("Mouse X");

        Vector2 mc = Input.mousePosition;
        {
            rotation.x += -Input.GetAxis("Mouse Y");
        }

        // lock camera
        rotation.x = Mathf.Clamp(rotation.x, -30f, 30f);

        // Assigning a Vector2 to eulerAngles sets roll (z) to zero.
        transform.eulerAngles = 
            new Vector2(transform.eulerAngles.x, rotation.y) * mouse_speed;

        CameraHead.transform.localEulerAngles = 
            new Vector2(rotation.x, CameraHead.transform.localEulerAngles.y) * mouse_speed;

         // walk
        if (controller.isGrounded)
        {
            // Rebuilt from the keys each grounded frame, so releasing all keys stops at once;
            // opposing keys cancel, and a diagonal pair gives move_speed times about 1.41, e.g.
            // 8.49 for 6.
            this.move_to_position = new Vector3();

            if (Input.GetKey(KeyCode.W))
                this.move_to_position = this.move_to_position + (transform.forward * move_speed);

            if (Input.GetKey(KeyCode.S))
                this.move_to_position = this.move_to_position + (-transform.forward * move_speed);

            if (Input.GetKey(KeyCode.D))
                this.move_to_position = this.move_to_position + (transform.right * move_speed);            

            if (Input.GetKey(KeyCode.A))
                this.move_to_position = this.move_to_position + (-transform.right * move_speed);   

            this.moveDirection = this.move_to_position;
            
            // The assignment above also zeroes the vertical part, so fall speed does not build up
            // while standing.
            moveDirection *= GlobalVars.WORLD_OPTIONS_interior_walk_speed; 
        }

        // Airborne frames keep the last horizontal velocity while y falls by gravity per second,
        // e.g. -10 after 0.5 s.
        moveDirection.y = moveDirection.y - gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);
    }
}
