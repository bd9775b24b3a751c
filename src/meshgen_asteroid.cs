using System.Collections.Generic;
using UnityEngine;

public class meshgen_asteroid : MonoBehaviour
{
	public GameObject[] ASTROID_part;
	public Material[] ASTROID_material;
	private Material mat;
	
	public int seed = 37823787;
	
	private List<Vector3> vertices = new List<Vector3>();
	private List<Vector3> doneVerts = new List<Vector3>();
	private Vector3 center;
	

    // Start is called before the first frame update
    void Start()
    {
		createRandomAstroid();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
	
	//creates a new astroid from spawn point
	public void createRandomAstroid()
	{
		//number of parts for this particular astroid
		int parts = Random.Range(2, 5);
	
		//size of the astroid
		float size = 1.0f;
		float min_size = 0.5f;
		float reduc = 0.085f;
		
		//placement boundaries
		float wopp = size * 0.5f;
		
		for(int xx = 0; xx < parts; xx++)
		{
			// Each part is cloned from the first prefab only, so ASTROID_part must hold at least
			// one entry.
			GameObject astroidpart = Instantiate(ASTROID_part[0]);
						
			astroidpart.transform.SetParent(transform);
			
			//randomize placement and size
			astroidpart.transform.localPosition = new Vector3(Random.Range(-wopp, wopp),Random.Range(-wopp, wopp),Random.Range(-wopp, wopp));
			// Each later part gets smaller by 0.085 per index. The fourth part (xx = 3) is scaled
			// between 0.245 and 0.745.
			astroidpart.transform.localScale = new Vector3(Random.Range(min_size-(xx*reduc),size-(xx*reduc)),Random.Range(min_size-(xx*reduc),size-(xx*reduc)),Random.Range(min_size-(xx*reduc),size-(xx*reduc)));
			
			//randomize rotation
			astroidpart.transform.rotation = Random.rotation;
		}
		
		// This also picks up this object's own MeshFilter, so its current mesh is merged together
		// with the new parts.
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		int i = 0;
        while (i < meshFilters.Length)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // Matrices are taken relative to this object, so the result lines up wherever it sits.
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.SetActive(false);

            i++;
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);
        transform.gameObject.SetActive(true);
		
		transform.GetComponent<MeshRenderer>().material = ASTROID_material[0];
		transform.gameObject.AddComponent<MeshCollider>();
		transform.GetComponent<MeshCollider>().sharedMesh = transform.GetComponent<MeshFilter>().mesh;
		// A convex collider is needed for a non-kinematic Rigidbody. Unity limits a convex hull to
		// 255 triangles.
		transform.GetComponent<MeshCollider>().convex = true;
		// Destroy is deferred to the end of the frame, so the disabled parts still exist while
		// this method returns.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
	
	//deforms the current mesh by pushing each distinct vertex away from the center
	private void createRandomAstroid2()
	{
		Random.InitState(seed);
		float noiseScale = Random.Range(0, 20);
		
		Mesh thisMesh = GetComponent<MeshFilter>().mesh;
		
		// Every access to Mesh.vertices returns a new array, so this loop copies the array on
		// every pass.
		for(int k = 0; k < thisMesh.vertices.Length; k++)
		{
			vertices.Add(thisMesh.vertices[k]);
		}
		
		center = GetComponent<Renderer>().bounds.center;
		
		for(int i = 0; i < vertices.Count; i++)
		{
			bool done = false;
			
			for(int p = 0; p < doneVerts.Count; p++)
			{
				if(doneVerts[p] == vertices[i]) { done = true; }
			}
			
			if(!done)
			{
				Vector3 vertex = vertices[i];
				doneVerts.Add(vertex);
				// Positions shared by several vertices, such as split normals, move together, so
				// the surface does not tear.
				Vector3 shiftVert = vertex + (vertex - center) * Mathf.PerlinNoise(i / noiseScale, i / noiseScale);
				for(int j = 0; j < vertices.Count; j++)
				{
					if(vertices[j] == vertex) { vertices[j] = shiftVert; }
				}
			}
		}
		
		thisMesh.SetVertices(vertices);
		thisMesh.RecalculateBounds();
		thisMesh.RecalculateNormals();
	}
}
