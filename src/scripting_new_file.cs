/*
 * Panel for creating a script file: Start fills in a default name, and creatNewFile passes the
 * typed name to the SCRIPT_EDITOR's addScriptingFile and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class scripting_new_file : MonoBehaviour
{
    public InputField new_filename;

    void Start()
    {
        new_filename.text = "new_script_file.txt";
    }
    public void creatNewFile()
    {
        // The name is passed on unchecked; an empty field is forwarded as it is.
        GameObject.Find("SCRIPT_EDITOR").GetComponent<MOD_scripting_editor>().addScriptingFile(new_filename.text);        
        this.gameObject.SetActive(false);
    }     

}
