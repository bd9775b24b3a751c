/*
 * Adds a command of the given type through the SCRIPT_EDITOR's MOD_scripting_editor, but only
 * while a file name is set, then hides this panel either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class scripting_new_command : MonoBehaviour
{
    public void createNewCommand(string cmd)
    {
        GameObject main_editor = GameObject.Find("SCRIPT_EDITOR");

        // Only an empty string blocks the add; a null EDIT_filename passes this test.
        if (main_editor.GetComponent<MOD_scripting_editor>().EDIT_filename!="")
        {
            main_editor.GetComponent<MOD_scripting_editor>().addScriptingCommand(cmd);
        }
        this.gameObject.SetActive(false);        
    }     

}
