/*
 * Gathers the mesh renderers and materials under a prop when it starts. Callers can then switch
 * the whole prop between those saved materials and a single tactical material. Start fills
 * PROP_meshes and PROP_materials in matching order, and swapMaterial relies on that order to put
 * each material back in its original slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class PROP : MonoBehaviour
{
	public List<MeshRenderer> PROP_meshes = new List<MeshRenderer>();
	public List<Material> PROP_materials = new List<Material>();
	public Material	PROP_material_tactical;
	public Material[] materialsArray;

	public ParticleSystemRenderer PROP_particle_renderer;
	public Material PROP_particle_material;

	void Start ()
	{
		if (this.gameObject.GetComponent<MeshRenderer>()){
			PROP_meshes.Add(this.gameObject.GetComponent<MeshRenderer>());
			// Materials are stored in one flat list in renderer order, so a single running index
			// can later hand them back slot by slot.
			foreach (Material material in this.gameObject.GetComponent<MeshRenderer>().materials){
				PROP_materials.Add(material);
			}
		}
		// GetComponentsInChildren returns this object's own transform as well as its descendants.
		// If several children have particle renderers, only the last one found is kept.
		foreach (Transform child in this.gameObject.GetComponentsInChildren<Transform>()){
			if (child.GetComponent<MeshRenderer>()){
				PROP_meshes.Add(child.GetComponent<MeshRenderer>());
				foreach (Material material in child.GetComponent<MeshRenderer>().materials){
					PROP_materials.Add(material);
				}
			}			
			if (child.GetComponent<ParticleSystemRenderer>()){
				PROP_particle_renderer = child.GetComponent<ParticleSystemRenderer>();
				PROP_particle_material = child.GetComponent<ParticleSystemRenderer>().material;				
			}
		}
	}	
	public void swapMaterial(string id){
		// Any id above zero restores the saved materials, and zero or a negative id applies the
		// tactical material. int.Parse throws on non-numeric text.
		int id_val = int.Parse(id);
		int mat_cnt = 0;
		if (id_val > 0){
			mat_cnt = 0;						
			foreach (MeshRenderer PROP_mesh in PROP_meshes){
				materialsArray = PROP_mesh.materials;				
				for (int i=0;i<materialsArray.Length;i++){
					// mat_cnt keeps counting across renderers. For example, with two renderers of
					// 2 and 3 slots, the second renderer receives list entries 2 to 4.
					materialsArray[i] = PROP_materials[mat_cnt];
					mat_cnt++;
				}
				PROP_mesh.materials = materialsArray;
			}
			if (PROP_particle_renderer != null){
				PROP_particle_renderer.material = PROP_particle_material;
			}
		}else{
			foreach (MeshRenderer PROP_mesh in PROP_meshes){
				materialsArray = PROP_mesh.materials;				
				for (int i=0;i<materialsArray.Length;i++){
					materialsArray[i] = PROP_material_tactical;
				}
				PROP_mesh.materials = materialsArray;			
			}
			if (PROP_particle_renderer != null){
				PROP_particle_renderer.material = PROP_material_tactical;
			}			
		}		
	}		
}
