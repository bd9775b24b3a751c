/*
 * One row in a script command list: updateValues copies the stored id, label and command into its
 * three Text fields, and a click asks the SCRIPT_EDITOR object's MOD_scripting_editor to select
 * the line with SCRIPTING_lineid.
 */
using UnityEngine;
using UnityEngine.UI;

public class scripting_list_command : MonoBehaviour
{
    public int SCRIPTING_lineid = 0;
    public int SCRIPTING_id = 0;
    public string SCRIPTING_label;
    public string SCRIPTING_command;
    public int SCRIPTING_chain = 0;

    public Text scripting_id;
    public Text scripting_command;
    public Text scripting_label;

    
    /// <summary>
    /// Must be called after the fields change; the Text labels do not refresh on their own.
    /// </summary>
    public void updateValues()
    {
        scripting_id.text = SCRIPTING_id.ToString();
        scripting_label.text = SCRIPTING_label;
        scripting_command.text = SCRIPTING_command;
    }     

    public void clickCommandButton()
    {
        GameObject.Find("SCRIPT_EDITOR").GetComponent<MOD_scripting_editor>().selectCommandToEdit(SCRIPTING_lineid);
    }
}
