/*
 * Merges the meshes of this object and every child (GetComponentsInChildren includes this object
 * itself) into one mesh per material, so each material draws once. Start does all the work in two
 * passes. The first pass groups each enabled renderer's mesh under each of its non-null shared
 * materials, in this object's local space, then switches that renderer off. The second pass
 * combines each group. With exactly one material the result goes on this object; otherwise each
 * material gets its own child object. If nothing qualifies, nothing is created.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
	/// <summary>
	/// Passed straight to MeshCombineUtility.Combine for every merged mesh.
	/// </summary>
	public bool generateTriangleStrips = true; // Generate tristrips for better performance

	void Start()
	{
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		// Keys are Material references; values are ArrayLists of mesh instances drawn with that
		// material.
		Hashtable materialToMesh = new Hashtable();

		for (int i = 0; i < filters.Length; i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].GetComponent<Renderer>();
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
			instance.mesh = filter.sharedMesh;
			// Meshes with no renderer, a disabled renderer or no shared mesh are skipped and left
			// as they are.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null)
			{
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m = 0; m < materials.Length; m++)
				{
					// Materials beyond the mesh's submesh count reuse the last submesh. Example: 2
					// submeshes, 3 materials gives m=2 → Min(2, 1) = 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					if (materials[m] == null)
						continue;

					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}

				// The source renderer is hidden so only the combined result draws.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));

				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent<MeshRenderer>();

				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				GetComponent<Renderer>().material = (Material)de.Key;
				GetComponent<Renderer>().enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else
			{
				// The zeroed local transform makes the child share this object's space, the space
				// the vertices were moved into.
				GameObject go = new GameObject("Combined mesh") { transform = { parent = transform, localScale = Vector3.one, localRotation = Quaternion.identity, localPosition = Vector3.zero } };
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent<MeshRenderer>();
				go.GetComponent<Renderer>().material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
