/*
 * Merges each turret part's child meshes into a single mesh on that part, then gives the combined
 * parts a private copy of the first turret material tinted from the player ship. Start finds the
 * parts by child path and combines them in order. Only then does it call swapMaterial, which
 * relies on the MeshRenderer that each combine adds. The hull is combined while the gun and
 * launcher are hidden, so those keep meshes of their own.
 */
using UnityEngine;

public class meshCombineTurrets : MonoBehaviour
{	
	public Transform TURRET_base;
	public Transform TURRET_hull;
	public Transform TURRET_gun;
	public Transform TURRET_barrels;
	public Transform TURRET_launcher;
	public Transform TURRET_tube;
	public Transform TURRET_lightbeam;
	public Material TURRET_base_material;
	public Material[] TURRET_material;
	
	void Start ()
	{
		TURRET_base = transform.Find("base");
		TURRET_hull = transform.Find("hull");
		TURRET_gun = transform.Find("hull/gun");
		TURRET_barrels = transform.Find("hull/gun/barrels");
		TURRET_launcher = transform.Find("hull/launcher");
		TURRET_tube = transform.Find("hull/launcher/launcher_tube");
			
		if(TURRET_base != null) { meshPartCombine(TURRET_base); }
		if(TURRET_hull != null) { meshPartCombine(TURRET_hull); }
		if(TURRET_gun != null) { meshPartCombine(TURRET_gun); }
		if(TURRET_barrels != null) { meshPartCombine(TURRET_barrels); }
		if(TURRET_launcher != null) { meshPartCombine(TURRET_launcher); }
		if(TURRET_tube != null) { meshPartCombine(TURRET_tube); }
			
		// Slot 0 is replaced with a new Standard copy so that the colour and glossiness changes
		// made in swapMaterial land on this instance rather than on the assigned material asset.
		TURRET_base_material = new Material(Shader.Find("Standard"));
		TURRET_base_material.CopyPropertiesFromMaterial(TURRET_material[0]);
		TURRET_material[0] = TURRET_base_material;
		swapMaterial(0);
		
	}
	
	public void meshPartCombine(Transform part)
	{
		// The gun and launcher are hidden while the hull combines, so their meshes are not merged
		// into the hull; each is switched back on when it is combined itself.
		if(part == TURRET_hull && TURRET_gun != null) { TURRET_gun.gameObject.SetActive(false); }
		if(part == TURRET_hull && TURRET_launcher != null) { TURRET_launcher.gameObject.SetActive(false); }
		if(part == TURRET_launcher) { TURRET_launcher.gameObject.SetActive(true); }
		if(part == TURRET_gun)
		{
			TURRET_gun.gameObject.SetActive(true);
			TURRET_lightbeam = transform.Find("hull/gun/light_beam");
			if(TURRET_lightbeam != null) { TURRET_lightbeam.gameObject.SetActive(false); }
		}
	
		// Without the includeInactive flag, filters on hidden objects are skipped, which is what
		// keeps the gun and launcher out of the hull mesh.
		MeshFilter[] turretFilters = part.gameObject.GetComponentsInChildren<MeshFilter>();
		CombineInstance[] turretCombine = new CombineInstance[turretFilters.Length];

		for(int i = 0;i<turretFilters.Length;i++)
		{
			turretCombine[i].mesh = turretFilters[i].sharedMesh;
			// Each child's matrix is expressed in the part's local space, so the merged mesh lines
			// up with the part wherever the part sits.
			turretCombine[i].transform = part.worldToLocalMatrix * turretFilters[i].transform.localToWorldMatrix;
			// The source objects are switched off so their meshes are not drawn twice alongside
			// the combined mesh.
			turretFilters[i].gameObject.SetActive(false);
		}

		part.gameObject.AddComponent<MeshFilter>();
		part.gameObject.AddComponent<MeshRenderer>();
		part.GetComponent<MeshFilter> ().mesh = new Mesh();
		part.GetComponent<MeshFilter> ().mesh.CombineMeshes(turretCombine, true, true);
		part.gameObject.SetActive(true);
		// The light beam is hidden during the gun's combine, so it stays out of the merged mesh,
		// and it is shown again here; once found, it is re-enabled after every later combine as
		// well.
		if(TURRET_lightbeam != null) { TURRET_lightbeam.gameObject.SetActive(true); }
	}
	
	public void swapMaterial(int material_id)
	{
		// Only slot 0 is recoloured, taking the ship renderer's material colour; that colour's
		// alpha is reused as the Standard shader's glossiness.
		TURRET_material[0].color = GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.color;
		TURRET_material[0].SetFloat("_Glossiness", GlobalGUIVars.SHIP_gameobject.GetComponent<SHIP>().GetComponent<Renderer>().material.color.a);
		// material_id picks which slot every combined part receives, and Start passes 0.
		if(TURRET_base != null) { TURRET_base.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
		if(TURRET_hull != null) { TURRET_hull.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
		if(TURRET_gun != null) { TURRET_gun.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
		if(TURRET_barrels != null) { TURRET_barrels.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
		if(TURRET_launcher != null) { TURRET_launcher.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
		if(TURRET_tube != null) { TURRET_tube.GetComponent<MeshRenderer>().material = TURRET_material[material_id]; }
	
	}
	
}
