/*
 * Shows a saved ship in a shipyard preview: loadCarouselShip rebuilds the model from a text file,
 * and Update lets the player zoom and spin it. Loading clears CAROUSEL_ship's children,
 * instantiates one part prefab per ITEM or MODSLOT line, and applies the colours and textures read
 * so far to each part's mesh. Update moves CAROUSEL_cam along its local z with the scroll wheel,
 * rotates the ship while a mouse button drag is active, otherwise eases the ship toward a fixed
 * orientation, and then points the camera at the ship. Start publishes the GameObject through the
 * static GO.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;

public class SHIPYARD_carousel : MonoBehaviour
{

    public static GameObject GO;

    //SHIP CAMERA CONTROLS
    public string CAROUSEL_ship_filename;
    public GameObject CAROUSEL_ship;
    public Camera CAROUSEL_cam;

    public Material CAROUSEL_ship_material;

    // Start is called before the first frame update
    void Start()
    {
        GO = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        //zoom in/out using mouse wheel, limited between -35 and 35
        if (Input.GetAxis("Mouse ScrollWheel") < 0f && CAROUSEL_cam.gameObject.transform.localPosition.z > -35 && MAIN_gui.checkMouseOverUItag("shipyard_cam_rt")) { // back
            // Each scroll notch adds ten times the axis value to local z, so -0.1 moves the camera
            // back by 1. The ±35 limit is tested before the step, so z can end slightly beyond it.
            CAROUSEL_cam.gameObject.transform.localPosition = new Vector3(CAROUSEL_cam.gameObject.transform.localPosition.x, CAROUSEL_cam.gameObject.transform.localPosition.y, CAROUSEL_cam.gameObject.transform.localPosition.z + Input.GetAxis("Mouse ScrollWheel") * 10);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f && CAROUSEL_cam.gameObject.transform.localPosition.z < 35 && MAIN_gui.checkMouseOverUItag("shipyard_cam_rt"))
        { // forward
            CAROUSEL_cam.gameObject.transform.localPosition = new Vector3(CAROUSEL_cam.gameObject.transform.localPosition.x, CAROUSEL_cam.gameObject.transform.localPosition.y, CAROUSEL_cam.gameObject.transform.localPosition.z + Input.GetAxis("Mouse ScrollWheel") * 10);
        }
        

        if ((Input.GetMouseButton(0) || Input.GetMouseButton(1)))
        {
            // A drag starts only when the press begins over the area tagged "shipyard_cam_rt".
            // Once started, it continues while either button stays held, even if the cursor leaves
            // that area.
            if(!mouse_drag && MAIN_gui.checkMouseOverUItag("shipyard_cam_rt")) {

                mouse_drag = true;
                mouse_drag_start_pos = Input.mousePosition;
            }
        }else {
            mouse_drag = false;
        }

        //Drag ship using mouse
        if(mouse_drag==true) {

            

            // The drag rotation depends on mouse movement this frame, scaled by frame time, and
            // not on where the drag started. Horizontal motion spins the ship about world down,
            // and vertical motion tilts it about world right.
            float XaxisRotation = Input.GetAxis("Mouse X") * Time.deltaTime * 4f;
            float YaxisRotation = Input.GetAxis("Mouse Y") * Time.deltaTime * 4f;
            CAROUSEL_ship.transform.RotateAround(Vector3.down, XaxisRotation);
            CAROUSEL_ship.transform.RotateAround(Vector3.right, YaxisRotation);

        }else {
            // With no drag, the ship slerps a tenth of deltaTime per frame toward a quaternion
            // built from cam_rot_x, cam_rot_y and cam_rot_z. It therefore drifts slowly rather
            // than snapping back.
            Quaternion cam_rot = new Quaternion(Quaternion.identity.x+cam_rot_x, Quaternion.identity.y+cam_rot_y, Quaternion.identity.z+cam_rot_z, 1);
            CAROUSEL_ship.transform.rotation = Quaternion.Lerp(CAROUSEL_ship.transform.rotation, cam_rot, Time.deltaTime * 0.1f);
        }
        

        // This runs after the ship's rotation so the camera faces the ship in its final state for
        // the frame.
        CAROUSEL_cam.gameObject.transform.LookAt(CAROUSEL_ship.transform);
    }


    public bool mouse_drag = false;
    public Vector2 mouse_drag_start_pos;
    public Vector2 mouse_drag_now_pos;
    public Quaternion ship_start_rotation;

    float cam_rot_y = -3.75f;
    float cam_rot_z = 1;
    float cam_rot_timer;
    float cam_rot_x;

    public void loadCarouselShip(string filename) {

        CAROUSEL_ship_filename = filename;
        // The rotation is reset before parts are added, so the world eulerAngles assigned to each
        // part equal its rotation relative to the ship.
        CAROUSEL_ship.transform.rotation = Quaternion.identity;

        string ship_save = Application.dataPath + "/MOD/ships/" + filename + ".txt";

        // The shared MOD/ships folder is checked first, and the current save's ships folder is the
        // fallback. If neither file exists, ReadAllLines throws before any existing parts are
        // removed.
        if (!File.Exists(ship_save)) {
            ship_save = Application.dataPath + "/MOD/saves/" + GlobalVars.GAME_savegame_folder + "/ships/" + filename + ".txt";
        }



        string[] loadedShip = File.ReadAllLines(ship_save);

        // Destroy is deferred to the end of the frame, so the old parts still exist alongside the
        // new ones until then.
        foreach(Transform t in CAROUSEL_ship.transform) {
            Destroy(t.gameObject);
        }

        // These defaults apply when the file sets no colours. Colour A's alpha also becomes
        // glossiness, so the default gives 0.7.
        Color colorA = new Color(1, 1, 1, 0.7f);
        Color colorB = new Color(1, 1, 1, 1);

        string texA = "";
        string texB = "";
        string texC = "";

        for (int iw = 0; iw < loadedShip.Length; iw++)
        {
            string[] split2 = loadedShip[iw].Split(new char[] { ';' });

            // Colour and texture lines take effect only for parts listed after them, because each
            // part's material is set as soon as that part is created.
            if (split2[0] != "//")
            {

                if (split2[0] == "SHIP_material_color_a")
                {
                    colorA = new Color(float.Parse(split2[1]), float.Parse(split2[2]), float.Parse(split2[3]), float.Parse(split2[4]));
                }
                if (split2[0] == "SHIP_material_color_b")
                {
                    colorB = new Color(float.Parse(split2[1]), float.Parse(split2[2]), float.Parse(split2[3]), float.Parse(split2[4]));
                }
                if (split2[0] == "SHIP_material_texture_a")
                {
                    texA = split2[1];
                }
                if (split2[0] == "SHIP_material_texture_b")
                {
                    texB = split2[1];
                }
                if (split2[0] == "SHIP_material_texture_c")
                {
                    texC = split2[1];
                }

                if (split2[0] == "ITEM" || split2[0] == "MODSLOT")
                {
                    int item_counter = iw;

                    // Field 3 indexes GlobalPrefabs.ITEM_shipparts, fields 4–6 give the local
                    // position, and fields 7–9 give the Euler angles.
                    int itemtype = int.Parse(split2[3]);

                    GameObject shipcomp = Instantiate(GlobalPrefabs.ITEM_shipparts[itemtype], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    shipcomp.transform.SetParent(CAROUSEL_ship.transform);

                    shipcomp.transform.localPosition = new Vector3(float.Parse(split2[4]), float.Parse(split2[5]), float.Parse(split2[6]));
                    shipcomp.transform.eulerAngles = new Vector3(float.Parse(split2[7]), float.Parse(split2[8]), float.Parse(split2[9]));

                    // The line index makes each part's name unique within one load.
                    shipcomp.name = "component_" + item_counter;
                    shipcomp.transform.tag = "ship_component";
                    // Layer 8 is set on the part and its direct children only; deeper descendants
                    // keep their prefab layer.
                    shipcomp.layer = 8;
                    foreach (Transform child in shipcomp.transform)
                    {
                        child.gameObject.layer = 8;
                    }

                    //set colors and textures here

                    Transform ct3 = shipcomp.transform.Find("mesh");

                    

                    if (ct3 != null && ct3.gameObject.GetComponent<MeshRenderer>() != null)
                    {
                        // Every name in the table is compared, so if the table holds duplicate
                        // names, the last match wins for each slot.
                        for (int gj = 0; gj < GlobalDatabase.SHIP_TEXTURES_NAME.Length; gj++) {
                            if(GlobalDatabase.SHIP_TEXTURES_NAME[gj] == texA) {
                                ct3.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", GlobalDatabase.SHIP_TEXTURES_RAW[gj]);
                            }

                            if (GlobalDatabase.SHIP_TEXTURES_NAME[gj] == texB)
                                ct3.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", GlobalDatabase.SHIP_TEXTURES_RAW[gj]);

                            if (GlobalDatabase.SHIP_TEXTURES_NAME[gj] == texC)
                                ct3.gameObject.GetComponent<MeshRenderer>().material.SetTexture("_EmissionMap", GlobalDatabase.SHIP_TEXTURES_RAW[gj]);
                            
                        }


                        ct3.gameObject.GetComponent<MeshRenderer>().material.color = colorA;
                        ct3.gameObject.GetComponent<MeshRenderer>().material.EnableKeyword("_EMISSION");
                        ct3.gameObject.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", colorB);
                        ct3.gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Glossiness", colorA.a);
                    }

                    
                }



            }
        }

        // The ship is set to a fixed display angle and the camera's z is set to zero, so each
        // newly loaded ship starts from the same view.
        ship_start_rotation = Quaternion.Euler(35, 180, 0);
        CAROUSEL_ship.transform.rotation = ship_start_rotation;

        CAROUSEL_cam.gameObject.transform.localPosition = new Vector3(CAROUSEL_cam.gameObject.transform.localPosition.x, CAROUSEL_cam.gameObject.transform.localPosition.y, 0);

    }
}
