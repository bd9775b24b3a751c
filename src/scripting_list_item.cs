/*
 * A file button in the script load list: a click loads the named file in SCRIPT_EDITOR, hides any
 * active EDIT_box and closes the load panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class scripting_list_item : MonoBehaviour
{
    public Text scripting_filename;
    public GameObject load_panel;

    public void clickScriptingFileButton()
    {
        GameObject.Find("SCRIPT_EDITOR").GetComponent<MOD_scripting_editor>().loadScriptingFile(scripting_filename.text);        
        // GameObject.Find only returns active objects, so an EDIT_box that is already hidden comes
        // back null and is skipped.
        GameObject main_box = GameObject.Find("EDIT_box");
        if (main_box!=null)
        {
            main_box.SetActive(false);
        }
        load_panel.SetActive(false);
    }     

}
