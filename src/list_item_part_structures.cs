/*
 * Forwards a part entry's click and pointer enter to the structure editor with this entry's
 * part_id, and on pointer exit hides the editor's carousel panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.UI;

//
// This script is for the part selection scroll popup


public class list_item_part_structures : MonoBehaviour
{	
    public int part_id;
    public GameObject GOBJ_structure_editor;

    public void clickPart()
	{
        this.GOBJ_structure_editor.GetComponent<MAIN_structure_editor>().BTNselectPart(this.part_id);
	}

    public void OnEnterPart()
    {
        this.GOBJ_structure_editor.GetComponent<MAIN_structure_editor>().BTNpartCarousel(this.part_id);
    }

    public void OnExitPart()
    {
        this.GOBJ_structure_editor.GetComponent<MAIN_structure_editor>().PART_carousel_panel.SetActive(false);
    }
}
