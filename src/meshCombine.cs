/*
 * At start, merges the meshes of this object's MeshFilters, including those on its children, into
 * one new mesh on its own MeshFilter, in this object's local space. The source objects are
 * disabled, while any object named lightcone is left out and stays active.
 */
using UnityEngine;

public class meshCombine : MonoBehaviour {
		
    void Start() {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for (int i = 0; i < meshFilters.Length; i++) {
			if(meshFilters[i].gameObject.name != "lightcone"){
            	combine[i].mesh = meshFilters[i].sharedMesh;
            	combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            	meshFilters[i].gameObject.SetActive(false);
        	} else {
        		combine[i].mesh = null;
        	}
        }
        // Slot 0 is always replaced with MAIN_gui's tinymesh, whichever filter filled it.
        combine[0].mesh = MAIN_gui.GO.GetComponent<MAIN_gui>().tinymesh;
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);
        // Reactivates this object in case its own filter was among those disabled above.
        transform.gameObject.SetActive(true);
    }

}
