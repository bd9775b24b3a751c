/*
 * A map editor list row that lights its selection image while the editor panel's selected line id
 * equals its own line number, and on click claims that selection and passes its raw data to the
 * editor panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_editor_map_script : MonoBehaviour
{
	public GameObject PANEL_map_editor;
	
	public int MAPOBJECT_item_id;
    public string MAPOBJECT_name;
    public string MAPOBJECT_type;
	public string MAPOBJECT_rawdata;
	public int MAPOBJECT_line_number;

	public RawImage MAPOBJECT_selected;

	public RawImage MAPOBJECT_icon;

    public Text map_name;
    public Text map_type;

    void Start() {
		PANEL_map_editor = GameObject.Find("panel_map_editor");
	}

	void Update() {
		if(PANEL_map_editor.GetComponent<PANEL_map_editor>().selected_map_object_line_id == MAPOBJECT_line_number) {MAPOBJECT_selected.gameObject.SetActive(true);}else {MAPOBJECT_selected.gameObject.SetActive(false);}
	}

	public void mouseClickItem() {
		// Every row compares against this one shared id in Update, so writing it here switches
		// this row's highlight on and the previously selected row's off on the next frame.
		PANEL_map_editor.GetComponent<PANEL_map_editor>().selected_map_object_line_id = MAPOBJECT_line_number;
		PANEL_map_editor.GetComponent<PANEL_map_editor>().editMapData(MAPOBJECT_rawdata);
	}
}
