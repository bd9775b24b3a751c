/*
 * Shows one part prefab slowly spinning on a carousel object for a preview camera. Start puts this
 * object in the static GO so other code can reach it. loadPartID clears the carousel's children,
 * instantiates the chosen prefab from the STRUCTURE_EDITOR object's MAIN_structure_editor, moves
 * the part and its direct children to layer 8, and recentres it on a center_obj child when one
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PART_carousel : MonoBehaviour
{
    public GameObject CAROUSEL_part;
    public Camera CAROUSEL_cam;
    public static GameObject GO;

    void Start()
    {
        GO = this.gameObject;
    }

    void Update()
    {       
        // Turns the carousel 20 degrees per second about its local y axis.
        CAROUSEL_part.transform.Rotate(0,Time.deltaTime*20,0);
    }

    public  void loadPartID(int part_id)
    {                        
        foreach (Transform child in CAROUSEL_part.transform) 
        {
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the new part is added.
            GameObject.Destroy(child.gameObject);
        }

        // part_id must be a valid index into PART_prefab and an active STRUCTURE_EDITOR object
        // must exist, or this line throws.
        GameObject part_item = Object.Instantiate(GameObject.Find("STRUCTURE_EDITOR").GetComponent<MAIN_structure_editor>().PART_prefab[part_id]);
        part_item.transform.SetParent(CAROUSEL_part.transform,false);
        part_item.transform.localPosition = Vector3.zero;        
        part_item.layer=8;

        // Only direct children change layer; deeper descendants keep their own.
        foreach (Transform child in part_item.transform) 
        {
            child.gameObject.layer=8;
        }
               
        Transform center_obj = part_item.transform.Find("center_obj");
        if( center_obj != null ) 
        {
            Vector3 new_pos = center_obj.localPosition;
            // Subtracting center_obj's local offset moves that point onto the carousel's pivot,
            // e.g. center_obj at (0,1,0) puts the part at (0,-1,0) when the part root has no
            // rotation or scale.
            part_item.transform.localPosition = part_item.transform.localPosition - new_pos;
        }
    }    

    
}
